/*
 * Applies the status effects in an orb code after a normal attack hit, with one random roll per
 * effect. The code is read as a sum of 16, 8, 4, 2 and 1, largest first, mapping in turn to
 * Weakness, knockback, Poison, Frozen and Dizzy. Each part that is present rolls independently.
 * Monster attackers roll at 10 percent with shorter durations, heroes at 30 percent, and both
 * methods always return true.
 */
using UnityEngine;

public class OrbExecutor
{
    public static bool orb_Monster(int orbCode, Role caster, Role hitted)
    {
        //怪的附魔概率上限10%
        float chance = 0.1f;
        // Codes above 31 apply nothing, and codes of zero or less fall through every branch.
        // Example: 20 = 16 + 4 rolls Weakness, then Poison.
        if (orbCode > 31) { return true; }
        if (orbCode >= 16)
        {
			if (Random.value <= chance)
			{
				BuffFactory.AddBuffToRole<Weakness>(hitted, 3.0f, caster);
			}
            orbCode -= 16;
            // Returns as soon as the remaining code is used up, skipping the lower checks.
            if (orbCode < 1) { return true; }
        }
        if (orbCode >= 8)
        {
			if (Random.value <= chance)
			{
				hitted.BeKnock(hitted.OnSizeOf(caster), Constant.norHitX, Constant.norHitY);			
			}
            orbCode -= 8;
            if (orbCode < 1) { return true; }
        }
        if (orbCode >= 4)
        {
			if (Random.value <= chance)
			{
				BuffFactory.AddBuffToRole<Poison>(hitted, 5.0f, caster);
			}
            orbCode -= 4;
            if (orbCode < 1) { return true; }
        }
        if (orbCode >= 2)
        {
			if (Random.value <= chance)
			{
				BuffFactory.AddBuffToRole<Frozen>(hitted, 5.0f, caster);
			}
            orbCode -= 2;
            if (orbCode < 1) { return true; }
        }
        if (orbCode >= 1)
        {
			if (Random.value <= chance)
			{
				BuffFactory.AddBuffToRole<Dizzy>(hitted, 3.0f, caster);
			}
            orbCode--;
            if (orbCode < 1) { return true; }
        }
        return true;
    }

    public static bool orb_Hero(int orbCode, Role caster, Role hitted)
    {
        //普攻附魔概率30%
        float chance = 0.3f;
        // Decodes the same way as orb_Monster, with 30 percent rolls and longer durations for
        // every effect except Dizzy.
        if (orbCode > 31) { return true; }
        if (orbCode >= 16)
        {
			if (Random.value <= chance)
			{
				BuffFactory.AddBuffToRole<Weakness>(hitted, 10.0f, caster);
			}
            orbCode -= 16;
            if (orbCode < 1) { return true; }
        }
        if (orbCode >= 8)
        {
			if (Random.value <= chance)
			{
				hitted.BeKnock(hitted.OnSizeOf(caster), Constant.norHitX, Constant.norHitY);
			}
            orbCode -= 8;
            if (orbCode < 1) { return true; }
        }
        if (orbCode >= 4)
        {
			if (Random.value <= chance)
			{
				BuffFactory.AddBuffToRole<Poison>(hitted, 10.0f, caster);
			}
            orbCode -= 4;
            if (orbCode < 1) { return true; }
        }
        if (orbCode >= 2)
        {
			if (Random.value <= chance)
			{
				BuffFactory.AddBuffToRole<Frozen>(hitted, 10.0f, caster);
			}

            orbCode -= 2;
            if (orbCode < 1) { return true; }
        }
        if (orbCode >= 1)
        {
			if (Random.value <= chance)
			{
				BuffFactory.AddBuffToRole<Dizzy>(hitted, 3.0f, caster);
			}

            orbCode--;
            if (orbCode < 1) { return true; }
        }
        return true;
    }

}
