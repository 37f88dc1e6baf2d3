using UnityEngine;

public class DetectGround : MonoBehaviour
{	
	public PlayerController playerController;
	
	public float footDistance; // Horizontal offset of each foot from the center
	public float rayDistance; // Ray length distance decides floor collision detection
	
	// Whether each foot is on the ground
	private bool leftFootOnGround;
	private bool rightFootOnGround;
	
	public LayerMask groundLayers;  // Layers for floor detection assignment
	
	/// <summary>
	/// Mirrored here for other scripts, such as FootParticle, that read it each Update.
	/// </summary>
	public bool grounded;  // Ground touching confirmation
	
	// Update is called once per frame
	void Update () {

		// Cast left foot ray
		leftFootOnGround =  Physics2D.Raycast(transform.position - footDistance * transform.right,-transform.up,rayDistance,groundLayers);
		// Cast right foot ray
		rightFootOnGround =  Physics2D.Raycast(transform.position + footDistance * transform.right,-transform.up,rayDistance,groundLayers);
		
		
		// Visualize the foot rays in the editor
		Debug.DrawRay(transform.position - footDistance * transform.right, -transform.up*rayDistance, Color.cyan);
		Debug.DrawRay(transform.position + footDistance * transform.right, -transform.up*rayDistance, Color.cyan);
		
		// Pass the grounded state on to the player controller
		if(leftFootOnGround || rightFootOnGround)
		{
			// Either foot counts as grounded, so standing half off an edge still counts. Both rays
			// follow the body's rotation.
			playerController.grounded = true;
			grounded = true;
		}
		else
		{
			playerController.grounded = false;
			grounded = false;
		}
	}
}
