using UnityEngine;

public class CannonBall : MonoBehaviour {
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter2D(Collision2D col){
		// Spawned balls fly with gravity 0.3. The first contact restores full gravity so they
		// drop.
		gameObject.GetComponent<Rigidbody2D>().gravityScale = 1f;   
	}
}
