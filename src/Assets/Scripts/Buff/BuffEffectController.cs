/*
 * Tints a character's bone animation to match its buffs: AddBuff and RemoveBuff keep a list of
 * shown buffs and recompute the mesh colour each time. The colour comes from the last listed buff
 * whose type is in the colour table, or from the colour read at Init when none is; any Invisible
 * buff cuts alpha to 30%. Init must run before the first AddBuff, since it takes the animation
 * from the role cast to Character.
 */
using UnityEngine;
using System.Collections.Generic;
using SmoothMoves;

/// <summary>
/// 显示角色身上的 buff：用最近添加的、有颜色的 buff 给骨骼动画着色，隐身时半透明。
/// </summary>
public class BuffEffectController : MonoBehaviour
{
	/// <summary>
	/// Keyed by exact runtime type, so a subclass of a listed buff gets no colour unless it is
	/// listed itself.
	/// </summary>
	private static Dictionary<System.Type, Color> buffColors = new Dictionary<System.Type, Color>
	{
		{ typeof(Frozen), new Color(0.5f, 0.7f, 1f) },
		{ typeof(AdvFrozen), new Color(0.5f, 0.7f, 1f) },
		{ typeof(AssaultFrozen), new Color(0.5f, 0.7f, 1f) },
		{ typeof(Poison), new Color(0.5f, 1f, 0.5f) },
		{ typeof(Burn), new Color(1f, 0.6f, 0.3f) },
		{ typeof(Frenzy), new Color(1f, 0.5f, 0.5f) },
		{ typeof(AdvFrenzy), new Color(1f, 0.4f, 0.4f) },
		{ typeof(Weakness), new Color(0.6f, 0.6f, 0.6f) },
		{ typeof(SoulTrap), new Color(0.7f, 0.5f, 1f) },
	};

	private BoneAnimation boneAnim;
	private Color normalColor;
	private List<Buff> shownBuffs = new List<Buff>();

	public void Init(Role role)
	{
		boneAnim = ((Character)role).CharBoneAnim;
		// Baseline colour, restored once no coloured buff remains.
		normalColor = boneAnim.mMeshColor;
	}

	public void AddBuff(Buff buff)
	{
		shownBuffs.Add(buff);
		ShowBuffs();
	}

	public void RemoveBuff(Buff buff)
	{
		shownBuffs.Remove(buff);
		ShowBuffs();
	}

	private void ShowBuffs()
	{
		//角色重新初始化时 buff 可能已被销毁
		shownBuffs.RemoveAll(buff => buff == null);
		Color color = normalColor;
		bool invisible = false;
		foreach (Buff buff in shownBuffs)
		{
			if (buffColors.ContainsKey(buff.GetType()))
			{
				// Later entries overwrite earlier ones, so the most recently added coloured buff
				// wins.
				color = buffColors[buff.GetType()];
			}
			if (buff is Invisible)
			{
				invisible = true;
			}
		}
		// E.g. a normal alpha of 1 becomes 0.3 while invisible.
		float alpha = invisible ? normalColor.a * 0.3f : normalColor.a;
		boneAnim.SetMeshColor(new Color(color.r, color.g, color.b, alpha));
	}
}
