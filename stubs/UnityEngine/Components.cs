// Stand-in for the Unity engine: the built-in components. They keep what the scripts set and read;
// bodies move by their velocity, colliders answer ray tests, nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1;
		public float gravityScale = 1;
		public bool isKinematic;

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
			velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);

		public void AddTorque(float torque) => angularVelocity += torque / mass * Mathf.Rad2Deg * Time.fixedDeltaTime;

		internal void Step(float dt)
		{
			// A kinematic body never moves in this stub, even with a velocity set. In Unity, a
			// kinematic Rigidbody2D still moves by its velocity and only ignores forces and
			// gravity.
			if (isKinematic) return;
			transform.position += (Vector3)(velocity * dt);
			transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		// Distance along the (unit) ray to this collider's edge, and the normal there; a ray starting inside hits at once.
		internal virtual bool Raycast(Vector2 origin, Vector2 dir, out float distance, out Vector2 normal)
		{
			distance = 0; normal = Vector2.zero;
			return false;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		internal override bool Raycast(Vector2 origin, Vector2 dir, out float distance, out Vector2 normal)
		{
			distance = 0; normal = -dir;
			Vector3 scale = transform.lossyScale;
			float[] half = { Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2 };
			Quaternion unrotate = Quaternion.Inverse(Quaternion.AngleAxis(transform.eulerAngles.z, Vector3.forward));
			Vector2 o = unrotate * (Vector3)(origin - (Vector2)transform.TransformPoint(offset)), d = unrotate * (Vector3)dir;
			float[] os = { o.x, o.y }, ds = { d.x, d.y };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 2; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f) { if (Math.Abs(os[i]) > half[i]) return false; continue; }
				float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > near) { near = t1; axis = i; }
				far = Math.Min(far, t2);
			}
			if (far < 0 || near > far) return false;
			if (near <= 0) return true;
			distance = near;
			Vector3 local = axis == 0 ? new Vector3(-Math.Sign(ds[0]), 0) : new Vector3(0, -Math.Sign(ds[1]));
			normal = Quaternion.Inverse(unrotate) * local;
			return true;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override bool Raycast(Vector2 origin, Vector2 dir, out float distance, out Vector2 normal)
		{
			distance = 0; normal = -dir;
			Vector3 scale = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
			Vector2 center = transform.TransformPoint(offset), oc = origin - center;
			float b = Vector2.Dot(oc, dir), c = Vector2.Dot(oc, oc) - r * r;
			if (c <= 0) return true;
			float disc = b * b - c;
			if (disc < 0 || -b - Math.Sqrt(disc) < 0) return false;
			distance = -b - (float)Math.Sqrt(disc);
			normal = (origin + dir * distance - center).normalized;
			return true;
		}
	}

	/// <summary>
	/// This stub has no points and keeps the base ray test, so rays never hit it. Unity's
	/// PolygonCollider2D has a default shape that casts do hit.
	/// </summary>
	public class PolygonCollider2D : Collider2D { }

	public class Collision2D
	{
		public Collision2D(GameObject other, Vector2 relativeVelocity) { gameObject = other; this.relativeVelocity = relativeVelocity; }
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
		public Vector2 relativeVelocity { get; }
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public Vector2 connectedAnchor;
	}

	public class SpringJoint2D : Joint2D
	{
		public float distance = 1;
	}

	public class WheelJoint2D : Joint2D { }

	public class Material : Object
	{
		public Color color = Color.white;
		readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>(), offsets = new Dictionary<string, Vector2>();

		internal Material() { }
		public Material(Material source)
		{
			color = source.color;
			scales = new Dictionary<string, Vector2>(source.scales);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
		public void SetTextureScale(string name, Vector2 value) => scales[name] = value;
		public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
		public Vector2 GetTextureScale(string name) => scales.TryGetValue(name, out Vector2 v) ? v : new Vector2(1, 1);
		public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public string sortingLayerName = "Default";
		Material shared;
		public Material sharedMaterial { get => shared ??= new Material(); set => shared = value; }
		/// <summary>
		/// This stub hands back the shared material itself, so a change through it reaches every
		/// renderer sharing it. Unity's Renderer.material gives the renderer its own copy.
		/// </summary>
		public Material material { get => sharedMaterial; set => shared = value; }
		public Material[] materials => new[] { material };
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		readonly Vector3[] positions = new Vector3[2];
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public Vector3 GetPosition(int index) => positions[index];
	}

	public class Sprite : Object { }

	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public int width { get; }
		public int height { get; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		[NonSerialized] bool playing;
		/// <summary>
		/// In this stub, isPlaying stays true after Play until Stop is called. In Unity, it turns
		/// false once a non-looping clip ends.
		/// </summary>
		public bool isPlaying => playing;
		public void Play() => playing = true;
		public void Stop() => playing = false;
		public void PlayOneShot(AudioClip oneShot) => playing = true;
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10;
		public float duration = 1;
		[NonSerialized] float startTime = Time.time;
		public bool IsAlive() => Time.time < startTime + duration;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c) return c;
				return null;
			}
		}

		float WorldPerPixel => orthographicSize / (Screen.height / 2f);

		public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + transform.rotation *
			new Vector3((p.x - Screen.width / 2f) * WorldPerPixel, (p.y - Screen.height / 2f) * WorldPerPixel, p.z);

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(local.x / WorldPerPixel + Screen.width / 2f, local.y / WorldPerPixel + Screen.height / 2f, local.z);
		}
	}
}

namespace UnityEngine.UI
{
	public class Slider : Behaviour
	{
		public float value;
	}
}
