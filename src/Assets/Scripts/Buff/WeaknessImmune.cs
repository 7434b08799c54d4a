using UnityEngine;

/// <summary>
/// 免疫虚弱：BuffFactory 拒绝添加 Weakness。
/// </summary>
public class WeaknessImmune : Buff
{
}
