/// <summary>
/// 顺序节点：第一个失败的子节点即返回失败，全部成功返回成功。
/// </summary>
public class BTSequence : BTComposite
{
	public override bool Execute()
	{
		// An empty sequence skips the loop and succeeds; children after a failure are not run.
		for (int i = 0; i < children.Count; i++)
		{
			if (!children[i].Execute())
			{
				return false;
			}
		}
		return true;
	}
}
