using UnityEngine;

/// <summary>
/// Boss reflect ai.
/// </summary>
public class BossAdvReflect : Ai
{
/// <summary>
/// Initializes a new instance of the <see cref="BossAdvReflect"/> class.
/// </summary>
public BossAdvReflect(Role role) : base(role) {
}

/// <summary>
/// Initializes a new instance of the <see cref="BossAdvReflect"/> class.
/// </summary>
public BossAdvReflect() {
}

/// <summary>
/// Build the behavior tree.
/// </summary>
protected override void BuildBehaviorTree (){
	// One branch only: cast reflect once hp has dropped to half or below.
	BTSequence nodeSeqReflect = new BTSequence();
	AiRoot.AddChild(nodeSeqReflect);
	
	BTCondition nodeConRoleHp = new BTCondition(ConRoleHp);
	nodeSeqReflect.AddChild(nodeConRoleHp);
	
	BTAction nodeActRoleSkill = new BTAction(AtcRoleSkill);
	nodeSeqReflect.AddChild(nodeActRoleSkill);
}

/// <summary>
/// Call it before executing the ai.
/// </summary>
/// <returns>
/// True - it's OK to execute the ai
/// False - it should not execute the ai
/// </returns>
protected override bool ExeRateControl (){
	// Needs the reflect skill present and ready. A missing component means the tree never runs.
	return Role.State != RoleState.Reviving && Role.State != RoleState.Death
	&& Role.State != RoleState.BeKnock
	&& Role.gameObject.GetComponent<AdvReflectSkill>() != null
	&& Role.gameObject.GetComponent<AdvReflectSkill>().IsReady;
}

/// <summary>
/// Cons the role hp.
/// </summary>
bool ConRoleHp () {
	// Example: with MaxHp 800 this holds at Hp 400 or below.
	return Role.Hp <= Role.MaxHp * 0.5;
}

/// <summary>
/// Atc the role skill.
/// </summary>
bool AtcRoleSkill () {
	Role.gameObject.GetComponent<AdvReflectSkill>().CastSkill();
	return true;
}
}
