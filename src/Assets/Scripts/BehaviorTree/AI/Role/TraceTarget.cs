//追--打目标的 Al
using UnityEngine;

public class TraceTarget : Ai 
{
	/// <summary>
	/// This stays null without a tower object, and then the tree has no target-switching branches.
	/// </summary>
	private Role tower;
    /// <summary>
    /// hero and towerGO are read from GlobalManager once, when the instance is created; later
    /// changes there are not seen.
    /// </summary>
    private Role hero = GlobalManager.playerScript;
    private GameObject towerGO = GlobalManager.towerGO;

    public TraceTarget(Role role)
		: base(role)
	{
        if (towerGO != null)
        {
            tower = towerGO.GetComponent<Role>();
        }
	}
	
	public TraceTarget()
		: base()
	{
		if (towerGO != null)
        {
            tower = towerGO.GetComponent<Role>();
        }	
	}
	
	/// <summary>
	/// Root children, in order: the two target swaps (only with a tower), attack in range, chase a
	/// live target, then idle.
	/// </summary>
	protected override void BuildBehaviorTree()
	{
        if (tower != null)
        {
            BTSequence sequenceOutChangeTarget2Tower = new BTSequence();
            AiRoot.AddChild(sequenceOutChangeTarget2Tower);
            BTCondition conditionIsHeroOut2Tower = new BTCondition(ConIsHeroOut);
            sequenceOutChangeTarget2Tower.AddChild(conditionIsHeroOut2Tower);
            BTAction actionChangeTower = new BTAction(ActChangeTargetTower);
            sequenceOutChangeTarget2Tower.AddChild(actionChangeTower);

            BTSequence sequenceInChangeTarget2Hero = new BTSequence();
            AiRoot.AddChild(sequenceInChangeTarget2Hero);
            BTCondition conditionIsHeroIn = new BTCondition(ConIsHeroIn);
            sequenceInChangeTarget2Hero.AddChild(conditionIsHeroIn);
            BTAction actionChangeHero = new BTAction(ActChangeTargetHero);
            sequenceInChangeTarget2Hero.AddChild(actionChangeHero);
        }

		BTSequence sequenceAttack = new BTSequence();
		AiRoot.AddChild(sequenceAttack);
		BTCondition conditionInRange = new BTCondition(ConIsInAttRange);
		sequenceAttack.AddChild(conditionInRange);
		BTAction actionAttack = new BTAction(ActAttack);
		sequenceAttack.AddChild(actionAttack);

		BTSequence sequenceTrace = new BTSequence();
		AiRoot.AddChild(sequenceTrace);
		BTCondition conditionTargetInScene = new BTCondition(ConIsTargetInScene);
		sequenceTrace.AddChild(conditionTargetInScene);
		BTSelector selectorMove = new BTSelector();
		sequenceTrace.AddChild(selectorMove);

		BTSelector selectorMoveInner = new BTSelector();
		selectorMove.AddChild(selectorMoveInner);
		
		BTSequence sequenceMoveLeft = new BTSequence();
		selectorMoveInner.AddChild(sequenceMoveLeft);
		BTCondition conditionOnLeft = new BTCondition(ConIsOnLeft);
		sequenceMoveLeft.AddChild(conditionOnLeft);
		BTAction actionMoveLeft = new BTAction(ActMoveLeft);
		sequenceMoveLeft.AddChild(actionMoveLeft);
		
		BTAction actionMoveRight = new BTAction(ActMoveRight);
		selectorMoveInner.AddChild(actionMoveRight);

		BTAction actionIdle = new BTAction(ActIdle);
		AiRoot.AddChild(actionIdle);
	}

	protected override bool ExeRateControl()
	{
		// The tree is blocked while the role is casting, reviving, dead or knocked back. Otherwise
		// it runs when an enemy is in range and the basic attack is ready, or on a one-in-thirty
		// roll (Random.Range(0, 30) yields 0 to 29).
		return Role.State != RoleState.Casting && Role.State != RoleState.Reviving 
            && Role.State != RoleState.Death && Role.State != RoleState.BeKnock 
            && (Random.Range(0, 30) == 0 || (Role.IsEnemyInAttackRange(true) && AttackSkill.IsReady));
	}

	//检查英雄是否离开视野
	bool ConIsHeroOut()
	{
        // Together with ConIsHeroIn this toggles the target between hero and tower by
        // Constant.viewRange. Each fires only from the other's target, so a target that is neither
        // is never replaced here.
        return ((Character)Role).AttackTarget == hero && !Role.IsRoleInRange(hero, Constant.viewRange, true);
	}

	//把目标切换为塔
	bool ActChangeTargetTower()
	{
		((Character)Role).AttackTarget = tower;
		return true;
	}

	//检查英雄是否进入视野
	bool ConIsHeroIn()
	{
        return ((Character)Role).AttackTarget == tower && Role.IsRoleInRange(hero, Constant.viewRange, true);
	}

	//把目标切换为英雄
	bool ActChangeTargetHero()
	{
        ((Character)Role).AttackTarget = hero;
		return true;
	}

	//内部条件。 移动目标是否在场景内存在
	bool ConIsTargetInScene()
	{
        // This guards the chase branch: ConIsOnLeft dereferences AttackTarget, so it runs only
        // after this check passes.
        return ((Character)Role).AttackTarget != null && ((Character)Role).AttackTarget.State != RoleState.Death && ((Character)Role).AttackTarget.State != RoleState.Reviving;
	}
	
	//是否在攻击对象的攻击范围
	bool ConIsInAttRange()
	{
        return Role.IsEnemyInAttackRange(true);	
	}
	
	//具体攻击行为。 
	bool ActAttack()
	{
		// Movement stops before the attack is cast. Ranged and magic kinds aim at the target's
		// transform.
		Role.Stand();

		if (AttackSkill is NormalAttackSkill)
		{
			AttackSkill.CastSkill();
		}
		else if (AttackSkill is RemoteNormalAttackSkill)
		{
            ((RemoteNormalAttackSkill)AttackSkill).CastSkill(((Character)Role).AttackTarget.transform);
		}
        else if (AttackSkill is MagicNormalAttackSkill)
		{
            ((MagicNormalAttackSkill)AttackSkill).CastSkill(((Character)Role).AttackTarget.transform);
		}

		return true;
	}
	
	//判断攻击对象是否在左边
	bool ConIsOnLeft()
	{
        // A Left result from the target's OnSizeOf for this role leads to Move(Left); any other
        // result leads to Move(Right).
        return ((Character)Role).AttackTarget.OnSizeOf(Role) == Size.Left;
	}
	
	//向左移动
	bool ActMoveLeft()
	{		
		Role.Move(Size.Left);
		return true;
	}
	
	//向右移动
	bool ActMoveRight()
	{		
		Role.Move(Size.Right);
		return true;
	}

	//内部原子行为，让 AI Idle。
	bool ActIdle()
	{		
		Role.Stand();
		return true;
	}
}
