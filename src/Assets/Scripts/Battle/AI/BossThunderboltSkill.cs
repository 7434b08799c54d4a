using UnityEngine;

/// <summary>
/// Boss thunderbolt skill.
/// </summary>
public class BossThunderboltSkill : Ai
{
/// <summary>
/// Initializes a new instance of the <see cref="BossThunderboltSkill"/> class.
/// </summary>
public BossThunderboltSkill(Role role) : base(role) {
}

/// <summary>
/// Initializes a new instance of the <see cref="BossThunderboltSkill"/> class.
/// </summary>
public BossThunderboltSkill() {
}

/// <summary>
/// Build the behavior tree.
/// </summary>
protected override void BuildBehaviorTree (){	
	// One branch only: cast thunderbolt once hp is at forty percent or below.
	BTSequence nodeSeqThunderbolt = new BTSequence();
	AiRoot.AddChild(nodeSeqThunderbolt);
	
	BTCondition nodeConRoleHp = new BTCondition(ConRoleHp);
	nodeSeqThunderbolt.AddChild(nodeConRoleHp);
	
	BTAction nodeActRoleSkill = new BTAction(AtcRoleSkill);
	nodeSeqThunderbolt.AddChild(nodeActRoleSkill);
}

/// <summary>
/// Call it before executing the ai.
/// </summary>
/// <returns>
/// True - it's OK to execute the ai
/// False - it should not execute the ai
/// </returns>
protected override bool ExeRateControl (){
	// Needs the thunderbolt skill present and ready. A missing component means the tree never
	// runs.
	return Role.State != RoleState.Reviving && Role.State != RoleState.Death
	&& Role.State != RoleState.BeKnock
	&& Role.gameObject.GetComponent<ThunderboltSkill>() != null
	&& Role.gameObject.GetComponent<ThunderboltSkill>().IsReady;
}

/// <summary>
/// Cons the role hp.
/// </summary>
bool ConRoleHp () {
	// Example: with MaxHp 1000 this holds at Hp 400 or below.
	return Role.Hp <= Role.MaxHp * 0.4;
}

/// <summary>
/// Atc the role skill.
/// </summary>
bool AtcRoleSkill () {
	Role.gameObject.GetComponent<ThunderboltSkill>().CastSkill();
	
	return true;
}
}
