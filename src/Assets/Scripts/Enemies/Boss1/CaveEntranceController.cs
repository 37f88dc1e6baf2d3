using UnityEngine;

public class CaveEntranceController : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter2D(Collider2D collider)
	{
		if(LayerMask.LayerToName(collider.gameObject.layer) == "Player")
		{
			// The player is found by its full hierarchy path on each entry, so the path must stay
			// as written.
			GameObject.Find("Essentials/Player/Player body").GetComponent<PlayerStatus>().stopCelebrating();
		}
	}
}
