/*
 * Debuff that multiplies attack power by 0.7; every other modifier returns its input unchanged.
 */
using UnityEngine;

/// <summary>
/// 虚弱：攻击力降低 30%（与 AddPower 相反）。
/// </summary>
public class Weakness : DeBuff, AttriModifier, CurrentAttriModifier
{
	public float CurrentAttPowerMod(float origin)
	{
		// E.g. an attack power of 100 becomes 70.
		return origin * 0.7f;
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
		return origin;
	}

	public float CurrentCriticalRateMod(float origin)
	{
		return origin;
	}
}
