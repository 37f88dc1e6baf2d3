/*
 * Platform that loses health while a Player-tagged object touches it, shakes harder as health
 * drops and breaks in two at zero. Health slowly regenerates up to its starting value.
 * setVibraStatus makes it shake without draining health, but only for one frame per call.
 */
using UnityEngine;

public class BreakablePlatform : MonoBehaviour {
	
	public float health = 100;
	
	public GameObject platform;
	public GameObject breakablePlatform;
	public GameObject brokenPlatformPart1;
	public GameObject brokenPlatformPart2;
	public GameObject soundEffect;
	public float brokenPlatformTorque = 1;
	public float brokenPlatformForce = 1;
	
	bool broken;
	bool vibratingOnHook;
	
	float originalHealth;
	Vector3 originalEulerAng;
	
	float vibraAmount;
	float vibraAngle = 0;
	
	Vector3 originalPos;
	
	// Use this for initialization
	void Start () {
		brokenPlatformPart1.SetActive(false);
		brokenPlatformPart2.SetActive(false);
		broken = false;
		originalHealth = health;
		originalEulerAng = transform.eulerAngles;
		originalPos = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Runs once: hides the platform, shows both pieces, makes them dynamic and pushes them
		// apart with opposite spin, then destroys platform after two seconds.
		if(health <= 0 && !broken)
		{
			breakablePlatform.SetActive(false);
			soundEffect.GetComponent<AudioSource>().Play();
			brokenPlatformPart1.SetActive(true);
			brokenPlatformPart2.SetActive(true);
			brokenPlatformPart1.GetComponent<Rigidbody2D>().isKinematic = false;
			brokenPlatformPart1.GetComponent<Rigidbody2D>().AddTorque(-brokenPlatformTorque * Time.fixedDeltaTime);
			brokenPlatformPart1.GetComponent<Rigidbody2D>().AddForce(Vector2.left * brokenPlatformForce * Time.fixedDeltaTime );
			brokenPlatformPart2.GetComponent<Rigidbody2D>().isKinematic = false;
			brokenPlatformPart2.GetComponent<Rigidbody2D>().AddTorque(brokenPlatformTorque * Time.fixedDeltaTime); 
			brokenPlatformPart2.GetComponent<Rigidbody2D>().AddForce(Vector2.right * brokenPlatformForce * Time.fixedDeltaTime );
			broken = true;
			Destroy(platform,2);
		}
		
		// Regenerates 0.3 health per second, capped at the starting health.
		health = Mathf.Min(health + 0.3f * Time.deltaTime,originalHealth);
		
		if(vibratingOnHook)
		{
			// Shake speed factor runs from 1 at full health up to 10; at 10 of 100 health it is
			// 100/10.1, about 9.9.
			vibraAmount = Mathf.Clamp(originalHealth / (health + 0.1f), 1,10);
			
			vibraAngle += 10 * vibraAmount * Time.deltaTime;
            vibraAngle = vibraAngle % (2*Mathf.PI);
			
			transform.eulerAngles = originalEulerAng + new Vector3(0,0,1.5f * Mathf.Sin(vibraAngle));
			
			transform.position = originalPos + new Vector3(0,0.08f * transform.lossyScale.y*Mathf.Sin(vibraAngle*0.8f),0);
		}
		
		// Cleared every frame, so the hook shake continues only while setVibraStatus(true) keeps
		// being called.
		vibratingOnHook = false;

	}
	
	void OnCollisionEnter2D(Collision2D collider)
	{
		if(collider.gameObject.tag == "Player")
		{
			// Contact drains 1.3 health per second, so 100 health lasts about 77 seconds of
			// standing.
			health -= 1.3f * Time.deltaTime;
		}
	}
	
	void OnCollisionStay2D(Collision2D collider)
	{
		if(collider.gameObject.tag == "Player")
		{
			vibraAmount = Mathf.Clamp(originalHealth / (health + 0.1f), 1,10);
			
			vibraAngle += 10 * vibraAmount * Time.deltaTime;
            vibraAngle = vibraAngle % (2*Mathf.PI);
			
			transform.eulerAngles = originalEulerAng + new Vector3(0,0,1.5f * Mathf.Sin(vibraAngle));
			
			transform.position = originalPos + new Vector3(0,0.08f * transform.lossyScale.y*Mathf.Sin(vibraAngle*0.8f),0);
			
			health -= 1.3f * Time.deltaTime;
		}
	}
	
	public void setVibraStatus(bool status)
	{
		vibratingOnHook = status;
	}
}
