using UnityEngine;

/// <summary>
/// 减益效果的基类，DeBuffImmune 会挡住所有 DeBuff。
/// </summary>
public class DeBuff : Buff
{
}
