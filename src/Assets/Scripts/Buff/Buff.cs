/*
 * Base for all buffs: Init binds to the Role on the same object and to its buff list, Refresh
 * restarts the timer, and Update counts time up to Duration and then hands the buff back for
 * removal. A Duration of -1 means it never expires.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Buff 基类：挂在角色身上，持续 Duration 秒后由角色移除；Duration 为 -1 时永久存在。
/// </summary>
public class Buff : MonoBehaviour
{
	protected Role role;
	protected Role from;
	private float duration;
	private float timePass;
	/// <summary>
	/// Snapshot of role.Buffs taken at Init; Update compares it by reference to notice when the
	/// role has swapped in a new list.
	/// </summary>
	private List<Buff> roleBuffs;

	public float Duration
	{
		get { return duration; }
	}

	public virtual void Init()
	{
		role = GetComponent<Role>();
		roleBuffs = role.Buffs;
		timePass = 0;
	}

	public virtual void Init(float duration, Role from)
	{
		this.duration = duration;
		this.from = from;
		// The fields are set before the parameterless Init runs, so overrides of it can already
		// read them.
		Init();
	}

	/// <summary>
	/// 再次施加同一种 buff 时重新计时。
	/// </summary>
	public void Refresh(float duration, Role from)
	{
		this.duration = duration;
		this.from = from;
		timePass = 0;
	}

	public virtual void OnAddBuff()
	{
		//默认没有附加效果，由子类覆盖
	}

	public virtual void OnRemoveBuff()
	{
		//默认没有附加效果，由子类覆盖（如注销角色监听器）
	}

	protected virtual void Update()
	{
		//角色重新初始化（从对象池出生、复活）会换一个 buff 列表：永久 buff 是天生的，登记到新列表，以后还能被移除
		if (role.Buffs != roleBuffs)
		{
			roleBuffs = role.Buffs;
			if (duration == -1)
			{
				// Only permanent buffs re-register; timed ones stay out of the new list and are
				// destroyed below once they expire.
				roleBuffs.Add(this);
			}
		}
		if (duration == -1)
		{
			return;
		}
		timePass += Time.deltaTime;
		if (timePass >= duration)
		{
			// While the role still lists the buff, removal goes through the role; otherwise the
			// component is destroyed directly.
			if (role.Buffs.Contains(this))
			{
				role.RemoveBuff(this);
			}
			else
			{
				//角色重新初始化后已不在列表中
				Destroy(this);
			}
		}
	}
}
