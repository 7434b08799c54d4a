using UnityEngine;

/// <summary>
/// Master regenerate skill.
/// </summary>
public class MasterRegenerate : Ai
{
/// <summary>
/// Initializes a new instance of the <see cref="MasterRegenerate"/> class.
/// </summary>
public MasterRegenerate(Role role) : base(role) {
}

/// <summary>
/// Initializes a new instance of the <see cref="MasterRegenerate"/> class.
/// </summary>
public MasterRegenerate() {
}

/// <summary>
/// Build the behavior tree.
/// </summary>
protected override void BuildBehaviorTree (){
	// One branch only: regenerate once hp has dropped to half or below.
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
	&& Role.gameObject.GetComponent<RegenerateSkill>() != null
	&& Role.gameObject.GetComponent<RegenerateSkill>().IsReady;
}

/// <summary>
/// Cons the role hp.
/// </summary>
bool ConRoleHp () {
	// Example: with MaxHp 600 this holds at Hp 300 or below.
	return Role.Hp <= Role.MaxHp * 0.5;
}

/// <summary>
/// Atc the role skill.
/// </summary>
bool AtcRoleSkill () {
	Role.gameObject.GetComponent<RegenerateSkill>().CastSkill();
	return true;
}
}
