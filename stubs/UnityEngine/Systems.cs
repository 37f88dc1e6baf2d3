// Stand-in for the Unity engine: ray tests, layers, saved settings, resources, scenes, screen, cursor, logging and the GUI calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point, normal;
		public float distance;
		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 dir = direction.normalized;
			RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
					if (c is Collider2D col && col.enabled && col.Raycast(origin, dir, out float d, out Vector2 n) && d <= distance && d < best.distance)
						best = new RaycastHit2D { collider = col, point = origin + dir * d, normal = n, distance = d };
			}
			return best.collider != null ? best : new RaycastHit2D();
		}
	}

	public struct LayerMask
	{
		int mask;
		static string[] names;

		public static implicit operator int(LayerMask m) => m.mask;
		public static implicit operator LayerMask(int m) => new LayerMask { mask = m };

		// The layer names come from the project's settings (ProjectSettings/TagManager.asset beside the build).
		static string[] Names()
		{
			if (names != null) return names;
			var list = new List<string>();
			bool inLayers = false;
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "TagManager.asset")))
			{
				if (line.Trim() == "layers:") { inLayers = true; continue; }
				if (!inLayers) continue;
				if (!line.TrimStart().StartsWith("-")) break;
				list.Add(line.Trim().Substring(1).Trim());
			}
			return names = list.ToArray();
		}

		public static string LayerToName(int layer) => layer >= 0 && layer < Names().Length ? Names()[layer] : "";
		public static int NameToLayer(string name) => Array.IndexOf(Names(), name);
		public static int GetMask(params string[] layerNames) => layerNames.Sum(n => NameToLayer(n) >= 0 ? 1 << NameToLayer(n) : 0);
	}

	// Keys in memory; Save writes them to a file (UNITY_PLAYERPREFS names it) that the next run reads.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

		public static void Save() => File.WriteAllLines(FilePath, values.Select(p =>
			(p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(p.Key) + "\t" +
			Uri.EscapeDataString(p.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : p.Value.ToString())));

		internal static void Load()
		{
			values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string[] part in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(p => p.Length == 3))
			{
				string value = Uri.UnescapeDataString(part[2]);
				values[Uri.UnescapeDataString(part[1])] = part[0] == "i" ? int.Parse(value) :
					part[0] == "f" ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : (object)value;
			}
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		// The file of that name under the project's Assets/Resources, copied beside the build.
		public static T Load<T>(string path) where T : Object
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
			// Only a TextAsset is ever built, so asking for any other type gives null here, unlike
			// Unity, which loads other asset types too.
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } as T;
		}
	}

	public static class Application
	{
		public static void LoadLevel(string name) => Engine.LoadScene(name);
	}

	public static class Screen
	{
		/// <summary>
		/// Always 1920 by 1080 in this stub, whereas Unity reports the actual screen or window
		/// size.
		/// </summary>
		public static int width => 1920;
		public static int height => 1080;
	}

	public enum CursorLockMode { None, Locked, Confined }

	public static class Cursor
	{
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
		/// <summary>
		/// Draws nothing in this stub, while Unity draws the line in the editor.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Gizmos
	{
		public static Color color;
		/// <summary>
		/// Draws nothing here, unlike Unity, which draws the sphere gizmo in the editor.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public enum TextAnchor { UpperCenter, UpperRight }

	public class GUIStyleState
	{
		public Color textColor = new Color(0, 0, 0);
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
		public GUIStyle GetStyle(string styleName) => styles.TryGetValue(styleName, out GUIStyle s) ? s : styles[styleName] = new GUIStyle();
	}

	public static class GUI
	{
		static GUISkin current, builtIn = new GUISkin();
		public static GUISkin skin { get => current ?? builtIn; set => current = value; }

		// The labels drawn in the frame, as text and colour: what the player would read on screen.
		internal static List<KeyValuePair<string, Color>> labels = new List<KeyValuePair<string, Color>>();
		/// <summary>
		/// Records the text and its colour instead of drawing them and ignores the position,
		/// whereas Unity draws the label on screen.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) => labels.Add(new KeyValuePair<string, Color>(text, style.normal.textColor));
		public static void DrawTexture(Rect position, Texture2D image) { }
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };
	}
}
