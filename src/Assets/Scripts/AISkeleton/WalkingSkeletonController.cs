using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Enemy that walks toward the player when either horizontal ray finds it, deals damage on one
/// attack frame, takes damage from heavy impacts and saw blades, and fades out after dying.
/// </summary>
public class WalkingSkeletonController : MonoBehaviour
{
	//Put "Player" object after scene load in this variable
	private GameObject player;

	//The animator attached to this object
	private Animator animator;

	//The sprite renderer attached to this object
	private SpriteRenderer spriteRenderer;

	//A layermask that only allows skellies to look for the player
	public LayerMask targets;

	//How far the script will look for the player
	public float followRange = 10f;

	//The speed at which the skellies walk
	public float followSpeed = 10f;

	//The force of which the skellies start walking
	public float followAccelerationForce = 1000f;

	//How much damage will Slain Soul take on player hit
	public int damagePerHit = 1;

	//The result of the first raycast
	private RaycastHit2D lookRight;

	//The result of the secont raycast
	private RaycastHit2D lookLeft;

	public GameObject hitSound;

	//Wether the player hit the skelley this round
	private bool hitted;

	//The starting health of the skellie
	float maxHealth;

	public GameObject healthBar;

	//Health and death handling for skellies
	public int health = 100;
	private bool dead;
	private bool deathStarted;
	private BoxCollider2D collider;
	public float destroyAfterSeconds = 3;

	public GameObject deathSound;
	public GameObject hitDamageSound;

	private SpriteRenderer healthSprite;

	float hurtCooldownTime = 0.5f;
	/// <summary>
	/// Counts down in Update, and hits only count once it drops below 0, so the first 0.5 s after
	/// spawn and after each hit deal no damage.
	/// </summary>
	float hurtCooldownTimer = 0.5f;
    
	// Use this for initialization
	void Start()
	{
		player = GameObject.Find("Essentials/Player/Player body");
		animator = GetComponent<Animator>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		hitted = false;

		dead = false;
		deathStarted = false;
		collider = GetComponent<BoxCollider2D>();

		// maxHealth is a float so health/maxHealth below divides as floats; with two ints it would
		// give only 0 or 1.
		maxHealth = health;
		healthSprite = healthBar.GetComponent<SpriteRenderer> ();

	}

