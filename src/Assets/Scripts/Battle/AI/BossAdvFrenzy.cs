using UnityEngine;

/// <summary>
/// Boss frenzy ai.
/// </summary>
public class BossAdvFrenzy : Ai
{
/// <summary>
/// Initializes a new instance of the <see cref="BossAdvFrenzy"/> class.
/// </summary>
public BossAdvFrenzy(Role role) : base(role) {
}

/// <summary>
/// Initializes a new instance of the <see cref="BossAdvFrenzy"/> class.
/// </summary>
public BossAdvFrenzy() {
}

/// <summary>
/// Build the behavior tree.
/// </summary>
protected override void BuildBehaviorTree (){
	// One branch only: cast frenzy once hp has dropped to half or below.
	BTSequence nodeSeqFrenzy = new BTSequence();
	AiRoot.AddChild(nodeSeqFrenzy);
	
	BTCondition nodeConRoleHp = new BTCondition(ConRoleHp);
	nodeSeqFrenzy.AddChild(nodeConRoleHp);
	
	BTAction nodeActRoleSkill = new BTAction(AtcRoleSkill);
	nodeSeqFrenzy.AddChild(nodeActRoleSkill);
}

/// <summary>
/// Call it before executing the ai.
/// </summary>
/// <returns>
/// True - it's OK to execute the ai
/// False - it should not execute the ai
/// </returns>
protected override bool ExeRateControl (){
	// Readiness is checked before the tree runs, so the action only runs when a cast is possible.
	// Without the component this ai never runs.
	return Role.State != RoleState.Reviving && Role.State != RoleState.Death
		&& Role.State != RoleState.BeKnock 
	&& Role.gameObject.GetComponent<AdvFrenzySkill>() != null
	&& Role.gameObject.GetComponent<AdvFrenzySkill>().IsReady;
}

/// <summary>
/// Cons the role hp.
/// </summary>
bool ConRoleHp () {
	// Example: with MaxHp 1000 this holds at Hp 500 or below.
	return Role.Hp <= Role.MaxHp * 0.5;
}

/// <summary>
/// Atc the role skill.
/// </summary>
bool AtcRoleSkill () {
	Role.gameObject.GetComponent<AdvFrenzySkill>().CastSkill();
	return true;
}
}
