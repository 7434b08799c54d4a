/*
 * Each frame it waits for the role to be grounded and no longer knocked, then applies a one-second
 * Dizzy from the same caster and removes itself.
 */
using UnityEngine;

/// <summary>
/// 延迟眩晕：等被击飞的目标落地后让它眩晕 1 秒，然后移除自己；持续时间内没落地则失效。
/// </summary>
public class DelyDizzy : DeBuff
{
	protected override void Update()
	{
		base.Update();
		// The Contains check stops it acting once the role has dropped it.
		if (!role.IsBeKnock && role.IsGrounded && role.Buffs.Contains(this))
		{
			BuffFactory.AddBuffToRole<Dizzy>(role, 1f, from);
			role.RemoveBuff(this);
		}
	}
}
