using UnityEngine;

/// <summary>
/// Boss mana suck ai.
/// </summary>
public class BossManaSuck : Ai
{
/// <summary>
/// Initializes a new instance of the <see cref="BossManaSuck"/> class.
/// </summary>
public BossManaSuck(Role role) : base(role) {
}

/// <summary>
/// Initializes a new instance of the <see cref="BossManaSuck"/> class.
/// </summary>
public BossManaSuck() {
}

/// <summary>
/// Build the behavior tree.
/// </summary>
protected override void BuildBehaviorTree (){	
	// No condition node: mana suck is cast every time the gate below allows it.
	BTAction nodeActManaSuck = new BTAction(ActManaSuck);
	AiRoot.AddChild(nodeActManaSuck);
}

/// <summary>
/// Call it before executing the ai.
/// </summary>
/// <returns>
/// True - it's OK to execute the ai
/// False - it should not execute the ai
/// </returns>
protected override bool ExeRateControl (){
	// Readiness and state are the only gates; a missing skill component keeps the ai idle.
	return Role.State != RoleState.Reviving && Role.State != RoleState.Death
	&& Role.State != RoleState.BeKnock
	&& Role.gameObject.GetComponent<ManaSuckSkill>() != null
	&& Role.gameObject.GetComponent<ManaSuckSkill>().IsReady;
}

/// <summary>
/// Atc the mana suck.
/// </summary>
bool ActManaSuck () {
	Role.gameObject.GetComponent<ManaSuckSkill>().CastSkill();
	
	return true;
}
}
