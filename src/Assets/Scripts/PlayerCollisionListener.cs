/*
 * Turns the player's trigger and collision contacts into changes to PlayerStatus, plus effects and
 * sounds from the shared Effects object. Harmful triggers and saw blades share one cooldown timer,
 * and enemy projectiles have their own. Pickups raise drunkness and remove the pickup's parent
 * object. Deadly contacts take 100 and mark the player dead, and every branch is skipped once the
 * player is dead.
 */
using UnityEngine;

public class PlayerCollisionListener : MonoBehaviour {


	private GameObject effects;
	private Transform effectSpawn;
	public float takeHarmfulDamageEverySec = 1f;
	private PlayerStatus playerStatus;
	private bool hitted;
	private float harmfulTimer;
	private float hurtLimit = 50;
	private float enemyAmmoTimer;
	public float takeEnemyAmmoDamageEverySec = 0.2f;

	// Use this for initialization
	void Start () {
		// These lookups depend on exact scene hierarchy paths; if the objects are renamed, Start
		// fails to find them.
		effects = GameObject.Find("Essentials/Effects");
		effectSpawn = GameObject.Find("Essentials/Player/Player body/EffectSpawn").transform;
		playerStatus = gameObject.GetComponent<PlayerStatus> ();

		hitted = false;

		// Starting both timers full lets the first hit of each kind land at once.
		harmfulTimer = takeHarmfulDamageEverySec;
		enemyAmmoTimer = takeEnemyAmmoDamageEverySec;
	}

	// Update is called once per frame
	void Update () {

		// The timers stop counting once they reach their interval instead of growing without
		// limit.
		if (harmfulTimer < takeHarmfulDamageEverySec) {
			harmfulTimer += Time.deltaTime;
		}

		if (enemyAmmoTimer < takeEnemyAmmoDamageEverySec) {
			enemyAmmoTimer += Time.deltaTime;
		}
	}

	void OnTriggerEnter2D (Collider2D col ) {
		if (col.tag == "Harmful" && harmfulTimer >= takeHarmfulDamageEverySec && !playerStatus.dead) {
			gameObject.GetComponent<PlayerStatus> ().ReduceDrunknessByAmount (5);
			effects.GetComponent<ParticleEffectsController> ().ShowPlayerDamagedParticles (col.transform.position);
			effects.GetComponent<SoundEffectController> ().PlayPlayerDamagedSound (effectSpawn.position);
			harmfulTimer = 0f;
		}
		if (col.tag == "PickUp" && !playerStatus.dead) {
			gameObject.GetComponent<PlayerStatus> ().AddDrunknessByAmount (10);
			Destroy (col.transform.parent.gameObject);
			effects.GetComponent<ParticleEffectsController> ().ShowRumCollectedParticles (effectSpawn.position);
			effects.GetComponent<SoundEffectController> ().PlayRumCollectedSound (effectSpawn.position);
		}
		if (col.tag == "Deadly" && !playerStatus.dead) {
			gameObject.GetComponent<PlayerStatus> ().ReduceDrunknessByAmount (100);
			effects.GetComponent<ParticleEffectsController> ().ShowLavaDeathParticles (effectSpawn.position);
			effects.GetComponent<SoundEffectController> ().PlayPlayerDamagedSound (effectSpawn.position);
			gameObject.GetComponent<PlayerStatus>().dead = true;
			harmfulTimer = 0f;
		}
		// Saw blades share harmfulTimer with Harmful triggers, so a hit from one holds off the
		// other for the cooldown.
		if (col.gameObject.tag == "sawBlade" && harmfulTimer >= takeHarmfulDamageEverySec && !playerStatus.dead ) {
			gameObject.GetComponent<PlayerStatus> ().ReduceDrunknessByAmount (Random.Range (10, 20));
			harmfulTimer = 0f;
		}
	}

	/// <summary>
	/// Standing inside a harmful zone repeats the damage once per interval, not only on entry.
	/// </summary>
	void OnTriggerStay2D (Collider2D col ) {
		if (col.tag == "Harmful" && harmfulTimer >= takeHarmfulDamageEverySec && !playerStatus.dead) {
			gameObject.GetComponent<PlayerStatus> ().ReduceDrunknessByAmount (5);
			effects.GetComponent<ParticleEffectsController> ().ShowPlayerDamagedParticles (col.transform.position);
			effects.GetComponent<SoundEffectController> ().PlayPlayerDamagedSound (effectSpawn.position);
			harmfulTimer = 0f;
		}
	
	}

	void OnCollisionEnter2D (Collision2D col ) {
		if (LayerMask.LayerToName(col.gameObject.layer) == "EnemyAmmo" && enemyAmmoTimer >= takeEnemyAmmoDamageEverySec && !playerStatus.dead) {

			// The impact measure is speed squared times mass; speed 5 and mass 2 give 50, which
			// just reaches hurtLimit.
			float mag = Mathf.Pow(col.relativeVelocity.magnitude,2f) * col.gameObject.GetComponent<Rigidbody2D> ().mass;

			if (mag >= hurtLimit) {
				// Damage is mag/15, capped at a random 12 to 16 and rounded. At mag 60 it is 4; at
				// mag 300 the random cap applies.
				gameObject.GetComponent<PlayerStatus> ().ReduceDrunknessByAmount (Mathf.Max (0, Mathf.RoundToInt (Mathf.Min ((Random.value + 3f) * 4, mag / 15f))));
				effects.GetComponent<ParticleEffectsController> ().ShowPlayerDamagedParticles (col.transform.position);
				effects.GetComponent<SoundEffectController> ().PlayPlayerDamagedSound (effectSpawn.position);
				enemyAmmoTimer = 0f;
			}

		}
		if (col.gameObject.tag == "Deadly" && !playerStatus.dead) {
			gameObject.GetComponent<PlayerStatus> ().ReduceDrunknessByAmount (100);
			// Unlike the Deadly trigger, this shows the damage particles at the colliding object
			// instead of the lava effect.
			effects.GetComponent<ParticleEffectsController> ().ShowPlayerDamagedParticles (col.transform.position);
			effects.GetComponent<SoundEffectController> ().PlayPlayerDamagedSound (effectSpawn.position);
			gameObject.GetComponent<PlayerStatus>().dead = true;
			harmfulTimer = 0f;
		}
	}



}
