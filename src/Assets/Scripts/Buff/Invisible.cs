using UnityEngine;

/// <summary>
/// 隐身：各技能的命中过滤会排除带隐身的角色，BuffEffectController 使其半透明。
/// </summary>
public class Invisible : Buff
{
}
