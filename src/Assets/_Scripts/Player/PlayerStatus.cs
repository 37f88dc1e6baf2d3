/*
 * Tracks the player's drunkness meter and game-flow state, and draws the HUD and end menus. Update
 * runs one priority chain each frame: pause, level complete, the frozen level-complete end screen,
 * death, or normal play. Drunkness drops one point on a repeating timer and can be changed by
 * other scripts through the public add and reduce methods; each change refreshes the particle
 * effect, and reaching 0 marks the player dead. Death2 advances animDeathState from 0 to 3 as
 * named sprite frames appear, then schedules changeCanDrawDeadMenu, whose flag OnGUI uses to open
 * the dead menu canvas.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerStatus : MonoBehaviour {

	public bool godMode;

	public bool levelComplete;
	public GameObject drunknessParticles; // the reference to GameObject needed
	private GameObject effects;

	public GUISkin mySkin;
	public Texture2D bottleTexture;
	public Texture2D bottleContentsTexture;
	public Texture2D windowTexture;

	public int drunkness = 50;
	public float reduceDrunknessPerSec = 3;	
	public float deadMenuAfterSecs = 2;
	public float levelCompleteMenuAfterSecs = 5;

	public bool dead;
	private int animDeathState;
	private bool canDrawDeadMenu;

	private bool levelCompleteEnd;
	public bool paused;

	private PolygonCollider2D playerAliveCollider;
	private BoxCollider2D playerDeadCollider;

	private bool successSoundPlayed;
	private Animator animator;
	private SavingAndLoading sl;
	private float musicVolume;
	private float tempMusicVolume;
	private float soundVolume;
	private float tempSoundVolume;

	void Start () {
		effects = GameObject.Find ("Essentials/Effects");

		setDrunknessParticles();
		// The first call comes after reduceDrunknessPerSec seconds, and then one every
		// reduceDrunknessPerSec seconds, each removing a single point. With the defaults of 50 and
		// 3, the meter reaches 0 after 150 seconds if nothing adds to it.
		InvokeRepeating ("ReduceDrunkness", reduceDrunknessPerSec, reduceDrunknessPerSec);
		dead = false;
		animDeathState = 0;
		canDrawDeadMenu = false;
		animator = GetComponent<Animator>();
		playerAliveCollider = GameObject.Find("Essentials/Player/Player body/Colliders/Body").GetComponent<PolygonCollider2D>();
		playerDeadCollider = GameObject.Find("Essentials/Player/Player body/Colliders/Dead").GetComponent<BoxCollider2D>();
		successSoundPlayed = false;

		sl = new SavingAndLoading();
		musicVolume = sl.GetMusicVolume();
		tempMusicVolume = musicVolume;
		soundVolume = sl.GetSoundVolume();
		tempSoundVolume = soundVolume;
	}
		
	void Update () {
		// Clamped every frame because drunkness is a public field that other code can set
		// directly, outside the clamping add and reduce methods.
		drunkness = Mathf.Clamp (drunkness, 0, 100); //lock drunkness to 0-100

		/* Pausing */
		if (Input.GetKeyUp(KeyCode.Escape) && !levelComplete && !levelCompleteEnd && !dead) {
			// Escape only toggles pause outside the level-complete, end-screen and dead states, so
			// those screens cannot be paused or unpaused.
			paused = !paused;
		}
		// Pause is tested first, so it overrides every other state. A time scale of 0 stops
		// physics steps and delays scaled Invoke timers until play resumes.
		if (paused) {
			GameObject.Find("Essentials/Player/HookCursor").SetActive(false);
			GameObject.Find("Essentials/Player/MouseCursor").SetActive(false);
			GameObject.Find("Essentials/Menus/PauseMenuCanvas").SetActive(true);
			Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
			Time.timeScale = 0;
		/* Level complete */
		} else if (levelComplete) {
			// Turning on godMode here halts drunkness loss, skips the death branch and hides the
			// meter while the celebration runs.
			godMode = true;
			if (!successSoundPlayed) {
				effects.GetComponent<SoundEffectController>().PlaySuccessSound(transform.position);
				successSoundPlayed = true;
			}
			GameObject.Find("Essentials").GetComponent<LevelStatus>().levelComplete = true;
			// This is scheduled again on every frame that levelComplete holds. The first scheduled
			// call flips the state after levelCompleteMenuAfterSecs, and later calls set the same
			// flags again.
			Invoke("stopCelebrating", levelCompleteMenuAfterSecs);
		} else if (levelCompleteEnd) {
			// godMode is cleared again, but the death branch still cannot run, because
			// levelCompleteEnd comes earlier in the chain.
			godMode = false;
			GameObject.Find("Essentials/Player/HookCursor").SetActive(false);
			GameObject.Find("Essentials/Player/MouseCursor").SetActive(false);
			Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
			Time.timeScale = 0;
		/* Death */
		} else if (dead && !godMode) {
			// This runs every frame while dead, so each step of the death state machine is checked
			// once per frame. The menu timer is scheduled on each of those frames as well.
			Death2(); // Death in air and when touching a wheel
			Invoke("changeCanDrawDeadMenu", deadMenuAfterSecs);
		/* Locking */
		} else {
			// Normal play re-applies the cursors, hides the pause canvas and restores the time
			// scale each frame. This is also how leaving pause undoes the pause branch.
			GameObject.Find("Essentials/Player/HookCursor").SetActive(true);
			GameObject.Find("Essentials/Player/MouseCursor").SetActive(true);
			GameObject.Find("Essentials/Menus/PauseMenuCanvas").SetActive(false);
			Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Confined;
			Time.timeScale = 1;
		}

		/* Death caused by low drunkness. Basically a failsafe. */
		if (drunkness <= 0) {
			// Setting dead here takes effect through the chain on the next frame, unless godMode
			// is on.
			dead = true;
		}
	}

	/// <summary>
	/// Public and also reached by name through Invoke, so renaming it breaks the string call in
	/// Update.
	/// </summary>
	public void stopCelebrating () {
		levelComplete = false;
		levelCompleteEnd = true;
	}

	private void changeCanDrawDeadMenu () {
		canDrawDeadMenu = true;
		// Freezing time here also freezes the scaled Invoke timers, so calls still queued from
		// later frames do not fire while the dead menu is shown.
		Time.timeScale = 0;
	}

	/// <summary>
	/// The thresholds run in rising order, and each later check overwrites the rate. For example,
	/// drunkness 75 turns the particles on and sets the rate to 2, then 4, then 6, so it ends at 6.
	/// Below 50 the object is only deactivated.
	/// </summary>
	private void setDrunknessParticles(){
		if(drunkness >= 50){
			drunknessParticles.SetActive(true);
			drunknessParticles.GetComponent<ParticleSystem>().emissionRate = 2; // Set base particle emission rate
		}else if(drunkness < 50){
			drunknessParticles.SetActive(false);
		}
		if(drunkness >= 60){
			drunknessParticles.GetComponent<ParticleSystem>().emissionRate = 4;
		}
		if(drunkness >= 70){
			drunknessParticles.GetComponent<ParticleSystem>().emissionRate = 6;
		}
		if(drunkness >= 80){
			drunknessParticles.GetComponent<ParticleSystem>().emissionRate = 8;
		}
		if(drunkness >= 90){
			drunknessParticles.GetComponent<ParticleSystem>().emissionRate = 10;
		}
		if(drunkness >= 100){
			drunknessParticles.GetComponent<ParticleSystem>().emissionRate = 15;
		}
	}

	/// <summary>
	/// Under godMode the value is left alone, but the particles are still refreshed.
	/// </summary>
	private void ReduceDrunkness (){
		if (!godMode) {
			drunkness--;
			if (drunkness < 0) {
				drunkness = 0;
			}
		}
		setDrunknessParticles(); // update drunknessParticles
	}

	/// <summary>
	/// Any amount is subtracted as given, and the result is floored at 0.
	/// </summary>
	public void ReduceDrunknessByAmount (int amount){
		if (!godMode) {
			drunkness = drunkness - amount;
			if (drunkness < 0) {
				drunkness = 0;
			}
		}
		setDrunknessParticles(); // update drunknessParticles
	}

	/// <summary>
	/// Any amount is added as given, and the result is capped at 100.
	/// </summary>
	public void AddDrunknessByAmount (int amount){
		if (!godMode) {
			drunkness = drunkness + amount;
			if (drunkness > 100) {
				drunkness = 100; // 100 is the max drunkness
			}
		}
		setDrunknessParticles(); // update drunknessParticles
	}

	/// <summary>
	/// Uses the same frame-driven pattern as Death2 but skips the airborne and landing states. It
	/// jumps from state 0 straight to 3 at the tenth frame, and it disables the body and feet
	/// colliders already at the start frame.
	/// </summary>
	private void DeathLava () {
		if (animDeathState == 0) {
			GetComponent<GrapplingHookV2>().breakHook();
			animator.SetBool ("DeathLava", true);
			if (GetComponent<SpriteRenderer>().sprite.name == "playerDeathLava_1") { //aka start of animation
				MusicPlayer.StopGameMusic();
				effects.GetComponent<SoundEffectController>().PlayFailSound(transform.position);
				GetComponent<PlayerController>().enabled = false;
				GetComponent<GrapplingHookV2>().enabled = false;
				GetComponent<SpringJoint2D>().enabled = false;
				GameObject.Find("Essentials/Player/HookCursor").SetActive(false);
				GameObject.Find("Essentials/Player/MouseCursor").SetActive(false);
				GameObject.Find("Essentials/Player/Player body/Hand").SetActive(false);
				GetComponent<WheelJoint2D>().enabled = false;
				GameObject.Find("Essentials/Player/Head").SetActive(false);
				GameObject.Find("Essentials/Player/Player body/Colliders/Body").SetActive(false);
				GameObject.Find("Essentials/Player/Player body/Colliders/LeftFeet").SetActive(false);
				GameObject.Find("Essentials/Player/Player body/Colliders/RightFeet").SetActive(false);
			}
			if (GetComponent<SpriteRenderer>().sprite.name == "playerDeathLava_10") { //selects the 10 frame in the animation
				animator.SetBool ("DeathLava", false);
				animDeathState = 3;
			}
		} else if (animDeathState == 3) {
			animator.SetBool ("DeadLava", true);
			Invoke("changeCanDrawDeadMenu", deadMenuAfterSecs);
		}
		Cursor.visible = true;
	}

	private void Death2 () {
		// State 0 keeps the start animation requested. The controls are torn down only on frames
		// where the renderer shows the first death sprite, so state changes depend on the Animator
		// actually reaching those named frames.
		if (animDeathState == 0) {
			GetComponent<GrapplingHookV2>().breakHook();
			animator.SetBool ("DeathStart2", true);
			if (GetComponent<SpriteRenderer>().sprite.name == "playerDeath2_1") { //aka start of animation
				MusicPlayer.StopGameMusic();
				effects.GetComponent<SoundEffectController>().PlayFailSound(transform.position);
				GetComponent<PlayerController>().enabled = false;
				GetComponent<GrapplingHookV2>().enabled = false;
				GetComponent<SpringJoint2D>().enabled = false;
				GameObject.Find("Essentials/Player/HookCursor").SetActive(false);
				GameObject.Find("Essentials/Player/MouseCursor").SetActive(false);
				GameObject.Find("Essentials/Player/Player body/Hand").SetActive(false);
				GetComponent<WheelJoint2D>().enabled = false;
				GameObject.Find("Essentials/Player/Head").SetActive(false);
			}
			if (GetComponent<SpriteRenderer>().sprite.name == "playerDeath2_9") { //selects the 9 frame in the animation
				animator.SetBool ("DeathStart2", false);
				animDeathState = 1;
			}
		} else if (animDeathState == 1) {
			// State 1 holds the airborne pose until the ground sensor reports contact.
			animator.SetBool ("DeathOnAir2", true); // go to DeathOnAir and stay there
			//When on ground, end the DeathOnAir animation and go to Dead
			if (GameObject.Find("Essentials/Player/Player body/GroundSensor").GetComponent<DetectGround>().grounded) {
				animator.SetBool ("DeathOnAir2", false);
				animDeathState = 2;
			}
		} else if (animDeathState == 2) {
			animator.SetBool ("Death2", true);
			GameObject.Find("Essentials/Player/Player body/Colliders/Body").SetActive(false);
			GameObject.Find("Essentials/Player/Player body/Colliders/LeftFeet").SetActive(false);
			GameObject.Find("Essentials/Player/Player body/Colliders/RightFeet").SetActive(false);
			GameObject.Find("Essentials/Player/Player body/Colliders/Head").SetActive(false);
			// State 2 swaps the alive colliders for the dead box collider and eases its size and
			// offset toward fixed targets. With a deltaTime of 0.02, t is 0.04, so each frame
			// closes 4% of the remaining gap.
			playerDeadCollider.enabled = true;
			Vector2 tempSize = playerDeadCollider.size;
			Vector2 tempOffset = playerDeadCollider.offset;
			tempSize.x = Mathf.Lerp(playerDeadCollider.size.x, 3.22f, Time.deltaTime * 2);
			tempSize.y = Mathf.Lerp(playerDeadCollider.size.y, 0.97f, Time.deltaTime * 2);
			tempOffset.x = Mathf.Lerp(playerDeadCollider.offset.x, 1.91f, Time.deltaTime * 2);
			tempOffset.y = Mathf.Lerp(playerDeadCollider.offset.y, -1.32f, Time.deltaTime * 2);
			playerDeadCollider.size = tempSize;
			playerDeadCollider.offset = tempOffset;
			GetComponent<PlayerRotation>().enabled = false;
			if (GetComponent<SpriteRenderer>().sprite.name == "playerDeath2_28") { //selects the 28 frame in the animation
				animator.SetBool ("Death2", false);
				animDeathState = 3;
			}
		} else if (animDeathState == 3) {
			// State 3 is final. The menu timer started here sets canDrawDeadMenu and freezes time
			// after deadMenuAfterSecs.
			animator.SetBool ("Dead2", true);
			Invoke("changeCanDrawDeadMenu", deadMenuAfterSecs);
		}
		Cursor.visible = true;
	}

	/// <summary>
	/// Mirrors Death2 but uses the "1" animator parameters, and it leaves state 0 at frame 15 and
	/// state 2 at frame 30.
	/// </summary>
	private void Death1 () {
		if (animDeathState == 0) {
			GetComponent<GrapplingHookV2>().breakHook();
			animator.SetBool ("DeathStart1", true);
			if (GetComponent<SpriteRenderer>().sprite.name == "playerDeath1_1") { //aka start of animation
				MusicPlayer.StopGameMusic();
				effects.GetComponent<SoundEffectController>().PlayFailSound(transform.position);
				GetComponent<PlayerController>().enabled = false;
				GetComponent<GrapplingHookV2>().enabled = false;
				GetComponent<SpringJoint2D>().enabled = false;
				GameObject.Find("Essentials/Player/HookCursor").SetActive(false);
				GameObject.Find("Essentials/Player/MouseCursor").SetActive(false);
				GameObject.Find("Essentials/Player/Player body/Hand").SetActive(false);
				GetComponent<WheelJoint2D>().enabled = false;
				GameObject.Find("Essentials/Player/Head").SetActive(false);
			}
			if (GetComponent<SpriteRenderer>().sprite.name == "playerDeath1_15") { //selects the 15 frame in the animation
				animator.SetBool ("DeathStart1", false);
				animDeathState = 1;
			}
		} else if (animDeathState == 1) {
			animator.SetBool ("DeathOnAir1", true); // go to DeathOnAir and stay there
			//When on ground, end the DeathOnAir animation and go to Dead
			if (GameObject.Find("Essentials/Player/Player body/GroundSensor").GetComponent<DetectGround>().grounded) {
				animator.SetBool ("DeathOnAir1", false);
				animDeathState = 2;
			}
		} else if (animDeathState == 2) {
			animator.SetBool ("Death1", true);
			GameObject.Find("Essentials/Player/Player body/Colliders/Body").SetActive(false);
			GameObject.Find("Essentials/Player/Player body/Colliders/LeftFeet").SetActive(false);
			GameObject.Find("Essentials/Player/Player body/Colliders/RightFeet").SetActive(false);
			GameObject.Find("Essentials/Player/Player body/Colliders/Head").SetActive(false);
			playerDeadCollider.enabled = true;
			Vector2 tempSize = playerDeadCollider.size;
			Vector2 tempOffset = playerDeadCollider.offset;
			tempSize.x = Mathf.Lerp(playerDeadCollider.size.x, 3.22f, Time.deltaTime * 2);
			tempSize.y = Mathf.Lerp(playerDeadCollider.size.y, 0.97f, Time.deltaTime * 2);
			tempOffset.x = Mathf.Lerp(playerDeadCollider.offset.x, 1.91f, Time.deltaTime * 2);
			tempOffset.y = Mathf.Lerp(playerDeadCollider.offset.y, -1.32f, Time.deltaTime * 2);
			playerDeadCollider.size = tempSize;
			playerDeadCollider.offset = tempOffset;
			GetComponent<PlayerRotation>().enabled = false;
			if (GetComponent<SpriteRenderer>().sprite.name == "playerDeath1_30") { //selects the 30 frame in the animation
				animator.SetBool ("Death1", false);
				animDeathState = 3;
			}
		} else if (animDeathState == 3) {
			animator.SetBool ("Dead1", true);
			Invoke("changeCanDrawDeadMenu", deadMenuAfterSecs);
		}
		Cursor.visible = true;
	}
		
	void OnGUI () {
		GUI.skin = mySkin;
		GUIStyle guiSkin = GUI.skin.GetStyle("Label");
		guiSkin.alignment = TextAnchor.UpperCenter;

		if (!godMode) {
			/* Draw the transparent bottle with colored water */
			drawTransparentBottleDrunknessMeter (new Vector2(0.02f, 0.7f), bottleTexture, bottleContentsTexture); 
		}

		/* Draw number below drunkness meter */
		guiSkin.fontSize = (int)(Screen.height / 1080f * 60.0f);
		//Colors for number depending on drunkness level
		if (drunkness >= 50) {
			guiSkin.normal.textColor = Color.green; // set text color to green
		} else if (drunkness < 50 && drunkness >= 20) {
			guiSkin.normal.textColor = Color.yellow; // set text color to yellow
		} else if (drunkness < 20) {
			guiSkin.normal.textColor = Color.red; // set text color to red
		}
		if (!godMode) {
			// The label is placed relative to screen size, just to the right of the bottle meter.
			GUI.Label (new Rect (Screen.width * 0.07f, Screen.height * 0.82f, Screen.width * 0.05f, 20), "" + drunkness + "%", guiSkin);
		}

		// These flags are set in Update and by timers; OnGUI only turns them into visible menus.
		if(canDrawDeadMenu){
			drawDeadMenu ();
		}
		if(levelComplete){
			drawLevelCompleteMenu ();
		}
		if(levelCompleteEnd){
			drawLevelCompleteEndMenu ();
		}
	}

	void drawLevelCompleteMenu () {
		GUI.skin = mySkin;
		GUIStyle guiSkin = GUI.skin.GetStyle("Label");
		guiSkin.alignment = TextAnchor.UpperCenter;
		guiSkin.fontSize = (int)((Screen.height / 1080f) * 70.0f);
		guiSkin.normal.textColor = Color.white; // set text color to white
		GUI.Label (new Rect (Screen.width * 0.5f - 100, Screen.height * 0.3f, 200, 20), "Level complete!", guiSkin);
	}

	void drawLevelCompleteEndMenu () {
		GameObject.Find("Essentials/Menus/LevelCompleteMenuCanvas").SetActive(true);
	}

	void drawDeadMenu () {
		GameObject.Find("Essentials/Menus/DeadMenuCanvas").SetActive(true);
	}

	void drawTransparentBottleDrunknessMeter (Vector2 positionOnScreen, Texture2D bottleTexture, Texture2D bottleContentsTexture) {
		
		// Every size uses the Screen.height/720 scale. The group is drunkness% of the contents
		// height tall, and its top moves down as drunkness falls, so its bottom edge stays fixed.
		// For example, with a scale of 1, a texture height of 200 and drunkness 50, the group is
		// 100 tall and the texture is drawn at y = -100 inside it, so the group clips away all but
		// the lower half.
		GUI.BeginGroup(new Rect(Screen.width * positionOnScreen.x, Screen.height * (positionOnScreen.y + 0.083f) + Screen.height / 720f * (bottleContentsTexture.width) - drunkness * (Screen.height / 720f * ((bottleContentsTexture.height) / 100f)),
			Screen.height / 720f * (bottleContentsTexture.width), (drunkness) * (Screen.height / 720f * ((bottleContentsTexture.height) / 100f)))); // pass the position of the Rect, the position moves down with drunkness < 100
		// Draw the inner content of the window
		GUI.DrawTexture (new Rect (0, drunkness * (Screen.height / 720f * ((bottleContentsTexture.height) / 100f)) - Screen.height / 720f * (bottleContentsTexture.height),
			Screen.height / 720f * (bottleContentsTexture.width), Screen.height / 720f * (bottleContentsTexture.height)), bottleContentsTexture); // draw the texture with the size and width to be the same as parent container.
		// End the group we started above. This is very important to remember!
		GUI.EndGroup ();

		// The empty bottle is drawn after the contents, so its outline sits on top of the liquid.
		GUI.DrawTexture (new Rect (Screen.width * positionOnScreen.x, Screen.height * positionOnScreen.y,
			Screen.height / 720f * (bottleTexture.width), Screen.height / 720f * (bottleTexture.height)), bottleTexture); // pass the position of the Rect

	}
}
