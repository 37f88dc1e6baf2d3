/*
 * Exercises the grappling hook by aiming the mouse at a target and holding the left button for
 * some frames. The tests then read the player's SpringJoint2D, the hook's ropeAnchors list
 * (through reflection) and the effect clones that were spawned. W and S reel in and out while the
 * button stays held, and releasing the button must drop the joint and every anchor. One test swaps
 * the built-in hook for a GrapplingHook set up field by field.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HookTests
{
	/// <summary>
	/// The button is left held, so the rope stays attached until the test releases it.
	/// </summary>
	static SpringJoint2D Shoot(Level1Scene s, GameObject target, int frames = 20)
	{
		s.MouseAt(target.transform.position);
		Host.SetMouseButton(0, true);
		Host.Frame(frames);
		return s.player.GetComponent<SpringJoint2D>();
	}

	static List<GameObject> Anchors(Level1Scene s) => Game.Field<List<GameObject>>(s.hook, "ropeAnchors");

	[Fact]
	public void HookAnchorsOnHookableReelsAndBreaksOnRelease()
	{
		Level1Scene s = Game.Level();
		SpringJoint2D joint = Shoot(s, s.hookBlock);
		// The hook does not join the player to the block directly: the player joins a kinematic
		// anchor, and that anchor's own joint joins the block.
		GameObject anchor = joint.connectedBody.gameObject;
		Assert.True(joint.enabled);
		Assert.True(joint.connectedBody.isKinematic);
		Assert.Equal(s.hookBlock.GetComponent<Rigidbody2D>(), anchor.GetComponent<SpringJoint2D>().connectedBody);
		LineRenderer rope = anchor.transform.FindChild("Rope").GetComponent<LineRenderer>();
		Assert.Equal(s.player.transform.position, rope.GetPosition(0));
		Assert.Equal(anchor.transform.position, rope.GetPosition(1));
		Assert.Equal(1, Game.Count("hookHitParticles(Clone)") * Game.Count("hookHitSound(Clone)"));

		float length = joint.distance;
		Host.SetKey(KeyCode.W, true);
		Host.Frame(5);
		Host.SetKey(KeyCode.W, false);
		// Each held frame of W shortens the rope by one step, so five frames give length - 5 *
		// step, checked to three decimals.
		Assert.Equal(length - 5 * s.hook.step, joint.distance, 3);
		Host.SetKey(KeyCode.S, true);
		Host.Frame();
		Host.SetKey(KeyCode.S, false);
		// One frame of S sets the length back to the real distance from the player to the anchor,
		// rather than adding a step.
		Assert.Equal(Vector2.Distance(s.player.transform.position, anchor.transform.position), joint.distance, 3);

		Host.SetMouseButton(0, false);
		Host.Frame();
		Assert.False(joint.enabled);
		Assert.False(s.hand.GetComponent<RotateToMouse>().onAir);
		Assert.Null(GameObject.Find("RopeAnchor(Clone)"));
	}

	[Fact]
	public void HookOnDraggableAnchorsToTheObject()
	{
		Level1Scene s = Game.Level();
		s.hookBlock.layer = LayerMask.NameToLayer("HookableDraggable");
		SpringJoint2D joint = Shoot(s, s.hookBlock);
		Assert.True(joint.enabled);
		Assert.Equal(s.hookBlock.GetComponent<Rigidbody2D>(), joint.connectedBody);
		// On a draggable target the anchor is parented to the target, so it moves with it.
		Assert.Equal(s.hookBlock.transform, Anchors(s)[0].transform.parent);
		// W is held before the length is read, so exactly one frame of reeling follows.
		Host.SetKey(KeyCode.W, true);
		float length = joint.distance;
		Host.Frame();
		Assert.Equal(length - s.hook.step, joint.distance, 3);
	}

	[Fact]
	public void HookOnAnythingElseMissesWithParticlesAndSound()
	{
		Level1Scene s = Game.Level();
		s.hookBlock.layer = LayerMask.NameToLayer("NotHookable");
		SpringJoint2D joint = Shoot(s, s.hookBlock);
		Assert.False(joint.enabled);
		Assert.Equal(1, Game.Count("hookNotHitParticles(Clone)") * Game.Count("hookNotHitSound(Clone)"));
		Assert.Empty(Anchors(s));
	}

	[Fact]
	public void RopeWrapsRoundAnObstacleAndUnwraps()
	{
		Level1Scene s = Game.Level();
		Shoot(s, s.hookBlock);
		Vector3 first = Anchors(s)[0].transform.position;
		// The rock sits halfway along the line from (0, 1.2) to the first anchor, so it crosses
		// the rope; an anchor at (6, 8) would put it at (3, 4.6).
		GameObject rock = Game.Body("Rock", first.x / 2, (first.y + 1.2f) / 2, "Hookable");
		Host.Frame();
		Assert.Equal(2, Anchors(s).Count);

		rock.SetActive(false);
		// With the rock gone and the player moved to (0, 3), the rope runs clear, so the wrap
		// point is dropped and only the first anchor stays.
		s.player.transform.position = new Vector3(0, 3, 0);
		Host.Frame();
		Assert.Single(Anchors(s));
		Assert.True(s.player.GetComponent<SpringJoint2D>().enabled);
	}

	[Fact]
	public void HookBreakerAcrossTheRopeSnapsIt()
	{
		Level1Scene s = Game.Level();
		SpringJoint2D joint = Shoot(s, s.hookBlock);
		Vector3 anchor = joint.connectedBody.transform.position;
		// This is placed across the rope like the rock in the wrap test, but on the HookBreaker
		// layer.
		Game.Body("Breaker", anchor.x / 2, (anchor.y + 1.2f) / 2, "HookBreaker");
		Host.Frame();
		Assert.False(joint.enabled);
		Assert.Equal(1, Game.Count("ropeSnap(Clone)") * Game.Count("hookBrokeParticles(Clone)"));
	}

	[Fact]
	public void RopeJumpKeyBreaksTheHookInTheAir()
	{
		Level1Scene s = Game.Level();
		SpringJoint2D joint = Shoot(s, s.hookBlock);
		// Moved to (2, 4) so that the player hangs in the air when Space is pressed.
		s.player.transform.position = new Vector3(2, 4, 0);
		Host.Frame();
		Assert.True(joint.enabled);
		Game.Press(KeyCode.Space);
		Assert.False(joint.enabled);
		Assert.True(s.player.GetComponent<Rigidbody2D>().velocity.y >= s.controller.ropeJumpVector.y);
	}

	[Fact]
	public void SimpleHookAttachesReelsDrainsBreakablesAndDetaches()
	{
		Level1Scene s = Game.Level();
		// The scene's own hook is turned off, so only the GrapplingHook added below reacts to the
		// mouse.
		s.hook.enabled = false;
		BreakablePlatform platform = Game.Platform<BreakablePlatform>(6, 6);
		GameObject line = Game.Obj("Line", 0, 0);
		line.AddComponent<LineRenderer>();
		line.AddComponent<RopeRatio>();
		GrapplingHook hook = s.player.AddComponent<GrapplingHook>();
		hook.maxDistance = 15;
		hook.hookSpeed = 1;
		hook.step = 0.1f;
		hook.mask = LayerMask.GetMask("Hookable", "HookableDraggable", "HookableBreakable");
		hook.line = line.GetComponent<LineRenderer>();
		hook.rtm = s.hand.GetComponent<RotateToMouse>();
		hook.hook = Game.Child("Hook", s.hand);
		hook.dummyHook = GameObject.Find("Essentials/Player/Player body/Hand/DummyHook");
		Host.Frame();

		// The test expects twelve frames to be enough for the hook to reach the platform at (6,
		// 6).
		SpringJoint2D joint = Shoot(s, platform.gameObject, 12);
		Assert.True(joint.enabled);
		Assert.Equal(platform.GetComponent<Rigidbody2D>(), joint.connectedBody);
		Assert.True(hook.line.enabled);
		Assert.Equal("Line", hook.line.sortingLayerName);
		Assert.Equal((Vector3)hook.line.GetComponent<RopeRatio>().grapPosition, hook.line.GetPosition(1));
		// Hanging from a breakable platform drains its health while hooked.
		Assert.True(platform.health < 100);
		float length = joint.distance;
		Host.SetKey(KeyCode.W, true);
		Host.Frame(3);
		Host.SetKey(KeyCode.W, false);
		Assert.True(joint.distance < length);
		Host.SetKey(KeyCode.S, true);
		Host.Frame();
		Assert.Equal(Vector2.Distance(s.player.transform.position, hook.hook.transform.position), joint.distance, 3);

		Host.SetMouseButton(0, false);
		Host.Frame();
		Assert.False(joint.enabled);
		Assert.False(hook.line.enabled);
		// After release, the dummy hook on the hand is shown again.
		Assert.True(hook.dummyHook.activeSelf);
	}
}
