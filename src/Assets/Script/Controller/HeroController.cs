/*
 * Relays input calls to the player role, which Start fetches from GlobalManager. Moving and
 * standing go to that Player, and each skill button casts a skill component on this GameObject.
 * SetAutoConrol swaps the manual attack AI for the automatic one, toggles the move joystick and,
 * when enabling, spends one stored auto-fight charge.
 */
using UnityEngine;
/// <summary>
/// 主角控制器
/// </summary>
public class HeroController : MonoBehaviour {
	
	private Player playerRole;
	
	void Start () {
		// playerRole is set only here, so the move and auto-control methods assume Start has
		// already run.
		playerRole = GlobalManager.playerScript;
	}
	
	void Update () {
		
	}
	
	public void MoveLeft()
	{
		playerRole.Move(Size.Left);
	}
	
	public void MoveRight()
	{
		playerRole.Move(Size.Right);
	}
	
	public void Stop()
	{
		playerRole.Stand();
	}
	
	public void Roll()
	{
		// Skill components are optional; if one is missing, its button does nothing instead of
		// throwing.
		if (GetComponent<RollSkill> () != null)
			GetComponent<RollSkill> ().CastSkill ();
	}
	
	public void Skill1()
	{
		if (GetComponent<WrapSkill> () != null)
			GetComponent<WrapSkill> ().CastSkill ();
	}
	
	public void Skill2()
	{
		if (GetComponent<AssaultSkill> () != null)
			GetComponent<AssaultSkill> ().CastSkill ();
	}
	
	public void Skill3()
	{
		if (GetComponent<TornadoSkill> () != null)
			GetComponent<TornadoSkill> ().CastSkill ();
	}
	
	public void Skill4()
	{
		if (GetComponent<EarthquakeSkill> () != null)
			GetComponent<EarthquakeSkill> ().CastSkill ();
	}
	
	/// <summary>
	/// 设置自动控制
	/// </summary>
	/// <param name='enabled'>
	/// If set to <c>true</c> enabled.
	/// </param>
	public void SetAutoConrol(bool enabled)
	{
		if(enabled)
		{
			playerRole.RemoveAi<PlayerAttack>();
			playerRole.AddAi<PlayerAutoAttack>();
			
			GlobalManager.guiControllerScript.SetMoveJoy(false);
			
			PlayerData pd = GlobalManager.dataManageSystemScript.DB_GetPlayerDataFromPrefs(GlobalManager.playerId);
			// The count never goes below zero. Enabling with 0 charges still switches to the auto
			// AI and saves the data back unchanged.
			if(pd.autoFightNum > 0)
				pd.autoFightNum --;
			
			GlobalManager.dataManageSystemScript.DB_SetPlayerDataToPrefs(pd,GlobalManager.playerId);
		}
		else
		{
			playerRole.RemoveAi<PlayerAutoAttack>();
			playerRole.AddAi<PlayerAttack>();
			
			GlobalManager.guiControllerScript.SetMoveJoy(true);
		}
	}
}
