/*
 * Builds level one and plays it from outside. It sets keys, mouse position and buttons through
 * Host, advances frames or game seconds, and prints one line per step from what Level1Scene.Build
 * returned. Touches with the rum, spikes, secret and lava are sent as OnTriggerEnter2D messages.
 * Velocity, position and the death sprite are set by hand where a step needs them. All steps share
 * one player and run in a fixed order, so each reading starts from the state the previous step
 * left.
 */
using System;
using UnityEngine;

// The start: plays a scripted run of the first level and prints, after each step, what the game's scripts did.
public static class Program
{
	static Level1Scene s;

	static bool Shown(string name) => GameObject.Find(name) != null;

	/// <summary>
	/// Pads the step label to 22 characters so the results line up in a column.
	/// </summary>
	static void Say(string step, string what) => Console.WriteLine($"{step,-22} {what}");

	public static void Main()
	{
		s = Level1Scene.Build();
		Rigidbody2D body = s.player.GetComponent<Rigidbody2D>();
		SpringJoint2D joint = s.player.GetComponent<SpringJoint2D>();
		// Two frames run first so the scripts have acted before the first reading.
		Host.Frame(2);
		Say("level", $"{s.levelStatus.currentLevelSecrets.Count} secrets here, drunkness {s.status.drunkness}, grounded {s.controller.grounded}");

		// 1. Run right, then jump.
		Host.SetKey(KeyCode.D, true);
		Host.Frame(25);
		Host.SetKey(KeyCode.D, false);
		Say("1. run right", $"x {s.player.transform.position.x:F2}, speed {body.velocity.x:F2}, facing {(s.player.transform.localScale.x > 0 ? "right" : "left")}, footsteps {(s.controller.footStepSound.GetComponent<AudioSource>().isPlaying ? "on" : "off")}");
		// Speed is cleared so the jump line shows only what W adds.
		body.velocity = Vector2.zero;
		Host.SetKey(KeyCode.W, true);
		Host.Frame(10);
		Host.SetKey(KeyCode.W, false);
		Say("   jump", $"upward speed {body.velocity.y:F2}, y {s.player.transform.position.y:F2}, grounded {s.controller.grounded}");
		// The host's physics brings the player back down.
		body.velocity = Vector2.zero;
		// The player goes back to the spawn height of 1.2, where the feet sit 0.15 above Ground's
		// top. Two frames then let the ground check run again.
		s.player.transform.position = new Vector3(s.player.transform.position.x, 1.2f, 0);
		Host.Frame(2);
		Say("   land", $"grounded {s.controller.grounded}, landing dust {Shown("landingParticles(Clone)")}, landing sound {Shown("landingSound(Clone)")}");

		// 2. Hook the block, reel in, release.
		s.MouseAt(s.hookBlock.transform.position);
		Host.SetMouseButton(0, true);
		Host.Frame(20);
		Say("2. hook the block", $"anchored {joint.enabled && joint.connectedBody.isKinematic}, rope length {joint.distance:F2}, hand turned to {s.hand.transform.eulerAngles.z:F0} deg");
		float before = joint.distance;
		Host.SetKey(KeyCode.W, true);
		Host.Frame(10);
		Host.SetKey(KeyCode.W, false);
		Say("   reel in (W)", $"rope length {joint.distance:F2} ({before - joint.distance:F2} shorter)");
		Host.SetMouseButton(0, false);
		Host.Frame(2);
		// The hook counts as broken only when the joint is off and the hand no longer reports
		// onAir.
		Say("   release", $"hook broken {!joint.enabled && !s.hand.GetComponent<RotateToMouse>().onAir}, anchors left {(Shown("RopeAnchor(Clone)") ? "some" : "none")}");

		// 3. Rum, spikes, secret.
		int drunk = s.status.drunkness;
		s.player.SendMessage("OnTriggerEnter2D", s.rum.transform.FindChild("PickUp").GetComponent<Collider2D>());
		Host.Frame();
		Say("3. pick up the rum", $"drunkness {drunk} -> {s.status.drunkness}, rum gone {!Shown("Rum")}");
		drunk = s.status.drunkness;
		s.player.SendMessage("OnTriggerEnter2D", s.spikes.GetComponent<Collider2D>());
		Host.Frame();
		Say("   touch the spikes", $"drunkness {drunk} -> {s.status.drunkness}, damage particles {Shown("playerDamagedParticles(Clone)")}");
		s.secret.SendMessage("OnTriggerEnter2D", s.playerCollider.GetComponent<Collider2D>());
		Host.Frame(2);
		Say("   find the secret", $"found {s.levelStatus.foundLevelSecrets.Count} of the level's {s.levelStatus.currentLevelSecrets.Count} ({s.levelStatus.foundLevelSecrets[0].name}), secret hidden {!s.secret.activeSelf}");

		// 4. Pause and resume.
		Host.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Host.SetKey(KeyCode.Escape, false);
		Host.Frame();
		Say("4. Escape", $"paused {s.status.paused}, time scale {Time.timeScale}, pause menu shown {Shown("Essentials/Menus/PauseMenuCanvas") && GameObject.Find("Essentials/Menus/PauseMenuCanvas").activeSelf}");
		Host.SetKey(KeyCode.Escape, true);
		Host.Frame();
		Host.SetKey(KeyCode.Escape, false);
		Host.Frame();
		Say("   Escape again", $"paused {s.status.paused}, time scale {Time.timeScale}, pause menu shown {GameObject.Find("Essentials/Menus/PauseMenuCanvas").activeSelf}");

		// 5. Lava.
		Host.Seconds(1);
		s.player.SendMessage("OnTriggerEnter2D", s.lava.GetComponent<Collider2D>());
		Host.Frame();
		Say("5. touch the lava", $"dead {s.status.dead}, drunkness {s.status.drunkness}, dead menu shown {GameObject.Find("Essentials/Menus/DeadMenuCanvas").activeSelf}");
		// The host's animator plays the death animation's first frame.
		s.player.GetComponent<SpriteRenderer>().sprite = Level1Scene.Art("playerDeath2_1");
		float died = Time.time;
		while (!GameObject.Find("Essentials/Menus/DeadMenuCanvas").activeSelf && Time.time - died < 10) Host.Frame();
		Say("   after the delay", $"dead menu shown {GameObject.Find("Essentials/Menus/DeadMenuCanvas").activeSelf} after {Time.time - died:F2} s (deadMenuAfterSecs {s.status.deadMenuAfterSecs}), controls off {!s.controller.enabled}");
	}
}
