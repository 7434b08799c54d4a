/*
 * Debuff that multiplies both attack speed and movement speed by 0.7; every other modifier returns
 * its input unchanged.
 */
using UnityEngine;

/// <summary>
/// 冰冻：移动速度和攻击速度降低 30%（AdvFrozen 只减移动速度 50%）。
/// </summary>
public class Frozen : DeBuff, AttriModifier, CurrentAttriModifier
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
		return origin;
	}

	public float CurrentDogeRateMod(float origin)
	{
		return origin;
	}

	public float CurrentAttSpeedMod(float origin)
	{
		// E.g. an attack speed of 1.0 becomes 0.7.
		return origin * 0.7f;
	}

	public float CurrentSpeedMod(float origin)
	{
		// E.g. a movement speed of 100 becomes 70.
		return origin * 0.7f;
	}

	public float CurrentCriticalRateMod(float origin)
	{
		return origin;
	}
}
