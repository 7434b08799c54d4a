/// <summary>
/// 行为树节点：每次调用都重新求值，返回成功或失败。
/// </summary>
public abstract class BTNode
{
	public abstract bool Execute();
}
