/*
 * Adds nothing to Buff: both Init overloads only call the base.
 */
using UnityEngine;

public class AdvFrozenImmune : Buff
{
	public override void Init()
	{
		base.Init();
	}
	
	public override void Init(float duration, Role from)
	{
		base.Init(duration, from);
	}
}
