/*
 * Flashes the sprite once when damageSplashNow sets lerpNow. Update starts a timer, blends the
 * sprite from startColor toward endColor over lerpDuration seconds, then hides the sprite and
 * resets for the next call.
 */
using UnityEngine;

public class DamageSplash : MonoBehaviour {
	
	public float lerpDuration;
	float eventTime;
	
	SpriteRenderer mySR;
	
	public Color startColor;
	public Color endColor;
	public bool lerpNow = false;
	
	bool lerpTimeReseted = false;
	int howManyTimesLerped = 0;
	
	// Use this for initialization
	void Start () {
		mySR = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		
		if(lerpNow)
		{
			if(lerpTimeReseted == false)
			{
				eventTime = Time.time;
				lerpTimeReseted = true;
			}
			
			
			//interpolation
			float timeInterpolation = (Time.time - eventTime) / lerpDuration;

			// The two colors stay swapped afterwards, so each new splash runs in the opposite
			// direction from the last.
			if(timeInterpolation >=1.0f) 
			{
				//swapping colors at same time
				Color tempColor = startColor;
				startColor = endColor;
				endColor = tempColor;
				
				//restarting timer
				eventTime = Time.time;
				
				//counting completed lerps
				howManyTimesLerped = howManyTimesLerped + 1;
			}
			
			
			mySR.color = Color.Lerp(startColor, endColor, timeInterpolation);
			// One completed pass is enough: this overrides the color just set with full
			// transparency.
			if(howManyTimesLerped > 0)
			{
				mySR.color = new Color(0,0,0,0);
				lerpNow = false;
				lerpTimeReseted = false;
				howManyTimesLerped = 0;
			}
		}
		
	}
	
	public void damageSplashNow()
	{
		lerpNow = true;
	}
}
