/*
 * Runs per-frame physics for a role. It casts a ray down to set the grounded flag, firing
 * RoleGroundedEvent only when the role lands. It turns gravity off and zeroes velocity while
 * grounded, and works out whether the left and right sides are blocked. Non-players are blocked by
 * nearby enemy roles, while players are blocked by Ground-layer walls. Jump applies a velocity
 * change. The range queries cast rays along the x axis against the role layers and, if asked, cast
 * a second ray back from the far end. Most methods expect a Role component and a rigidbody on the
 * same object.
 */
using UnityEngine;

public class RolePhysics : MonoBehaviour {
	
	public delegate void OnRoleGrounded();
	public event OnRoleGrounded RoleGroundedEvent;
	
	bool isBlockOnLeft = false;
	bool isBlockOnRight = false;
	bool isGrounded = true;
	bool isGoust = false;
	bool isTouchable = false;
	bool isAttackable = false;
	/// <summary>
	/// Includes both the Role and AiDetector layers, which are the two layers IsAttackable switches
	/// between, so the rays find roles whether or not they are attackable.
	/// </summary>
	int roleLayerMask = 1 << LayerMask.NameToLayer("Role") | 1 << LayerMask.NameToLayer("AiDetector");
	int groundLayerMask = 1 << LayerMask.NameToLayer("Ground");
	RaycastHit hit;
	bool hitted;
	
	public bool IsBlockOnLeft {
		get {
			
			return isBlockOnLeft;
		}
		
	}

	public bool IsBlockOnRight {
		get {
			
			return isBlockOnRight;
		}
		
	}
		
	public bool IsGrounded {
		get { 
			return isGrounded; 
		}
		// Setting the same value returns early, so the grounded event fires only on a
		// false-to-true change and not on every frame the role stays grounded.
		set {
			if (isGrounded == value) {
				return;	
			}
			isGrounded = value; 
			if (isGrounded && RoleGroundedEvent != null) {
				RoleGroundedEvent();	
			}
		}
	}
	
	/// <summary>
	/// Half the BoxCollider's width, for example size.x 80 gives 40. Without a BoxCollider it is 0,
	/// which makes the side rays zero length.
	/// </summary>
	public float RoleExtent {
		get {
			
			BoxCollider roleBox = GetComponent<BoxCollider>();
			if (roleBox != null) {
				
				return roleBox.size.x / 2;	
			}
			return 0f;
		}
	}
	
	public bool IsGoust {
		get { return isGoust; }
		// Sets IsTouchable to the opposite first, so a ghost loses its collider; Update also skips
		// its block checks.
		set {
			IsTouchable = !value;	
			isGoust = value;
		}
	}
	
	public bool IsTouchable {
		get { return isTouchable; }
		set {
			// The null check is on the rigidbody, but it is the collider that gets enabled or
			// disabled.
			if (gameObject.rigidbody != null) {
				gameObject.collider.enabled = value;
			}
			isTouchable = value;
		}
	}
	
