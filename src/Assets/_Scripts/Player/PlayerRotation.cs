using UnityEngine;

/// <summary>
/// Keeps the body upright with a torque toward zero rotation and a hard limit on tilt.
/// </summary>
public class PlayerRotation : MonoBehaviour {
	private float playerTargetRotationZ;
	public float forceFactor;
	private Rigidbody2D pirateBody;

	[Range (0, 1)]
	public float maxTilt;

	// Use this for initialization
	void Start () {
		// Set target rotation to 0 first
		playerTargetRotationZ = 0;
		// Get body of pirate to apply force
		pirateBody = gameObject.GetComponent<Rigidbody2D>();
	}

	// Update is called once per frame
	void Update () {
		// Clamps the quaternion z component, which is sin(angle/2). A maxTilt of 0.5 allows about
		// 60 degrees.
		transform.rotation = new Quaternion(0, 0, Mathf.Clamp (transform.rotation.z, -maxTilt, maxTilt), transform.rotation.w);
	}

	/// <summary>
	/// The torque grows with the distance from upright.
	/// </summary>
	void FixedUpdate () {
		// Rotate pirate
		pirateBody.AddTorque(forceFactor * (playerTargetRotationZ - transform.rotation.z));
	}
}
