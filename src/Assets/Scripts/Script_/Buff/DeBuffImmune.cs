using UnityEngine;

/// <summary>
/// 免疫一切 DeBuff：BuffFactory 拒绝添加。
/// </summary>
public class DeBuffImmune : Buff
{
}