	// Update is called once per frame
	void Update()
	{
		//Fix health value;
		if(health <= 0){
			health = 0;
		}
		//Update the healthybattybarbar
		healthBar.transform.localScale = new Vector3(Mathf.Max(0,health/maxHealth*2),0.15f, 1f);
		// Above half health red rises toward 1 while green stays 1; at or below half red is 1 and
		// green falls to 0. With maxHealth 100, health 75 gives (0.5, 1, 0) and health 25 gives
		// (1, 0.5, 0).
		healthSprite.color = health > 0.5f * maxHealth ? new Vector4 (Mathf.Min(1,(maxHealth - health)/(maxHealth/2)), 1, 0, 1) : new Vector4 (1, Mathf.Max(0,health/(maxHealth/2)), 0, 1);
		
		//If the skellie just died
		if(health<=0&&!deathStarted){
			Instantiate (deathSound, transform.position, Quaternion.identity);
			//Die
			dead = true;
			//Start the death animationzoration
			animator.SetBool ("Dying", true);
			//Stop doing skelly things
			animator.SetBool ("Walking", false);
			animator.SetBool ("Idling", false);
			animator.SetBool ("Attacking", false);
			//remembah that you're just a skeleton and need to remember that you just DIED
			deathStarted = true;

		}
		//If you're ded
		if (dead) {
			
			//Make the collider smallerererer
			Vector2 currentColliderSize = collider.size;
			Vector2 currentColliderOffset = collider.offset;
			// Each frame closes a 4*deltaTime share of the remaining gap toward the lying-down
			// box, so the collider eases into shape instead of snapping.
			currentColliderSize.x = Mathf.Lerp (collider.size.x, 4.08f, 4 * Time.deltaTime);
			currentColliderSize.y = Mathf.Lerp (collider.size.y, 0.52f, 4 * Time.deltaTime);

			currentColliderOffset.x = Mathf.Lerp (collider.offset.x, -0.56f, 4 * Time.deltaTime);
			currentColliderOffset.y = Mathf.Lerp (collider.offset.y, -1.71f, 4 * Time.deltaTime);

			collider.size = currentColliderSize;
			collider.offset = currentColliderOffset;
			// The circle collider is turned off so only the shrunken box stays solid after death.
			GetComponent<CircleCollider2D> ().enabled = false;


		}
		//Begin the destroying of skellie!
		if (spriteRenderer.sprite.name == "SkeletonDeath_17" && !IsInvoking("StartDestroying") && !IsInvoking("FadeAndDestroyObject")) {
			Invoke ("StartDestroying", destroyAfterSeconds);
		}
		//Raycast followRange units right and left
		lookRight = Physics2D.Raycast (transform.position, Vector3.right, followRange, targets);
		lookLeft = Physics2D.Raycast (transform.position, Vector3.left, followRange, targets);
		
		//If skellie is alive
		if (!dead) {
			//This merely plays a sounderinoorwienwidopai
			if (spriteRenderer.sprite.name == "SkeletonAttack_11" && !hitted) {
				hitSound.GetComponent<AudioSource> ().Play ();
			}
			//Do the next stuff when the first raycast hits the player
			if (lookRight.collider != null && LayerMask.LayerToName (lookRight.collider.gameObject.layer) == "Player") {
				Debug.DrawLine (transform.position, new Vector3 (transform.position.x + followRange, transform.position.y, transform.position.z), Color.green);
				Debug.DrawLine (transform.position, new Vector3 (transform.position.x - followRange, transform.position.y, transform.position.z), Color.red);
		
				//Look at the player (i.e look right)
				transform.localScale = Vector3.one;
		
				//If the skellie is not attacking, walk towards the player
				if (!animator.GetBool ("Attacking")) {
					//Move right
					if (Mathf.Abs(GetComponent<Rigidbody2D> ().velocity.x) < followSpeed) {
						GetComponent<Rigidbody2D> ().AddForce (Vector3.right * followAccelerationForce * Time.deltaTime);
					}
					//Not idle
					animator.SetBool ("Idling", false);
					//yes walk
					animator.SetBool ("Walking", true);
				//If the skell is attacking
				} else if (animator.GetBool ("Attacking")) {
					//If the skell is inthehitsthepose and the player wasnt already hit
					if (spriteRenderer.sprite.name == "SkeletonAttack_11" && !hitted) {
						//Reducealldegreesofdrunkness
						GameObject.Find("Essentials/Player/Player body").GetComponent<PlayerStatus>().ReduceDrunknessByAmount(Mathf.RoundToInt(damagePerHit*UnityEngine.Random.Range(0.8f,1.2f))); 
						// hitted latches after one hit so a swing damages once even if frame 11
						// lasts several Updates; frame 12 clears it.
						hitted = true;
					//Else if the skell is leaving the thehitsthespot and the player wasnt already hit
					} else if (spriteRenderer.sprite.name == "SkeletonAttack_12" && hitted) {
						//We done
						hitted = false;
					}
				}
			//Do the next stuff when the second raycast hits the player (look left)
			} else if (lookLeft.collider != null && LayerMask.LayerToName (lookLeft.collider.gameObject.layer) == "Player") {
				Debug.DrawLine (transform.position, new Vector3 (transform.position.x - followRange, transform.position.y, transform.position.z), Color.green);
				Debug.DrawLine (transform.position, new Vector3 (transform.position.x + followRange, transform.position.y, transform.position.z), Color.red);
		
				//Look left
				transform.localScale = new Vector3 (-1,1,1);
		
				//If the skellie is not in the serve hit spot
				if (!animator.GetBool ("Attacking")) {
					//Walk leftwards
					if (Mathf.Abs(GetComponent<Rigidbody2D> ().velocity.x) < followSpeed) {
						GetComponent<Rigidbody2D> ().AddForce (Vector3.left * followAccelerationForce * Time.deltaTime);
					}
					//Skell not idle no more
					animator.SetBool ("Idling", false);
					//Keep walkinnn
					animator.SetBool ("Walking", true);
				//If the skell just gave itself the finest serve hit
				} else if (animator.GetBool ("Attacking")) {
					//And hasnt been given out to all noobs
					if (spriteRenderer.sprite.name == "SkeletonAttack_11" && !hitted) {
						//Noobie get punished
						GameObject.Find("Essentials/Player/Player body").GetComponent<PlayerStatus>().ReduceDrunknessByAmount(Mathf.RoundToInt(damagePerHit*UnityEngine.Random.Range(0.8f,1.2f)));
						hitted = true;
						//Exits endpoint
					} else if (spriteRenderer.sprite.name == "SkeletonAttack_12" && hitted) {
						hitted = false;
					}
				}
			//If neither of the rays have hit the player
			} else {
				//Stop walkingggggg
				GetComponent<Rigidbody2D>().velocity = new Vector3(0,GetComponent<Rigidbody2D>().velocity.y,0);
				//Null rays
				Debug.DrawLine (transform.position, new Vector3 (transform.position.x - followRange, transform.position.y, transform.position.z), Color.red);
				Debug.DrawLine (transform.position, new Vector3 (transform.position.x + followRange, transform.position.y, transform.position.z), Color.red);
				//If not in hittender state
				if (!animator.GetBool ("Attacking")) {
					//Idle mode on
					animator.SetBool ("Idling", true);
					//Walks stop
					animator.SetBool ("Walking", false);
				}
			}
		}
		//Cooldown timer countdown
		hurtCooldownTimer -= Time.deltaTime;

	}
	//Fading destroy skelly on death loop activator
	void StartDestroying()
	{
		// Alpha drops 0.01 every 0.2 s, so a full fade takes about 20 s after destroyAfterSeconds.
		// Reading spriteRenderer.material gives this renderer its own material copy, so other
		// skeletons do not fade with it.
		InvokeRepeating("FadeAndDestroyObject", 0.2f, 0.2f);
	}
	//Fading destroy skelly on death loop loop
	void FadeAndDestroyObject()
	{
		//If already fully faded
		if (spriteRenderer.material.color.a <= 0f)
		{
			//Kill skelly
			Destroy(gameObject);
		}
		else
		{
			//Fadeskelly much more
			Color col = spriteRenderer.material.color;
			col.a -= 0.01f;
			spriteRenderer.material.color = col;
		}
	}
	//Whether the skelly is dead
	public bool GetDead(){
		return dead;
	}
	//When hit by objecto
	void OnCollisionEnter2D(Collision2D col)
	{
		//No force from a collider without a body, such as the ground
		if (col.gameObject.GetComponent<Rigidbody2D> () == null) return;
		//Calculate the force of collision
		float force = Mathf.Pow(col.relativeVelocity.magnitude,2f)*col.gameObject.GetComponent<Rigidbody2D> ().mass;
		//If enough to hurt a skelly
		if (force > 180f && hurtCooldownTimer < 0f) {
			//Courldonkouton
			hurtCooldownTimer = hurtCooldownTime;
			//Skell damage
			health -=(int)((force - 180f) / 9f);

			//Clone sound object and set its volume and pitch
			GameObject impactSound = Instantiate (hitDamageSound, transform.position, Quaternion.identity);
			// Volume reaches full at force 800: 200 plays at 0.25.
			impactSound.GetComponent<AudioSource> ().volume = Mathf.Clamp (force / 800f, 0f, 1f);
			// Pitch is multiplied on the spawned copy, so the prefab's pitch stays the base for
			// ±10% jitter.
			impactSound.GetComponent<AudioSource> ().pitch *= Random.Range (0.9f, 1.1f);
		}
	}

	//Same as above but minus force and new random damage range
	void OnTriggerEnter2D(Collider2D col){
		// Saw blades deal 20 to 39 (integer Random.Range excludes 40) and share the impact
		// cooldown.
		if (col.gameObject.tag == "sawBlade" && hurtCooldownTimer < 0f) {
			hurtCooldownTimer = hurtCooldownTime;
			health -=Random.Range(20,40);
		}
	}
}
