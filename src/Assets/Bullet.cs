/*
 * A pooled projectile that stays hidden until Fire. It then either flies a gravity arc toward the
 * target (Physics) or moves straight at it every frame (Spell). Init picks the mode and resets the
 * lifetime, and Fire places the bullet at the caster's fire point and launches it. When it enters
 * a role of the same type as the target, it raises SkillHittedEvent, clears the handlers and
 * returns to the GamePool; otherwise it is returned after Constant.bulletLiveTime seconds.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private Role caster;
    private BulletType bulletType;
    private float speed;
    private Transform target;
	/// <summary>
	/// Fire does nothing until one of the Init overloads has set this.
	/// </summary>
	private bool isInit=false;
    /// <summary>
    /// Only Init resets this, so a reused pooled bullet must be initialised again or it keeps its
    /// old age.
    /// </summary>
    private float liveTimePass;

    private GamePool prbSpawner;

    public delegate bool SkillHittedEventHandler(Role caster, Role hitted);
    public event SkillHittedEventHandler SkillHittedEvent;

    public Role Caster 
    {
        get { return caster; }
    }

    public void Init(float speed)
    {
        liveTimePass = 0f;
        bulletType = BulletType.Spell;
        this.speed = speed;
        isInit = true;
        // Renderer off and collider off until Fire, so a newly spawned bullet cannot hit anything
        // where it was spawned.
        renderer.enabled = false;
        if (rigidbody != null)
        {
            rigidbody.useGravity = false;
            rigidbody.velocity = Vector3.zero;
        }
        if (collider != null)
        {
            collider.enabled = false;
        }
    }
    /// <summary>
    /// Physics mode. Unlike the other overload, this one needs a Rigidbody and a Collider to be
    /// present.
    /// </summary>
    public void Init()
    {
        liveTimePass = 0f;
        bulletType = BulletType.Physics;
        isInit = true;
        renderer.enabled = false;
        rigidbody.useGravity = false;
        rigidbody.velocity = Vector3.zero;
        collider.enabled = false;
    }

    public void Fire(Role caster, Transform target)
    {
        if (!isInit)
        { return; }
        renderer.enabled = true;
        if (collider != null)
        {
            collider.enabled = true;
        }
        this.caster = caster;
        this.target = target;
        transform.position = caster.transform.position;
        // Every child Transform named "FirePoint" is visited, so if there are several, the last
        // one found sets the launch point.
        foreach (Transform t in caster.GetComponentsInChildren<Transform>())
        {
            if (t.gameObject.name == "FirePoint")
            {
                transform.position = t.position;
            }
        }

        if (bulletType == BulletType.Physics)
        {

			int dir = 0;
			if(target.position.x - transform.position.x >= 0){  dir = 1; }
			else{ dir = -1; }
		
		float dis	 = Mathf.Abs(target.position.x - transform.position.x);
        // Aims half of the target BoxCollider's extents.y above the target's position, so the
        // target must have a BoxCollider.
        float height =(target.position.y + target.GetComponent<BoxCollider>().extents.y/2f)- transform.position.y;
        float pHeight =height-dis;

        // The launch is at 45 degrees, with equal horizontal and vertical speed v. Covering
        // distance d takes d/v seconds, which gives v^2 = g*d^2 / (2*(d - height)). Example with
        // gravity.y = -9.81, d = 4 and height = 0: pHeight = -4, so v = sqrt(9.81*16/8) ≈ 4.43.
        // Mathf.Abs keeps the value under the root non-negative.
        speed = Mathf.Sqrt(Mathf.Abs(Physics.gravity.y * dis * dis / 2 / pHeight));
        rigidbody.useGravity = true;
        rigidbody.velocity = new Vector3(dir * speed, speed, 0);
        }

        if (bulletType == BulletType.Spell && rigidbody != null)
        {
            rigidbody.useGravity = false;
        }
    }

    
	// Use this for initialization
	void Start ()
    {
        prbSpawner = GlobalManager.gamePoolScript;
	}
	
	// Update is called once per frame
	protected virtual void Update ()
	{
        liveTimePass += Time.deltaTime;

        // Handlers are cleared before unspawning, so a pooled bullet does not report later hits to
        // old listeners.
        if(liveTimePass>=Constant.bulletLiveTime)
        {
            SkillHittedEvent = null;
            prbSpawner.UnspawnPrefabs(gameObject);
        }

		if(bulletType==BulletType.Physics)
        {
            Vector3 dir = rigidbody.velocity.normalized;
            float angle = 0f;
            // The two Acos branches rebuild the full heading angle of the velocity and add pi,
            // turning the bullet 180 degrees from its travel direction. Moving straight right
            // gives 180 degrees; moving straight up gives 270.
            if (dir.y <= 0f)
            {
                angle = -Mathf.Acos(dir.x / dir.magnitude)+ Mathf.PI;
            }
            else
            {
                angle = Mathf.Acos(dir.x / dir.magnitude)+Mathf.PI;
            }
            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle* 180/Mathf.PI));
        }

        if (bulletType == BulletType.Spell)
        {
            // Spell bullets re-aim at the target's current position every frame, so they follow a
            // moving target.
            transform.Translate((target.position-transform.position).normalized*Time.deltaTime*speed);
        }
	}

    void OnTriggerEnter(Collider other)
    {
        _OnTrigerEnter(other);
        
    }

    protected virtual void _OnTrigerEnter(Collider other)
    {
        Role hitted = other.GetComponent<Role>();
        // Only a Role of exactly the same runtime type as the target's Role counts; other
        // colliders are passed through.
        if (hitted == null || hitted.GetType() != target.GetComponent<Role>().GetType()) { return; }
        if (SkillHittedEvent != null)
        {
            SkillHittedEvent(Caster, other.GetComponent<Role>());
        }
        SkillHittedEvent = null;
        prbSpawner.UnspawnPrefabs(gameObject);
    }

    void OnTriggerStay(Collider other)
    {
        _OnTriggerStay(other);
    }

    protected virtual void _OnTriggerStay(Collider other)
    {

    }

    void OnTriggerExit(Collider other)
    {
        _OnTriggerExit(other);
    }

    protected virtual void _OnTriggerExit(Collider other)
    {

    }
}
