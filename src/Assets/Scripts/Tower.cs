/*
 * Tower is a Character that checks its HP fraction every 0.2 seconds. It swaps its standing and
 * break animations between an intact look (above half HP) and a damaged look, plays a death
 * animation and disables its collider, and spawns fire effects as HP drops. fireNumber is a target
 * count that only goes up and lastFireNum is how many have been spawned, so each fire is emitted
 * once. Animation end triggers clear IsBreak. Damage shows an on-screen warning at most once every
 * 2 seconds. TowerEnhance raises armor and max HP from PlayerData.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using SmoothMoves;

public class Tower : Character {
	
	
	int fireNumber = 0;
	int lastFireNum = 0;
	/// <summary>
	/// Adds and initialises a BuffEffectController, hooks OnHurtAnimEnd to animation triggers,
	/// applies a TowerEnhance only when playerData is given, and registers the tower as its own
	/// listener.
	/// </summary>
	public void Init(int attPower, int armor, int hp, int mp, float mpRegen, float dodgeRate, float attSpeed, float speed, float criticalRate, float attRange, Size faceDir, 
						BoneAnimation charBoneAnim, PlayerData playerData) {
		
		base.Init(attPower, armor, hp, mp, mpRegen, dodgeRate, attSpeed, speed, criticalRate, attRange, faceDir, charBoneAnim);
		
		gameObject.AddComponent<BuffEffectController>();
		GetComponent<BuffEffectController>().Init(this);
		
		CharBoneAnim.RegisterUserTriggerDelegate(OnHurtAnimEnd);
		
		if(playerData != null){
			TowerEnhance towerEnhance = new TowerEnhance(playerData);
			AddAttriModifier(towerEnhance);
		}
		
		RegisterRoleListener(this);
		
	}
	
	void Start()
	{
		// Starts stateUpdate right away and repeats it every 0.2 seconds instead of running it per
		// frame.
		InvokeRepeating("stateUpdate",0,0.2f);
	}
	
	void stateUpdate()
	{
		if((float)Hp / (float)MaxHp > 0.5f)
		{
			if(State == RoleState.Standing)
			{
				CharBoneAnim.animation["tower00_00"].wrapMode = WrapMode.Default;
				BoneAnimationUtility.ForceStopAndPlay(CharBoneAnim, "tower00_00");
			}
		
			if(State == RoleState.Break)
			{
				CharBoneAnim.animation["tower00_01"].wrapMode = WrapMode.Once;
				BoneAnimationUtility.ForceStopAndPlay(CharBoneAnim, "tower00_01");
			}
			
			
			
		}
		else if((float)Hp / (float)MaxHp <= 0.5f && (float)Hp / (float)MaxHp > 0f)
		{
			if(State == RoleState.Standing)
			{
				CharBoneAnim.animation["tower01_00"].wrapMode = WrapMode.Default;
				BoneAnimationUtility.ForceStopAndPlay(CharBoneAnim, "tower01_00");
			}
			
			if(State == RoleState.Break)
			{
				CharBoneAnim.animation["tower01_01"].wrapMode = WrapMode.Once;
				BoneAnimationUtility.ForceStopAndPlay(CharBoneAnim, "tower01_01");
			}
			fireNumber = 6;
		}
		else if(State == RoleState.Death)
		{
			CharBoneAnim.animation["tower02_00"].wrapMode = WrapMode.Default;
			BoneAnimationUtility.ForceStopAndPlay(CharBoneAnim, "tower02_00");
			gameObject.collider.enabled = false;
			fireNumber = 6;
			for(int i=0;i<gameObject.transform.childCount;i++)
			{
				GameObject go = gameObject.transform.GetChild(i).gameObject;
				
				if(go.name == "prbOtherAnimation(Clone)"){
					if(go.transform.localPosition.y > 350){
						go.transform.localPosition = new Vector3(go.transform.localPosition.x, 340, go.transform.localPosition.z);
					}
				}
			}
		}
		
		// This runs after the branches above, so a fraction between 0.5 and 0.75 sets the target
		// to 3.
		if((float)Hp / (float)MaxHp < 0.75f && (float)Hp / (float)MaxHp > 0.5f)
		{	
			fireNumber = 3;
		}
		
		// Spawns only the difference. Example: at 70% HP the target is 3 and lastFireNum is 0, so
		// 3 fires spawn; at 40% the target is 6, so 3 more spawn. Because the target never drops,
		// healing does not remove fires or spawn them again.
		if(fireNumber - lastFireNum > 0)
		{
			fire(fireNumber - lastFireNum);
			lastFireNum = fireNumber;
		}
	}
	
	/// <summary>
	/// base.Update is not called here. Pressing T adds a Dizzy buff to the tower with the argument
	/// 3.
	/// </summary>
	protected override void Update() {
	
		if (Input.GetKeyDown(KeyCode.T)) {
			
			BuffFactory.AddBuffToRole<Dizzy>(this, 3f);
		}
	}
	/// <summary>
	/// Each fire gets a random offset of x in -200 to 200, y in 0 to 550 and z -0.1, and is emitted
	/// relative to the tower's transform.
	/// </summary>
	void fire(int fireNum)
	{
		for(int i=0;i<fireNum;i++)
		{
			float fireX = Random.value;
			float fireY = Random.value;
			float symbol = Random.value;
			if(symbol>0.5f)
			{
				fireX = -fireX;
			}
			BoneAnimEffectEmitter.EmitEffect(transform, FaceDir, "prbOtherAnimation", "fire",new Vector3(fireX * 200,fireY * 550,-10f * 0.01f), 1f);
		}
	}
	
	/// <summary>
	/// The end of either break clip clears IsBreak, which lets the tower's state move out of Break.
	/// </summary>
	public override void OnHurtAnimEnd(UserTriggerEvent triggerEvent) {
		if (triggerEvent.tag == "tower00_01_end") {
			IsBreak = false;	
		}
		if (triggerEvent.tag == "tower01_01_end") {
			IsBreak = false;	
		}
	}
	
	
	public override void OnRoleMove(Size dir) {
		base.OnRoleMove(dir);
	}
		
	public override void OnRoleStand(Size dir) {
		base.OnRoleStand(dir);
	}
		
	public override void OnRoleTurn(Size dir) {
		base.OnRoleTurn(dir);
	}
		
	public override void OnRoleApplyDamage(DamageEvent damageEvent) {
		base.OnRoleApplyDamage(damageEvent);
		// MGSOK limits the warning: waitMGS turns it off for 2 seconds, so damage taken in that
		// window shows no new message.
		if (MGSOK) {
			
			List<string> content = new List<string>();
			content.Add("避难塔正在遭受攻击！");
			GuiMessageHelper.GUIMessage(content, 2f, 0.2f);
			StartCoroutine(waitMGS());
		}
	}
	
	public override void OnRoleCostMp(float cost) {
		base.OnRoleCostMp(cost);
	}
	
	public override void OnRoleKnockBack(float powerX, float powerY) {
		base.OnRoleKnockBack(powerX, powerY);
	}
	
	public override void OnRoleDie(Role role) {
		base.OnRoleDie(role);
	}
	
	private bool MGSOK = true;
	
	IEnumerator waitMGS() {
		
		MGSOK = false;
		
		yield return new WaitForSeconds(2f);
		
		MGSOK = true;
	
	}
}

/// <summary>
/// Adds tower upgrades from PlayerData as base-stat modifiers. Armor returns wallArmor × 6 and max
/// HP returns wallHealth × 200; for example, wallHealth 3 gives 600. Every other stat returns 0,
/// and each method ignores origin.
/// </summary>
public class TowerEnhance : AttriModifier, BaseAttriModifier {
	
	private PlayerData playerData;
	public PlayerData PlayerData {
		get { return playerData; }
	}
	
	public TowerEnhance(PlayerData playerData) {
		
		this.playerData = playerData;
	}
	
	
	#region BaseAttriModifier implementation
	
	
	public float BaseAttPowerMod (float origin)
	{
		return 0f;
	}
	
	public float BaseArmorMod (float origin)
	{
		return playerData.wallArmor * 6;
	}
	
	public float BaseMaxHpMod (float origin)
	{
		return playerData.wallHealth * 200;
	}
	
	public float BaseMaxMpMod (float origin)
	{
		return 0f;
	}
	
	public float BaseMpRegenMod (float origin)
	{
		return 0f;
	}
	
	public float BaseDogeRateMod (float origin)
	{
		return 0f;
	}
	
	public float BaseAttSpeedMod (float origin)
	{
		return 0f;
	}
	
	public float BaseSpeedMod (float origin)
	{
		return 0f;
	}
	
	public float BaseCriticalRateMod (float origin)
	{
		return 0f;
	}
	

	#endregion
}
