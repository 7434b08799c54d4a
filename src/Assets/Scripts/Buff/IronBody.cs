using UnityEngine;

/// <summary>
/// 钢铁之躯：Role.BeKnock 与 Character.Break 不生效。
/// </summary>
public class IronBody : Buff
{
}
