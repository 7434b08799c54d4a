/*
 * Base for nodes with children; AddChild appends, so a child added twice runs twice.
 */
using System.Collections.Generic;

/// <summary>
/// 有子节点的行为树节点，子节点按加入顺序执行。
/// </summary>
public abstract class BTComposite : BTNode
{
	protected List<BTNode> children = new List<BTNode>();

	public void AddChild(BTNode child)
	{
		children.Add(child);
	}
}
