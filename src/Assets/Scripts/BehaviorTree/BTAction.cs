/*
 * Behavior tree leaf that runs a delegate and reports its boolean result.
 */
using System;

/// <summary>
/// 行为节点：执行行为函数，返回它是否成功。
/// </summary>
public class BTAction : BTNode
{
	private Func<bool> action;

	public BTAction(Func<bool> action)
	{
		this.action = action;
	}

	public override bool Execute()
	{
		return action();
	}
}
