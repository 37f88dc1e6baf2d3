/*
 * Moves a platform back and forth between two transforms by driving a phase in [0,2): 0 to 1 runs
 * from start to end, and 1 to 2 runs back. While the referenced button is held, the platform
 * moves; in toggle mode, each press flips motion on or off. movingAllTheTime overrides both modes.
 * Each frame the phase advances and a target point is derived from it. The platform's rigidbody is
 * then given a velocity toward that point, and the shaft follows the platform minus
 * platformOffset.
 */
using UnityEngine;



public class MovingPlatform : MonoBehaviour
{

	public Button buttonScript;
	public GameObject Platform;
	public GameObject PlatformShaft;


	public Vector2 platformOffset;

	public Transform ButtonStartPosition, ButtonEndPosition;
	[Range (0f, 2f)]	public float moveStartPhase;
	[Range (0f, 0.7f)]  public float maxMoveSpeed;
	public float slowingDistance;
	[Range (0, 1f)]	public float minSpeedPercent;
	public bool movingAllTheTime;
	public bool toggleTypeButton;

	public float movePhase;
	private float moveSpeed;
	private Vector3 direction;
	private bool moving;
	private Vector3 targetPosition;
	private Rigidbody2D platformBody;
	private bool buttonMemoryButtonUp = true; // used in toggle mode to know when button was actually pressed down.



	// Use this for initialization
	void Start ()
	{
		movePhase = moveStartPhase;
		direction = ButtonEndPosition.position - ButtonStartPosition.position;

		// Phase 0.5 and phase 1.5 both put the platform halfway along, the second through 2 - 1.5.
		Platform.transform.position = (movePhase < 1) ? ButtonStartPosition.position + direction * movePhase : ButtonStartPosition.position + direction * (2 - movePhase);

		platformBody = Platform.GetComponent<Rigidbody2D>();

		direction = ButtonEndPosition.position - ButtonStartPosition.position;

	}

	// Update is called once per frame
	void Update()
	{

		PlatformShaft.transform.position = (movePhase < 1) ? ButtonStartPosition.position + direction * movePhase : ButtonStartPosition.position + direction * (2 - movePhase) - new Vector3 (platformOffset.x, platformOffset.y, 0);

		if (toggleTypeButton ) {
			// Flips only on the frame the button goes from up to down, so holding it does not keep
			// toggling.
			if (buttonMemoryButtonUp && buttonScript.buttonDown) {
				moving = !moving;
			}
			buttonMemoryButtonUp = !buttonScript.buttonDown;
		} else {
			if (buttonScript.buttonDown)
				moving = true;
			else
				moving = false;

		}
			

		if (movingAllTheTime || moving) {
			
			movePhase += moveSpeed * Time.deltaTime;
			// Wraps the phase, so 1.98 + 0.05 becomes 0.03 and the outward leg restarts.
			movePhase = movePhase % 2;
		}
		targetPosition = (movePhase < 1) ? ButtonStartPosition.position + direction * movePhase : ButtonStartPosition.position + direction * (2 - movePhase);
		// Speed slows near either end: the distance to the nearer end divided by slowingDistance,
		// capped at 1 and floored at minSpeedPercent. At 0.5 units from start with slowingDistance
		// 2, the factor is 0.25. It is computed after the phase step, so it takes effect on the
		// next frame.
		moveSpeed = maxMoveSpeed * Mathf.Max(minSpeedPercent, Mathf.Min (1f, Vector3.Distance (Platform.transform.position, ButtonStartPosition.position) / slowingDistance, Vector3.Distance (Platform.transform.position, ButtonEndPosition.position) / slowingDistance));

		// The velocity is proportional (gain 16) to the gap from the target, so physics pulls the
		// platform toward the phase position instead of setting the position directly.
		platformBody.velocity = 16*(targetPosition- Platform.transform.position);
		PlatformShaft.transform.position = Platform.transform.position - new Vector3 (platformOffset.x, platformOffset.y, 0);

					
	}




}
