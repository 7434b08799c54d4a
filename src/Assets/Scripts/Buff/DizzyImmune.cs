using UnityEngine;

/// <summary>
/// 免疫眩晕：BuffFactory 拒绝添加 Dizzy 和 DelyDizzy。
/// </summary>
public class DizzyImmune : Buff
{
}
