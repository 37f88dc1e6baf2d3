/*
 * Spawns a copy of audioObject as an impact sound when this body hits something fast enough, at
 * most once per cooldown. Volume scales linearly with impact speed between the limits, and pitch
 * drops as the body's mass grows.
 */
using UnityEngine;

public class ObjectAudioSource : MonoBehaviour {

	public GameObject audioObject;
	public float bumpSoundCooldown;

	private float originalVolume, originalPitch;
	private float objectMass;
	private float bumpSoundCooldownTimer;

	[Range (1, 3f)]	public float pitchLimitsMultiplier;
	public float massPitchLimitHigh;
	public Vector2 velocityLimits;
	public Vector2 volumeLimits;


	void Start ()
	{
		objectMass = gameObject.GetComponent<Rigidbody2D> ().mass;
	}

	// Update is called once per frame
	void Update () {
		bumpSoundCooldownTimer -= Time.deltaTime;
	}
	void OnCollisionEnter2D (Collision2D col)
	{
		float currentCollisionVelocityMagnitude = col.relativeVelocity.magnitude;
		objectMass = gameObject.GetComponent<Rigidbody2D> ().mass;

		// The timer starts at 0 and goes negative after the first frame, so the first qualifying
		// hit sounds at once.
		if (bumpSoundCooldownTimer <0 && currentCollisionVelocityMagnitude > velocityLimits.x ) {
			bumpSoundCooldownTimer = bumpSoundCooldown;

			GameObject sound = Instantiate(audioObject, transform.position, Quaternion.identity);
			sound.GetComponent<AudioSource> ().volume = Mathf.Clamp(volumeLimits.x + (volumeLimits.y -volumeLimits.x)  *   ((currentCollisionVelocityMagnitude - velocityLimits.x) / (velocityLimits.y - velocityLimits.x)), volumeLimits.x, volumeLimits.y);

			// Pitch is multiplier^log10(massPitchLimitHigh/mass) with ±4% jitter. With multiplier
			// 2 and a mass one tenth of the limit, this gives about 2, clamped to [0.5, 2].
			sound.GetComponent<AudioSource> ().pitch = Mathf.Clamp(Random.Range(0.96f,1.04f) * Mathf.Pow (pitchLimitsMultiplier, Mathf.Log10(massPitchLimitHigh/objectMass)), 1f/pitchLimitsMultiplier, pitchLimitsMultiplier);

		}
	}


}
