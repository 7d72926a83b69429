// Stand-in for the Unity engine: objects, game objects, components, behaviours and the transform tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public class Object
	{
		string objectName;
		public virtual string name { get => objectName; set => objectName = value; }
		/// <summary>Set when the engine has really destroyed the object (at the end of the frame).</summary>
		internal bool destroyed;

		static bool IsNull(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) =>
			a is null || b is null ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => $"{name} ({GetType().FullName})";

		/// <summary>Destroyed at the end of the current frame.</summary>
		public static void Destroy(Object o) { if (!IsNull(o)) Host.dyingObjects.Add(o); }
		public static void DontDestroyOnLoad(GameObject o) => o.transform.root.gameObject.keptOnLoad = true;

		public static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			Host.AwakeTree(copy);
			return (T)map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			map[source] = go;
			map[source.transform] = go.transform;
			Transform t = go.transform, s = source.transform;
			t.SetParentRaw(parent);
			if (parent == null) { t.localPosition = s.position; t.localRotation = s.rotation; t.localScale = s.lossyScale; }
			else { t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale; }
			foreach (Component c in source.components.Skip(1))
				map[c] = go.AddComponentQuiet(c.GetType());
			foreach (Transform child in s.children) CloneTree(child.gameObject, t, map);
			return go;
		}

		/// <summary>Copies the serialized fields, pointing references inside the copied tree at the copies.</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			object Remap(object v) => v is Object o && map.TryGetValue(o, out var m) ? m : v;
			// This reflection call does not list private [SerializeField] fields declared in a
			// base class, and it still takes a public field marked [NonSerialized]; Unity copies
			// the first and skips the second. Values of plain classes are assigned by reference,
			// so the original and the copy share them, where Unity gives the copy its own instance
			// of a serializable class.
			foreach (FieldInfo f in Serialized(from.GetType()))
			{
				object v = f.GetValue(from);
				if (v is Array a)
				{
					var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i)), i);
					v = copy;
				}
				else if (v is IList list && v.GetType().IsGenericType)
				{
					var copy = (IList)Activator.CreateInstance(v.GetType());
					foreach (object e in list) copy.Add(Remap(e));
					v = copy;
				}
				f.SetValue(to, Remap(v));
			}
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			if (from is Renderer r) { ((Renderer)to).sharedMaterials = (Material[])r.sharedMaterials.Clone(); ((Renderer)to).enabled = r.enabled; }
			if (from is Collider col) ((Collider)to).enabled = col.enabled;
		}

		/// <summary>The fields the engine would save with a scene: public or [SerializeField], not static.</summary>
		internal static IEnumerable<FieldInfo> Serialized(Type t) =>
			t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			 .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly);

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindObjectsOfType(typeof(T));
		/// <summary>Only components of active objects; the array has the asked type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = Host.components.Where(c => !c.destroyed && type.IsInstanceOfType(c) && c.gameObject.inScene).ToArray();
			var result = Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return (Object[])result;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		/// <summary>Host side: a prefab lies outside the scene, never updated nor found.</summary>
		public bool isPrefab;
		internal bool keptOnLoad;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Host.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool inScene => !destroyed && activeInHierarchy && !transform.root.gameObject.isPrefab;

		/// <summary>
		/// Turning an object off here only clears the flag, while Unity also calls OnDisable on its
		/// enabled behaviours.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value) Host.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = AddComponentQuiet(type);
			foreach (FieldInfo f in Serialized(type))
				if (f.GetValue(c) == null)
				{
					// The engine's loader leaves no list, array, text or curve empty-handed.
					if (f.FieldType == typeof(string)) f.SetValue(c, "");
					else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType == typeof(AnimationCurve) || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(c, Activator.CreateInstance(f.FieldType));
				}
			if (!Host.building) Host.AwakeTree(this);
			return c;
		}

		internal Component AddComponentQuiet(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Host.components.Add(c);
			return c;
		}

		public T GetComponent<T>() => transform.GetComponent<T>();
		public T[] GetComponents<T>() => transform.GetComponents<T>();
		public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();

		/// <summary>Active objects only; a name with slashes is a path from a root.</summary>
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			foreach (GameObject go in Host.objects)
				if (go.inScene && go.name == path[0])
				{
					Transform t = path.Length == 1 ? go.transform : go.transform.Find(string.Join("/", path.Skip(1)));
					if (t != null && t.gameObject.inScene) return t.gameObject;
				}
			return null;
		}
		/// <summary>
		/// A tag that was never defined gives null here, while Unity throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(g => g.inScene && g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public override string ToString() => $"{gameObject.name} ({GetType().FullName})";

		public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault(c => !((Object)(object)c).destroyed);
		public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		/// <summary>Depth first, this object first, skipping inactive objects.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			void Walk(Transform t)
			{
				if (!t.gameObject.activeInHierarchy || t.destroyed) return;
				found.AddRange(t.gameObject.components.OfType<T>());
				foreach (Transform child in t.children.ToList()) Walk(child);
			}
			Walk(transform);
			return found.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && t.GetComponent<T>() is T c && c != null) return c;
			return default;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Here this is a plain field, so setting it runs no OnEnable or OnDisable, which Unity
		/// calls when its enabled property changes.
		/// </summary>
		public bool enabled = true;
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal IEnumerator routine;
		internal int resumeFrame;
		internal float resumeTime;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		/// <summary>By name, with at most one argument, as the engine allows.</summary>
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Host.FindMethod(GetType(), methodName);
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			Coroutine c = StartCoroutine(routine);
			if (c != null) c.methodName = methodName;
			return c;
		}
		/// <summary>Runs at once up to the first yield, then from the frame loop.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.Log($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add(c);
			Host.Step(c);
			return c;
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in Host.coroutines) if (c.owner == this && c.methodName == methodName) c.done = true;
		}
		public void StopAllCoroutines()
		{
			foreach (Coroutine c in Host.coroutines) if (c.owner == this) c.done = true;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTr;
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get => parentTr;
			set
			{
				// The world pose is kept, as the engine does.
				Vector3 p = position, s = lossyScale; Quaternion r = rotation;
				SetParentRaw(value);
				position = p; rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}
		internal void SetParentRaw(Transform value)
		{
			parentTr?.children.Remove(this);
			parentTr = value;
			value?.children.Add(this);
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Transform root => parentTr == null ? this : parentTr.root;
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		/// <summary>A direct child by name, or a path of names; inactive children too.</summary>
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
			return t;
		}

		public Vector3 lossyScale => parentTr == null ? localScale : Vector3.Scale(parentTr.lossyScale, localScale);
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTr == null ? q : parentTr.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTr != null) p = parentTr.InverseTransformPoint(p);
			Vector3 q = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(q.x, localScale.x), Div(q.y, localScale.y), Div(q.z, localScale.z));
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public Vector3 position
		{
			get => parentTr == null ? localPosition : parentTr.TransformPoint(localPosition);
			set => localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentTr == null ? localRotation : parentTr.rotation * localRotation;
			set => localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
			else rotation = Quaternion.Euler(eulers) * rotation;
		}
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
		public void Translate(Vector3 v, Space relativeTo = Space.Self) =>
			position += relativeTo == Space.Self ? TransformDirection(v) : v;
	}
}
