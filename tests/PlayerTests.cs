/*
 * Drives the player through keys, mouse position and direct changes to position, velocity and
 * status fields, then checks movement, grounding, aiming, drunkness, pause, death, level
 * completion, hazards and the camera. Each test builds its own level with Game.Level. Timing
 * checks read the delays from the components themselves and bracket them by 0.1 seconds on each
 * side.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void RunsBothWaysJumpsAndLands()
	{
		Level1Scene s = Game.Level();
		Rigidbody2D body = s.player.GetComponent<Rigidbody2D>();
		Assert.True(s.controller.grounded);
		Host.SetKey(KeyCode.D, true);
		Host.Frame(5);
		Assert.True(body.velocity.x > 0);
		// localScale.x gives the facing: 1 for right, -1 for left.
		Assert.Equal(1, s.player.transform.localScale.x);
		Assert.True(s.controller.footStepSound.GetComponent<AudioSource>().isPlaying);
		Host.SetKey(KeyCode.D, false);
		Host.SetKey(KeyCode.A, true);
		Host.Frame(30);
		Host.SetKey(KeyCode.A, false);
		// Thirty frames of A let the speed reverse past zero.
		Assert.True(body.velocity.x < 0);
		Assert.Equal(-1, s.player.transform.localScale.x);

		body.velocity = Vector2.zero;
		Game.Press(KeyCode.W);
		Assert.True(body.velocity.y >= s.controller.initialJumpVector.y);
		Host.Frame(5);
		Assert.False(s.controller.grounded);
		body.velocity = Vector2.zero;
		// Counts are taken before landing, so earlier landings don't affect the +1 checks below.
		int dust = Game.Count("landingParticles(Clone)"), sound = Game.Count("landingSound(Clone)");
		// With no velocity, the player is put back at y 1.2, the height other tests use for
		// standing on the ground.
		s.player.transform.position = new Vector3(s.player.transform.position.x, 1.2f, 0);
		Host.Frame(2);
		Assert.True(s.controller.grounded);
		Assert.Equal(dust + 1, Game.Count("landingParticles(Clone)"));
		Assert.Equal(sound + 1, Game.Count("landingSound(Clone)"));
	}

	[Fact]
	public void JumpsOnlyFromTheGround()
	{
		Level1Scene s = Game.Level();
		s.player.transform.position = new Vector3(0, 5, 0);
		Host.Frame();
		Game.Press(KeyCode.W);
		// From y 5 the jump key gives no upward speed, and velocity.y stays exactly 0.
		Assert.Equal(0, s.player.GetComponent<Rigidbody2D>().velocity.y);
	}

	[Fact]
	public void EitherFootRayKeepsThePlayerGrounded()
	{
		Level1Scene s = Game.Level();
		// At x 100.1 the test expects one foot to still find ground; at 100.5 neither does, so
		// grounded turns false.
		s.player.transform.position = new Vector3(100.1f, 1.2f, 0);
		Host.Frame();
		Assert.True(s.controller.grounded);
		s.player.transform.position = new Vector3(100.5f, 1.2f, 0);
		Host.Frame();
		Assert.False(s.controller.grounded);
	}

	[Fact]
	public void MovesWithTheSavedKeybinds()
	{
		Game.Level();
		SavingAndLoading sl = new SavingAndLoading();
		sl.SaveKeybinds(new Dictionary<string, KeyCode> { { "MoveRight", KeyCode.L } });
		sl.SaveChanges();
		Level1Scene s = Game.Level(keepPrefs: true);
		// With MoveRight rebound to L, holding D alone leaves horizontal speed at zero.
		Host.SetKey(KeyCode.D, true);
		Host.Frame(5);
		Assert.Equal(0, s.player.GetComponent<Rigidbody2D>().velocity.x, 3);
		// D is still held here; L is what gives the rightward speed.
		Host.SetKey(KeyCode.L, true);
		Host.Frame(5);
		Assert.True(s.player.GetComponent<Rigidbody2D>().velocity.x > 0);
	}

	[Fact]
	public void AimsHandHeadAndCursorAtTheMouse()
	{
		Level1Scene s = Game.Level();
		// The mouse is 3 right and 3 up of the hand, so the aim is atan2(3, 3) = 45 degrees, hence
		// the range 40 to 50.
		s.MouseAt(s.hand.transform.position + new Vector3(3, 3, 0));
		Host.Frame();
		Assert.InRange(s.hand.transform.eulerAngles.z, 40, 50);
		Assert.Equal(1, s.head.transform.localScale.x);
		Vector3 cursor = s.camera.GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
		// The cursor follows the mouse's world point at z -6.
		Assert.Equal(new Vector3(cursor.x, cursor.y, -6), GameObject.Find("Essentials/Player/MouseCursor").transform.position);

		// Straight left gives 180 degrees and flips the head to -1.
		s.MouseAt(s.hand.transform.position - new Vector3(3, 0, 0));
		Host.Frame();
		Assert.Equal(-1, s.head.transform.localScale.x);
		Assert.InRange(s.hand.transform.eulerAngles.z, 175, 185);

		// A 60 degree tilt gives PlayerRotation a tilt to clamp within one frame.
		s.player.transform.rotation = Quaternion.Euler(0, 0, 60);
		Host.Frame();
		// The clamped z, renormalised with the 60 degree tilt's w.
		Assert.True(s.player.transform.rotation.z <= s.player.GetComponent<PlayerRotation>().maxTilt / Mathf.Cos(30 * Mathf.Deg2Rad) + 1e-4f);
	}

	[Fact]
	public void DrunknessWearsOffAndFollowsItsLevel()
	{
		Level1Scene s = Game.Level();
		// The test expects 49 after waiting that many seconds.
		Host.Seconds(s.status.reduceDrunknessPerSec);
		Assert.Equal(49, s.status.drunkness);
		Assert.False(s.status.drunknessParticles.activeSelf);
		// Labels pair the value with a colour: 49 is yellow, 50 green and 19 red. Particles turn
		// on at 50.
		Assert.Contains(Host.Labels, l => l.Key == "49%" && l.Value == Color.yellow);
		s.status.AddDrunknessByAmount(1);
		Host.Frame();
		Assert.True(s.status.drunknessParticles.activeSelf);
		Assert.Contains(Host.Labels, l => l.Key == "50%" && l.Value == Color.green);
		// 50 - 31 = 19.
		s.status.ReduceDrunknessByAmount(31);
		Host.Frame();
		Assert.Contains(Host.Labels, l => l.Key == "19%" && l.Value == Color.red);
		// 19 - 100 clamps at 0 and kills the player.
		s.status.ReduceDrunknessByAmount(100);
		Host.Frame();
		Assert.Equal(0, s.status.drunkness);
		Assert.True(s.status.dead);
	}

	[Fact]
	public void DrunknessClampsAndGodModeHoldsIt()
	{
		Level1Scene s = Game.Level();
		ParticleSystem particles = s.status.drunknessParticles.GetComponent<ParticleSystem>();
		Assert.Equal(2, particles.emissionRate);
		// Adding 75 clamps at 100, where emission is 15; after the drop to 65, emission is 4.
		s.status.AddDrunknessByAmount(75);
		Assert.Equal(100, s.status.drunkness);
		Assert.Equal(15, particles.emissionRate);
		s.status.ReduceDrunknessByAmount(35);
		Assert.Equal(4, particles.emissionRate);
		s.status.godMode = true;
		s.status.ReduceDrunknessByAmount(30);
		s.status.AddDrunknessByAmount(30);
		// With godMode on, the reduce, the add and four seconds of wear together leave the value
		// at 65.
		Host.Seconds(4);
		Assert.Equal(65, s.status.drunkness);
	}

	[Fact]
	public void EscapePausesAndResumes()
	{
		Level1Scene s = Game.Level();
		Game.Press(KeyCode.Escape);
		Assert.True(s.status.paused);
		Assert.Equal(0, Time.timeScale);
		// Pausing stops time and shows the pause canvas; a second Escape undoes both.
		Assert.True(Game.Shown("Essentials/Menus/PauseMenuCanvas"));
		Game.Press(KeyCode.Escape);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Game.Shown("Essentials/Menus/PauseMenuCanvas"));
	}

	[Fact]
	public void DeathShowsTheDeadMenuAfterItsDelay()
	{
		Level1Scene s = Game.Level();
		s.status.dead = true;
		Host.Frame();
		Game.Frame(s.player, "playerDeath2_1");
		// Just before deadMenuAfterSecs, the menu is still hidden, controls are off and the fail
		// sound has spawned.
		Host.Seconds(s.status.deadMenuAfterSecs - 0.1f);
		Assert.False(Game.Shown("Essentials/Menus/DeadMenuCanvas"));
		Assert.False(s.controller.enabled);
		Assert.True(Game.Count("failSound(Clone)") > 0);
		Host.Seconds(0.2f);
		Assert.True(Game.Shown("Essentials/Menus/DeadMenuCanvas"));
		// Once the dead menu is shown, time is stopped.
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void LevelCompleteCelebratesThenShowsItsMenu()
	{
		Level1Scene s = Game.Level();
		s.status.levelComplete = true;
		Host.Frame();
		Assert.True(s.levelStatus.levelComplete);
		Assert.True(s.status.godMode);
		Assert.Equal(1, Game.Count("successSound(Clone)"));
		// The same 0.1 second bracket as the death test, around levelCompleteMenuAfterSecs.
		Host.Seconds(s.status.levelCompleteMenuAfterSecs - 0.1f);
		Assert.False(Game.Shown("Essentials/Menus/LevelCompleteMenuCanvas"));
		Host.Seconds(0.2f);
		Assert.True(Game.Shown("Essentials/Menus/LevelCompleteMenuCanvas"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void CaveEntranceEndsTheCelebrationAndTheBottleEndsGodMode()
	{
		Level1Scene s = Game.Level();
		GameObject cave = Game.Obj("Cave", 20, 1);
		cave.AddComponent<CaveEntranceController>();
		GameObject bottle = Game.Obj("Bottle", 22, 1);
		bottle.AddComponent<ShowBottle>();
		s.status.levelComplete = true;
		Host.Frame();
		// Entering the cave shows the level complete menu a frame later, well before
		// levelCompleteMenuAfterSecs.
		Game.Trigger(cave, s.playerCollider);
		Host.Frame();
		Assert.True(Game.Shown("Essentials/Menus/LevelCompleteMenuCanvas"));

		s.status.godMode = true;
		// The bottle clears godMode and shows the gold glow.
		Game.Trigger(bottle, s.playerCollider);
		Assert.False(s.status.godMode);
		Assert.True(Game.Shown("Essentials/Menus/InGameCanvas/GlowGold"));
	}

	[Fact]
	public void HazardsAndPickupsChangeDrunkness()
	{
		Level1Scene s = Game.Level();
		// The rum's PickUp child enters the player's trigger. Drunkness becomes 60, the Rum object
		// is removed, and one particle clone and one sound clone appear.
		Game.Trigger(s.player, s.rum.transform.FindChild("PickUp").gameObject);
		Host.Frame();
		Assert.Equal(60, s.status.drunkness);
		Assert.Null(GameObject.Find("Rum"));
		Assert.Equal(1, Game.Count("rumCollectedParticles(Clone)") * Game.Count("rumCollectedSound(Clone)"));

		Game.Trigger(s.player, s.spikes);
		// Two spike hits in one frame count once: 60 - 5 = 55.
		Game.Trigger(s.player, s.spikes);
		Host.Frame();
		Assert.Equal(55, s.status.drunkness);
		Assert.Equal(1, Game.Count("playerDamagedParticles(Clone)") * Game.Count("playerDamagedSound(Clone)"));
		Host.Seconds(s.player.GetComponent<PlayerCollisionListener>().takeHarmfulDamageEverySec);
		// After the damage interval, a stay hits again, bringing it to 50.
		Game.Trigger(s.player, s.spikes, "OnTriggerStay2D");
		Assert.Equal(50, s.status.drunkness);

		Host.Seconds(1.1f);
		GameObject saw = Game.Body("Saw", 0, 0);
		saw.tag = "sawBlade";
		Game.Trigger(s.player, saw);
		// The saw takes between 10 and 19 from 50.
		Assert.InRange(s.status.drunkness, 31, 40);

		GameObject rock = Game.Body("Rock", 1, 1, "EnemyAmmo");
		int before = s.status.drunkness;
		// A relative speed of 5 does no damage; a speed of 10 takes 7.
		Game.Hit(s.player, rock, 5);
		Assert.Equal(before, s.status.drunkness);
		Game.Hit(s.player, rock, 10);
		Assert.Equal(before - 7, s.status.drunkness);

		Host.Seconds(1.1f);
		Game.Trigger(s.player, s.spikes);
		Game.Trigger(s.player, s.lava);
		// Spikes and then lava: the lava kills outright and sets drunkness to 0.
		Assert.True(s.status.dead);
		Assert.Equal(0, s.status.drunkness);
		Assert.Equal(1, Game.Count("lavaDeathParticles(Clone)"));
		GameObject rum = Game.Child("PickUp", Game.Obj("Rum", 2, 1));
		rum.tag = "PickUp";
		Level1Scene.Box<CircleCollider2D>(rum, 1, 1);
		// A pickup after death leaves drunkness at 0.
		Game.Trigger(s.player, rum);
		Assert.Equal(0, s.status.drunkness);
	}

	[Fact]
	public void CameraFollowsThePlayerTowardTheMouseAndSwaysWhenDrunk()
	{
		Level1Scene s = Game.Level();
		Camera camera = s.camera.GetComponent<Camera>();
		s.player.transform.position = new Vector3(10, 1.2f, 0);
		// The mouse is at the right edge, halfway up.
		Host.SetMousePosition(new Vector3(Screen.width, Screen.height / 2, 0));
		Host.Seconds(3);
		// After three seconds the camera sits right of the player at x 10, toward the mouse.
		Assert.InRange(s.camera.transform.position.x, 10.5f, 20);
		Assert.Equal(12, camera.orthographicSize);
		s.status.drunkness = 100;
		Host.Seconds(2);
		// Full drunkness moves the camera size away from 12.
		Assert.NotEqual(12, camera.orthographicSize);
	}
}
