/*
 * Buff that multiplies attack power and attack speed by 1.3 through the modifier interfaces; every
 * other modifier returns its input unchanged.
 */
using UnityEngine;

/// <summary>
/// 狂暴：攻击力和攻击速度提高 30%（AdvFrenzy 为 50%）。
/// </summary>
public class Frenzy : Buff, AttriModifier, CurrentAttriModifier
{
	public float CurrentAttPowerMod(float origin)
	{
		// E.g. an attack power of 100 becomes 130.
		return origin * 1.3f;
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
		// E.g. an attack speed of 1.0 becomes 1.3.
		return origin * 1.3f;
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
