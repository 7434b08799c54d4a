/*
 * Folds enchantment names into one integer code, one bit per known name.
 */
using System.Collections.Generic;

/// <summary>
/// 把附魔名字组合成 OrbExecutor 读取的附魔码：Weakness 16, Thump 8, Poison 4, Frozen 2, Dizzy 1。
/// </summary>
public static class OrbHelper
{
	public static int BuildOrbCodeFromName(List<string> names)
	{
		int orbCode = 0;
		foreach (string name in names)
		{
			// Names match case-sensitively and unknown names add nothing; repeats set the same
			// bit, so Poison, Dizzy, Poison gives 4|1 = 5, and an empty list gives 0.
			switch (name)
			{
			case "Weakness":
				orbCode |= 16;
				break;
			case "Thump":
				orbCode |= 8;
				break;
			case "Poison":
				orbCode |= 4;
				break;
			case "Frozen":
				orbCode |= 2;
				break;
			case "Dizzy":
				orbCode |= 1;
				break;
			}
		}
		return orbCode;
	}
}
