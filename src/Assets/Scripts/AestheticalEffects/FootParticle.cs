using UnityEngine;

public class FootParticle : MonoBehaviour {

	public ParticleSystem dust;
	public Transform placeForDust;
	public DetectGround detectGround;
	
	bool grounded;
	

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		grounded = detectGround.grounded;
	}
	
	// called by animation
	void launchDust()  
	{
		// grounded is sampled each Update, so dust spawns only if the feet touched ground on the
		// last frame.
		if(grounded)
		{
			Instantiate(dust,placeForDust.position,Quaternion.identity);
		}
		
		
	}
}
