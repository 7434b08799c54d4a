/// <summary>
/// Player attack.
/// </summary>
public class PlayerAttack : Ai
{
/// <summary>
/// Initializes a new instance of the <see cref="PlayerAttack"/> class.
/// </summary>
public PlayerAttack(Role role) : base(role) {
}

/// <summary>
/// Initializes a new instance of the <see cref="PlayerAttack"/> class.
/// </summary>
public PlayerAttack() {
}

/// <summary>
/// Build the behavior tree.
/// </summary>
protected override void BuildBehaviorTree (){
	BTSequence nodeSeqNormalAtk = new BTSequence();
	AiRoot.AddChild(nodeSeqNormalAtk);
	
	BTCondition nodeConIsInAttRange = new BTCondition(ConIsInAttRange);
	nodeSeqNormalAtk.AddChild(nodeConIsInAttRange);
	
	BTAction nodeActAttack = new BTAction(ActAttack);
	nodeSeqNormalAtk.AddChild(nodeActAttack);
}

/// <summary>
/// Call it before executing the ai.
/// </summary>
/// <returns>
/// True - it's OK to execute the ai
/// False - it should not execute the ai
/// </returns>
protected override bool ExeRateControl (){
	// Unlike the enemy ais, a knock does not block this one, but Casting does, so no new attack
	// starts mid-cast.
	return Role.State != RoleState.Reviving && Role.State != RoleState.Death
	&& Role.State != RoleState.Casting;
}

/// <summary>
/// Cons the is in att range.
/// </summary>
bool ConIsInAttRange () {
	return Role.IsEnemyInAttackRange(false);
}

/// <summary>
/// Acts the attack.
/// </summary>
bool ActAttack () {
	// Remote and magic casts aim at the transform of AttackTarget; the normal cast takes no
	// target.
	if(AttackSkill is NormalAttackSkill) {
		AttackSkill.CastSkill();
	} else if(AttackSkill is RemoteNormalAttackSkill) {
		((RemoteNormalAttackSkill)AttackSkill).CastSkill(((Character)Role).AttackTarget.transform);
	} else if(AttackSkill is MagicNormalAttackSkill) {
		((MagicNormalAttackSkill)AttackSkill).CastSkill(((Character)Role).AttackTarget.transform);
	}
	// Reports success whenever it is in range, whatever the cast returned.
	return true;
}
}
