// The host side of the engine stand-in (not a Unity class): the scene's objects, the lifecycle messages in Unity's order,
// and the frame loop that the host (the example, the tests) drives with a fixed time step (game time scaled by
// Time.timeScale): Start for new behaviours, FixedUpdate and physics (while time runs), Update (animations included),
// coroutines, LateUpdate, then destruction.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly List<Behaviour> pendingStart = new List<Behaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();

		// The folder Resources.Load reads (the game's src/Assets/Resources).
		public static string AssetsFolder;
		// The folder PlayerPrefs keeps its file in.
		public static string PrefsFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-playerprefs");
		// The fixed time step of one frame, in seconds.
		public static float FrameTime = 0.02f;
		// Exceptions thrown by the game's scripts: logged and kept, as Unity logs them and goes on.
		public static readonly List<Exception> Errors = new List<Exception>();

		// An empty scene at time zero; the assets are read again, the PlayerPrefs file is read again.
		public static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray()) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			sceneObjects.Clear();
			pendingStart.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			Errors.Clear();
			Input.queued.Clear();
			Input.down.Clear();
			Resources.Reset();
			Physics.Reset();
			PlayerPrefs.Reload();
			Application.Reset();
			Time.time = 0;
			Time.deltaTime = 0;
			Time.timeScale = 1;
			Time.realtimeSinceStartup = 0;
			Time.frameCount = 0;
		}

		// A key pressed now is down during the next frame.
		public static void PressKey(KeyCode key)
		{
			Input.queued.Add(key);
		}

		// Builds prefab text (see PrefabLoader) into the scene, as a scene file would hold it, and returns its root.
		public static GameObject Build(string prefabText)
		{
			GameObject template = PrefabLoader.Parse(prefabText, "scene");
			GameObject built = (GameObject)Object.Instantiate(template);
			built.name = template.name;
			return built;
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Step();
		}

		public static void Step()
		{
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			// Grows by the unscaled step, not by the real clock as in Unity.
			Time.realtimeSinceStartup += FrameTime;
			Time.frameCount++;
			Input.down.Clear();
			Input.down.AddRange(Input.queued);
			Input.queued.Clear();
			RunStarts();
			// One FixedUpdate per frame with the frame's time, and none while timeScale is zero;
			// Unity runs it zero or more times per frame on its own fixed step.
			if (Time.deltaTime > 0) {
				SendToAll("FixedUpdate");
				Physics.Simulate(new List<GameObject>(sceneObjects), Time.deltaTime);
			}
			RunStarts();
			SendToAll("Update");
			ResumeCoroutines();
			SendToAll("LateUpdate");
			ProcessDestroys();
			Input.down.Clear();
		}

		internal static IEnumerable<GameObject> AllSceneObjects()
		{
			foreach (GameObject go in sceneObjects.ToArray()) {
				if (!go.destroyed) yield return go;
			}
		}

		internal static void AddRoot(GameObject go)
		{
			sceneObjects.Add(go);
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e);
		}

		static void Send(Component c, string message)
		{
			Messages.Invoke(c, message, null);
		}

		static void SendToAll(string message)
		{
			foreach (GameObject go in sceneObjects.ToArray()) {
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					Behaviour b = c as Behaviour;
					if (b != null && !b.destroyed && b.enabledSelf && b.started && go.activeInHierarchy) Send(b, message);
				}
			}
		}

		static void RunStarts()
		{
			while (true) {
				Behaviour ready = null;
				foreach (Behaviour b in pendingStart) {
					if (b.destroyed || b.isActiveAndEnabled) {
						ready = b;
						break;
					}
				}
				if ((object)ready == null) return;
				pendingStart.Remove(ready);
				if (ready.destroyed) continue;
				ready.started = true;
				Send(ready, "Start");
			}
		}

		static void Wake(Component c)
		{
			if (!c.awoken) {
				c.awoken = true;
				Send(c, "Awake");
			}
			Behaviour b = c as Behaviour;
			if (b == null || c.destroyed) return;
			if (b.enabledSelf) Send(b, "OnEnable");
			if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
		}

		internal static void Awaken(GameObject root)
		{
			foreach (GameObject go in root.transform.Hierarchy()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					if (!c.destroyed && !(c is Transform)) Wake(c);
				}
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.activeInHierarchy) Wake(c);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.destroyed || (object)b.gameObject == null || b.gameObject.isAsset || !b.awoken || !b.gameObject.activeInHierarchy) return;
			if (b.enabledSelf) Wake(b);
			else Send(b, "OnDisable");
		}

		internal static List<KeyValuePair<GameObject, bool>> ActivationSnapshot(GameObject root)
		{
			List<KeyValuePair<GameObject, bool>> list = new List<KeyValuePair<GameObject, bool>>();
			if (root.isAsset) return list;
			foreach (GameObject go in root.transform.Hierarchy()) list.Add(new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
			return list;
		}

		internal static void ActivationChanged(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (KeyValuePair<GameObject, bool> pair in before) {
				GameObject go = pair.Key;
				bool now = go.activeInHierarchy;
				if (now == pair.Value || go.destroyed) continue;
				foreach (Component c in go.components.ToArray()) {
					if (c is Transform || c.destroyed) continue;
					if (now) {
						Wake(c);
					} else {
						Disable(c, true);
						if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
					}
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.methodName = methodName;
			co.routine = routine;
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if ((object)co.owner == (object)owner && (methodName == null || co.methodName == methodName)) {
					co.done = true;
					coroutines.Remove(co);
				}
			}
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) {
					co.done = true;
					coroutines.Remove(co);
					continue;
				}
				if (Time.frameCount > co.resumeFrame && Time.time >= co.resumeAt) Advance(co);
			}
		}

		// Runs the routine to its next yield: null waits for the next frame, WaitForSeconds for its game time.
		static void Advance(Coroutine co)
		{
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Report(e);
				more = false;
			}
			if (!more) {
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			// Any other yielded value, a nested coroutine included, waits just one frame here;
			// Unity waits for that coroutine to end, or for the frame's end or next physics step.
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = Time.time + (wait == null ? 0 : wait.seconds);
			co.resumeFrame = Time.frameCount;
		}

		internal static void ScheduleDestroy(Object obj)
		{
			ScheduleDestroy(obj, 0);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void ProcessDestroys()
		{
			foreach (KeyValuePair<Object, float> pair in pendingDestroy.ToArray()) {
				if (pair.Value > Time.time) continue;
				pendingDestroy.Remove(pair);
				if (pair.Key) DestroyNow(pair.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if ((object)go != null) {
				if (go.isAsset) return;
				List<GameObject> all = new List<GameObject>(go.transform.Hierarchy());
				// As Unity: the whole hierarchy is disabled first, then its components are destroyed.
				foreach (GameObject g in all) {
					bool active = g.activeInHierarchy;
					foreach (Component c in g.components.ToArray()) Disable(c, active);
				}
				foreach (GameObject g in all) {
					foreach (Component c in g.components.ToArray()) Retire(c, false);
				}
				Transform parent = go.transform.parent;
				if ((object)parent != null) parent.Children.Remove(go.transform);
				foreach (GameObject g in all) {
					g.destroyed = true;
					sceneObjects.Remove(g);
				}
				return;
			}
			Component comp = obj as Component;
			if ((object)comp != null && !(comp is Transform)) {
				if (comp.gameObject.isAsset) return;
				Retire(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.RemoveComponent(comp);
				return;
			}
			if ((object)comp == null) obj.destroyed = true;
		}

		static void Disable(Component c, bool active)
		{
			Behaviour b = c as Behaviour;
			if (b != null && !b.destroyed && active && b.enabledSelf && b.awoken) Send(b, "OnDisable");
		}

		static void Retire(Component c, bool active)
		{
			if (c.destroyed) return;
			Disable(c, active);
			if (c.awoken) Send(c, "OnDestroy");
			if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
			c.destroyed = true;
		}

		internal static void LoadLevel(string level)
		{
			foreach (GameObject go in AllSceneObjects()) {
				// Only clears the scene, destroying unkept roots at the frame's end; Unity's level
				// load also builds the named level's objects.
				if ((object)go.transform.parent == null && !go.keepOnLoad) ScheduleDestroy(go);
			}
		}
	}
}
