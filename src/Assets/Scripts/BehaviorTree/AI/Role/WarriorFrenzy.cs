/*
 * AI that casts the role's FrenzySkill once the role is at half health or below. ExeRateControl
 * runs the tree only when that skill exists and is ready and the role is not dead, reviving or
 * knocked back.
 */
using UnityEngine;

//发狂战 AI
public class WarriorFrenzy : Ai
{
	public WarriorFrenzy(Role role)
		: base(role)
	{
	}
	
	public WarriorFrenzy()
		: base()
	{
	}
	
	protected override void BuildBehaviorTree()
	{
		BTSequence sequence = new BTSequence();
		AiRoot.AddChild(sequence);
		BTCondition conditionHp = new BTCondition(ConRoleHp);
		sequence.AddChild(conditionHp);
		BTAction actionCast = new BTAction(ActRoleCast);
		sequence.AddChild(actionCast);
	}
	
	protected override bool ExeRateControl()
	{
		return Role.State != RoleState.Reviving && Role.State != RoleState.Death && Role.State != RoleState.BeKnock && (Role.gameObject.GetComponent<FrenzySkill>() != null && Role.gameObject.GetComponent<FrenzySkill>().IsReady);
	}
	
	//判断小怪是否发狂
	private bool ConRoleHp()
	{
		// With MaxHp 200 this fires at Hp 100 or less.
		return Role.Hp <= Role.MaxHp * 0.5;
	}
	
	//放发狂技能
	bool ActRoleCast()
	{
		Role.gameObject.GetComponent<FrenzySkill>().CastSkill();
		return true;
	}
}
