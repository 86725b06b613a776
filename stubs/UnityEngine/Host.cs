// The host's part of the engine stand-in: NOT Unity API. What the Unity player would do around the game's scripts
// (load the levels of the scenes, run frames, feed input, deliver collisions) is done here by whoever runs them:
// the start program and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		internal static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static HashSet<string> clicks = new HashSet<string>();
		internal static Dictionary<int, string> typed = new Dictionary<int, string>();
		internal static Vector2? clickAt;
		/// <summary>Texts that the OnGUI calls of the last frame showed (labels, boxes, buttons, fields).</summary>
		public static List<string> Shown = new List<string>();
		public static List<string> OpenedUrls = new List<string>();
		public static bool QuitCalled;

		/// <summary>A fresh engine: no objects, no levels, time 0, default settings, data folders under root.</summary>
		public static void Reset(string root)
		{
			foreach (GameObject go in World.objects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			World.objects.Clear();
			World.pendingDestroy.Clear();
			World.pendingLevel = null;
			World.deferAwake = 0;
			levels.Clear(); clicks.Clear(); typed.Clear(); Shown.Clear(); OpenedUrls.Clear(); Debug.Lines.Clear();
			clickAt = null;
			QuitCalled = false;
			Physics.ignored.Clear();
			Time.time = Time.fixedTime = Time.deltaTime = Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 0.02f;
			Input.keys.Clear(); Input.keysBefore.Clear(); Input.axes.Clear();
			Input.mouseDown = Input.mouseBefore = false;
			Input.acceleration = Input.mousePosition = Vector3.zero;
			Application.platform = RuntimePlatform.Android;
			Application.data = System.IO.Path.Combine(root, "Data");
			Application.persistent = System.IO.Path.Combine(root, "Documents");
			Application.srcValue = "";
			Application.loadedLevelName = "";
			iPhoneSettings.internetReachability = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
			SetScreen(800, 480);
		}

		/// <summary>What a level holds: build runs when the level loads, as the scene would be read.</summary>
		public static void Level(string name, Action build) { levels[name] = build; }

		/// <summary>Builds objects as a scene holds them: all are created before any Awake runs.</summary>
		public static void Build(Action build)
		{
			HashSet<GameObject> before = new HashSet<GameObject>(World.objects);
			World.deferAwake++;
			try { if (build != null) build(); }
			finally { World.deferAwake--; }
			World.WakeAll(World.objects.Where(go => !before.Contains(go)));
		}

		/// <summary>A prefab: an asset object that no message reaches until it is instantiated.</summary>
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			GameObject go = null;
			World.deferAwake++;
			try { go = new GameObject(name); if (build != null) build(go); }
			finally { World.deferAwake--; }
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.asset = true;
			return go;
		}

		/// <summary>Loads a level now, as Application.LoadLevel would at the end of a frame.</summary>
		public static void Load(string level) { Application.LoadLevel(level); World.EndOfFrame(); }

		public static void Frame() { Frame(1f / 30f); }
		public static void Frame(float deltaTime) { World.RunFrame(deltaTime); }
		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }
		/// <summary>Runs frames for the given seconds of real time.</summary>
		public static void Run(float seconds) { for (float t = 0; t < seconds - 1e-4f; t += 1f / 30f) Frame(); }
		/// <summary>Runs frames until the condition holds; false if it did not within the frames given.</summary>
		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++) { if (condition()) return true; Frame(); }
			return condition();
		}

		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }
		public static void SetReachability(iPhoneNetworkReachability reachability) { iPhoneSettings.internetReachability = reachability; }
		public static void SetSrcValue(string url) { Application.srcValue = url; }

		/// <summary>A key pressed for the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.keys.Add(key); }
		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }
		public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }
		public static void SetOrientation(DeviceOrientation orientation) { Input.deviceOrientation = orientation; }
		/// <summary>The pointer (mouse or a finger) at a screen position, down or up, from the next frame on.</summary>
		public static void SetPointer(Vector2 position, bool down) { Input.mousePosition = position; Input.mouseDown = down; }

		/// <summary>Clicks the OnGUI button with this text in the next frame.</summary>
		public static void ClickButton(string text) { clicks.Add(text); }
		/// <summary>Clicks the OnGUI button whose rect holds this point (GUI coordinates, top left 0,0) in the next frame.</summary>
		public static void ClickAt(Vector2 point) { clickAt = point; }
		/// <summary>Types into the index-th text field drawn by OnGUI in the next frame.</summary>
		public static void Type(string text, int fieldIndex = 0) { typed[fieldIndex] = text; }

		public static void Collide(GameObject target, Collider other, Vector3 point, Vector3 normal, Vector3 impactForceSum, bool stay = false)
		{
			Collision c = new Collision { collider = other, impactForceSum = impactForceSum,
				contacts = new[] { new ContactPoint { point = point, normal = normal } } };
			Deliver(target, stay ? "OnCollisionStay" : "OnCollisionEnter", c);
		}
		public static void Trigger(GameObject target, Collider other, bool stay = false) { Deliver(target, stay ? "OnTriggerStay" : "OnTriggerEnter", other); }
		/// <summary>Breaks a joint: OnJointBreak on its object's scripts, then the joint is destroyed.</summary>
		public static void BreakJoint(Joint joint, float force)
		{
			GameObject go = joint.gameObject;
			Deliver(go, "OnJointBreak", force);
			Object.Destroy(joint);
		}
		static void Deliver(GameObject target, string message, object arg)
		{
			foreach (Component c in target.components.ToArray()) if (c.awoken) World.Send(c, message, arg);
		}

		internal static void Fail(Exception e)
		{
			Debug.LogError(e.ToString());
			ExceptionDispatchInfo.Capture(e).Throw();
		}
	}
}
