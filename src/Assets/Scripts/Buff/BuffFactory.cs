/*
 * Single entry point for adding a buff of type T: immunities are checked first, then an instance
 * the role still lists is refreshed, and only otherwise is Role.AddBuff called.
 */
using UnityEngine;

/// <summary>
/// 给角色添加 buff：有对应免疫时不添加，已有同类 buff 时只重新计时。
/// </summary>
public static class BuffFactory
{
	public static void AddBuffToRole<T>(Role role, float duration, Role from = null) where T : Buff
	{
		if (IsImmune<T>(role, from))
		{
			return;
		}
		T buff = role.GetComponent<T>();
		// A component that exists but is no longer in role.Buffs, such as one left over after the
		// role reinitialised, is not refreshed; a new buff is added instead.
		if (buff != null && role.Buffs.Contains(buff))
		{
			buff.Refresh(duration, from);
			return;
		}
		role.AddBuff<T>(duration, from);
	}

	/// <summary>
	/// Every check matches an exact type except the DeBuff check, which covers all subclasses.
	/// </summary>
	private static bool IsImmune<T>(Role role, Role from) where T : Buff
	{
		System.Type type = typeof(T);
		//DeBuffImmune（避难所）挡住敌人施加的 DeBuff；没有施放者的（调试键 T 的眩晕）照样添加
		if (typeof(DeBuff).IsAssignableFrom(type) && from != null && role.GetComponent<DeBuffImmune>() != null)
		{
			return true;
		}
		if ((type == typeof(Dizzy) || type == typeof(DelyDizzy)) && role.GetComponent<DizzyImmune>() != null)
		{
			return true;
		}
		if ((type == typeof(Frozen) || type == typeof(AssaultFrozen)) && role.GetComponent<FrozenImmune>() != null)
		{
			return true;
		}
		if (type == typeof(AdvFrozen) && role.GetComponent<AdvFrozenImmune>() != null)
		{
			return true;
		}
		if (type == typeof(Weakness) && role.GetComponent<WeaknessImmune>() != null)
		{
			return true;
		}
		return false;
	}
}
