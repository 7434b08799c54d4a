using UnityEngine;

public class BossSoulTrap : Ai
{
/// <summary>
/// Initializes a new instance of the <see cref="BossSoulTrap"/> class.
/// </summary>
public BossSoulTrap(Role role) : base(role) {
}

/// <summary>
/// Initializes a new instance of the <see cref="BossSoulTrap"/> class.
/// </summary>
public BossSoulTrap() {
}

/// <summary>
/// Build the behavior tree.
/// </summary>
protected override void BuildBehaviorTree (){	
	BTSequence nodeSeqSoulTrap = new BTSequence();
	AiRoot.AddChild(nodeSeqSoulTrap);
	
	BTCondition nodeConRoleHp = new BTCondition(ConRoleHp);
	nodeSeqSoulTrap.AddChild(nodeConRoleHp);
	
	BTAction nodeActRoleSkill = new BTAction(AtcRoleSkill);
	nodeSeqSoulTrap.AddChild(nodeActRoleSkill);
}

/// <summary>
/// Call it before executing the ai.
/// </summary>
/// <returns>
/// True - it's OK to execute the ai
/// False - it should not execute the ai
/// </returns>
protected override bool ExeRateControl (){
	// The skill must be present and ready, and the boss must not be dead, reviving or knocked
	// back.
	return Role.State != RoleState.Reviving && Role.State != RoleState.Death
	&& Role.State != RoleState.BeKnock
	&& Role.gameObject.GetComponent<SoulTrapSkill>() != null
	&& Role.gameObject.GetComponent<SoulTrapSkill>().IsReady;
}

/// <summary>
/// Cons the role hp.
/// </summary>
bool ConRoleHp () {
	// At most 60% health. With MaxHp 1000 it casts at Hp 600 and below.
	return Role.Hp <= Role.MaxHp * 0.6;
}

/// <summary>
/// Atc the role skill.
/// </summary>
bool AtcRoleSkill () {
	
	// With no player object there is no target, so the action fails.
	Transform target = GlobalManager.playerGO == null ? null : GlobalManager.playerGO.transform;
	if(target == null) {
		return false;
	}
	
	// The player transform is passed for both target parameters.
	Role.gameObject.GetComponent<SoulTrapSkill>().CastSkill(target, target);
	
	return true;
}
}
