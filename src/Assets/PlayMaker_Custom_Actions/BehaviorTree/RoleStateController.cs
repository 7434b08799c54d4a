/*
 * Holds a role's current RoleState and works it out by running a fixed behavior tree that Init
 * builds once. The tree is not run each frame: it runs only when State is read, and each read runs
 * it again. The root selector has two children. The first is a sequence that checks IsGrounded and
 * then picks among revive or death, dizzy, break, casting and moving, with Standing as the last
 * child. The second is a selector for the airborne states, Jump and BeKnock. Every action node
 * writes the shared state field and returns true. Reading State before Init returns the enum's
 * default value without running any node.
 */
using UnityEngine;

public class RoleStateController {

	Role role;
	RoleState state;
	
	BTSelector selRoot;
	
	/// <summary>
	/// Each read runs the whole tree before returning, so two reads in one frame run it twice and
	/// may give different results if the role changed in between.
	/// </summary>
	public RoleState State {
		get { 
			Update();
			return state;	
		}
	}
	
	/// <summary>
	/// Must run before State is read, because every condition dereferences role. The initial
	/// Standing value is only kept until the first read runs the tree.
	/// </summary>
	public void Init(Role role) {
		
		state = RoleState.Standing;
		this.role = role;
		
		selRoot = new BTSelector();
		
		// These node references are locals, so once Init returns the tree is reachable only
		// through selRoot.
		BTSequence seq1, seq3, seq4, seq5, seq6, seq7, seq8, seq9, seq10;
		BTSelector sel3, sel4, selRoot8;
		BTCondition con3, con6, con9, con13, con16, con19, conE30, con24, con27;
		BTAction act10, act11, act14, act17, act20, actE31, act21, act25, act28;
		#region Root
		
		seq1 = new BTSequence();
		selRoot.AddChild(seq1);
		{
			
			//如果在地面上，进入子选择节点
			con3 = new BTCondition(Con3);
			seq1.AddChild(con3);
			
			sel3 = new BTSelector();
			seq1.AddChild(sel3);
			{
				
				// Death branch: it applies when Hp is at or below MinHp, and then chooses between
				// reviving and dying.
				seq3 = new BTSequence();
				sel3.AddChild(seq3);
				{
					
					//如果生命为0
					con6 = new BTCondition(Con6);
					seq3.AddChild(con6);
					
					sel4 = new BTSelector();
					seq3.AddChild(sel4);
					{
						
						//复活状态
						seq5 = new BTSequence();
						sel4.AddChild(seq5);
						{
							con9 = new BTCondition(Con9);
							seq5.AddChild(con9);
							
							act10 = new BTAction(Act10);
							seq5.AddChild(act10);
						}
						
						//死亡状态
						act11 = new BTAction(Act11);
						sel4.AddChild(act11);
					}
				}
				
				//眩晕状态
				seq4 = new BTSequence();
				sel3.AddChild(seq4);
				{
					con13 = new BTCondition(Con13);
					seq4.AddChild(con13);
					
					act14 = new BTAction(Act14);
					seq4.AddChild(act14);
				}
				
				//break 状态
				seq6 = new BTSequence();
				sel3.AddChild(seq6);
				{
					con16 = new BTCondition(Con16);
					seq6.AddChild(con16);
					
					act17 = new BTAction(Act17);
					seq6.AddChild(act17);
				}
				
				//cast 状态
				seq7 = new BTSequence();
				sel3.AddChild(seq7);
				{
					con19 = new BTCondition(Con19);
					seq7.AddChild(con19);
					
					act20 = new BTAction(Act20);
					seq7.AddChild(act20);
				}
				
				//行走状态
				seq8 = new BTSequence();
				sel3.AddChild(seq8);
				{
					conE30 = new BTCondition(ConE30);
					seq8.AddChild(conE30);
					
					actE31 = new BTAction(ActE31);
					seq8.AddChild(actE31);
				}
				
				//其他状态：
				act21 = new BTAction(Act21);
				sel3.AddChild(act21);
			}
		}
		#endregion
		
		#region 空中selector
		// Added as the second child of the root, after the grounded sequence whose first step is
		// the IsGrounded check.
		selRoot8 = new BTSelector();
		selRoot.AddChild(selRoot8);
		
		//如果非被击退状态
		seq9 = new BTSequence();
		selRoot8.AddChild(seq9);
		{
			con24 = new BTCondition(Con24);
			seq9.AddChild(con24);
			
			act25 = new BTAction(Act25);
			seq9.AddChild(act25);
		}
		
		//被击退状态
		seq10 = new BTSequence();
		selRoot8.AddChild(seq10);
		{
			con27 = new BTCondition(Con27);
			seq10.AddChild(con27);
			
			act28 = new BTAction(Act28);
			seq10.AddChild(act28);
		}
		#endregion
	}
	
	
	void Update() {
		if (selRoot != null) {
			selRoot.Execute();	
		}
	}
	
	
	//---------------------------------------
	#region Node Functions
	bool Con3() {
		
		return role.IsGrounded;
	}
	
	bool Con6() {
		
		return role.Hp <= role.MinHp;
	}
	
	bool Con9() {
		// True only when an ImmortalSkill component exists and it is either ready or already
		// calling a revive. The component is looked up as many as three times.
		return role.GetComponent<ImmortalSkill>() != null && (role.GetComponent<ImmortalSkill>().IsReady|| role.GetComponent<ImmortalSkill>().ReviveCalling);
	}
	
	bool Act10() {
		
		state = RoleState.Reviving;
		return true;
	}
	
	bool Act11() {
		
		state = RoleState.Death;
		return true;
	}
	
	bool Con13() {
		
		return role.GetComponent<Dizzy>() != null;
	}
	
	bool Act14() {
		
		state = RoleState.Dizzying;
		return true;
	}
	
	bool Con16() {
		
		return role.IsBreak;
	}
	
	bool Act17() {
		
		state = RoleState.Break;
		return true;
	}
	
	bool Con19() {
		
		// The role must be a Character here; otherwise the cast gives null and reading IsCasting
		// throws.
		return (role as Character).IsCasting;
	}
	
	bool Act20() {
		
		state = RoleState.Casting;
		return true;
	}
	
	bool Act21() {
		
		state = RoleState.Standing;
		return true;
	}
	
	
	
	bool Con24() {
		
		// Con24 and Con27 test exact opposites, so an airborne role always matches one of Jump or
		// BeKnock.
		return !role.IsBeKnock;
	}
	
	bool Act25() {
		
		state = RoleState.Jump;
		return true;
	}
	
	bool Con27() {
		
		return role.IsBeKnock;
	}
	
	bool Act28() {
		
		state = RoleState.BeKnock;
		return true;
	}
	
	
	bool ConE30() {
		
		// Checks the move-left and move-right request flags on the role rather than its actual
		// velocity.
		return role.IsMoveLeftCalled || role.IsMoveRightCalled;
	}
	
	bool ActE31() {
		
		state = RoleState.Moving;
		return true;
	}
	#endregion
}
