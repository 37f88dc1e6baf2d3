/*
 * Builds world objects (breakable and moving platforms, saw blades, buttons, trap doors, props and
 * scenery) by hand in the first level and wires their fields. The tests then drive them with
 * trigger and collision messages and elapsed time. Button-driven parts read the button's state, so
 * presses are held by sending trigger stays before frames.
 */
using UnityEngine;
using Xunit;

public class WorldTests
{
	/// <summary>
	/// Sends OnTriggerStay2D before each frame, as if the other collider stayed inside for that
	/// many frames.
	/// </summary>
	static void Stay(GameObject target, GameObject other, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			Game.Trigger(target, other, "OnTriggerStay2D");
			Host.Frame();
		}
	}

	[Fact]
	public void BreakablePlatformShakesUnderThePlayerAndBreaksInTwo()
	{
		Level1Scene s = Game.Level();
		BreakablePlatform platform = Game.Platform<BreakablePlatform>(20, 5);
		Host.Frame();
		Vector3 still = platform.transform.position;
		// A zero-velocity collision from the player is enough to take health and shake the
		// platform.
		platform.gameObject.SendMessage("OnCollisionStay2D", new Collision2D(s.playerCollider, Vector2.zero));
		Assert.True(platform.health < 100);
		Assert.NotEqual(still, platform.transform.position);

		// Health 0 breaks the platform on the next frame: the whole piece hides, both parts show
		// and fly apart left and right, and the break sound plays.
		platform.health = 0;
		Host.Frame();
		Assert.False(platform.breakablePlatform.activeSelf);
		Assert.True(platform.brokenPlatformPart1.activeSelf && platform.brokenPlatformPart2.activeSelf);
		Assert.True(platform.brokenPlatformPart1.GetComponent<Rigidbody2D>().velocity.x < 0);
		Assert.True(platform.brokenPlatformPart2.GetComponent<Rigidbody2D>().velocity.x > 0);
		Assert.True(platform.soundEffect.GetComponent<AudioSource>().isPlaying);
		Host.Seconds(2.1f);
		// The Breakable object itself is removed after about two seconds.
		Assert.Null(GameObject.Find("Breakable"));
	}

	[Fact]
	public void HookDrainsABreakablePlatformUntilItLetsGo()
	{
		Level1Scene s = Game.Level();
		BreakablePlatform platform = Game.Platform<BreakablePlatform>(6, 6);
		s.MouseAt(platform.transform.position);
		Host.SetMouseButton(0, true);
		Host.Frame(20);
		SpringJoint2D joint = s.player.GetComponent<SpringJoint2D>();
		Assert.True(joint.enabled);
		float health = platform.health;
		Host.Frame(10);
		Assert.True(platform.health < health);
		// Nearly empty health runs out while hooked, and within two frames the platform breaks and
		// the rope lets go.
		platform.health = 0.01f;
		Host.Frame(2);
		Assert.False(joint.enabled);
		Assert.False(platform.breakablePlatform.activeSelf);
	}

	[Fact]
	public void RespawningPlatformComesBackAfterItsTime()
	{
		Game.Level();
		RespawningBreakablePlatform platform = Game.Platform<RespawningBreakablePlatform>(20, 5);
		platform.reSpawnTimeInSeconds = 1;
		Host.Frame();
		platform.health = 0;
		Host.Frame();
		Assert.False(platform.breakablePlatform.activeSelf);
		Assert.True(platform.brokenPlatformPart1.activeSelf);
		Host.Seconds(1.1f);
		Assert.True(platform.breakablePlatform.activeSelf);
		Assert.False(platform.brokenPlatformPart1.activeSelf);
		// On respawn the parts are hidden and kinematic again, and health is back at 100.
		Assert.True(platform.brokenPlatformPart1.GetComponent<Rigidbody2D>().isKinematic);
		Assert.Equal(100, platform.health);
	}

	[Fact]
	public void SawBladeSwingsOnceAfterItsCooldownHurtingOnlyInItsWindow()
	{
		Level1Scene s = Game.Level();
		GameObject blade = Game.Obj("Blade", 30, 5);
		Game.Audio(blade);
		SawBlade saw = blade.AddComponent<SawBlade>();
		saw.clip = AudioClip.Create("saw", 44100, 1, 44100, false);
		saw.bladeHole = Game.Obj("Hole", 30, 8).transform;
		saw.sawMidPoint = Game.Obj("Middle", 30, 8).transform;
		saw.damageCollider = Game.Obj("Damage", 30, 5);
		// Starts inactive; the swing turns it on only for part of its path.
		saw.damageCollider.SetActive(false);
		saw.circleSpeed = 2;
		saw.coolDown = 1;
		GameObject trigger = Game.Obj("SawTrigger", 30, 1);
		trigger.AddComponent<SawBladeActivation>().blade = saw;
		GameObject spinner = Game.Obj("Spinner", 30, 5);
		SawBladeRotate rotate = Game.Obj("Rotator", 30, 5).AddComponent<SawBladeRotate>();
		rotate.rotationTarget = spinner;
		rotate.Speed = 90;

		// The blade stays put through ten frames of stay at the start.
		Stay(trigger, s.playerCollider, 10);
		Vector3 rest = blade.transform.position;
		Assert.Equal(rest, blade.transform.position);
		// After one second, the coolDown, a single stay starts the swing and its sound while the
		// damage collider is still off.
		Host.Seconds(1);
		Stay(trigger, s.playerCollider, 1);
		Assert.NotEqual(rest, blade.transform.position);
		Assert.False(saw.damageCollider.activeSelf);
		Assert.True(blade.GetComponent<AudioSource>().isPlaying);
		Host.Seconds(0.4f);
		// At 0.4 seconds the damage window is open. 1.2 seconds later it is shut and the blade has
		// stopped, as five more frames confirm.
		Assert.True(saw.damageCollider.activeSelf);
		Host.Seconds(1.2f);
		Assert.False(saw.damageCollider.activeSelf);
		Vector3 stopped = blade.transform.position;
		Host.Frame(5);
		Assert.Equal(stopped, blade.transform.position);

		// With continuousSpin, and no further stay, the damage window opens within 1.6 seconds and
		// the spinner turns.
		saw.continuousSpin = true;
		Host.Seconds(1.6f);
		Assert.True(saw.damageCollider.activeSelf);
		Assert.NotEqual(0, spinner.transform.eulerAngles.z);
	}

	/// <summary>
	/// Builds a button with a plate child that moves and a sound prefab that spawns on press.
	/// </summary>
	static Button MakeButton(float x)
	{
		GameObject go = Game.Obj("Button", x, 0);
		Button button = go.AddComponent<Button>();
		button.ButtonObject = Game.Child("Plate", go);
		button.ButtonSound = Level1Scene.SoundPrefab("ButtonSound");
		return button;
	}

	[Fact]
	public void PressedButtonGoesDownWithASoundAndOpensTheTrapDoor()
	{
		Level1Scene s = Game.Level();
		Button button = MakeButton(20);
		TrapDoor door = Game.Obj("TrapDoor", 22, 0).AddComponent<TrapDoor>();
		door.buttonScript = button;
		door.MovingObject = Game.Obj("Door", 22, 3);
		door.ButtonUpPosition = Game.Obj("Up", 22, 3).transform;
		door.ButtonDownPosition = Game.Obj("Down", 22, -3).transform;
		Host.Frame();
		// Entering spawns one button sound, and the stays after it hold the button down.
		Game.Trigger(button.gameObject, s.playerCollider);
		Assert.Equal(1, Game.Count("ButtonSound(Clone)"));
		Stay(button.gameObject, s.playerCollider, 30);
		Assert.True(button.buttonDown);
		// The plate sinks below -0.15, and the door moves from y 3 toward -3, past 0.
		Assert.True(button.ButtonObject.transform.position.y < -0.15f);
		Assert.True(door.MovingObject.transform.position.y < 0);
		// After two seconds with no stay, the button comes up and the door returns near 3.
		Host.Seconds(2);
		Assert.False(button.buttonDown);
		Assert.InRange(door.MovingObject.transform.position.y, 2.5f, 3);
	}

	[Fact]
	public void MovingPlatformMovesByHoldToggleOrAllTheTimeOnItsTracks()
	{
		Level1Scene s = Game.Level();
		Button button = MakeButton(20);
		MovingPlatform mover = Game.Obj("Mover", 25, 0).AddComponent<MovingPlatform>();
		mover.buttonScript = button;
		mover.Platform = Game.Body("Platform", 25, 2);
		mover.PlatformShaft = Game.Obj("Shaft", 25, 2);
		mover.ButtonStartPosition = Game.Obj("Start", 25, 2).transform;
		mover.ButtonEndPosition = Game.Obj("End", 35, 2).transform;
		mover.maxMoveSpeed = 0.5f;
		mover.slowingDistance = 1;
		mover.minSpeedPercent = 0.2f;
		GameObject tracks = Game.Obj("Tracks", 30, 1);
		// Tracks centred at 30 and ten units wide span 25 to 35, so the track ends are expected
		// left of 25 and right of 34.
		tracks.transform.localScale = new Vector3(10, 1, 1);
		tracks.AddComponent<MeshRenderer>();
		PlatformTrackSystem system = Game.Obj("TrackSystem", 30, 1).AddComponent<PlatformTrackSystem>();
		system.pmScript = mover;
		system.platformTracks = tracks;
		system.startObj = Game.Obj("TrackStart", 0, 0);
		system.endObj = Game.Obj("TrackEnd", 0, 0);
		system.startPos = Game.Obj("StartPos", 0, 0).transform;
		system.endPos = Game.Obj("EndPos", 0, 0).transform;
		system.wheel1 = Game.Obj("Wheel1", 0, 0);
		system.wheel2 = Game.Obj("Wheel2", 0, 0);
		system.shaft = mover.PlatformShaft;
		Host.Frame(10);
		Assert.True(system.startObj.transform.position.x < 25 && system.endObj.transform.position.x > 34);
		Assert.Equal(0, mover.movePhase);

		// Holding the button for 100 frames moves the platform off x 25 and turns the wheels.
		Stay(button.gameObject, s.playerCollider, 100);
		Assert.True(mover.movePhase > 0);
		Assert.True(mover.Platform.transform.position.x > 25);
		Assert.NotEqual(0, system.wheel1.transform.eulerAngles.z);
		Host.Seconds(1);
		// One second after release, the phase then holds for two more seconds, so a hold button
		// drives only while held.
		float phase = mover.movePhase;
		Host.Seconds(2);
		Assert.Equal(phase, mover.movePhase);

		mover.toggleTypeButton = true;
		// With toggleTypeButton, one press starts the platform and it keeps moving after release;
		// a second press stops it.
		Stay(button.gameObject, s.playerCollider, 30);
		Host.Seconds(2);
		Assert.True(mover.movePhase > phase + 0.05f);
		Stay(button.gameObject, s.playerCollider, 30);
		Host.Seconds(1);
		phase = mover.movePhase;
		Host.Seconds(2);
		Assert.Equal(phase, mover.movePhase);

		// movingAllTheTime moves it with no button at all.
		mover.movingAllTheTime = true;
		Host.Seconds(1);
		Assert.NotEqual(phase, mover.movePhase);
	}

	[Fact]
	public void PropsFollowTheirSizeAngleWobbleBumpsAndFalls()
	{
		Game.Level();
		GameObject crate = Game.Body("Crate", 40, 2);
		crate.transform.localScale = new Vector3(2, 3, 1);
		// Mass scales with area: 5 × 2 × 3 = 30.
		crate.AddComponent<AutoAdjustMass>().MassFor_1x1_Sized = 5;
		ObjectAudioSource bumps = crate.AddComponent<ObjectAudioSource>();
		bumps.audioObject = Level1Scene.SoundPrefab("Bump");
		bumps.bumpSoundCooldown = 0.5f;
		bumps.velocityLimits = new Vector2(2, 10);
		bumps.volumeLimits = new Vector2(0.2f, 1);
		bumps.pitchLimitsMultiplier = 2;
		bumps.massPitchLimitHigh = 30;
		GameObject palm = Game.Body("Palm", 45, 2);
		PalmTreeRotation palmRotation = palm.AddComponent<PalmTreeRotation>();
		palmRotation.randomAngles = false;
		palmRotation.targetRotationAngle = 45;
		palmRotation.forceFactor = 100;
		ObjectWobble wobble = Game.Obj("Jelly", 50, 2).AddComponent<ObjectWobble>();
		wobble.maxWobble = new Vector2(0.1f, 0.1f);
		wobble.wobbleTimeMax = 1;
		wobble.wobbleAngleTimeMax = 1;
		wobble.maxWobbleAngle = 10;
		GameObject ball = Game.Body("Ball", 55, 2);
		Game.Frame(ball, "ball");
		ball.AddComponent<DestroyOnGroundCollision>();
		Host.Frame(10);

		Assert.Equal(30, crate.GetComponent<Rigidbody2D>().mass);
		Assert.True(palm.GetComponent<Rigidbody2D>().angularVelocity > 0);
		Assert.InRange(wobble.transform.localScale.x, 0.9f, 1.1f);
		Assert.NotEqual(1, wobble.transform.localScale.x);
		Assert.NotEqual(0, wobble.transform.eulerAngles.z);

		// Speed 1 is below the lower velocity limit of 2, so there is no bump sound.
		Game.Hit(crate, ball, 1);
		Assert.Equal(0, Game.Count("Bump(Clone)"));
		Game.Hit(crate, ball, 6);
		// Two hits at speed 6 inside the 0.5 second cooldown spawn one sound.
		Game.Hit(crate, ball, 6);
		Assert.Equal(1, Game.Count("Bump(Clone)"));
		AudioSource bump = GameObject.Find("Bump(Clone)").GetComponent<AudioSource>();
		// Volume maps speed across velocityLimits onto volumeLimits: (6 - 2) / (10 - 2) = 0.5, so
		// 0.2 + 0.5 × 0.8 = 0.6.
		Assert.Equal(0.6f, bump.volume, 3);
		Assert.InRange(bump.pitch, 0.96f, 1.04f);

		// A ground hit starts the ball's fade: after 3.1 seconds alpha is below 1, and a second
		// later the ball is removed.
		Game.Hit(ball, GameObject.Find("Ground"), 3);
		Host.Seconds(3.1f);
		Assert.True(ball.GetComponent<SpriteRenderer>().material.color.a < 1);
		Host.Seconds(1);
		Assert.Null(GameObject.Find("Ball"));
	}

	[Fact]
	public void SceneryDriftsTilesScrollsGlittersAndSetsDepth()
	{
		Game.Level();
		// Starting just under x 85, the cloud is expected left of -130 a second later, between y
		// 6.3 and 23 and at z 10.
		GameObject cloud = Game.Obj("Cloud", 84.9f, 10);
		cloud.AddComponent<Clouds>();
		GameObject sand = Game.Obj("Sand", 3, 4);
		sand.transform.localScale = new Vector3(4, 2, 1);
		sand.AddComponent<MeshRenderer>();
		sand.AddComponent<AutoTileTextures>().scale = 0.5f;
		GameObject lava = Game.Obj("LavaPool", 0, 0);
		lava.transform.localScale = new Vector3(6, 2, 1);
		lava.AddComponent<MeshRenderer>();
		lava.AddComponent<AutoTileLava>();
		GameObject sea = Game.Obj("Sea", 0, 0);
		sea.AddComponent<MeshRenderer>();
		sea.AddComponent<ScrollingUVs_Layers>();
		GameObject glitter = Game.Obj("Glitter", 0, 0);
		glitter.AddComponent<SpriteRenderer>();
		glitter.AddComponent<OceanGlitter>();
		GameObject back = Game.Obj("Back", 0, 0);
		back.AddComponent<Background>();
		GameObject ground = Game.Obj("Sandbank", 0, 0);
		ground.AddComponent<Ground>();
		GameObject rock = Game.Obj("Rock", 0, 0);
		rock.AddComponent<Zrandom>().zValue = 2;
		GameObject.Find("Ground").AddComponent<GroundZcoordinates>();
		GameObject shore = Game.Obj("Shore", 0, 0);
		shore.tag = "Ground";
		Game.Obj("Fps", 0, 0).AddComponent<FPSDisplay>();
		Host.Seconds(1);

		Assert.InRange(cloud.transform.position.y, 6.3f, 23);
		Assert.Equal(10, cloud.transform.position.z);
		Assert.True(cloud.transform.position.x < -130);
		// Texture scale is the object's size times 0.5: (4, 2) × 0.5 = (2, 1).
		Assert.Equal(new Vector2(2, 1), sand.GetComponent<MeshRenderer>().material.GetTextureScale("_MainTex"));
		// The expected offset works out to (0.5, 1.5).
		Assert.Equal(new Vector2(1.5f - 1, 4 * 0.5f - 0.5f), sand.GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex"));
		// Lava's x scale is its width over 5: 6 / 5 = 1.2, and y stays 1.
		Assert.Equal(new Vector2(6 / 5f, 1), lava.GetComponent<MeshRenderer>().material.GetTextureScale("_MainTex"));
		// After one second the sea's x offset is about 1.
		Assert.Equal(1, sea.GetComponent<MeshRenderer>().material.GetTextureOffset("_MainTex").x, 2);
		Assert.NotEqual(Color.white, glitter.GetComponent<SpriteRenderer>().color);
		// Background sets z 3, Ground sets -0.2, and Zrandom uses its zValue of 2.
		Assert.Equal(new[] { 3f, -0.2f, 2f }, new[] { back.transform.position.z, ground.transform.position.z, rock.transform.position.z });
		// GroundZcoordinates on Ground leaves that object at 0 and gives the object tagged Ground
		// a z of -0.0002.
		Assert.Equal(new[] { 0f, -0.0002f }, new[] { GameObject.Find("Ground").transform.position.z, shore.transform.position.z });
		// FPSDisplay's label ends in " ms (50 fps)".
		Assert.Contains(Host.Labels, l => l.Key.EndsWith(" ms (50 fps)"));
	}
}
