using UnityEngine;

public class Background : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Only depth is forced to 3 at start. x and y are kept.
		transform.position = new Vector3(transform.position.x, transform.position.y, 3);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	

}
