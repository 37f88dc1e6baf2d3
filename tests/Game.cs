/*
 * Builds a fresh first-level run for each test and gives small helpers that add objects, bodies,
 * breakable platforms, sprites and sounds, feed keys and trigger or collision messages, and read
 * or set fields by reflection. Every run points its saved settings at one temp file. A test can
 * therefore save, start a new run with keepPrefs, and read the values back.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host's part for the tests: the first level's scene, objects, messages and animation frames.
static class Game
{
	public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "pirate-tests-playerprefs.txt");

	// A new run on the first level; saved settings are wiped unless kept.
	public static Level1Scene Level(bool keepPrefs = false)
	{
		// The variable is set before the delete and the build, so the file that is removed and the
		// settings the new run uses share one path.
		System.Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Prefs);
		if (!keepPrefs) File.Delete(Prefs);
		Level1Scene s = Level1Scene.Build();
		// Two frames run before the scene is handed back, so each test starts from a run that has
		// already updated.
		Host.Frame(2);
		return s;
	}

	public static GameObject Obj(string name, float x, float y, string layer = "Default") => Level1Scene.Make(name, null, x, y, layer);

	public static GameObject Child(string name, GameObject parent, float x = 0, float y = 0) => Level1Scene.Make(name, parent, x, y);

	public static GameObject Body(string name, float x, float y, string layer = "Default")
	{
		GameObject go = Obj(name, x, y, layer);
		go.AddComponent<Rigidbody2D>();
		Level1Scene.Box<BoxCollider2D>(go, 1, 1);
		return go;
	}

	public static GameObject Prefab(string name, string layer = "Default") => Host.Prefab(Body(name, 0, 0, layer));

	public static SpriteRenderer Frame(GameObject go, string spriteName)
	{
		// An existing SpriteRenderer is reused rather than a second one added.
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>() ?? go.AddComponent<SpriteRenderer>();
		sr.sprite = Level1Scene.Art(spriteName);
		return sr;
	}

	public static AudioSource Audio(GameObject go) => go.GetComponent<AudioSource>() ?? go.AddComponent<AudioSource>();

	public static void Trigger(GameObject target, GameObject other, string message = "OnTriggerEnter2D") =>
		target.SendMessage(message, other.GetComponent<Collider2D>());

	/// <summary>
	/// The collision's relative velocity is (speed, 0), so a test picks how hard the hit is by
	/// speed alone.
	/// </summary>
	public static void Hit(GameObject target, GameObject other, float speed) =>
		target.SendMessage("OnCollisionEnter2D", new Collision2D(other, new Vector2(speed, 0)));

	public static void Press(KeyCode key)
	{
		// The key is held for exactly one frame, and a second frame then runs with it released.
		Host.SetKey(key, true);
		Host.Frame();
		Host.SetKey(key, false);
		Host.Frame();
	}

	// The live objects of that name in the scene.
	public static int Count(string name)
	{
		int n = 0;
		// Only untagged objects are counted, so an object given a tag such as PickUp or sawBlade
		// is left out. Tests compare counts as a product: Count(a) * Count(b) == 1 holds only when
		// each count is exactly 1.
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Untagged")) if (go.name == name) n++;
		return n;
	}

	public static T Field<T>(object target, string name) =>
		(T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

	public static void Put(object target, string name, object value) =>
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

	// A breakable platform (either kind) on the HookableBreakable layer, with its whole look, two parts and its sound.
	public static T Platform<T>(float x, float y) where T : MonoBehaviour, new()
	{
		GameObject go = Body("Breakable", x, y, "HookableBreakable");
		go.GetComponent<Rigidbody2D>().isKinematic = true;
		// The parts sit half a unit left and right of centre, and the break tests expect them to
		// fly apart in those directions.
		GameObject part1 = Child("Part1", go, -0.5f), part2 = Child("Part2", go, 0.5f);
		part1.AddComponent<Rigidbody2D>().isKinematic = true;
		part2.AddComponent<Rigidbody2D>().isKinematic = true;
		Audio(go);
		T script = go.AddComponent<T>();
		Put(script, "breakablePlatform", Child("Whole", go));
		Put(script, "brokenPlatformPart1", part1);
		Put(script, "brokenPlatformPart2", part2);
		Put(script, "soundEffect", go);
		// Only a BreakablePlatform also gets its platform field set.
		if (script is BreakablePlatform) Put(script, "platform", go);
		return script;
	}

	public static bool Shown(string path) => GameObject.Find(path).activeSelf;
}
