/*
 * Hides the system cursor and moves this object to the mouse's world position every frame, at z
 * -6.
 */
using UnityEngine;

public class MouseCursor : MonoBehaviour {

	private void Start () {
		Cursor.visible = false;
	}

	// Follow the cursor
	private void Update () {
		transform.position  = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		transform.position = new Vector3 (transform.position.x, transform.position.y, -6);
	}
}
