using UnityEngine;
using Xunit;

public class EnemyTests
{
	// An enemy body at the player's height with its animator, first frame, health bar and sounds.
	static GameObject Enemy(string name, float x, string sprite)
	{
		GameObject go = Game.Body(name, x, 1.2f);
		go.GetComponent<Rigidbody2D>().mass = 10;
		go.AddComponent<Animator>();
		go.AddComponent<CircleCollider2D>();
		Game.Frame(go, sprite);
		return go;
	}

	static GameObject HealthBar() => Game.Frame(Game.Obj("HealthBar", 0, 3), "bar").gameObject;

	[Fact]
	public void WalkingSkeletonWalksAttacksTakesDamageDiesAndFades()
	{
		Level1Scene s = Game.Level();
		GameObject enemy = Enemy("Skeleton", 5, "SkeletonIdle_1");
		WalkingSkeletonController skeleton = enemy.AddComponent<WalkingSkeletonController>();
		skeleton.targets = LayerMask.GetMask("Player");
		skeleton.damagePerHit = 10;
		skeleton.destroyAfterSeconds = 0.1f;
		skeleton.healthBar = HealthBar();
		skeleton.hitSound = Game.Audio(Game.Obj("HitSound", 5, 1)).gameObject;
		skeleton.deathSound = Level1Scene.SoundPrefab("SkeletonDeath");
		skeleton.hitDamageSound = Level1Scene.SoundPrefab("SkeletonHurt");
		GameObject reach = Game.Obj("Reach", 5, 1.2f);
		WalkingSkeletonAttackController attack = reach.AddComponent<WalkingSkeletonAttackController>();
		attack.animator = enemy.GetComponent<Animator>();
		attack.mainController = skeleton;
		Host.Frame(5);
		Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.x < 0);
		Assert.Equal(-1, enemy.transform.localScale.x);
		Assert.True(enemy.GetComponent<Animator>().GetBool("Walking"));

		Game.Trigger(reach, s.playerCollider);
		Game.Frame(enemy, "SkeletonAttack_11");
		Host.Frame(3);
		Assert.InRange(s.status.drunkness, 38, 42);
		Assert.True(skeleton.hitSound.GetComponent<AudioSource>().isPlaying);
		int hit = s.status.drunkness;
		Game.Frame(enemy, "SkeletonAttack_12");
		Host.Frame();
		Game.Frame(enemy, "SkeletonAttack_11");
		Host.Frame();
		Assert.InRange(s.status.drunkness, hit - 12, hit - 8);

		Host.Seconds(0.5f);
		Game.Hit(enemy, Game.Body("Rock", 4, 1), 20);
		Assert.Equal(100 - (400 - 180) / 9, skeleton.health);
		Game.Hit(enemy, Game.Body("Rock", 4, 1), 20);
		Assert.Equal(76, skeleton.health);
		Assert.Equal(1, Game.Count("SkeletonHurt(Clone)"));
		Host.Seconds(0.5f);
		GameObject saw = Game.Body("Saw", 5, 1);
		saw.tag = "sawBlade";
		Game.Trigger(enemy, saw);
		Assert.InRange(skeleton.health, 76 - 39, 76 - 20);

