/*
 * Drifts a cloud right at a random speed and bobs it vertically near a random starting height.
 * Start picks height, size, speed and tilt, and Update moves the cloud each frame.
 */
using UnityEngine;

public class Clouds : MonoBehaviour {
	
	Vector3 originalScale;
	Quaternion originaRotation;
	
	Vector2 heightRange = new Vector2(6.3f, 23);
	
	Vector2 cloudSpeed;
	Vector2 speedRangeX = new Vector2(0.2f, 1.4f);
	Vector2 speedRangeY = new Vector2(-0.15f, 0.15f);
	
	Vector2 scaleRange = new Vector2(0.6f,0.9f);
	
	Vector2 angleRange = new Vector2(-8,8);
	
	Vector2 localHeightRange;
	
	// Use this for initialization
	void Start () {
		transform.position = new Vector3(transform.position.x,Random.Range(heightRange.x,heightRange.y),10);
		originalScale = transform.localScale;
		// Higher clouds are bigger: the factor runs from 1 at height 6.3 to 3 at height 23, and x
		// and y are each also multiplied by a random 0.6 to 0.9.
		transform.localScale = (1 + 2 * (transform.position.y - heightRange.x)/(heightRange.y - heightRange.x)) * Vector3.Scale(originalScale,new Vector3(Random.Range(scaleRange.x,scaleRange.y),Random.Range(scaleRange.x,scaleRange.y),1));
		cloudSpeed = new Vector2(Random.Range(speedRangeX.x,speedRangeX.y),Random.Range(speedRangeY.x,speedRangeY.y));
		transform.eulerAngles = transform.eulerAngles + new Vector3(0,0,Random.Range(angleRange.x,angleRange.y));
		
		// Bob band of ±2 around the start height, clipped to heightRange; a start at 7 gives 6.3
		// to 9.
		localHeightRange = new Vector2(Mathf.Max(heightRange.x, transform.position.y - 2), Mathf.Min(heightRange.y, transform.position.y + 2));
	}
	
	// Update is called once per frame
	void Update () {
		transform.position = transform.position + new Vector3(cloudSpeed.x, cloudSpeed.y,0) * Time.deltaTime;
		// Past x 85 the cloud reappears at x -137 at the same height.
		if(transform.position.x > 85){
			transform.position = new Vector3(-137, transform.position.y, transform.position.z);
		}
			
		if(transform.position.y > localHeightRange.y){
			cloudSpeed.y = -1 * Mathf.Abs(cloudSpeed.y);
		}
		
		if(transform.position.y < localHeightRange.x){
			cloudSpeed.y =  1 * Mathf.Abs(cloudSpeed.y);
		}
		
	}
	
	
}
