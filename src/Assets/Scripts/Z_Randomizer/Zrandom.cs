using UnityEngine;

public class Zrandom : MonoBehaviour {
	public float zValue;
	// Use this for initialization
	void Awake()
	{
		// Keeps x and y; only z is replaced, once, before any Start runs.
		transform.position = new Vector3(transform.position.x,transform.position.y,zValue);
	}

}
