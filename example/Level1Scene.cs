/*
 * Builds level one in code and returns a Level1Scene whose fields hold the objects and components
 * a driver reads and steers. Build calls Host.NewRun, then creates objects with Make, adds the
 * game's components and fills their fields, the private ones through Set by reflection. The sound,
 * particle and rope-anchor prefabs are made before the scripts that hold them. Objects that refer
 * to each other are linked only once both exist. MouseAt turns a world point into a screen point
 * through the camera and passes it to Host.
 */
using UnityEngine;

// The first level's scene as Unity would load it: the objects, names and paths the scripts look up,
// their inspector fields, and blank placeholder art (sprites, textures, clips, prefabs).
public class Level1Scene
{
	public GameObject essentials, effects, player, hand, head, groundSensor, playerCollider, camera;
	public GameObject ground, hookBlock, rum, spikes, lava, secret, ropeAnchorPrefab;
	public PlayerStatus status;
	public PlayerController controller;
	public GrapplingHookV2 hook;
	public LevelStatus levelStatus;

	/// <summary>
	/// Sets the layer by name, and also the Player tag when that layer is Player. It parents with
	/// worldPositionStays false and sets the position afterwards, so x and y are local to parent,
	/// or world values when there is no parent. For example, GroundSensor at (0, -0.9) under Player
	/// body at (0, 1.2) lands at world y 0.3.
	/// </summary>
	public static GameObject Make(string name, GameObject parent, float x, float y, string layer = "Default")
	{
		GameObject go = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
		if (layer == "Player") go.tag = "Player";
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	// An inspector field that the script keeps private ([SerializeField]).
	public static void Set(object target, string field, object value) =>
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);

	// The music player that the main menu made and keeps through the scene loads.
	public static MusicPlayer Music()
	{
		GameObject music = Make("Music", null, 0, 0);
		MusicPlayer musicPlayer = music.AddComponent<MusicPlayer>();
		Set(musicPlayer, "menuMusic", AudioClip.Create("MenuMusic", 44100, 1, 44100, false));
		Set(musicPlayer, "levelMusics", new System.Collections.Generic.List<AudioClip> {
			AudioClip.Create("Level1Music", 44100, 1, 44100, false), AudioClip.Create("Level2Music", 44100, 1, 44100, false) });
		// Music and button clicks get two separate AudioSources on the same object, so each is
		// passed in by field; GetComponent<AudioSource> would give only one of them.
		Set(musicPlayer, "musicSource", music.AddComponent<AudioSource>());
		Set(musicPlayer, "buttonSoundSource", music.AddComponent<AudioSource>());
		return musicPlayer;
	}

	public static Sprite Art(string name) => new Sprite { name = name };

	/// <summary>
	/// The template holds half a second of silence (22050 samples at 44100 per second) plus
	/// AudioSystemAutoDestroy. What Host.Prefab returns is what the caller stores.
	/// </summary>
	public static GameObject SoundPrefab(string name)
	{
		GameObject go = Make(name, null, 0, 0);
		go.AddComponent<AudioSource>().clip = AudioClip.Create("blank", 22050, 1, 44100, false);
		go.AddComponent<AudioSystemAutoDestroy>();
		return Host.Prefab(go);
	}

	public static GameObject ParticlePrefab(string name)
	{
		GameObject go = Make(name, null, 0, 0);
		go.AddComponent<ParticleSystem>();
		go.AddComponent<ParticleSystemAutoDestroy>();
		return Host.Prefab(go);
	}

	/// <summary>
	/// Adds T and sizes it only when it is a box (width by height) or a circle (radius width / 2,
	/// height unused); any other collider keeps its defaults. The feet pass 0.3 and so get radius
	/// 0.15.
	/// </summary>
	public static T Box<T>(GameObject go, float width, float height) where T : Collider2D, new()
	{
		T col = go.AddComponent<T>();
		if (col is BoxCollider2D box) box.size = new Vector2(width, height);
		if (col is CircleCollider2D circle) circle.radius = width / 2;
		return col;
	}

