using UnityEngine;

/// <summary>
/// 眩晕：RoleStateController 让角色进入 Dizzying 状态，Skill.CastSkill 拒绝施放。
/// </summary>
public class Dizzy : DeBuff
{
}
