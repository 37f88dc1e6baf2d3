/*
 * Makes an object wobble by scaling its x and y and rotating it about z along sine waves, around
 * its starting scale and angle. Each wave has its own period and a random start time, so copies
 * drift out of step. A zero wobbleTimeMax or wobbleAngleTimeMax would make the modulo and phase
 * undefined.
 */
using UnityEngine;

public class ObjectWobble : MonoBehaviour {



	private Vector3 originalScale;
	public Vector2 maxWobble;
	[Range (0f, 1f)] public float wobbleXY_PhaseDiff;
	public float wobbleTimeMax;
	private float wobbleTime;
	private float wobblePhase; // Wobble is sine-function based.
	private Vector3 originalAngle;
	[Range(0f, 90f)] public float maxWobbleAngle;
	public float wobbleAngleTimeMax;
	private float wobbleAngleTime;
	private float wobbleAnglePhase;

	void Start ()
	{
		originalScale = gameObject.transform.localScale;
		originalAngle = gameObject.transform.eulerAngles;

		wobbleTime = Random.value * wobbleTimeMax;
		wobbleAngleTime = Random.value * wobbleAngleTimeMax;
			
	}

	// Update is called once per frame
	void Update () {
		wobbleTime += Time.deltaTime;
		wobbleTime = wobbleTime % wobbleTimeMax;
		wobblePhase = wobbleTime / wobbleTimeMax;

		// wobbleXY_PhaseDiff shifts the y wave against the x wave; at 0.25, y runs a quarter cycle
		// off x, so one axis peaks while the other is at its rest size.
		gameObject.transform.localScale = Vector3.Scale(originalScale, new Vector3 (1 + maxWobble.x * Mathf.Sin (wobblePhase * 2 * Mathf.PI), 1 + maxWobble.y * Mathf.Sin ( (wobblePhase + wobbleXY_PhaseDiff)  * 2 * Mathf.PI), 1));



		wobbleAngleTime += Time.deltaTime;
		wobbleAngleTime = wobbleAngleTime % wobbleAngleTimeMax;
		wobbleAnglePhase = wobbleAngleTime / wobbleAngleTimeMax;

		gameObject.transform.eulerAngles = originalAngle + new Vector3(0, 0, maxWobbleAngle * Mathf.Sin(wobbleAnglePhase * 2 * Mathf.PI));

	}


}