	public static Level1Scene Build()
	{
		Host.NewRun("Level1");
		Level1Scene s = new Level1Scene();
		// DetectGround's mask: Default plus the four hook layers, so Ground on NotHookable and
		// HookBlock on Hookable both fall inside it.
		string[] groundLayers = { "Default", "NotHookable", "Hookable", "HookableDraggable", "HookableBreakable" };

		s.essentials = Make("Essentials", null, 0, 0);
		s.essentials.AddComponent<SecretLoader>();
		s.levelStatus = s.essentials.AddComponent<LevelStatus>();

		GameObject menus = Make("Menus", s.essentials, 0, 0, "UI");
		// The three menus start inactive. Program reads PauseMenuCanvas and DeadMenuCanvas by the
		// paths Essentials/Menus/..., so these names and this nesting must stay as built.
		foreach (string name in new[] { "PauseMenuCanvas", "DeadMenuCanvas", "LevelCompleteMenuCanvas" })
			Make(name, menus, 0, 0, "UI").SetActive(false);
		GameObject inGame = Make("InGameCanvas", menus, 0, 0, "UI");
		Make("GlowGold", inGame, 0, 0, "UI").SetActive(false);
		GameObject splash = Make("DamageSplash", inGame, 0, 0, "UI");
		splash.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
		DamageSplash damageSplash = splash.AddComponent<DamageSplash>();
		damageSplash.lerpDuration = 0.1f;
		damageSplash.startColor = new Color(1, 0, 0, 0.5f);
		damageSplash.endColor = new Color(1, 0, 0, 0);

		s.effects = Make("Effects", s.essentials, 0, 0);
		SoundEffectController sounds = s.effects.AddComponent<SoundEffectController>();
		// Reflection fills every public GameObject field with a prefab named after that field, so
		// a field added to the controller is covered without changes here. Program looks for
		// clones by these names, such as landingSound(Clone).
		foreach (var field in typeof(SoundEffectController).GetFields())
			if (field.FieldType == typeof(GameObject)) field.SetValue(sounds, SoundPrefab(field.Name));
		ParticleEffectsController particles = s.effects.AddComponent<ParticleEffectsController>();
		foreach (var field in typeof(ParticleEffectsController).GetFields())
			if (field.FieldType == typeof(GameObject)) field.SetValue(particles, ParticlePrefab(field.Name));
		// The splash is a DamageSplash field, which the GameObject-only loop above skips, so it is
		// set by hand.
		particles.myDamageScreenSplash = damageSplash;

		Music();

		// The rope anchor that the hook places, with its rope.
		s.ropeAnchorPrefab = Make("RopeAnchor", null, 0, 0, "RopeAnchor");
		s.ropeAnchorPrefab.AddComponent<SpriteRenderer>().sprite = Art("hook");
		Box<CircleCollider2D>(s.ropeAnchorPrefab, 0.2f, 0.2f);
		// The spring starts disabled and the Rope child inactive, so an anchor as built neither
		// pulls nor draws a line.
		s.ropeAnchorPrefab.AddComponent<SpringJoint2D>().enabled = false;
		s.ropeAnchorPrefab.AddComponent<Rigidbody2D>();
		GameObject rope = Make("Rope", s.ropeAnchorPrefab, 0, 0, "RopeAnchor");
		rope.AddComponent<LineRenderer>();
		rope.AddComponent<RopeController>().ratio = 1;
		rope.SetActive(false);
		// Host.Prefab is called only after the Rope child is attached, so that child is part of
		// the prefab the hook is given below.
		Host.Prefab(s.ropeAnchorPrefab);

		// The player: a body with hand, sensors and colliders, a head on a wheel joint, and the cursors.
		GameObject playerRoot = Make("Player", s.essentials, 0, 0, "Player");
		// Spawn height: the feet circles sit at local y -0.9 with radius 0.15, so their bottoms
		// reach world y 1.2 - 0.9 - 0.15 = 0.15. That is just above Ground's top at y 0, since
		// Ground is a box 2 high centred at y -1.
		s.player = Make("Player body", playerRoot, 0, 1.2f, "Player");
		s.player.AddComponent<Rigidbody2D>();
		s.player.AddComponent<SpringJoint2D>();
		s.player.AddComponent<WheelJoint2D>();
		s.player.AddComponent<Animator>();
		s.player.AddComponent<SpriteRenderer>().sprite = Art("playerIdle_1");
		GameObject colliders = Make("Colliders", s.player, 0, 0, "Player");
		s.playerCollider = Make("Body", colliders, 0, 0, "Player");
		s.playerCollider.AddComponent<PolygonCollider2D>();
		Box<BoxCollider2D>(s.playerCollider, 0.8f, 1.6f);
		Box<BoxCollider2D>(Make("Dead", colliders, 0, 0, "Player"), 1, 1).enabled = false;
		CircleCollider2D leftFeet = Box<CircleCollider2D>(Make("LeftFeet", colliders, -0.3f, -0.9f, "Player"), 0.3f, 0.3f);
		CircleCollider2D rightFeet = Box<CircleCollider2D>(Make("RightFeet", colliders, 0.3f, -0.9f, "Player"), 0.3f, 0.3f);
		Box<CircleCollider2D>(Make("Head", colliders, 0, 0.8f, "Player"), 0.6f, 0.6f);
		GameObject effectSpawn = Make("EffectSpawn", s.player, 0, 0.5f, "Player");

		// Head hangs from the Player root rather than from the body and has its own Rigidbody2D,
		// so the body's transform does not carry it. RotateToMouse is given both objects.
		s.head = Make("Head", playerRoot, 0, 2.2f, "Player");
		s.head.AddComponent<Rigidbody2D>();
		Make("HookCursor", playerRoot, 0, 0, "Player");
		Make("MouseCursor", playerRoot, 0, 0, "Player").AddComponent<MouseCursor>();

		s.hand = Make("Hand", s.player, 0.2f, 0.3f, "Player");
		s.hand.AddComponent<PolygonCollider2D>().enabled = false;
		s.hand.AddComponent<CircleCollider2D>().enabled = false;
		RotateToMouse rtm = s.hand.AddComponent<RotateToMouse>();
		rtm.head = s.head;
		rtm.playerBody = s.player;
		Make("DummyHook", s.hand, 0.5f, 0, "Player");

		// GroundSensor sits at world y 0.3, which is 0.3 above Ground's top and well within
		// rayDistance 0.8. footDistance 0.3 matches the feet's x offsets of ±0.3.
		s.groundSensor = Make("GroundSensor", s.player, 0, -0.9f, "Player");
		DetectGround detectGround = s.groundSensor.AddComponent<DetectGround>();
		detectGround.footDistance = 0.3f;
		detectGround.rayDistance = 0.8f;
		detectGround.groundLayers = LayerMask.GetMask(groundLayers);

		GameObject footSteps = Make("FootSteps", s.player, 0, -1, "Player");
		footSteps.AddComponent<AudioSource>();
		GameObject drunknessParticles = Make("DrunknessParticles", s.player, 0, 1, "Player");
		drunknessParticles.AddComponent<ParticleSystem>();

		s.controller = s.player.AddComponent<PlayerController>();
		s.controller.runForce = 1000;
		s.controller.airForce = 500;
		s.controller.onRopeForce = 500;
		s.controller.initialJumpVector = new Vector2(0, 12);
		s.controller.jumpVector = new Vector2(0, 30);
		s.controller.ropeJumpVector = new Vector2(0, 10);
		s.controller.rateToDecreseJumpForce = 1.5f;
		s.controller.airResistanceFactor = new Vector3(100, 50, 20);
		s.controller.rtm = rtm;
		s.controller.landingParticlesPos = s.groundSensor.transform;
		s.controller.footStepSound = footSteps;
		s.controller.leftFeetCollider = leftFeet;
		s.controller.rightFeetCollider = rightFeet;
		s.controller.detectGround = detectGround;
		detectGround.playerController = s.controller;

		s.status = s.player.AddComponent<PlayerStatus>();
		s.status.drunknessParticles = drunknessParticles;
		s.status.bottleTexture = new Texture2D(64, 128);
		s.status.bottleContentsTexture = new Texture2D(64, 128);
		s.status.windowTexture = new Texture2D(64, 64);
		PlayerRotation rotation = s.player.AddComponent<PlayerRotation>();
		rotation.forceFactor = 50;
		rotation.maxTilt = 0.2f;
		s.player.AddComponent<PlayerCollisionListener>();
		s.hook = s.player.AddComponent<GrapplingHookV2>();
		s.hook.maxDistance = 30;
		// The mask holds the four hook layers and RopeAnchor. Objects left on Default, such as
		// Rum, Secret, Spikes and Lava, are outside it.
		s.hook.mask = LayerMask.GetMask("Hookable", "HookableDraggable", "HookableBreakable", "NotHookable", "RopeAnchor");
		s.hook.breakHookMask = LayerMask.GetMask("HookBreaker");
		s.hook.ropeAnchorPrefab = s.ropeAnchorPrefab;

		// The camera follows the player.
		s.camera = Make("Main Camera", null, 0, 1.2f);
		s.camera.tag = "MainCamera";
		// Make always sets z to 0, so z -10 is set here. With orthographicSize 12, Camera's screen
		// mapping makes half the screen height equal 12 world units.
		s.camera.transform.position = new Vector3(0, 1.2f, -10);
		s.camera.AddComponent<Camera>().orthographicSize = 12;
		s.camera.AddComponent<Rigidbody2D>();
		CameraMovement cameraMovement = s.camera.AddComponent<CameraMovement>();
		cameraMovement.status = s.status;
		cameraMovement.player = s.player.transform;
		cameraMovement.cameraFocusPosDistance = 0.3f;
		cameraMovement.followSpeed = 3;

		// The level: ground, a hookable block, a rum bottle, a secret, spikes and lava.
		s.ground = Make("Ground", null, 0, -1, "NotHookable");
		s.ground.tag = "Ground";
		Box<BoxCollider2D>(s.ground, 200, 2);
		s.ground.AddComponent<Rigidbody2D>().isKinematic = true;

		s.hookBlock = Make("HookBlock", null, 8, 8, "Hookable");
		Box<BoxCollider2D>(s.hookBlock, 2, 2);
		s.hookBlock.AddComponent<Rigidbody2D>().isKinematic = true;

		s.rum = Make("Rum", null, 4, 1);
		s.rum.AddComponent<SpriteRenderer>().sprite = Art("rum");
		// The PickUp tag and collider are on a child. Program passes this child's collider to the
		// player, then expects the whole Rum object to be gone.
		GameObject pickUp = Make("PickUp", s.rum, 0, 0);
		pickUp.tag = "PickUp";
		Box<CircleCollider2D>(pickUp, 1, 1);

		s.secret = Make("Secret", null, 6, 1);
		s.secret.AddComponent<SpriteRenderer>().sprite = Art("secret");
		Box<CircleCollider2D>(s.secret, 1, 1);
		s.secret.AddComponent<SecretController>().secretNumberInXML = 1;

		// Spikes are tagged Harmful and Lava Deadly. Program touches both by sending
		// OnTriggerEnter2D rather than by moving the player onto them.
		s.spikes = Make("Spikes", null, 10, 0.5f);
		s.spikes.tag = "Harmful";
		Box<BoxCollider2D>(s.spikes, 2, 1);

		s.lava = Make("Lava", null, 14, -0.5f);
		s.lava.tag = "Deadly";
		Box<BoxCollider2D>(s.lava, 4, 1);
		return s;
	}

	// The mouse pointer placed over a point of the world.
	public void MouseAt(Vector3 world)
	{
		// Worked example: with the camera still at (0, 1.2) and size 12, one world unit spans
		// Screen.height / 24 pixels. So HookBlock at (8, 8) lands Screen.height / 3 right of the
		// screen centre and 6.8 × Screen.height / 24 above it.
		Host.SetMousePosition(camera.GetComponent<Camera>().WorldToScreenPoint(world));
	}
}
