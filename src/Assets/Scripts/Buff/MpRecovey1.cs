/*
 * Buff that doubles mana regeneration through CurrentMpRegenMod; every other modifier returns its
 * input unchanged.
 */
using UnityEngine;

/// <summary>
/// 回蓝道具：魔法值恢复速度加倍。
/// </summary>
public class MpRecovey1 : Buff, AttriModifier, CurrentAttriModifier
{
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
		// E.g. a regen of 0.02 becomes 0.04, so mana refills in half the time while the buff
		// lasts.
		return origin * 2f;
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
		return origin;
	}

	public float CurrentCriticalRateMod(float origin)
	{
		return origin;
	}
}
