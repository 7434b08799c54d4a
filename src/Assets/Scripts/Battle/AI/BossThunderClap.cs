using UnityEngine;

public class BossThunderClap : Ai
{
public BossThunderClap(Role role) : base(role) {
}

public BossThunderClap() {
}

/// <summary>
/// Build the behavior tree.
/// </summary>
protected override void BuildBehaviorTree (){
	// No condition node, so the cast fires whenever the gate below passes.
	BTAction nodeActThunderClap = new BTAction(ActThunderClap);
	AiRoot.AddChild(nodeActThunderClap);
}

/// <summary>
/// Call it before executing the ai.
/// </summary>
/// <returns>
/// True - it's OK to execute the ai
/// False - it should not execute the ai
/// </returns>
protected override bool ExeRateControl (){
	// Needs the thunder clap skill present and ready.
	return Role.State != RoleState.Reviving && Role.State != RoleState.Death
	&& Role.State != RoleState.BeKnock
	&& Role.gameObject.GetComponent<ThunderClapSkill>() != null
	&& Role.gameObject.GetComponent<ThunderClapSkill>().IsReady;
}

/// <summary>
/// Acts the thunder clap.
/// </summary>
bool ActThunderClap() {
	Role.gameObject.GetComponent<ThunderClapSkill>().CastSkill();	
	return true;
}
}
