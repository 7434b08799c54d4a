/// <summary>
/// 选择节点：第一个成功的子节点即返回成功，全部失败（或没有子节点）返回失败。
/// </summary>
public class BTSelector : BTComposite
{
	public override bool Execute()
	{
		// Children after the first success are not executed at all on this call.
		for (int i = 0; i < children.Count; i++)
		{
			if (children[i].Execute())
			{
				return true;
			}
		}
		return false;
	}
}
