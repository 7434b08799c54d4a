using UnityEngine;

/// <summary>
/// Boss blink skill.
/// </summary>
public class BossAdvBlinkSkill : Ai, RoleListener
{
/// <summary>
/// Set by a qualifying hit and cleared after one cast or on death or revive, so each hit triggers
/// at most one blink.
/// </summary>
private bool isExecute;

/// <summary>
/// Initializes a new instance of the <see cref="BossAdvBlinkSkill"/> class.
/// </summary>
public BossAdvBlinkSkill(Role role) : base(role) {
	role.RegisterRoleListener(this);
}

/// <summary>
/// Initializes a new instance of the <see cref="BossAdvBlinkSkill"/> class.
/// </summary>
public BossAdvBlinkSkill() {
}

/// <summary>
/// The ai is set to a role.
/// </summary>
protected override void OnAiRoleSet(){
	base.OnAiRoleSet();
	// The parameterless constructor does not register, so the listener is registered here once a
	// role is assigned.
	role.RegisterRoleListener(this);
}

/// <summary>
/// Build the behavior tree.
/// </summary>
protected override void BuildBehaviorTree (){
	BTSequence nodeSeqBlink = new BTSequence();
	AiRoot.AddChild(nodeSeqBlink);
	
	BTCondition nodeConIsAttacked = new BTCondition(ConIsAttacked);
	nodeSeqBlink.AddChild(nodeConIsAttacked);
	
	BTAction nodeActBlinkSkill = new BTAction(AtcBlinkSkill);
	nodeSeqBlink.AddChild(nodeActBlinkSkill);
}

/// <summary>
/// Call it before executing the ai.
/// </summary>
/// <returns>
/// True - it's OK to execute the ai
/// False - it should not execute the ai
/// </returns>
protected override bool ExeRateControl (){
	// Drops a hit taken before dying so that it cannot fire after reviving.
	if(Role.State == RoleState.Reviving || Role.State == RoleState.Death) {
		isExecute = false;
	}
	
	return isExecute;
}

/// <summary>
/// Cons the is attacked.
/// </summary>
bool ConIsAttacked(){
	// Same flag as ExeRateControl, so the sequence runs only while a hit is pending.
	return isExecute;
}

/// <summary>
/// Atc the blink skill.
/// </summary>
bool AtcBlinkSkill(){
	Role.gameObject.GetComponent<AdvBlinkSkill>().CastSkill();
	isExecute = false;
	return true;
}

/// <summary>
/// Listener when battle unit move
/// </summary>
public void OnRoleMove (Size dir) {
	
}

/// <summary>
/// Listener when battle unit stand
/// </summary>
public void OnRoleStand (Size dir) {
	
}

/// <summary>
/// Listener when battle unit turn
/// </summary>
public void OnRoleTurn (Size dir) {
	
}

/// <summary>
/// Listener when battle unit apply damage
/// </summary>
public void OnRoleApplyDamage(DamageEvent damageEvent) {
	// A hit only arms the skill while AdvBlinkSkill is present and ready. NONE-type events never
	// arm it.
	if(Role.gameObject.GetComponent<AdvBlinkSkill>() != null && Role.gameObject.GetComponent<AdvBlinkSkill>().IsReady &&
		damageEvent.damageType != DamageType.NONE){
		isExecute = true;
	}
}
	
/// <summary>
/// Listener when battle unit cost mp
/// </summary>
/// <param name='cost'>
/// Cost.
/// </param>
public void OnRoleCostMp(float cost){
	
}
	
/// <summary>
/// Listens when a battle unit knockback.
/// </summary>
public void OnRoleKnockBack(float powerX, float powerY) {
	
}
	
/// <summary>
/// Listens when a battle unit die.
/// </summary>
public void OnRoleDie(Role role){
			
}
}
