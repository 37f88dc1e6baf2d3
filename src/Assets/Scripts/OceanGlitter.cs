/*
 * Animates a sprite's colour and vertical scale along two sine waves with random start angles and
 * speeds, so neighbouring copies shimmer out of step.
 */
using UnityEngine;

public class OceanGlitter : MonoBehaviour {

	private float colorRandomizer;
	private float colorTimeRandomizer;
	private float scaleRandomizer;
	private float scaleTimeRandomizer;
	private float scaleSizeRandomizer;
	private SpriteRenderer spr;
	private float colorAngles;
	private float scaleAngles;
	private Vector3 originalLossyScale;
	private Vector3 originalScale;
	private Vector3 originalPos;



	// Use this for initialization
	void Start () {
		originalLossyScale = transform.lossyScale;
		originalScale = gameObject.transform.localScale;
		originalPos = gameObject.transform.position;


		//Color randomization
		colorRandomizer = 2*Mathf.PI*Random.value;
		colorTimeRandomizer = Random.Range (0.9f, 1.3f);
		colorAngles = colorRandomizer;
		spr = gameObject.GetComponent<SpriteRenderer>();

		//Scale randomization
		scaleRandomizer = 2*Mathf.PI*Random.value;
		scaleTimeRandomizer = Random.Range (0.9f, 1.1f);
		scaleSizeRandomizer = Random.value * 0.1f; // relative to originalScale
		scaleAngles = scaleRandomizer;
	}
	
	// Update is called once per frame
	void Update () {
		// Angles advance at 2 and 0.7 radians per second times each copy's random rate, and wrap
		// at a full turn.
		colorAngles += 2 * Time.deltaTime *colorTimeRandomizer;
		colorAngles = colorAngles % (2 * Mathf.PI);
		// One value s = (1+sin)/2 in [0,1] darkens each channel by a different share. At s = 1 the
		// colour is (0.07, 0.47, 0.55); at s = 0 it is white.
		spr.color = new Vector4 (1 - Mathf.Clamp( (1 + Mathf.Sin(colorAngles)) / 2 * 0.93f, 0f, 1f),1 - Mathf.Clamp( (1 + Mathf.Sin(colorAngles)) / 2 * 0.53f, 0f, 1f), 1 - Mathf.Clamp((1 + Mathf.Sin (colorAngles)) / 2 * 0.45f, 0f, 1f), 1f); // r,g,b,a

		scaleAngles += 0.7f * Time.deltaTime *scaleTimeRandomizer;
		scaleAngles = scaleAngles % (2 * Mathf.PI);
		// Adds between 0 and scaleSizeRandomizer to the original local y scale; x and z stay
		// fixed.
		gameObject.transform.localScale = (originalScale + new Vector3(0,(1+Mathf.Sin(scaleAngles)) * scaleSizeRandomizer / 2,0));

	}
}
