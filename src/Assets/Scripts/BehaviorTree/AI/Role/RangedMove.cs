/*
 * Escape AI for a role hit by special damage. Through its listener registration, OnRoleApplyDamage
 * sets isEscaping on any non-Normal damage. ExeRateControl only lets the tree run while that flag
 * holds, and clears it on death or revival. While escaping, the role moves as long as it is within
 * 600 of the Player-tagged object, then stands and ends the escape. PlayerAutoAttack reads
 * IsEscaping to skip these monsters.
 */
using UnityEngine;

public class RangedMove : Ai, RoleListener
{
	private bool isEscaping;
	
	public RangedMove (Role role) : base (role)
	{
		role.RegisterRoleListener(this); 
	}
	
	/// <summary>
	/// For this constructor, registration happens in OnAiRoleSet once a role is assigned.
	/// </summary>
	public RangedMove () : base ()
	{
	}
	
	public bool IsEscaping
	{
		get {return isEscaping;}
	}
	
	protected override void OnAiRoleSet ()
	{
		base.OnAiRoleSet();
		role.RegisterRoleListener (this); 
	}

	protected override void BuildBehaviorTree ()
	{
		BTSequence mainSequence = new BTSequence();
		AiRoot.AddChild (mainSequence);
		
		BTCondition conditionInAttacked = new BTCondition(ConInAttacked);
		mainSequence.AddChild(conditionInAttacked);
		BTSelector selector = new BTSelector();
		mainSequence.AddChild(selector);
		
		BTSequence sequenceOnlyIdle = new BTSequence();
		selector.AddChild(sequenceOnlyIdle);
		BTCondition conditionRolePostion = new BTCondition(ConRolePosition);
		sequenceOnlyIdle.AddChild(conditionRolePostion);
		BTSelector selectorMove = new BTSelector();
		sequenceOnlyIdle.AddChild(selectorMove);
		
		BTSequence sequenceMoveRight = new BTSequence();
		selectorMove.AddChild(sequenceMoveRight);
		BTCondition conditionOnLeft = new BTCondition(ConIsOnLeft);
		sequenceMoveRight.AddChild(conditionOnLeft);
		BTAction actionMoveRight = new BTAction(ActMoveRight);
		sequenceMoveRight.AddChild(actionMoveRight);
		
		BTAction actionMoveLeft = new BTAction(ActMoveLeft);
		selectorMove.AddChild(actionMoveLeft);
		
		BTAction actionIdle = new BTAction(ActIdle);
		selector.AddChild(actionIdle);
	}
	
	protected override bool ExeRateControl()
	{
		if (Role.State == RoleState.Reviving || Role.State == RoleState.Death)
			isEscaping = false;
		return isEscaping;
	}
	
	private bool ConInAttacked()
	{
		return isEscaping;
	}
	
	//英雄的位置是否小于 600
	bool ConRolePosition()
    {
        // The Player-tagged object is looked up on every call, and distance is measured on x only.
        return Mathf.Abs(GameObject.FindGameObjectWithTag("Player").transform.position.x - Role.transform.position.x) < 600f;
    }
	
	//判断对方是否在左边
    bool ConIsOnLeft()
    {
        return GameObject.FindGameObjectWithTag("Player").GetComponent<Role>().OnSizeOf(Role) == Size.Left;
    }

    //向右移动
    bool ActMoveRight()
    {
		Role.Move(Size.Right);
        return true;
    }
	
	//向左移动
	bool ActMoveLeft()
	{
		Role.Move(Size.Left);
		return true;
	}	
	
	bool ActIdle()
	{
		Role.Stand();
		// This is reached once the player is 600 or more away. Clearing the flag stops the tree
		// until the next special hit.
		isEscaping = false;
		return true;
	}
	
	public void OnRoleMove (Size dir)
	{
	}
	
	public void OnRoleStand (Size dir)
	{
	}
	
	public void OnRoleTurn (Size dir)
	{
	}

	public void OnRoleApplyDamage (DamageEvent damageEvent)
	{
        if (damageEvent.damageType != DamageType.Normal)
			isEscaping = true;
	}

	public void OnRoleCostMp (float cost)
	{
	}
	
	public void OnRoleKnockBack (float powerX, float powerY)
	{
	}
	
	public void OnRoleDie (Role role)
	{
	}
}
