/*
 * Behavior tree leaf that evaluates a predicate delegate on every Execute call.
 */
using System;

/// <summary>
/// 条件节点：返回条件函数的结果。
/// </summary>
public class BTCondition : BTNode
{
	private Func<bool> condition;

	public BTCondition(Func<bool> condition)
	{
		this.condition = condition;
	}

	public override bool Execute()
	{
		return condition();
	}
}
