/*
 * Applies torque each physics step to pull a tree's body toward a target angle, which can be
 * randomized at start.
 */
using UnityEngine;

public class PalmTreeRotation : MonoBehaviour {


	[Range(-90f, 90f)]
	public float targetRotationAngle;

	public float forceFactor;
	private Rigidbody2D treeBody;
	[Range(0, 1f)]
	public float limitAnglesPercent;
	public bool randomAngles=true;

	// Use this for initialization
	void Start () {
		treeBody = gameObject.GetComponent<Rigidbody2D> ();

		if (randomAngles == true) {
			// Multiplying two random values favours small tilts; the size is at most 75 ×
			// limitAnglesPercent, with a random sign.
			targetRotationAngle = (Random.value < 0.5f ? -1f : 1f) * Random.value * Random.value * 75f * limitAnglesPercent;
		}
	}


	// Update is called once per frame
	void Update () {
		
	}

	void FixedUpdate () {
		treeBody.AddTorque (forceFactor * (targetRotationAngle / 130f - transform.rotation.z));
	}
}
