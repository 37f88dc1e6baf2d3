/*
 * Steers a bat along a looped chain of path points. An anchor moves toward the current point at
 * pathMoveSpeed, the target circles that anchor with a radius that swells and shrinks, and
 * FixedUpdate pulls the bat's rigidbody toward the target. Update also mirrors the bat by its
 * horizontal movement.
 */
using UnityEngine;

public class BatFlyingPath : MonoBehaviour {
	
	public GameObject bat;
	Rigidbody2D batBody;
	public Transform[] PathPoints;
	public float pathMoveSpeed;
	public float averageRadius;
	public float radiusVariation;
	public float circleSpeed;
	public float radiusChangeSpeed;
	public Vector3 targetPos;
	
	float radius;									
	float circleAngle;								
	float radiusChangeAngle;
	
	Vector3 pathPos;
	Vector3 pathMoveDirection;
	
	Transform targetPathPoint;						
	int pathPointIndex;								
	
	Vector3 originalScale;
	
	Vector3 posMemory;
	
	// Use this for initialization
	void Start () {
		originalScale = bat.transform.localScale;
		
		radius = averageRadius;
		pathPos = PathPoints[pathPointIndex].position;
		targetPathPoint = PathPoints[pathPointIndex];
		
		targetPos = PathPoints[pathPointIndex].position + radius * new Vector3(Mathf.Cos(circleAngle), Mathf.Sin(circleAngle), 0);
		
		batBody = bat.GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update () {
		
		circleAngle += circleSpeed * Time.deltaTime;
		circleAngle = circleAngle % (Mathf.PI * 2);
		
		radiusChangeAngle += radiusChangeSpeed * Time.deltaTime;
		radiusChangeAngle = radiusChangeAngle % (Mathf.PI * 2);
		
		radius = averageRadius +  radiusVariation * Mathf.Sin(radiusChangeAngle);
		
		if(Vector3.Distance(targetPathPoint.position,pathPos) < 0.1f)
		{
			// Moves to the next point and wraps after the last; with 4 points, index 3 goes back
			// to 0.
			pathPointIndex = (pathPointIndex <= PathPoints.Length - 2) ? pathPointIndex+1 : 0;
			targetPathPoint = PathPoints[pathPointIndex];
		}
		
		pathMoveDirection = (targetPathPoint.position - pathPos).normalized;
		pathPos += pathMoveDirection * pathMoveSpeed * Time.deltaTime;
		
		targetPos = pathPos + radius * new Vector3(Mathf.Cos(circleAngle),Mathf.Sin(circleAngle),0);
		
		// posMemory holds the bat's position from the last FixedUpdate; moving left keeps the
		// original scale, while moving right or standing still mirrors it on x.
		if(posMemory.x - bat.transform.position.x > 0)
		{
			bat.transform.localScale = Vector3.Scale(originalScale,new Vector3(1,1,1));
		}
		else
		{
			bat.transform.localScale = Vector3.Scale(originalScale,new Vector3(-1,1,1));
		}
		
	}
	
	void FixedUpdate()
	{
		// Pull grows with the gap to the target, 5.25 per unit of distance.
		batBody.AddForce((targetPos - bat.transform.position) * 5.25f );
		posMemory = bat.transform.position;
	}
	
	private void OnDrawGizmos() {
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere(pathPos,0.5f);
		
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(targetPos,0.4f);
	}
}
