/*
 * Each full second it heals 1% of MaxHp, at least 1.
 */
using UnityEngine;

/// <summary>
/// 回血/修理道具：每秒恢复 1% 的最大生命。
/// </summary>
public class HpRecovey1 : Buff
{
	private float tickTime;

	protected override void Update()
	{
		base.Update();
		tickTime += Time.deltaTime;
		if (tickTime >= 1f)
		{
			tickTime -= 1f;
			// E.g. MaxHp 50 gives 0.5, which truncates to 0 and is raised to 1.
			role.Hp += Mathf.Max(1, (int)(role.MaxHp * 0.01f));
		}
	}
}