	public bool IsAttackable {
		get { return isAttackable; }
		set {
			if (!value) {
				gameObject.layer = LayerMask.NameToLayer("AiDetector");
			} else {
				gameObject.layer = LayerMask.NameToLayer("Role");
			}
			isAttackable = value;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
			
		// A 10-unit ray down against Ground only. It runs before UpdateRigibody so that gravity
		// and velocity use this frame's grounded value.
		IsGrounded = Physics.Raycast(transform.position, -Vector3.up, 10f, groundLayerMask);
		UpdateRigibody();		
		
		// Both flags are cleared first so that a stale block cannot survive the early return
		// below.
		isBlockOnLeft = false;
		isBlockOnRight = false;
		if (transform == null || GetComponent<BoxCollider>() == null) {
			return;
		}
		
		if(!isGoust){
		
			hitted = Physics.Raycast(transform.position, Vector3.left, out hit, RoleExtent, roleLayerMask);
			
			// Left counts as blocked only when the ray, within half the role's width, hits a Role
			// that is an enemy and is not tagged Tower.
			isBlockOnLeft = hitted && hit.collider.gameObject.tag != "Tower" && hit.collider.gameObject.GetComponent<Role>() != null && Constant.IsEnemy(hit.collider.gameObject.GetComponent<Role>(), gameObject.GetComponent<Role>());
			hitted = Physics.Raycast(transform.position, Vector3.right, out hit, RoleExtent, roleLayerMask);
			isBlockOnRight =hitted && hit.collider.gameObject.tag != "Tower" && hit.collider.gameObject.GetComponent<Role>() != null && Constant.IsEnemy(hit.collider.gameObject.GetComponent<Role>(), gameObject.GetComponent<Role>());
	
			// For the Player, the enemy results above are overwritten: the Player is blocked only
			// by Ground-layer geometry within 100 units on each side.
			if(gameObject.tag == "Player") {
				hitted = Physics.Raycast(transform.position, Vector3.left, 100f, groundLayerMask);
				isBlockOnLeft = hitted;
				
				hitted = Physics.Raycast(transform.position, Vector3.right, 100f, groundLayerMask);
				isBlockOnRight = hitted;
			}
			
		}else{
			isBlockOnLeft = false;
			isBlockOnRight = false;
		}
		
		// A moving Player heading toward a wall within 100 units has its x velocity reversed; for
		// example, (-5, 2, 0) with a wall on the left becomes (5, 2, 0).
		if(gameObject.tag == "Player" && rigidbody.velocity != Vector3.zero){
			
			if(IsWalled(Size.Left) && rigidbody.velocity.x < 0){
				rigidbody.velocity = new Vector3(-rigidbody.velocity.x, rigidbody.velocity.y, rigidbody.velocity.z);
			}else if(IsWalled(Size.Right) && rigidbody.velocity.x > 0){
				rigidbody.velocity = new Vector3(-rigidbody.velocity.x, rigidbody.velocity.y, rigidbody.velocity.z);
			}
			
		}
	}

	/// <summary>
	/// Any value other than Left, including Up, checks to the right.
	/// </summary>
	public bool IsWalled(Size dir){
	
		if (dir == Size.Left) {
			
			return Physics.Raycast(transform.position, Vector3.left, 100f, groundLayerMask);
		}else{
			
			return Physics.Raycast(transform.position, Vector3.right, 100f, groundLayerMask);	
		}
		
	}
	
	/// <summary>
	/// While grounded, gravity is off and velocity is zeroed every frame. Below y 230 the role is
	/// snapped to y 240 with zero velocity, whether or not it is grounded.
	/// </summary>
	void UpdateRigibody() {
		
		rigidbody.useGravity = !IsGrounded;
		if (IsGrounded) {
			rigidbody.velocity = Vector3.zero;
		}
		if (gameObject.transform.position.y < 230) {
			rigidbody.velocity = Vector3.zero;
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, 240, gameObject.transform.position.z);
		}
	}
	
	/// <summary>
	/// When already airborne, velocity is cleared first so that jumps do not stack. The role is
	/// then raised 10 units and given a velocity change. Left is (-1, 1.5), Right is (1, 1.5) and
	/// Up is (0, 3), each scaled by powerX and powerY; any other direction gives zero. For example,
	/// Right with powerX 100 and powerY 200 gives (100, 300, 0). A Player facing a wall within 100
	/// units in jumpDir gets only the vertical part.
	/// </summary>
	public void Jump(Size jumpDir, float powerX, float powerY) {
	
		if (!IsGrounded) {
			rigidbody.velocity = new Vector3();
		}
		transform.Translate(Vector3.up * 10);
		Vector2 power = new Vector2();
	
		switch (jumpDir) {
			case Size.Left:
				power = new Vector2(-1.0f, 1.5f);
				break;
			case Size.Right:
				power = new Vector2(1.0f, 1.5f);
				break;
			case Size.Up:
				power = new Vector2(0f, 3f);
				break;
		}
		
		rigidbody.WakeUp();
		if(gameObject.tag == "Player") {
			if(!IsWalled(jumpDir)){
				rigidbody.AddForce(new Vector3(power.x * powerX, power.y * powerY, 0), ForceMode.VelocityChange);
			}else{
				rigidbody.AddForce(new Vector3(0f, power.y * powerY, 0), ForceMode.VelocityChange);
			}
		}else{
			rigidbody.AddForce(new Vector3(power.x * powerX, power.y * powerY, 0), ForceMode.VelocityChange);
		}
		
	}
	
	/// <summary>
	/// Uses the Role's current facing direction.
	/// </summary>
	public bool IsEnemyInAttackRange(bool isInAndOut = true){
		return IsEnemyInAttackRange(gameObject.GetComponent<Role>().FaceDir, isInAndOut);
	}
	
