using UnityEngine;

/// <summary>
/// 免疫敌人施加的一切 DeBuff：BuffFactory 拒绝添加（没有施放者的调试眩晕除外）。
/// </summary>
public class DeBuffImmune : Buff
{
}
