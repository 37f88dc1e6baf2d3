/*
 * Trigger zone that turns its cannon's shooting on while a Player-layer collider is inside and off
 * when one leaves.
 */
using UnityEngine;

public class CannonShootListener : MonoBehaviour {
	
	public CannonController mainController;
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
			mainController.SetCanShoot(true);
		}
	}
	
	/// <summary>
	/// Reasserting each physics step turns shooting back on after another Player-layer collider's
	/// exit has switched it off.
	/// </summary>
	void OnTriggerStay2D(Collider2D collider)
	{
		if(LayerMask.LayerToName(collider.gameObject.layer) == "Player")
		{
			mainController.SetCanShoot(true);
		}
	}
	
		void OnTriggerExit2D(Collider2D collider)
	{
		if(LayerMask.LayerToName(collider.gameObject.layer) == "Player")
		{
			mainController.SetCanShoot(false);
		}
	}
}
