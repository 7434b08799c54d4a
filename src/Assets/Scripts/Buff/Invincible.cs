using UnityEngine;

/// <summary>
/// 无敌：Role.ApplyDamage 不扣血，Role.BeKnock、Character.Break 不生效，伤害数字显示“免疫”。
/// </summary>
public class Invincible : Buff
{
}