		skeleton.health = 0;
		Host.Frame();
		Assert.True(skeleton.GetDead());
		Assert.True(enemy.GetComponent<Animator>().GetBool("Dying"));
		Assert.Equal(1, Game.Count("SkeletonDeath(Clone)"));
		Game.Frame(enemy, "SkeletonDeath_17");
		Host.Seconds(1);
		Assert.True(enemy.GetComponent<SpriteRenderer>().material.color.a < 1);
		Host.Seconds(21);
		Assert.Null(GameObject.Find("Skeleton"));
	}

	[Fact]
	public void WalkingGorillaWalksPunchesTakesDamageAndDies()
	{
		Level1Scene s = Game.Level();
		GameObject enemy = Enemy("Gorilla", -5, "GorillaIdle_1");
		WalkingGorillaController gorilla = enemy.AddComponent<WalkingGorillaController>();
		gorilla.targets = LayerMask.GetMask("Player");
		gorilla.damagePerHit = 20;
		gorilla.destroyAfterSeconds = 0.1f;
		gorilla.big = enemy.GetComponent<CircleCollider2D>();
		gorilla.small1 = enemy.AddComponent<CircleCollider2D>();
		gorilla.small2 = enemy.AddComponent<CircleCollider2D>();
		gorilla.healthBar = HealthBar();
		gorilla.gorillaSound = Game.Audio(Game.Obj("Roar", -5, 1)).gameObject;
		gorilla.deathSound = Level1Scene.SoundPrefab("GorillaDeath");
		gorilla.hitDamageSound = Level1Scene.SoundPrefab("GorillaHurt");
		GameObject reach = Game.Obj("Reach", -5, 1.2f);
		WalkingGorillaAttackController attack = reach.AddComponent<WalkingGorillaAttackController>();
		attack.animator = enemy.GetComponent<Animator>();
		attack.mainController = gorilla;
		Host.Frame(5);
		Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.x > 0);
		Assert.Equal(-1, enemy.transform.localScale.x);

		Game.Trigger(reach, s.playerCollider);
		Game.Frame(enemy, "Gorillapunch_16");
		Host.Frame(3);
		Assert.InRange(s.status.drunkness, 26, 34);
		Game.Trigger(reach, s.playerCollider, "OnTriggerExit2D");
		Assert.False(enemy.GetComponent<Animator>().GetBool("Attacking"));

		Host.Seconds(0.5f);
		Game.Hit(enemy, Game.Obj("Wall", -6, 1), 20);
		Game.Hit(enemy, Game.Body("Rock", -4, 1), 20);
		Assert.Equal(100 - (400 - 170) / 12, gorilla.health);
		gorilla.health = 0;
		Host.Frame();
		Assert.True(gorilla.GetDead());
		Assert.False(gorilla.gorillaSound.activeSelf);
		Assert.False(gorilla.small1.enabled);
		Game.Frame(enemy, "Gorilladeath_19");
		Host.Seconds(1.1f);
		Assert.InRange(enemy.GetComponent<SpriteRenderer>().material.color.a, 0.94f, 0.97f);
		Host.Seconds(20);
		Assert.Null(GameObject.Find("Gorilla"));
	}

	[Fact]
	public void ThrowingSkeletonThrowsFiveStagesAtThePlayerThenDies()
	{
		Level1Scene s = Game.Level();
		GameObject enemy = Enemy("Thrower", 6, "SkeletonThrowIdle_1");
		ThrowSkeletonController thrower = enemy.AddComponent<ThrowSkeletonController>();
		thrower.throwDistance = 10;
		thrower.throwVelocityMagnitude = 10;
		thrower.targets = LayerMask.GetMask("Player");
		thrower.ammoSpawn = Game.Child("AmmoSpawn", enemy, 0, 1);
		for (int i = 1; i <= 5; i++) Game.Put(thrower, "ammoStage" + i, Game.Prefab("Ammo" + i, "EnemyAmmo"));
		thrower.throwSound = Game.Audio(Game.Obj("ThrowSound", 6, 1)).gameObject;
		thrower.healthBar = HealthBar();
		thrower.deathSound = Level1Scene.SoundPrefab("ThrowerDeath");
		thrower.hitDamageSound = Level1Scene.SoundPrefab("ThrowerHurt");
		Host.Seconds(1);
		Assert.True(enemy.GetComponent<Animator>().GetBool("ThrowAmmo"));

		Game.Frame(enemy, "SkeletonThrowThrow1_16");
		Host.Frame(2);
		GameObject ammo = GameObject.Find("Ammo1(Clone)");
		Assert.True(ammo.GetComponent<Rigidbody2D>().velocity.x < 0);
		Assert.Equal(1, Game.Count("Ammo1(Clone)"));
		Assert.True(thrower.throwSound.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(enemy.transform.localScale.x, 1);
		for (int i = 2; i <= 5; i++)
		{
			Game.Frame(enemy, "SkeletonThrowThrow" + i + "_16");
			Host.Frame();
			Assert.NotNull(GameObject.Find("Ammo" + i + "(Clone)"));
		}
		Vector2 fifth = GameObject.Find("Ammo5(Clone)").GetComponent<Rigidbody2D>().velocity;
		Vector3 from = thrower.ammoSpawn.transform.position, to = s.player.transform.position;
		float t = (to.x - from.x) / fifth.x;
		Assert.Equal(to.y, from.y + fifth.y * t - 0.5f * 9.81f * t * t, 2);
		Assert.True(enemy.GetComponent<Animator>().GetBool("Dead"));
		Assert.Equal(0, thrower.health);
		Assert.Equal(1, Game.Count("ThrowerDeath(Clone)"));
	}

	[Fact]
	public void ThrowingSkeletonTakesImpactAndSawDamage()
	{
		Game.Level();
		GameObject enemy = Enemy("Thrower", 30, "SkeletonThrowIdle_1");
		ThrowSkeletonController thrower = enemy.AddComponent<ThrowSkeletonController>();
		thrower.ammoSpawn = Game.Child("AmmoSpawn", enemy, 0, 1);
		thrower.healthBar = HealthBar();
		thrower.hitDamageSound = Level1Scene.SoundPrefab("ThrowerHurt");
		Host.Seconds(0.6f);
		Game.Hit(enemy, Game.Obj("Wall", 31, 1), 20);
		Game.Hit(enemy, Game.Body("Rock", 29, 1), 20);
		Assert.Equal(60 - (400 - 140) / 9, thrower.health);
		Host.Seconds(0.6f);
		GameObject saw = Game.Body("Saw", 30, 1);
		saw.tag = "sawBlade";
		Game.Trigger(enemy, saw);
		Assert.InRange(thrower.health, 32 - 39, 32 - 20);
	}

	[Fact]
	public void ThrowingMonkeyThrowsOncePerThrowFrameWhilePlayerIsNear()
	{
		Level1Scene s = Game.Level();
		GameObject monkey = Enemy("Monkey", 8, "monkeyidle_1");
		ThrowMonkeyController controller = monkey.AddComponent<ThrowMonkeyController>();
		controller.ammo = Game.Prefab("Coconut", "EnemyAmmo");
		controller.ammoSpawn = Game.Child("AmmoSpawn", monkey, 0, 1).transform;
		controller.throwForce = 1000;
		GameObject range = Game.Obj("Range", 8, 1);
		range.AddComponent<ThrowMonkeyAttackListener>().mainController = controller;
		Host.Frame();
		Assert.True(monkey.GetComponent<Animator>().GetBool("Idling"));
		Game.Trigger(range, s.playerCollider);
		Game.Frame(monkey, "monkeythrow_12");
		Host.Frame(3);
		Assert.True(monkey.GetComponent<Animator>().GetBool("Throwing"));
		Assert.Equal(1, Game.Count("Coconut(Clone)"));
		Assert.True(GameObject.Find("Coconut(Clone)").GetComponent<Rigidbody2D>().velocity.x < 0);
		Game.Frame(monkey, "monkeythrow_13");
		Host.Frame();
		Game.Frame(monkey, "monkeythrow_12");
		Host.Frame();
		Assert.Equal(2, Game.Count("Coconut(Clone)"));
		Game.Trigger(range, s.playerCollider, "OnTriggerExit2D");
		Host.Frame();
		Assert.True(monkey.GetComponent<Animator>().GetBool("Idling"));
	}

	[Fact]
	public void CannonFiresWhileThePlayerIsInItsTrigger()
	{
		Level1Scene s = Game.Level();
		GameObject ball = Game.Prefab("CannonBall");
		ball.AddComponent<CannonBall>();
		GameObject cannonObject = Game.Obj("Cannon", 20, 2);
		CannonController cannon = cannonObject.AddComponent<CannonController>();
		cannon.cannonBallForce = 50000;
		cannon.cannonBallPrefab = ball;
		cannon.cannonShootSmokeParticles = Level1Scene.ParticlePrefab("Smoke");
		cannon.cannonSound = Game.Audio(Game.Obj("Boom", 20, 2)).gameObject;
		cannon.cannonBallSpawn = Game.Child("Spawn", cannonObject, -1, 0).transform;
		GameObject zone = Game.Obj("Zone", 15, 1);
		zone.AddComponent<CannonShootListener>().mainController = cannon;
		Host.Seconds(2);
		Assert.Equal(0, Game.Count("CannonBall(Clone)"));

		Game.Trigger(zone, s.playerCollider);
		Host.Seconds(3.5f);
		Game.Trigger(zone, s.playerCollider, "OnTriggerExit2D");
		Assert.InRange(Game.Count("CannonBall(Clone)"), 3, 4);
		Assert.True(Game.Count("Smoke(Clone)") > 0);
		Assert.True(cannon.cannonSound.GetComponent<AudioSource>().isPlaying);
		Rigidbody2D shot = GameObject.Find("CannonBall(Clone)").GetComponent<Rigidbody2D>();
		Assert.Equal(0.3f, shot.gravityScale);
		Assert.True(shot.velocity.x < 0);
		Host.Seconds(2);
		Assert.InRange(Game.Count("CannonBall(Clone)"), 3, 4);
		Game.Hit(shot.gameObject, s.ground, 5);
		Assert.Equal(1, shot.gravityScale);
	}

	[Fact]
	public void BatCirclesAlongItsPathFacingItsWay()
	{
		Game.Level();
		GameObject bat = Game.Body("Bat", 0, 10);
		BatFlyingPath path = Game.Obj("BatPath", 0, 10).AddComponent<BatFlyingPath>();
		path.bat = bat;
		path.PathPoints = new[] { Game.Obj("P0", 0, 10).transform, Game.Obj("P1", 10, 10).transform };
		path.pathMoveSpeed = 2;
		path.averageRadius = 1;
		path.circleSpeed = 1;
		Host.Frame(10);
		Assert.True(bat.GetComponent<Rigidbody2D>().velocity.x > 0);
		Assert.Equal(-1, bat.transform.localScale.x);
		Host.Seconds(4);
		Assert.True(path.targetPos.x > 7);
		bat.GetComponent<Rigidbody2D>().velocity = new Vector2(-5, 0);
		Host.Frame();
		Assert.Equal(1, bat.transform.localScale.x);
	}
}
