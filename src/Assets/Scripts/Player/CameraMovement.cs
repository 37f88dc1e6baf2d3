/*
 * Camera follow with a drunk wobble. Each LateUpdate aims at a point between the player and the
 * mouse, adds a slowly varying offset, and sets the rigidbody velocity toward that point. It also
 * wobbles the zoom and roll. The wobble is zero until drunkness passes 80.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {
	
	public PlayerStatus status;
	Vector4 drunkEffect;
	Vector4 drunkEffectAngles=new Vector4(0,0,0,0);
	public Vector4 maxDistortion = new Vector4(4,3,0.2f,4);
	Vector4 Distortion=new Vector4(0,0,0,0);
	
	
	Camera camera;
	Rigidbody2D cameraBody;
	public Transform player;
	
	Vector2 mousePos;
	Vector3 cameraFocusPos;
	[Range(0.0f, 1.0f)] public float cameraFocusPosDistance;
	float zDepth;
	[Range(0.0f, 10.0f)] public float followSpeed;
	
	// Use this for initialization
	void Start () {
		cameraBody = GetComponent<Rigidbody2D>();
		camera = GetComponent<Camera>();
		zDepth = -transform.position.z;
	}
	
	// Moves towards the player and weighs this movement slightly towards the mouse pointer
	void LateUpdate () {
		
		
		drunkEffectAngles += new Vector4(1.4f,0.9f,1.1f,1f) *Time.deltaTime*0.5f;
		drunkEffectAngles = new Vector4(drunkEffectAngles.x % (Mathf.PI*2),drunkEffectAngles.y % (Mathf.PI*2),drunkEffectAngles.z % (Mathf.PI*2),drunkEffectAngles.w % (Mathf.PI*2) );
		
		// Amplitude factor is 5·(drunkness−80)/100, so drunkness 100 gives full maxDistortion and
		// 120 gives twice it.
		Distortion = maxDistortion*Mathf.Max(0,(status.drunkness-80)/100f)*5; // LIMITATIONS FOR EFFECT
		
		// Each component eases 1% per frame toward a sine of its own angle, so the wobble changes
		// smoothly.
		drunkEffect = new Vector4(Mathf.Lerp(drunkEffect.x,Distortion.x*Mathf.Sin(drunkEffectAngles.x), 0.01f), Mathf.Lerp(drunkEffect.y,Distortion.y*Mathf.Sin(drunkEffectAngles.y), 0.01f), Mathf.Lerp(drunkEffect.z,Distortion.z*Mathf.Sin(drunkEffectAngles.z), 0.01f), Mathf.Lerp(drunkEffect.w,Distortion.w*Mathf.Sin(drunkEffectAngles.w), 0.01f));
		
		mousePos = Input.mousePosition;
		
		// cameraFocusPosDistance 0 aims at the player and 1 at the mouse's world point.
		cameraFocusPos = player.position + cameraFocusPosDistance * (Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x,mousePos.y,zDepth)) - player.position);
		
		cameraFocusPos = new Vector3(cameraFocusPos.x + drunkEffect.x,cameraFocusPos.y + drunkEffect.y,cameraFocusPos.z);
		
		// Velocity is proportional to the remaining gap, so the camera slows as it closes in.
		cameraBody.velocity = new Vector3(followSpeed * (cameraFocusPos.x - transform.position.x),followSpeed * (cameraFocusPos.y - transform.position.y),0);
		camera.orthographicSize = 12+(drunkEffect.w);
		
		transform.eulerAngles = new Vector3(0,0,drunkEffect.z);
	}
}
