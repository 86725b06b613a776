// Stand-in for the Unity 3.x engine (UnityEngine): objects, components, messages, levels, time, input and GUI.
// Not the engine: no renderer, no physics solver, no audio output. The host's part is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps GameObjects and their Components in memory. World sends Awake, OnEnable, OnDisable,
	/// Start, FixedUpdate, Update, LateUpdate, OnGUI and OnDestroy to MonoBehaviours by reflection.
	/// Destroy requests and a requested level load are carried out at the end of each RunFrame, and
	/// Instantiate clones whole object trees, remapping references inside the copy. GUI calls draw
	/// nothing: they record shown text in Host and read clicks and typed text from it. Rigidbody
	/// movement comes only from velocity, angular velocity and gravity.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object x, Object y) { return IsNull(x) || IsNull(y) ? IsNull(x) && IsNull(y) : ReferenceEquals(x, y); }
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return World.Instantiate(original); }
		public static void Destroy(Object obj) { World.Destroy(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go != null) go.keep = true;
		}
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in World.Scene())
			{
				if (!go.active) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	public class HideInInspector : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	public class SerializeField : Attribute { }
	public class ScriptableObject : Object { }

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keep, asset, isActive = true;
		internal Transform t;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			World.objects.Add(this);
			t = (Transform)World.Attach(this, typeof(Transform));
		}

		public string tag = "Untagged";
		public Transform transform { get { return t; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public bool active
		{
			get { return isActive && !destroyed; }
			set
			{
				if (isActive == value) return;
				isActive = value;
				foreach (Component c in components.ToArray()) World.ActiveChanged(c);
			}
		}
		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in t.children.ToArray()) child.gameObject.SetActiveRecursively(state);
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(type, includeInactive, found);
			return found.ToArray();
		}
		void Collect(Type type, bool includeInactive, List<Component> found)
		{
			if (!active && !includeInactive) return;
			found.AddRange(GetComponents(type));
			foreach (Transform child in t.children) child.gameObject.Collect(type, includeInactive, found);
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = World.Attach(this, componentType);
			World.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>Calls the method of this name on every MonoBehaviour of the object.</summary>
		public void SendMessage(string methodName, object value) { foreach (Component c in components.ToArray()) World.Send(c, methodName, value); }

		public static GameObject Find(string name)
		{
			return World.Scene().FirstOrDefault(go => go.active && go.name == name);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) { return World.Scene().Where(go => go.active && go.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, enabledNow;

		public override string name { get { return go.name; } set { go.name = value; } }
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Light light { get { return go.GetComponent<Light>(); } }
		public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return (T)go.GetComponentsInChildren(typeof(T)).FirstOrDefault(c => c.gameObject.active); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		internal virtual bool IsEnabled { get { return true; } }
		internal virtual void Awoken() { }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set { if (on != value) { on = value; World.ActiveChanged(this); } }
		}
		internal override bool IsEnabled { get { return on; } }
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
				position = p; rotation = r;
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, position);
			return parentT == null ? p : parentT.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = parentT == null ? position : parentT.InverseTransformPoint(position);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

		public void Rotate(Vector3 eulerAngles) { localRotation = localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d);
		}
	}

	/// <summary>The runtime: the objects of the loaded level, messages, frames and level loading.</summary>
	internal static class World
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static int deferAwake;
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static string pendingLevel;
		static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal static IEnumerable<GameObject> Scene() { return objects.Where(go => !go.destroyed && !go.asset).ToArray(); }

		internal static Component Attach(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			return c;
		}

		internal static MethodInfo Method(Type type, string name)
		{
			Dictionary<string, MethodInfo> table;
			lock (methods)
			{
				if (!methods.TryGetValue(type, out table)) methods[type] = table = new Dictionary<string, MethodInfo>();
				MethodInfo m;
				if (table.TryGetValue(name, out m)) return m;
				for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				return table[name] = m;
			}
		}

		internal static bool Send(Component c, string message, params object[] args)
		{
			if (!(c is MonoBehaviour) || c.destroyed) return false;
			MethodInfo m = Method(c.GetType(), message);
			if (m == null) return false;
			try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Host.Fail(e.InnerException); }
			return true;
		}

		/// <summary>Awake (once, when its object is active), then OnEnable when enabled.</summary>
		internal static void Wake(Component c)
		{
			if (deferAwake > 0 || c.go.asset || c.destroyed) return;
			if (!c.awoken && c.go.active)
			{
				c.awoken = true;
				c.Awoken();
				Send(c, "Awake");
			}
			ActiveChanged(c);
		}

		internal static void ActiveChanged(Component c)
		{
			if (!c.awoken) { if (c.go.active && deferAwake == 0 && !c.go.asset) Wake(c); return; }
			bool on = c.go.active && c.IsEnabled && !c.destroyed;
			if (on == c.enabledNow) return;
			c.enabledNow = on;
			Send(c, on ? "OnEnable" : "OnDisable");
		}

		internal static void WakeAll(IEnumerable<GameObject> created)
		{
			foreach (GameObject go in created.ToArray())
				foreach (Component c in go.components.ToArray()) Wake(c);
		}

		internal static IEnumerable<Component> Live()
		{
			foreach (GameObject go in Scene())
				if (go.active)
					foreach (Component c in go.components.ToArray())
						if (c.enabledNow && !c.destroyed) yield return c;
		}

		internal static void Broadcast(string message, params object[] args)
		{
			foreach (Component c in Live().ToArray()) if (c.enabledNow && !c.destroyed) Send(c, message, args);
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null) pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.t.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				if (go.t.parentT != null) go.t.parentT.children.Remove(go.t);
				go.destroyed = true;
				objects.Remove(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp.enabledNow) { comp.enabledNow = false; Send(comp, "OnDisable"); }
				if (comp.awoken) Send(comp, "OnDestroy");
				comp.go.components.Remove(comp);
			}
			obj.destroyed = true;
		}

		internal static void EndOfFrame()
		{
			foreach (Object o in pendingDestroy.ToArray()) { pendingDestroy.Remove(o); DestroyNow(o); }
			if (pendingLevel == null) return;
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in Scene())
				if (!Kept(go) && go.t.parentT == null) DestroyNow(go);
			Application.loadedLevelName = level;
			Host.Build(Host.levels.ContainsKey(level) ? Host.levels[level] : null);
		}

		static bool Kept(GameObject go)
		{
			for (Transform t = go.t; t != null; t = t.parentT) if (t.gameObject.keep) return true;
			return false;
		}

		internal static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>(), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> created = new List<GameObject>();
			GameObject clone = CloneTree(source, null, map, created);
			foreach (KeyValuePair<Object, Object> p in map.ToArray())
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map, p.Key.GetType().Assembly == typeof(Object).Assembly);
			clone.name = source.name + "(Clone)";
			WakeAll(created);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
		{
			GameObject go = new GameObject(src.name);
			created.Add(go);
			go.tag = src.tag; go.isActive = src.isActive;
			go.t.localPosition = src.t.localPosition; go.t.localRotation = src.t.localRotation; go.t.localScale = src.t.localScale;
			if (parent != null) { go.t.parentT = parent; parent.children.Add(go.t); }
			map[src] = go; map[src.t] = go.t;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component copy = Attach(go, c.GetType());
				map[c] = copy;
			}
			foreach (Transform child in src.t.children) CloneTree(child.gameObject, go.t, map, created);
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map, bool all)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!all && t.Assembly != typeof(Object).Assembly && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (o != null) return map.TryGetValue(o, out mapped) ? mapped : value;
			Array a = value as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		internal static void RunFrame(float dt)
		{
			Time.realtimeSinceStartup += dt;
			foreach (Component c in Live().ToArray())
				if (!c.started && c.enabledNow && !c.destroyed) { c.started = true; Send(c, "Start"); }
			float scaled = dt * Time.timeScale;
			float end = Time.time + scaled;
			Time.deltaTime = Time.fixedDeltaTime;
			while (Time.timeScale > 0f && Time.fixedTime + Time.fixedDeltaTime <= end + 1e-5f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.time = Time.fixedTime;
				Broadcast("FixedUpdate");
				foreach (Component c in Live().ToArray()) if (c is Rigidbody) ((Rigidbody)c).Step(Time.fixedDeltaTime);
			}
			Time.time = end;
			Time.deltaTime = scaled;
			Broadcast("Update");
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			Broadcast("OnGUI");
			GUI.EndFrame();
			Input.EndFrame();
			EndOfFrame();
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool ownMaterial;
		public Material material
		{
			get
			{
				if (!ownMaterial) { sharedMaterial = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
		public Mesh sharedMesh;
	}
	public class LineRenderer : Renderer
	{
		/// <summary>
		/// SetWidth has an empty body in this stub, so the widths are ignored; Unity sets the
		/// line's start and end widths.
		/// </summary>
		public void SetWidth(float start, float end) { }
	}
	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; } set { sharedMesh = value; } }
	}
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public float maxEmission;
	}
	public class Light : Behaviour
	{
		public Color color = Color.white;
	}
	public class Animation : Behaviour
	{
		/// <summary>
		/// Every animation counts as one second long, and Play returns true for any name. Unity
		/// uses the clip's real length, and Play returns false when no clip of that name exists.
		/// </summary>
		const float clipLength = 1f;
		string playing;
		float started;
		public bool Play(string animation) { playing = animation; started = Time.time; return true; }
		public bool IsPlaying(string name) { return playing == name && Time.time - started < clipLength; }
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, pan, minDistance = 1f, maxDistance = 500f;
		public int priority = 128;
		public bool loop, playOnAwake = true;
		bool playing;
		float startedAt;
		public void Play() { playing = clip != null; startedAt = Time.realtimeSinceStartup; }
		public void Stop() { playing = false; }
		public float time { get { return isPlaying ? (Time.realtimeSinceStartup - startedAt) * Math.Abs(pitch) : 0f; } }
		public bool isPlaying
		{
			get { return playing && (loop || pitch == 0f || (Time.realtimeSinceStartup - startedAt) * Math.Abs(pitch) < clip.length); }
		}
		internal override void Awoken() { if (playOnAwake && clip != null) Play(); }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public static Camera mainCamera
		{
			get
			{
				Camera[] all = (Camera[])FindObjectsOfType(typeof(Camera));
				return all.FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
			}
		}
	}

	public enum CollisionDetectionMode { Discrete, ContinuousDynamic }
	public class Collider : Component
	{
		public bool isTrigger;
	}
	public class BoxCollider : Collider { }
	public class SphereCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true;
		public CollisionDetectionMode collisionDetectionMode;
		/// <summary>A force of the default mode on the default mass (1).</summary>
		public void AddForce(Vector3 force) { if (!isKinematic) velocity += force * Time.fixedDeltaTime; }

		/// <summary>
		/// Step only adds gravity and moves by velocity and angular velocity. It resolves no
		/// contacts, so bodies pass through colliders, and joints and IgnoreCollision pairs have no
		/// effect. Unity's physics handles collisions and constraints.
		/// </summary>
		internal void Step(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			transform.position += velocity * dt;
			if (angularVelocity.sqrMagnitude > 0f)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity.normalized) * transform.rotation;
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 axis = Vector3.right;
		/// <summary>
		/// Nothing here reads breakForce or breakTorque, so a joint never breaks; Unity breaks a
		/// joint when the applied force or torque exceeds these limits.
		/// </summary>
		public float breakForce = float.PositiveInfinity, breakTorque = float.PositiveInfinity;
	}
	public class CharacterJoint : Joint
	{
		public Vector3 swingAxis = Vector3.up;
		public SoftJointLimit lowTwistLimit, highTwistLimit, swing1Limit, swing2Limit;
	}
	public class FixedJoint : Joint { }

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}
	public class Collision
	{
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; }
		public Vector3 impactForceSum { get; set; }
	}
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		internal static List<KeyValuePair<Collider, Collider>> ignored = new List<KeyValuePair<Collider, Collider>>();
		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			ignored.RemoveAll(p => (p.Key == collider1 && p.Value == collider2) || (p.Key == collider2 && p.Value == collider1));
			ignored.Add(new KeyValuePair<Collider, Collider>(collider1, collider2));
		}
		/// <summary>
		/// Raycast always returns false in this stub, whatever lies along the ray; Unity tests the
		/// ray against the colliders in the scene.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { return false; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get; internal set; }
	}

	public enum RuntimePlatform { WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, IPhonePlayer, Android }
	public static class Application
	{
		internal static string data, persistent;
		public static RuntimePlatform platform { get; internal set; }
		public static bool isEditor { get { return false; } }
		public static string dataPath { get { return Folder(data); } }
		public static string persistentDataPath { get { return Folder(persistent); } }
		static string Folder(string path) { System.IO.Directory.CreateDirectory(path); return path; }
		public static string srcValue { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { World.pendingLevel = name; Debug.Log("LoadLevel(\"" + name + "\")"); }
		public static float GetStreamProgressForLevel(string levelName) { return 1f; }
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); Debug.Log("OpenURL(\"" + url + "\")"); }
		public static void Quit() { Host.QuitCalled = true; Debug.Log("Quit()"); }
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}
	public enum ScreenOrientation { LandscapeLeft, LandscapeRight }
	public enum DeviceOrientation { Unknown, Portrait, LandscapeLeft, LandscapeRight }

	public enum iPhoneGeneration { Unknown }
	public enum iPhoneNetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaWiFiNetwork }
	public static class iPhoneSettings
	{
		public static string name { get { return Environment.MachineName; } }
		/// <summary>
		/// model and generation return fixed values here; Unity reports the actual device's model
		/// and generation.
		/// </summary>
		public static string model { get { return "Stand-in device"; } }
		public static string systemName { get { return Environment.OSVersion.Platform.ToString(); } }
		public static iPhoneGeneration generation { get { return iPhoneGeneration.Unknown; } }
		public static string uniqueIdentifier { get { return "standin-" + Environment.MachineName.ToLowerInvariant(); } }
		public static iPhoneNetworkReachability internetReachability { get; internal set; }
		public static bool screenCanDarken = true;
	}
	public static class iPhoneKeyboard
	{
		public static bool autorotateToLandscapeLeft, autorotateToLandscapeRight;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}
	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool mouseDown, mouseBefore;
		public static Vector3 acceleration { get; internal set; }
		public static Vector3 mousePosition { get; internal set; }
		public static DeviceOrientation deviceOrientation { get; internal set; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }
		public static float GetAxisRaw(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		/// <summary>
		/// Only button 0 can ever read as pressed here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown && !mouseBefore; }
		internal static void EndFrame() { keysBefore = keys; keys = new HashSet<KeyCode>(); mouseBefore = mouseDown; }
	}

	public class GUIStyle { }
	public class GUISkin : ScriptableObject { }
	public class GUILayoutOption { }

	public static class GUI
	{
		static int field;
		public static GUISkin skin = new GUISkin();
		public static Color color = Color.white;
		public static int depth;
		internal static void BeginFrame() { field = 0; Host.Shown.Clear(); }
		internal static void EndFrame() { Host.clicks.Clear(); Host.typed.Clear(); Host.clickAt = null; }
		internal static void Show(string text) { if (text != null) Host.Shown.Add(text); }
		internal static bool Clicked(string text) { Show(text); return Host.clicks.Contains(text); }
		/// <summary>
		/// A button counts as clicked when the host listed its text, even if no click fell inside
		/// its rectangle. Unity reacts only to a press within the button's rectangle.
		/// </summary>
		static bool Clicked(Rect position, string text) { return Clicked(text) || Host.clickAt.HasValue && position.Contains(Host.clickAt.Value); }
		internal static string Field(string text)
		{
			string typed;
			if (!Host.typed.TryGetValue(field++, out typed)) typed = text;
			Show(typed);
			return typed;
		}
		public static void Label(Rect position, string text) { Show(text); }
		/// <summary>
		/// The style argument is ignored here; Unity draws the label with that style.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Show(text); }
		public static void Box(Rect position, string text) { Show(text); }
		/// <summary>
		/// DrawTexture has an empty body in this stub and draws nothing, unlike Unity.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { }
		public static bool Button(Rect position, string text) { return Clicked(position, text); }
		public static string TextField(Rect position, string text) { return Field(text); }
		public static string TextField(Rect position, string text, int maxLength) { string s = Field(text); return s.Length > maxLength ? s.Substring(0, maxLength) : s; }
	}
	public static class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Show(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
		public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.Field(text); }
		/// <summary>
		/// Width and Height ignore their argument and return an empty option, so layout sizes have
		/// no effect; Unity uses them to size the control.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}
}
