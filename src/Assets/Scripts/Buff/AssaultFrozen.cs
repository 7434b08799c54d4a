/*
 * Slow debuff whose strength depends on Level: every modifier returns its input except speed,
 * which is scaled by one minus AssaultSkill.GetSlowDown(level), clamped to 0..1.
 */
using UnityEngine;

/// <summary>
/// 冲撞减速：按冲撞技能等级降低目标移动速度（AssaultSkill.GetSlowDown）。
/// </summary>
public class AssaultFrozen : DeBuff, AttriModifier, CurrentAttriModifier, LevelObject
{
	/// <summary>
	/// Set by the caster through Level; 0 until then.
	/// </summary>
	private int level;

	public int Level
	{
		get { return level; }
		set { level = value; }
	}

	public float CurrentAttPowerMod(float origin)
	{
		return origin;
	}

	public float CurrentArmorMod(float origin)
	{
		return origin;
	}

	public float CurrentMaxHpMod(float origin)
	{
		return origin;
	}

	public float CurrentMaxMpMod(float origin)
	{
		return origin;
	}

	public float CurrentMpRegenMod(float origin)
	{
		return origin;
	}

	public float CurrentDogeRateMod(float origin)
	{
		return origin;
	}

	public float CurrentAttSpeedMod(float origin)
	{
		return origin;
	}

	public float CurrentSpeedMod(float origin)
	{
		// Clamp01 keeps the factor in 0..1, so a slowdown above 1 stops movement and a negative
		// one never speeds up; e.g. slowdown 0.4 turns speed 100 into 60.
		return origin * Mathf.Clamp01(1 - AssaultSkill.GetSlowDown(level));
	}

	public float CurrentCriticalRateMod(float origin)
	{
		return origin;
	}
}
