/*
 * Fires cannon balls to the left while SetCanShoot has enabled shooting. Each shot spawns smoke
 * and a low-gravity ball, plays the sound and pushes the ball. The timer is then reset to 90–110%
 * of repeatShootRate.
 */
using UnityEngine;

public class CannonController : MonoBehaviour {
	
	bool canShoot;
	public float cannonBallForce;
	public float repeatShootRate=1f;
	float shootTimer = 0;
	public GameObject cannonBallPrefab;
	public GameObject cannonShootSmokeParticles;
	public GameObject cannonSound;
	public Transform cannonBallSpawn;
	
	// Use this for initialization
	void Start () {
		canShoot = false;
		shootTimer = repeatShootRate;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(canShoot && shootTimer < 0)
		{
			Instantiate(cannonShootSmokeParticles, cannonBallSpawn.position,Quaternion.Euler(cannonBallSpawn.eulerAngles.x + 355,cannonBallSpawn.eulerAngles.y + 270,0));
			GameObject cannonBall = Instantiate(cannonBallPrefab, cannonBallSpawn.position-new Vector3(-0.5f,0,0), cannonBallSpawn.rotation);
			cannonBall.GetComponent<Rigidbody2D>().gravityScale = 0.3f;
			cannonSound.GetComponent<AudioSource>().Play();
			cannonBall.GetComponent<Rigidbody2D>().AddForce((-Vector3.right + 0.06f * Vector3.up)* cannonBallForce * Time.fixedDeltaTime);
			shootTimer = Random.Range(0.9f,1.1f)*repeatShootRate;
		}
		
		// The timer keeps counting down while shooting is off, so a player who arrives after it
		// has run out is fired at immediately.
		shootTimer -= Time.deltaTime;
	}
	
	public void SetCanShoot(bool canShoot)
	{
		this.canShoot=canShoot;
	}
}
