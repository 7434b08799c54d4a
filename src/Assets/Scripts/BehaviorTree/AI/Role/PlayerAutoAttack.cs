/*
 * Behaviour-tree AI that makes a role fight on its own. It heals when hurt and picks a monster to
 * attack. It rolls when threatened or when the target is far. In range it attacks with a special
 * or basic skill; otherwise it chases, and it finally heads back to the tower or the level-change
 * object. ActFindTarget sits ahead of ActRoll in the tree and passes it the needToRoll flag, and
 * later nodes read the AttackTarget it sets.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAutoAttack : Ai
{
	private GameObject monsterParent;
    private GameObject tower;
    /// <summary>
    /// ActFindTarget sets this when it sees threatening casters, and ActRoll clears it. It persists
    /// across ticks until a roll is cast.
    /// </summary>
    private bool needToRoll;

	public PlayerAutoAttack()
		: base()
	{
		monsterParent = GlobalManager.monsterParentGO;
	}

	public PlayerAutoAttack(Role role)
		: base(role)
	{
		monsterParent = GlobalManager.monsterParentGO;
	}

	/// <summary>
	/// Children are added to AiRoot in priority order: heal, choose target, wall handling, roll,
	/// attack in range, chase, then return to the tower.
	/// </summary>
	protected override void BuildBehaviorTree()
	{
		//释放主动技能
		BTAction actionSkill = new BTAction(ActHeal);
		AiRoot.AddChild(actionSkill);
		
		//寻找攻击目标
		BTAction actionFindTarget = new BTAction(ActFindTarget);
		AiRoot.AddChild(actionFindTarget);

        //处理场景边缘
        BTSequence sequenceFindRoadBlocked = new BTSequence();
        AiRoot.AddChild(sequenceFindRoadBlocked);
        BTCondition conditionIsWallInMid = new BTCondition(ConIsWallInMid);
        sequenceFindRoadBlocked.AddChild(conditionIsWallInMid);
        BTAction actionMoveFar = new BTAction(ActMoveFar);
        sequenceFindRoadBlocked.AddChild(actionMoveFar);

        //释放翻滚技能
        BTAction actionRoll = new BTAction(ActRoll);
        AiRoot.AddChild(actionRoll);

		//攻击距离内，攻击
		BTSequence sequenceAttack = new BTSequence();
		AiRoot.AddChild(sequenceAttack);
		BTCondition conditionInRange = new BTCondition(ConIsInAttRange);
		sequenceAttack.AddChild(conditionInRange);
		BTAction actionAttack = new BTAction(ActAttack);
		sequenceAttack.AddChild(actionAttack);
		
		//距离外，移动
		BTSequence sequenceMove = new BTSequence();
		AiRoot.AddChild(sequenceMove);
		BTCondition conditionTargetInScene = new BTCondition(ConIsTargetInScene);
		sequenceMove.AddChild(conditionTargetInScene);
		BTSelector selectorMove = new BTSelector();
		sequenceMove.AddChild(selectorMove);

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

		BTAction actionTurnBack = new BTAction(ReturnToTower);
		AiRoot.AddChild(actionTurnBack);
	}

	protected override bool ExeRateControl()
	{
		// Random.Range(0, 5) on ints yields 0 to 4. Out of attack range the tree therefore runs on
		// about one call in five, and in range it runs every call, unless the role is dead,
		// reviving or casting.
		return Role.State != RoleState.Reviving && Role.State != RoleState.Death
            && Role.State != RoleState.Casting
            && (Random.Range(0, 5) == 0 || Role.IsEnemyInAttackRange(true));
	}

	//决定是否释放治疗技能
	bool ActHeal()
	{
		WrapSkill wrapskill = Role.GetComponent<WrapSkill>();
		
		// For example, Hp 60 of 100 gives 0.6, below 0.7, so a ready skill is cast. The method
		// returns false whether it casts or not.
		if (wrapskill != null && wrapskill.IsReady && (float)Role.Hp / (float)Role.MaxHp < 0.7f)
		{
			wrapskill.CastSkill();
		}
		return false;
	}

	bool ActFindTarget()
	{
		float minDist	= float.PositiveInfinity;
        bool foundTowerTarget = false;
		Role newTarget	= null;
        int monsterHit = 0;

		Monster[] monsters = monsterParent.GetComponentsInChildren<Monster>();
		foreach (Monster monster in monsters)
		{
			//忽略死亡的怪物
			if (monster.State == RoleState.Death || monster.State == RoleState.Reviving)
				continue;

			//忽略逃跑状态的怪物
			if (monster.GetAi<RangedMove>() as RangedMove != null && (monster.GetAi<RangedMove>() as RangedMove).IsEscaping)
				continue;

			//比较距离
			float dist = Mathf.Abs(Role.gameObject.transform.position.x - monster.gameObject.transform.position.x);
            // A casting monster counts toward rolling when its FaceDir equals what OnSizeOf
            // reports for the role. Five of these in one scan, or any such boss, sets needToRoll.
            // monsterHit is local, so the count restarts on each call.
            if (!needToRoll && monster.IsCasting && Role.OnSizeOf(monster) == monster.FaceDir)
            {
				monsterHit++;
                if(monsterHit >= 5)
                    needToRoll = true;

                if (monster.MonsterData.type == MonsterType.Boss)
                    needToRoll = true;
            }

			if(GlobalManager.towerGO != null){
				float	towerDist = Mathf.Abs(GlobalManager.towerGO.transform.position.x - monster.gameObject.transform.position.x);
				// Monsters more than 1200 from the tower on x are dropped as targets, although the
				// check above has already counted them toward rolling.
				if (towerDist > 1200) continue;
				//优先锁定攻击塔的怪物
				if (monster.AttackTarget is Tower) {
					if (!foundTowerTarget){
						// The first tower attacker resets minDist, discarding any nearest-to-role
						// pick so far. From then on only tower attackers can win, ranked by their
						// distance to the tower.
						minDist = float.PositiveInfinity;
						foundTowerTarget = true;
					}
					
					if (towerDist < minDist) {
						minDist = towerDist;
						newTarget = monster;
					}
				}
			}
			if (!foundTowerTarget && dist < minDist) {
				minDist = dist;
				newTarget = monster;
			}
		}
		((Character)Role).AttackTarget = newTarget;
		return false;
	}

	//决定是否释放翻滚
	bool ActRoll()
	{
		RollSkill rollSkill = Role.GetComponent<RollSkill>();
		if (rollSkill != null && rollSkill.IsReady)
        {
            // A pending roll is cast in whatever direction the role already faces, then cleared.
            if (needToRoll)
            {
                rollSkill.CastSkill();
                needToRoll = false;
                return true;
            }

			if (((Character)Role).AttackTarget != null)
			{
				// With a roll distance of 500, a target more than 400 away on x triggers a roll,
				// after the role turns opposite to the side OnSizeOf reports.
				float dist = Mathf.Abs(Role.transform.position.x - ((Character)Role).AttackTarget.transform.position.x);
				//如果超过翻滚距离的80% 进行翻滚，创造远离居民的机会
				if (dist > rollSkill.GetRollDistance() * 0.8f)
				{ 
					//背朝目标翻滚
					if (Role.OnSizeOf(((Character)Role).AttackTarget) == Size.Right)
					{
						Role.Turn(Size.Left);
					}
					else if (Role.OnSizeOf(((Character)Role).AttackTarget) == Size.Left)
					{
						Role.Turn(Size.Right);
					}
					rollSkill.CastSkill();
                    needToRoll = false;
					return true;
				}
			}
		}
		return false;
	}

	//判断目标物是否存在场景中
	bool ConIsTargetInScene()
	{
		return ((Character)Role).AttackTarget != null 
            && ((Character)Role).AttackTarget.State != RoleState.Death 
            && ((Character)Role).AttackTarget.State != RoleState.Reviving;
	}
	
	//判断是否在攻击范围
	bool ConIsInAttRange()
	{
		return Role.IsEnemyInAttackRange(true);	
	}

	bool ConIsWallInMid()
	{
		if (((Character)Role).AttackTarget == null)
		{
			return false;
		}
		// This is true when the role is right of the left wall and the target left of it, or in
		// the mirror case at the right wall. && binds tighter than ||, so each wall's pair of
		// tests goes together.
		if (Role.transform.position.x > GlobalManager.wallLeftGO.transform.position.x && GlobalManager.wallLeftGO.transform.position.x > ((Character)Role).AttackTarget.transform.position.x
			|| Role.transform.position.x < GlobalManager.wallRightGO.transform.position.x && GlobalManager.wallRightGO.transform.position.x < ((Character)Role).AttackTarget.transform.position.x)
		{
			return true;
		}
		return false;
	}

	bool ActMoveFar()
	{
		// Within 1600 on x the role moves to the side OnSizeOf reports for the target; beyond that
		// it stands. It returns true either way.
		if (Mathf.Abs(Role.transform.position.x - ((Character)Role).AttackTarget.transform.position.x) < 1600)
		{
			if (Role.OnSizeOf(((Character)Role).AttackTarget) == Size.Left)
			{
				Role.Move(Size.Left);
			}
			else
			{
				Role.Move(Size.Right);
			}
		}
		else
		{
			Role.Stand();
		}

		return true;
	}

	//决定是否释放攻击技能，如果不达到技能释放条件则释放普通攻击技能
	bool ActAttack()
	{
		// A special skill qualifies only if it is ready and MP is above its own share: tornado
		// 50%, earthquake 40%, assault 30%. At 45 of 100 MP only the last two can qualify, and
		// Random.Range's exclusive upper bound picks uniformly among them.
		List<Skill> readySkills = new List<Skill>();
		//TornadoSkill
		TornadoSkill tornadoSkill = Role.GetComponent<TornadoSkill>();
		if (tornadoSkill != null && tornadoSkill.IsReady && (float)Role.Mp / (float)Role.MaxMp > 0.5f)
		{
			readySkills.Add(tornadoSkill);
		}
		//EarthquakeSkill
		EarthquakeSkill earthquakeSkill = Role.GetComponent<EarthquakeSkill>();
		if (earthquakeSkill != null && earthquakeSkill.IsReady && (float)Role.Mp / (float)Role.MaxMp > 0.4f)
		{
			readySkills.Add(earthquakeSkill);
		}
		//Other Skill
		AssaultSkill assaultSkill = Role.GetComponent<AssaultSkill>();
		if (assaultSkill != null && assaultSkill.IsReady && (float)Role.Mp / (float)Role.MaxMp > 0.3f)
		{
			readySkills.Add(assaultSkill);
		}

		if (readySkills.Count > 0)
		{
			readySkills[Random.Range(0, readySkills.Count)].CastSkill();
			return true;
		}
		// Otherwise the role stands and falls back to the basic attack. Ranged and magic kinds aim
		// at the target's transform.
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

    bool ReturnToTower()
    {
        // The destination is the tower if one exists, else the level-change object while its
        // entrance is open. The role walks toward it until within 100 on x, then stands.
        GameObject go = null;
        if (GlobalManager.towerGO != null)
        {
            go = GlobalManager.towerGO;
        }
        else if (GlobalManager.levelScreenChangingScript.IsEntrenceOpen())
        {
            go = GlobalManager.levelScreenChangingScript.gameObject;
        }
        if (go != null)
        {
            if (Mathf.Abs(go.transform.position.x - Role.gameObject.transform.position.x) > 100f)
            {
                if (go.transform.position.x > Role.gameObject.transform.position.x)
                {
                    Role.Move(Size.Right);
                }
                else
                {
                    Role.Move(Size.Left);
                }
            }
            else
            {
                Role.Stand();
            }
        }
        else
        {
            Role.Stand();
        }
        return true;
    }
}
