/*
 * Buff that raises attack power by 30% while active. Every CurrentAttriModifier method returns its
 * input unchanged except CurrentAttPowerMod, which multiplies by 1.3, so 50 becomes 65. Init and
 * Update only call the Buff versions.
 */
using UnityEngine;


public class AddPower : Buff, AttriModifier, CurrentAttriModifier
{
	public override void Init()
	{
		base.Init();
	}


	public override void Init(float duration, Role from)
	{
		base.Init(duration, from);
	}
	
	protected override void Update()
	{
		base.Update();
	}

	public float CurrentAttPowerMod(float origin)
	{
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
