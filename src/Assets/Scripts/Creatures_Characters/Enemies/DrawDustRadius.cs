/*
 * Draws a yellow wire sphere of radiusOfGizmo around the object while it is selected in the
 * editor.
 */
using UnityEngine;

public class DrawDustRadius : MonoBehaviour {

	public float radiusOfGizmo = 15;
	
	private void OnDrawGizmosSelected() {
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position,radiusOfGizmo);
	}
}
