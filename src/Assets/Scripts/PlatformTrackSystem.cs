/*
 * Lays out the track for a moving platform and spins its two wheels as the platform travels. Awake
 * lines the end caps up with the track, tiles the track texture along its length, places the caps,
 * and moves the platform's start and end transforms relative to them. Because all Awake calls run
 * before any Start, MovingPlatform reads the laid-out points. Update keeps the wheels at fixed
 * offsets along the shaft. After a short delay it records where wheel one would sit at the start;
 * from then on, wheel rotation comes from the distance travelled from that point.
 */
using UnityEngine;

public class PlatformTrackSystem : MonoBehaviour {

	public MovingPlatform pmScript;

	public GameObject platformTracks, startObj, endObj;

	public Transform startPos, endPos;

	public GameObject wheel1, wheel2, shaft;

	private float startObjOffset = 0.36f;
	private float endObjOffset = 0.6f;
	private float startPosOffset = -0.21f;
	private float endPosOffset = -0.21f;

	private float wheelTeethGap = 3.99f; // When moving a distance of wheelTeethGap, wheel has turned a 360 degree. 

	private Material textuuri;

	private float scaleY;

	private int howManyParts;
	private float leftOverLength;
	private Vector3 wheel1StartPos, wheel2StartPos;
	private float distanceFromStart;
	private float wheelTeethOffset;
	private Vector3 wheelStartAngle;
	private bool doneOnce;
	private float aika;


	void Awake () {
		startObj.transform.eulerAngles = platformTracks.transform.eulerAngles;
		// The end cap is turned 180 degrees so it faces back along the track, mirroring the start
		// cap.
		endObj.transform.eulerAngles = platformTracks.transform.eulerAngles + new Vector3(0,0,180);

		scaleY = platformTracks.transform.lossyScale.y;
		textuuri = platformTracks.GetComponent<MeshRenderer>().materials[0];
		// Tiling by the world x scale repeats the texture once per unit of track instead of
		// stretching it.
		textuuri.SetTextureScale("_MainTex",new Vector2( platformTracks.transform.lossyScale.x, 1)); // Texture scaling in X direction.
		
		howManyParts = (int) platformTracks.transform.localScale.x;
		leftOverLength = platformTracks.transform.localScale.x % scaleY;

		// Placement of objects
		startObj.transform.position = platformTracks.transform.position - platformTracks.transform.right * (startObjOffset +(platformTracks.transform.lossyScale.x / 2));
		// The end cap's offset uses half the track length minus its whole-unit part, howManyParts.
		endObj.transform.position = platformTracks.transform.position + platformTracks.transform.right * (endObjOffset - (platformTracks.transform.lossyScale.x / 2 - howManyParts));
		// Shifts both caps 0.01 along z, off the track's own depth.
		startObj.transform.position += new Vector3(0, 0, 0.01f);
		endObj.transform.position += new Vector3(0, 0, 0.01f);

		shaft.transform.eulerAngles = platformTracks.transform.eulerAngles;
		wheelStartAngle = shaft.transform.eulerAngles;
		wheel1.transform.eulerAngles = wheelStartAngle;
		wheel2.transform.eulerAngles = wheelStartAngle;
		// Start and end points are placed at the shaft's wheel offset from each cap, plus the
		// platform's offset.
		startPos.position = startObj.transform.position + (startPosOffset +1.71f) * startObj.transform.right + new Vector3 (pmScript.platformOffset.x, pmScript.platformOffset.y, 0);
		endPos.position = endObj.transform.position + (endPosOffset +1.69f) * endObj.transform.right + new Vector3 (pmScript.platformOffset.x, pmScript.platformOffset.y, 0);



	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () { 
		
		// Accumulated time delays the one-time start capture until 0.05 s have passed.
		aika += Time.deltaTime;

		wheel1.transform.position = shaft.transform.position - 1.71f * shaft.transform.right ;
		wheel2.transform.position = shaft.transform.position + 1.69f * shaft.transform.right ; // 1.71f and 1.69f are symmetry points of the shaft.

		if (!doneOnce && aika > 0.05f) { // Just one time the startPos for wheels is set.
			wheel1StartPos = startPos.position -  new Vector3 (pmScript.platformOffset.x, pmScript.platformOffset.y, 0) - 1.71f * shaft.transform.right;
			wheel2StartPos = startPos.position -  new Vector3 (pmScript.platformOffset.x, pmScript.platformOffset.y, 0) + 1.69f * shaft.transform.right; // 1.71f and 1.69f are symmetry points of the shaft.
			distanceFromStart = Vector2.Distance (wheel1StartPos, wheel1.transform.position);
			wheelTeethOffset = distanceFromStart % wheelTeethGap;
			doneOnce = true;
			Debug.Log(distanceFromStart);
		}

		distanceFromStart = Vector2.Distance (wheel1StartPos, wheel1.transform.position);
		wheelTeethOffset = distanceFromStart % wheelTeethGap; 
		// The wheel angle is 360 × (distance mod gap)/gap, so 2 units travelled with the 3.99 gap
		// gives about 180 degrees. The sign flips on the return half of the phase, and wheel two
		// turns the other way.
		wheel1.transform.eulerAngles = wheelStartAngle + new Vector3(0,0,360)* wheelTeethOffset / wheelTeethGap * (pmScript.movePhase< 1 ? 1 : -1); 
		wheel2.transform.eulerAngles =  wheelStartAngle - new Vector3(0,0,360)* wheelTeethOffset / wheelTeethGap * (pmScript.movePhase< 1 ? 1 : -1); 
		
	}
}