	/// <summary>
	/// Casts out to the Role's AttRange and returns true at the first enemy hit; a Monster only
	/// counts its own AttackTarget. With isInAndOut, a second ray from the far end back toward the
	/// role also finds colliders that the first ray started inside, which Unity raycasts do not
	/// report.
	/// </summary>
	public bool IsEnemyInAttackRange(Size dir, bool isInAndOut = true){
	
		Vector3 attackDir;
		if (dir == Size.Left) {
			
			attackDir = Vector3.left;
		}else {
			
			attackDir = Vector3.right;	
		}
		
		bool isRoleInRange = false;
		
		RaycastHit[] hits = Physics.RaycastAll(transform.position, attackDir, GetComponent<Role>().AttRange, roleLayerMask);
		foreach (RaycastHit hit in hits) {
			
			Role role = hit.collider.gameObject.GetComponent<Role>();	
			isRoleInRange = role != null && Constant.IsEnemy(role, gameObject.GetComponent<Role>());
			if (gameObject.GetComponent<Role>() is Monster) {
				isRoleInRange = isRoleInRange && (gameObject.GetComponent<Role>() as Monster).AttackTarget == role;
			}
			if (isRoleInRange) {
				
				return isRoleInRange;
			}
		}
		
		if (isInAndOut) {
			
			Vector3 startPos = transform.position + attackDir * GetComponent<Role>().AttRange;
			hits = Physics.RaycastAll(startPos, -attackDir, GetComponent<Role>().AttRange, roleLayerMask);
			foreach (RaycastHit hit in hits) {
				
				Role role = hit.collider.gameObject.GetComponent<Role>();
				isRoleInRange = role != null && Constant.IsEnemy(role, gameObject.GetComponent<Role>());
				if (gameObject.GetComponent<Role>() is Monster) {
					isRoleInRange = isRoleInRange && (gameObject.GetComponent<Role>() as Monster).AttackTarget == role;
				}
				if (isRoleInRange) {
					
					return isRoleInRange;
				}
			}
		}
		
		// Reaching this line means no hit matched, so the value is false.
		return isRoleInRange;
	}
	
	/// <summary>
	/// Checks one specific role within AttRange, in the facing direction only.
	/// </summary>
	public bool IsRoleInAttackRange(Role role, bool isInAndOut = true) {
		return IsRoleInRange (role, GetComponent<Role>().AttRange, GetComponent<Role>().FaceDir, isInAndOut);
		
	}
	
	public bool IsRoleInRange(Role role, float distance, bool isInAndOut = true) {
		
		// True if the role is within distance on either side.
		return IsRoleInRange(role, distance, Size.Left, isInAndOut) || IsRoleInRange(role, distance, Size.Right, isInAndOut);
	}
	
	/// <summary>
	/// Matches one given role rather than any enemy. It draws a blue debug line along the outward
	/// ray for 0.3 seconds.
	/// </summary>
	public bool IsRoleInRange(Role role, float distance, Size dir, bool isInAndOut = true) {
			
		Vector3 attackDir;
		if (dir == Size.Left) {
			attackDir = Vector3.left;
		}else {
			attackDir = Vector3.right;	
		}
		
		bool isRoleInRange = false;
			
		RaycastHit[] hits = Physics.RaycastAll(transform.position, attackDir, distance, roleLayerMask);
		Debug.DrawLine(transform.position, transform.position + attackDir * distance, Color.blue, 0.3f);
		foreach (RaycastHit hit in hits) {
				
			Role hitRole = hit.collider.gameObject.GetComponent<Role>();	
			isRoleInRange = hitRole != null && hitRole == role;
			if (isRoleInRange) {
				
				return isRoleInRange;
			}
		}
		
		if (isInAndOut) {
			
			Vector3 startPos = transform.position + attackDir * distance;
			hits = Physics.RaycastAll(startPos, -attackDir, distance, roleLayerMask);
			foreach (RaycastHit hit in hits) {
				
				Role hitRole = hit.collider.gameObject.GetComponent<Role>();
				isRoleInRange = hitRole != null && hitRole == role;
				if (isRoleInRange) {
					
					return isRoleInRange;
				}
			}
		}
		
		return isRoleInRange;
	}
}
