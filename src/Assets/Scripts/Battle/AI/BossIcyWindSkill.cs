using UnityEngine;

/// <summary>
/// Boss frozen skill.
/// </summary>
public class BossIcyWindSkill : Ai
{
/// <summary>
/// Initializes a new instance of the <see cref="BossIcyWindSkill"/> class.
/// </summary>
public BossIcyWindSkill(Role role) : base(role) {
}

/// <summary>
/// Initializes a new instance of the <see cref="BossIcyWindSkill"/> class.
/// </summary>
public BossIcyWindSkill() {
}

/// <summary>
/// Build the behavior tree.
/// </summary>
protected override void BuildBehaviorTree (){	
	BTSequence nodeSeqFrozen = new BTSequence();
	AiRoot.AddChild(nodeSeqFrozen);
	
	BTCondition nodeConRoleHp = new BTCondition(ConRoleHp);
	nodeSeqFrozen.AddChild(nodeConRoleHp);
	
	BTAction nodeActRoleSkill = new BTAction(AtcRoleSkill);
	nodeSeqFrozen.AddChild(nodeActRoleSkill);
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
	&& Role.gameObject.GetComponent<IcyWindSkill>() != null
	&& Role.gameObject.GetComponent<IcyWindSkill>().IsReady;
}

/// <summary>
/// Cons the role hp.
/// </summary>
bool ConRoleHp () {
	// Half health or less. With MaxHp 1000 it casts at Hp 500 and below.
	return Role.Hp <= Role.MaxHp * 0.5;
}

/// <summary>
/// Atc the role skill.
/// </summary>
bool AtcRoleSkill () {
	
	// With no player object there is no target, so the action fails and nothing is cast.
	Transform target = GlobalManager.playerGO == null ? null : GlobalManager.playerGO.transform;
	if(target == null) {
		return false;
	}
	
	Role.gameObject.GetComponent<IcyWindSkill>().CastSkill(target);
	return true;
}
}
