using UnityEngine;

/// <summary>
/// Reads input in Update and applies forces in FixedUpdate; the flags set in Update carry the input
/// over to the next physics step.
/// </summary>
public class PlayerController : MonoBehaviour {

	// General movement
	private Rigidbody2D rb;
	private Animator animator;
	public float runForce;
	public float airForce;
	public float onRopeForce;

	// Jumping
	public float jumpForce;
	public Vector2 initialJumpVector;
	public Vector2 jumpVector;
	public Vector2 ropeJumpVector;
	private Vector2 tempJumpVector;
	public float rateToDecreseJumpForce;
	private bool initialJumpAdded;
	private bool applyInAirJump;

	// Rotation
	public RotateToMouse rtm;

	// Flags
	public Vector3 airResistanceFactor;
	public bool grounded;
	private bool tempGrounded;
	private bool running;
	private bool jumping;
	private bool ropeJumping;

	// Dust on landing
	public Transform landingParticlesPos;

	// Effects
	private GameObject effects;

	// Footstep sounds
	public GameObject footStepSound;

	// Feet colliders
	public CircleCollider2D leftFeetCollider;
	public CircleCollider2D rightFeetCollider;

	// Detect ground
	public DetectGround detectGround;

	// Rope stabilization
	private float applyForceOnRopeTimer_right;
	private float applyForceOnRopeTime_right = 2;
	private float applyForceOnRopeTimer_left;
	private float applyForceOnRopeTime_left = 2;

	private KeyCode moveLeftKey;
	private KeyCode moveRightKey;
	private KeyCode jumpKey;
	private KeyCode ropeJumpKey;
	private SavingAndLoading sl = new SavingAndLoading();

	void Start () {
		effects = GameObject.Find ("Essentials/Effects");

		rb = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		// Starting as not grounded makes the first grounded physics step count as a landing, which
		// runs landingValueResets and loads tempJumpVector from jumpVector.
		tempGrounded = false;
		running = false;

		moveLeftKey = sl.GetMoveLeftKey();
		moveRightKey = sl.GetMoveRightKey();
		jumpKey = sl.GetJumpKey();
		ropeJumpKey = sl.GetRopeJumpKey();
	}

	void Update () {
		// Start jump
		if (Input.GetKey (ropeJumpKey) && rtm.onAir && !grounded) {
			ropeJumping = true;
			// GetKey is true on every frame the key is held, so the hook is cut on each of those
			// frames, not only the first.
			GetComponent<GrapplingHookV2>().breakHook(); // Cut the hook
		}
		if (Input.GetKeyDown (jumpKey) && grounded && !rtm.onAir){
			jumping = true;
		}
		// Jumping is still happening because player keeps on holding a buttom
		if (jumping && Input.GetKey(jumpKey)){
			// Stays true after the key is released until landingValueResets clears it.
			applyInAirJump = true;
		}

		// Jumping has been stopped because jump key was released
		if (Input.GetKeyUp (jumpKey) || tempJumpVector.y < 0) { // Equivalent to !jumping but here Update() is used for better responsiveness
			// Also ends the held jump once the continuous jump force has run out.
			landingValueResets();
		}
	}

