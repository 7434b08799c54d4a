using UnityEngine;

/// <summary>
/// 免疫击飞：Role.BeKnock 不生效。
/// </summary>
public class BeKnockImmune : Buff
{
}
