/*
 * Debuff that pins the role in place by returning 0 from the speed modifier whatever it is given;
 * every other modifier returns its input unchanged.
 */
using UnityEngine;

/// <summary>
/// 灵魂陷阱：被困期间无法移动。
/// </summary>
public class SoulTrap : DeBuff, AttriModifier, CurrentAttriModifier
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
		return origin;
	}

	public float CurrentSpeedMod(float origin)
	{
		// Returns zero whatever the input, so any multiplying speed modifier applied afterwards
		// still yields 0.
		return 0;
	}

	public float CurrentCriticalRateMod(float origin)
	{
		return origin;
	}
}
