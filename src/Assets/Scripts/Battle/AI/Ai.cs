/// <summary>
/// Ai base class.
/// </summary>
public abstract class Ai{
	
	BTSelector aiRoot;
	protected Role role;
	Skill attackSkill;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Ai"/> class.
	/// </summary>
	public Ai(){
		// This path builds no tree; setting Role later builds it and binds the attack skill.
		aiRoot = new BTSelector();
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Ai"/> class.
	/// </summary>
	public Ai(Role role){
		aiRoot = new BTSelector();
		this.role = role;
		// Runs inside the base constructor, so subclass field initializers have already run but
		// subclass constructor bodies have not.
		BuildBehaviorTree();
	}
	
	/// <summary>
	/// Gets the ai root.
	/// </summary>
	public BTSelector AiRoot{
		get { return aiRoot; }
	}
		
	/// <summary>
	/// Gets or sets the role.
	/// </summary>
	public virtual Role Role {
		get { return role; }
		set {
			role = value;
			// Each assignment appends a fresh set of branches to the same root; nothing here
			// clears the earlier children.
			BuildBehaviorTree();
			OnAiRoleSet();
		}
	}
	
	/// <summary>
	/// Gets the AttackSkill.
	/// </summary>
	public Skill AttackSkill {
		get { 
			// This lazy bind covers the constructor path, which never calls OnAiRoleSet. If the
			// role has none of the three skills, the field stays null and the lookup repeats on
			// every read.
			if(attackSkill == null) {
				BindingAttackSkill();
			}
			 return attackSkill; 
		}
	}
	
	/// <summary>
	/// Build the behavior tree
	/// </summary>
	protected abstract void BuildBehaviorTree();
	
	/// <summary>
	/// Return whether executable.
	/// </summary>
	/// <returns>
	/// true - is able to execute the ai
	/// false - is not able to execute the ai
	/// </returns>
	protected abstract bool ExeRateControl();
	
	/// <summary>
	/// Execute the ai.
	/// </summary>
	/// <returns>
	/// true - execute success
	/// false - execute fail
	/// </returns>
	public bool Execute(){
		if(this.Role == null){
			return false;
		}
		
		if(!ExeRateControl()){
			return false;
		}
			
		return aiRoot.Execute();
	}
	
	/// <summary>
	/// The ai is set to a role.
	/// </summary>
	protected virtual void OnAiRoleSet() {
		BindingAttackSkill();
	}
	
	/// <summary>
	/// Binding the attack skill.
	/// </summary>
	private void BindingAttackSkill() {
		// Later matches overwrite earlier ones, so magic wins over remote, which wins over normal.
		NormalAttackSkill nomAtkSkill = Role.GetComponent<NormalAttackSkill>();
		if(nomAtkSkill != null) {
			attackSkill = nomAtkSkill;
		}
		
		RemoteNormalAttackSkill remoteNomSkill = Role.GetComponent<RemoteNormalAttackSkill>();
		if(remoteNomSkill != null) {
			attackSkill = remoteNomSkill;
		}
		
		MagicNormalAttackSkill magicNomAtkSkill = Role.GetComponent<MagicNormalAttackSkill>();
		if(magicNomAtkSkill != null) {
			attackSkill = magicNomAtkSkill;
		}
	}
		
}
