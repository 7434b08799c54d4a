using UnityEngine;

/// <summary>
/// 免疫冰冻：BuffFactory 拒绝添加 Frozen 和 AssaultFrozen。
/// </summary>
public class FrozenImmune : Buff
{
}
