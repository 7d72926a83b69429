// Stand-in for the Unity engine: the built-in components and assets the scripts touch (no renderer,
// no real physics: state that the scripts set and read, a falling body and trigger boxes).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor;
		public static Camera main =>
			Host.components.OfType<Camera>().FirstOrDefault(c => c.enabled && !c.destroyed && c.gameObject.inScene && c.tag == "MainCamera");
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		/// <summary>For an orthographic camera; z is the distance in front of it.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * pixelWidth / pixelHeight;
			return transform.position + transform.right * ((p.x / pixelWidth * 2 - 1) * w) + transform.up * ((p.y / pixelHeight * 2 - 1) * h) + transform.forward * p.z;
		}
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public readonly int width, height;
		readonly Color[] pixels;
		public Texture2D() : this(1, 1) { }
		public Texture2D(int width, int height)
		{
			this.width = width; this.height = height;
			pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
		}
		public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		public void SetPixel(int x, int y, Color c) => pixels[y * width + x] = c;
	}

	public class Mesh : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Vector2 mainTextureOffset;
		public int renderQueue = 2000;
		public Material() { name = "Material"; }
		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
			textures = new Dictionary<string, Texture>(source.textures);
			mainTextureOffset = source.mainTextureOffset;
			renderQueue = source.renderQueue;
		}
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public void SetColor(string prop, Color c) => colors[prop] = c;
		public Color GetColor(string prop) => colors.TryGetValue(prop, out Color c) ? c : Color.white;
		public void SetTexture(string prop, Texture t) => textures[prop] = t;
		public Texture GetTexture(string prop) => textures.TryGetValue(prop, out Texture t) ? t : null;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material() };
		bool ownMaterial;
		public Material sharedMaterial
		{
			get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
			set { sharedMaterials = new[] { value }; ownMaterial = false; }
		}
		/// <summary>The first use makes this renderer a copy of its shared material, as the engine does.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial) { sharedMaterials[0] = new Material(sharedMaterials[0]); ownMaterial = true; }
				return sharedMaterials[0];
			}
		}
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { public Color color = Color.white; }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class TextMesh : Component
	{
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1, pitch = 1;
		bool playing, paused;
		public bool isPlaying => playing && !paused;
		public void Play() { playing = true; paused = false; }
		public void Stop() { playing = false; paused = false; }
		public void Pause() => paused = playing;
		public void UnPause() => paused = false;
	}

	public class Animator : Behaviour
	{
		/// <summary>Every trigger set, in order, for the host to read.</summary>
		public List<string> triggers = new List<string>();
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetTrigger(string name) => triggers.Add(name);
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
	}

	public class ParticleSystem : Component
	{
		bool? playing;
		public bool playOnAwake = true, enableEmission = true;
		public bool isPlaying => playing ?? playOnAwake;
		/// <summary>Each Play emits a burst while emission is on; Clear removes what was emitted.</summary>
		public int particleCount { get; private set; }
		public void Play() { playing = true; if (enableEmission) particleCount++; }
		public void Stop() => playing = false;
		public void Clear() => particleCount = 0;
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		/// <summary>The box around the object's centre, in its own space.</summary>
		public Vector3 size = Vector3.one;
		internal bool Contains(Vector3 world)
		{
			Vector3 p = transform.InverseTransformPoint(world);
			return Mathf.Abs(p.x) <= size.x / 2 && Mathf.Abs(p.y) <= size.y / 2 && Mathf.Abs(p.z) <= size.z / 2;
		}
	}
	public class BoxCollider : Collider { }

	public class Rigidbody : Component
	{
		bool kinematic;
		/// <summary>A body made kinematic stops: its velocities are cleared.</summary>
		public bool isKinematic
		{
			get => kinematic;
			set { kinematic = value; if (value) velocity = angularVelocity = Vector3.zero; }
		}
		public float mass = 1;
		public Vector3 velocity, angularVelocity;
		public void AddForce(Vector3 force) => velocity += force / mass * Time.fixedDeltaTime;
		public void AddTorque(Vector3 torque) => angularVelocity += torque / mass * Time.fixedDeltaTime;
		public void AddTorque(float x, float y, float z) => AddTorque(new Vector3(x, y, z));
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(Rigidbody, Collider)> inside = new HashSet<(Rigidbody, Collider)>();

		/// <summary>Moves the free bodies one step and tells trigger boxes of the bodies that come in.</summary>
		internal static void Step(float dt)
		{
			var bodies = Host.components.OfType<Rigidbody>().Where(b => !b.isKinematic && b.gameObject.inScene).ToList();
			var triggers = Host.components.OfType<Collider>().Where(c => c.isTrigger && c.enabled && c.gameObject.inScene).ToList();
			foreach (Rigidbody b in bodies)
			{
				b.velocity += gravity * dt;
				b.transform.position += b.velocity * dt;
				if (b.angularVelocity.sqrMagnitude > 0)
					b.transform.rotation = Quaternion.AngleAxis(b.angularVelocity.magnitude * dt * Mathf.Rad2Deg, b.angularVelocity) * b.transform.rotation;
				foreach (Collider t in triggers)
				{
					if (t.gameObject == b.gameObject) continue;
					if (!t.Contains(b.transform.position)) { inside.Remove((b, t)); continue; }
					if (!inside.Add((b, t))) continue;
					Host.SendTo(b.gameObject, "OnTriggerEnter", t);
					if (b.GetComponent<Collider>() is Collider own) Host.SendTo(t.gameObject, "OnTriggerEnter", own);
				}
			}
		}
	}
}
