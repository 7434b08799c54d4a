using UnityEngine;

/// <summary>
/// Boss regenerate ai.
/// </summary>
public class BossAdvRegenerateSkill : Ai
{
/// <summary>
/// Initializes a new instance of the <see cref="BossAdvRegenerateSkill"/> class.
/// </summary>
public BossAdvRegenerateSkill(Role role) : base(role) {
}

/// <summary>
/// Initializes a new instance of the <see cref="BossAdvRegenerateSkill"/> class.
/// </summary>
public BossAdvRegenerateSkill() {
}

/// <summary>
/// Build the behavior tree.
/// </summary>
protected override void BuildBehaviorTree (){
	// One branch only: regenerate once hp is at a fifth or below.
	BTSequence nodeSeqRegene = new BTSequence();
	AiRoot.AddChild(nodeSeqRegene);
	
	BTCondition nodeConRoleHp = new BTCondition(ConRoleHp);
	nodeSeqRegene.AddChild(nodeConRoleHp);
	
	BTAction nodeActRoleSkill = new BTAction(AtcRoleSkill);
	nodeSeqRegene.AddChild(nodeActRoleSkill);
}

/// <summary>
/// Call it before executing the ai.
/// </summary>
/// <returns>
/// True - it's OK to execute the ai
/// False - it should not execute the ai
/// </returns>
protected override bool ExeRateControl (){
	// Needs the regenerate skill present and ready. A missing component means the tree never runs.
	return Role.State != RoleState.Reviving && Role.State != RoleState.Death
		&& Role.State != RoleState.BeKnock
	&& Role.gameObject.GetComponent<AdvRegenerateSkill>() != null
	&& Role.gameObject.GetComponent<AdvRegenerateSkill>().IsReady;
}

/// <summary>
/// Cons the role hp.
/// </summary>
bool ConRoleHp () {
	// Example: with MaxHp 1000 this holds at Hp 200 or below.
	return Role.Hp <= Role.MaxHp * 0.2;
}

/// <summary>
/// Atc the role skill.
/// </summary>
bool AtcRoleSkill () {
	Role.gameObject.GetComponent<AdvRegenerateSkill>().CastSkill();
	return true;
}
}