	void FixedUpdate () {

		// Update playerRotation in RotateToMouse script
		rtm.playerRotation = transform.rotation;

		// Move on ground
		if (grounded && Input.GetKey(moveLeftKey)) {
			// The velocity term acts as drag. With runForce 100, factor 10 and x velocity -5, the
			// leftward push is (-50 + 100) = 50, scaled by deltaTime.
			rb.AddForce(Vector2.left * (rb.velocity.x * airResistanceFactor.x + runForce) * Time.deltaTime);
			running = true;
			transform.localScale = new Vector3(-1,1,1); // Rotate it
			rtm.inversed = true;
		} else if (grounded && Input.GetKey(moveRightKey)){
			// This is the mirror of the left case: a push of runForce to the right, reduced by
			// drag from the x velocity.
			rb.AddForce(Vector2.left * (rb.velocity.x * airResistanceFactor.x - runForce) * Time.deltaTime);
			running = true;
			transform.localScale = new Vector3(1,1,1); // Rotate it
			rtm.inversed = false;
		
		// Air	
		} else if (!grounded && Input.GetKey(moveLeftKey)) {
			if (rtm.onAir){
				// The timer is capped at applyForceOnRopeTime (2). At the cap no force is applied,
				// and the drag weight fades linearly: at 0.5 s the weight is (2 - 0.5) / 2 = 0.75.
				applyForceOnRopeTimer_left = Mathf.Min(applyForceOnRopeTime_left, applyForceOnRopeTimer_left + Time.deltaTime);
				if (applyForceOnRopeTimer_left < applyForceOnRopeTime_left) {
					rb.AddForce(Vector2.left * ((applyForceOnRopeTime_left - applyForceOnRopeTimer_left) / applyForceOnRopeTime_left * rb.velocity.x * airResistanceFactor.z + onRopeForce) * Time.deltaTime);
				}
			} else {
				rb.AddForce(Vector2.left * (rb.velocity.x * airResistanceFactor.y + airForce) * Time.deltaTime);
			}
			running = false;
			transform.localScale = new Vector3(-1,1,1); // Rotate it
			rtm.inversed = true;
		} else if (!grounded && Input.GetKey(moveRightKey)){
			if (rtm.onAir){
				applyForceOnRopeTimer_right = Mathf.Min(applyForceOnRopeTime_right, applyForceOnRopeTimer_right + Time.deltaTime);
				if (applyForceOnRopeTimer_right < applyForceOnRopeTime_right) {
					rb.AddForce(Vector2.left * ((applyForceOnRopeTime_right - applyForceOnRopeTimer_right) / applyForceOnRopeTime_right * rb.velocity.x * airResistanceFactor.z - onRopeForce) * Time.deltaTime);
				}
			} else {
				rb.AddForce(Vector2.left * (rb.velocity.x * airResistanceFactor.y - airForce) * Time.deltaTime);
			}
			running = false;
			transform.localScale = new Vector3(1,1,1); // Rotate it
			rtm.inversed = false;
		
		// KeyUp
		} else {
			running = false;
		}

		// Gradually decrese applyForceOnRopeTimer
		if (!Input.GetKey(moveLeftKey)) {
			// The timer decays three times faster than it builds, so a full 2 s timer drains in
			// about 0.67 s.
			applyForceOnRopeTimer_left = Mathf.Max(0, applyForceOnRopeTimer_left - 3 * Time.deltaTime);
		}
		if (!Input.GetKey(moveRightKey)) {
			applyForceOnRopeTimer_right = Mathf.Max(0, applyForceOnRopeTimer_right - 3 * Time.deltaTime);
		}

		// Simulate air friction (drag)
		if (rb.velocity.y < 0) {
			// Velocity y is negative here, so this pushes upward, in proportion to the fall speed.
			rb.AddForce(Vector2.down * rb.velocity.y * 0.3f * airResistanceFactor.y * Time.deltaTime);
		}

		// Apply one time force for jump    
		if (jumping && !initialJumpAdded) {
			// One initialJumpAdded flag covers both jump kinds, so only one impulse is given
			// between resets.
			rb.AddForce(initialJumpVector, ForceMode2D.Impulse);
			initialJumpAdded = true;
		}
		// Apply one rope jump force
		if (ropeJumping && !initialJumpAdded) {
			rb.AddForce(ropeJumpVector, ForceMode2D.Impulse);
			initialJumpAdded = true;
		}

		if (applyInAirJump) {
			// Shrinks each physics step. With y 10 and rate 0.5, force is applied for 19 steps;
			// after that, Update sees y < 0 and resets.
			tempJumpVector.y -= rateToDecreseJumpForce; // decrease jump force bit by bit
			if (tempJumpVector.y > 0) {
				rb.AddForce(tempJumpVector);
			}
		}

		// Change DetectGround varaibles on landing instead of in Update()
		// because of responsiveness for detecting ground
		if (!grounded) {
		} else {
			// Restores the feet colliders and the sensor distances whenever the player is on the
			// ground.
			leftFeetCollider.enabled = true;
			rightFeetCollider.enabled = true;
			detectGround.rayDistance = 0.8f;
			detectGround.footDistance = 0.3f;
		}

		// Show particles and set values to exit jump loop on landing
		if (!tempGrounded && grounded) {
			effects.GetComponent<ParticleEffectsController>().ShowLandingParticles(landingParticlesPos.position);
			effects.GetComponent<SoundEffectController>().PlayLandingSound(transform.position);
			// This must run before tempGrounded is updated below, or the landing would never be
			// detected.
			landingValueResets();
		}

		// Set animator flags
		animator.SetBool("Grounded", grounded);
		animator.SetBool("Running", running);

		// Set tempGrounded of this frame so we can use it to detect landing in the next frame
		tempGrounded = grounded;

		// Footstep sounds
		if (running && grounded && !footStepSound.GetComponent<AudioSource>().isPlaying) {
			footStepSound.GetComponent<AudioSource>().Play();
		}
		// Play only starts when the sound is not already playing; Stop runs on every step in which
		// any stop condition holds.
		if (!running || !grounded || GetComponent<PlayerStatus>().levelComplete || GetComponent<PlayerStatus>().dead) {
			footStepSound.GetComponent<AudioSource>().Stop();
		}
	}

	void landingValueResets () {
		initialJumpAdded = false;
		jumping = false;
		ropeJumping = false;
		applyInAirJump = false;
		tempJumpVector = jumpVector;
	}
}
