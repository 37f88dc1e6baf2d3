using UnityEngine;

public class DestroyOnGroundCollision : MonoBehaviour {
	
	bool ballDeath;
	
	SpriteRenderer spriteRenderer;
	
	float fadeStartTimer = 3;
	
	// Use this for initialization
	void Start () {
		spriteRenderer=GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if(ballDeath)
		{
			// From full alpha, the object is destroyed about 3.7 seconds after impact: a 3 second
			// wait, then alpha drops 1.5 per second.
			fadeStartTimer -= Time.deltaTime;

			//Fades the DyingBall Sprite until it is unvisible and it gets destroyed.
			if(fadeStartTimer<0)
			{
				if(spriteRenderer.material.color.a <= 0)
				{
					Destroy(gameObject); // for destroying bullet on collision with floor.
				}
				else
				{
					Color tempColor = spriteRenderer.material.color;
					tempColor.a-=Time.deltaTime*1.5f;
					spriteRenderer.material.color=tempColor;
				}
			}
		}
		
	}
	

	// on ground or other strucure collision fade and destroy
	void OnCollisionEnter2D(Collision2D col){
		// Any 2D collision starts the fade. Later collisions do not restart the timer.
		ballDeath = true;   
	}
}
