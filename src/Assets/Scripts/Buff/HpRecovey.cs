/*
 * Each full second it heals MaxHp times WrapSkill.GetPerReco(Level), truncated to an int, and
 * shows the amount as a green number 200 units above the role.
 */
using UnityEngine;

/// <summary>
/// 治疗技能的持续回复：每秒恢复 WrapSkill.GetPerReco(Level) 的最大生命，并显示绿色数字。
/// </summary>
public class HpRecovey : Buff, LevelObject
{
	private int level;
	private float tickTime;

	public int Level
	{
		get { return level; }
		set { level = value; }
	}

	protected override void Update()
	{
		base.Update();
		tickTime += Time.deltaTime;
		if (tickTime >= 1f)
		{
			tickTime -= 1f;
			// Truncation can make the heal 0 on a low MaxHp, e.g. 40 × 0.02 = 0.8 gives 0.
			int heal = (int)(role.MaxHp * WrapSkill.GetPerReco(level));
			role.Hp += heal;
			BoneAnimEffectEmitter.EmitHitNumber(transform.position, heal.ToString(), new Vector3(0, 200, 0), 0.8f,
				new Color(0.24f, 0.89f, 0.01f), new Color(0.08f, 0.26f, 0.01f));
		}
	}
}
