using UnityEngine;

/// <summary>
/// Assassin attack.
/// </summary>
public class AssassinAttack : Ai, RoleListener
{
/// <summary>
/// Read once, when the instance is created; later changes to these GlobalManager fields are not
/// seen here.
/// </summary>
private Role hero = GlobalManager.playerScript;
private GameObject towerGO = GlobalManager.towerGO;
private Role tower;
private bool isAttackedByPlayer;

/// <summary>
/// Initializes a new instance of the <see cref="AssassinAttack"/> class.
/// </summary>
public AssassinAttack(Role role) : base(role) {		
	// The parameterless path registers in OnAiRoleSet instead. The base constructor never calls
	// that hook, so this is the only registration on this path.
	role.RegisterRoleListener(this);
	if(towerGO != null) {
		tower = towerGO.GetComponent<Role>();
	}
}

/// <summary>
/// Initializes a new instance of the <see cref="AssassinAttack"/> class.
/// </summary>
public AssassinAttack() {		
	if(towerGO != null) {
		tower = towerGO.GetComponent<Role>();
	}
}


/// <summary>
/// The ai is set to a role.
/// </summary>
protected override void OnAiRoleSet(){
	base.OnAiRoleSet();
	role.RegisterRoleListener(this);
}

/// <summary>
/// Build the behavior tree.
/// </summary>
protected override void BuildBehaviorTree (){
	// Branch order is priority: head for the tower while invisible, vanish when the hero leaves
	// view, retaliate against the player, then fight the current target.
	BTSequence nodeSeqAtkTower = new BTSequence();
	AiRoot.AddChild(nodeSeqAtkTower);
	
	BTCondition nodeConIsInvisible = new BTCondition(ConIsInvisible);
	nodeSeqAtkTower.AddChild(nodeConIsInvisible);
	
	BTAction nodeActChangeTargetTower = new BTAction(ActChangeTargetTower);
	nodeSeqAtkTower.AddChild(nodeActChangeTargetTower);
	
	BTSequence nodeSeqEvade = new BTSequence();
	AiRoot.AddChild(nodeSeqEvade);
	
	BTCondition nodeConIsHeroOut = new BTCondition(ConIsHeroOut);
	nodeSeqEvade.AddChild(nodeConIsHeroOut);
		
	BTAction nodeActCastInvisible = new BTAction(ActCastInvisible);
	nodeSeqEvade.AddChild(nodeActCastInvisible);
	
	BTSequence nodeSeqGuard = new BTSequence();
	AiRoot.AddChild(nodeSeqGuard);
	
	BTCondition nodeConPlayerAttacked = new BTCondition(ConPlayerAttacked);
	nodeSeqGuard.AddChild(nodeConPlayerAttacked);
	
	BTAction nodeActChangeTargetHero = new BTAction(ActChangeTargetHero);
	nodeSeqGuard.AddChild(nodeActChangeTargetHero);
	
	BTSequence nodeSeqNormalAtk = new BTSequence();
	AiRoot.AddChild(nodeSeqNormalAtk);
	
	BTCondition nodeConIsTargetInScene = new BTCondition(ConIsTargetInScene);
	nodeSeqNormalAtk.AddChild(nodeConIsTargetInScene);
	
	BTSelector nodeSelAttack = new BTSelector();
	nodeSeqNormalAtk.AddChild(nodeSelAttack);
	
	BTSequence nodeSeqCanAttack = new BTSequence();
	nodeSelAttack.AddChild(nodeSeqCanAttack);
	
	BTCondition nodeConIsInAttRange = new BTCondition(ConIsInAttRange);
	nodeSeqCanAttack.AddChild(nodeConIsInAttRange);
	
	BTAction nodeActAttack = new BTAction(ActAttack);
	nodeSeqCanAttack.AddChild(nodeActAttack);
	
	BTSelector nodeSeelctMove = new BTSelector();
	nodeSelAttack.AddChild(nodeSeelctMove);
	
	BTSequence nodeSeqCanMoveLeft = new BTSequence();
	nodeSeelctMove.AddChild(nodeSeqCanMoveLeft);
	BTCondition nodeConIsOnLeft = new BTCondition(ConIsOnLeft);
	nodeSeqCanMoveLeft.AddChild(nodeConIsOnLeft);
	BTAction nodeActMoveLeft = new BTAction(ActMoveLeft);
	nodeSeqCanMoveLeft.AddChild(nodeActMoveLeft);
	
	BTAction nodeActMoveRight = new BTAction(ActMoveRight);
	nodeSeelctMove.AddChild(nodeActMoveRight);
}

/// <summary>
/// Call it before executing the ai.
/// </summary>
/// <returns>
/// True - it's OK to execute the ai
/// False - it should not execute the ai
/// </returns>
protected override bool ExeRateControl (){
	// Reviving, dead or knocked roles skip the tree entirely.
	return Role.State != RoleState.Reviving && Role.State != RoleState.Death && Role.State != RoleState.BeKnock;;
}

/// <summary>
/// Cons the is invisible.
/// </summary>
bool ConIsInvisible() {
	// False once the tower is already the target, so control falls through to the later branches.
	return Role.GetComponent<Invisible>() != null && ((Character)Role).AttackTarget != tower;
}

/// <summary>
/// Cons the is hero out.
/// </summary>
bool ConIsHeroOut() {
	// Only applies while the hero is the target and is outside view range.
	return ((Character)Role).AttackTarget == hero && !Role.IsRoleInRange(hero, Constant.viewRange, true);
}

/// <summary>
/// Acts the cast invisible.
/// </summary>
bool ActCastInvisible() {
	Role.GetComponent<InvisibleSkill>().CastSkill();
	// Clears retaliation so the guard branch doesn't retarget the hero right after vanishing.
	isAttackedByPlayer = false;
	return true;
}

/// <summary>
/// Acts the change target tower.
/// </summary>
bool ActChangeTargetTower () {
	((Character)Role).AttackTarget = tower;
	return true;
}

/// <summary>
/// Cons the player attacked.
/// </summary>
bool ConPlayerAttacked () {
	// The flag stays set until invisibility is cast. The target check stops this branch re-firing
	// while the hero is already targeted.
	return isAttackedByPlayer && ((Character)Role).AttackTarget != hero;
}

/// <summary>
/// Acts the change target hero.
/// </summary>
bool ActChangeTargetHero () {
	((Character)Role).AttackTarget = hero;
	return true;
}

/// <summary>
/// Cons the is target in scene.
/// </summary>
bool ConIsTargetInScene () {
	// The attack and side checks below dereference AttackTarget, so they rely on this null and
	// state check.
	return ((Character)Role).AttackTarget != null && ((Character)Role).AttackTarget.State != RoleState.Death && ((Character)Role).AttackTarget.State != RoleState.Reviving;
}

/// <summary>
/// Cons the is in att range.
/// </summary>
bool ConIsInAttRange () {
	return Role.IsEnemyInAttackRange(true);
}

/// <summary>
/// Acts the attack.
/// </summary>
bool ActAttack () {
	// Stops movement before attacking.
	Role.Stand();
	bool isCasting = false;
	if(AttackSkill is NormalAttackSkill) {
		isCasting = AttackSkill.CastSkill();
	} else if(AttackSkill is RemoteNormalAttackSkill) {
		isCasting = ((RemoteNormalAttackSkill)AttackSkill).CastSkill(((Character)Role).AttackTarget.transform);
	} else if(AttackSkill is MagicNormalAttackSkill) {
		isCasting = ((MagicNormalAttackSkill)AttackSkill).CastSkill(((Character)Role).AttackTarget.transform);
	}
	
	// Attacking breaks invisibility and invincibility, but only when a cast actually started.
	if(isCasting) {
		Role.RemoveBuff(Role.GetComponent<Invisible>());
		Role.RemoveBuff(Role.GetComponent<Invincible>());
	}
	
	// Returns true even when no cast happened, so the selector never falls through to movement
	// while in range.
	return true;
}

/// <summary>
/// Cons the is on left.
/// </summary>
bool ConIsOnLeft() {
	// Only Left moves left; any other result from OnSizeOf takes the move-right fallback.
	return ((Character)Role).AttackTarget.OnSizeOf(Role) == Size.Left;
}

/// <summary>
/// Acts the move left.
/// </summary>
bool ActMoveLeft () {
	Role.Move(Size.Left);
	return true;
}

/// <summary>
/// Acts the move right.
/// </summary>
bool ActMoveRight () {
	Role.Move(Size.Right);
	return true;
}

/// <summary>
/// Listener when battle unit move
/// </summary>
public void OnRoleMove (Size dir) {
	
}

/// <summary>
/// Listener when battle unit stand
/// </summary>
public void OnRoleStand (Size dir) {
	
}

/// <summary>
/// Listener when battle unit turn
/// </summary>
public void OnRoleTurn (Size dir) {
	
}

/// <summary>
/// Listener when battle unit apply damage
/// </summary>
public void OnRoleApplyDamage(DamageEvent damageEvent) {
	// NONE damage does not count as an attack. Only a source tagged "Player" sets the retaliation
	// flag.
	if(damageEvent.damageType != DamageType.NONE) {
		if(damageEvent.from.tag == "Player") {
			isAttackedByPlayer = true;
		}
	}
}
	
/// <summary>
/// Listener when battle unit cost mp
/// </summary>
/// <param name='cost'>
/// Cost.
/// </param>
public void OnRoleCostMp(float cost){
	
}
	
/// <summary>
/// Listens when a battle unit knockback.
/// </summary>
public void OnRoleKnockBack(float powerX, float powerY) {
	
}
	
/// <summary>
/// Listens when a battle unit die.
/// </summary>
public void OnRoleDie(Role role){
			
}
}
