// Stand-in for the Unity player loop, scene loading and object lifecycle: not Unity's code.
// Engine is the stand-in's own entry point for the host program (examples/Host) and the tests:
// they register scenes and assets, run frames and send application events through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Networking;

namespace UnityEngine
{
    public static class Engine
    {
        internal const int AssetScene = 0, DontDestroyScene = -1;
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int lastScene = 1;
        static int buildingAssets;
        static bool loading;
        static string pendingScene;

        internal static int activeScene = 1;
        internal static string activeScenePath = string.Empty;
        public static int frameCount { get; private set; }

        /// <summary>Set whenever a frame does something other than wait: the host runs frames until it stays clear.</summary>
        public static bool activity;

        public static void RegisterScene(string path, Action build) { sceneBuilders[path] = build; }

        public static void RegisterResource(string path, Object asset) { resources[path] = asset; }

        /// <summary>Objects created inside build are assets (prefabs): no lifecycle, not found by Find.</summary>
        public static T BuildAsset<T>(Func<T> build)
        {
            buildingAssets++;
            try { return build(); }
            finally { buildingAssets--; }
        }

        public static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed) yield return go;
            }
        }

        public static void Frame()
        {
            frameCount++;
            // Time here is a fixed step of 1/30 s per frame, so frame 3 reads 0.1 s however much
            // real time passed; Unity's Time.time follows the real clock.
            Time.time = frameCount * FrameTime;
            if (pendingScene != null) LoadNow();
            foreach (Component c in Components())
            {
                if (!c.awoken || c.started || !Enabled(c)) continue;
                c.started = true;
                activity = true;
                IEnumerator routine = Send(c, "Start") as IEnumerator;
                if (routine != null) Coroutines.Start((MonoBehaviour)c, routine, "Start");
            }
            foreach (Component c in Components())
            {
                if (c.started && Enabled(c)) Send(c, "Update");
            }
            Coroutines.Tick();
            ProcessDestroys();
            NetworkRuntime.AfterFrame();
        }

        /// <summary>Runs frames until quietFrames frames in a row did nothing but wait.</summary>
        public static int RunUntilIdle(int quietFrames = 5, int maxFrames = 3000)
        {
            int quiet = 0, run = 0;
            while (quiet < quietFrames && run < maxFrames)
            {
                activity = pendingScene != null;
                Frame();
                run++;
                quiet = activity ? 0 : quiet + 1;
            }
            return run;
        }

        public static void RunFor(float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end - FrameTime / 2) Frame();
        }

        /// <summary>The app goes to the background (true: focus lost, then paused) or comes back
        /// (false: unpaused, then focused).</summary>
        public static void SetPaused(bool paused)
        {
            string[] order = paused ? new[] { "OnApplicationFocus", "OnApplicationPause" } : new[] { "OnApplicationPause", "OnApplicationFocus" };
            foreach (string message in order)
            {
                foreach (Component c in Components())
                {
                    if (c.awoken) Send(c, message, message == "OnApplicationPause" ? paused : !paused);
                }
            }
        }

        /// <summary>Forgets every live object and pending work, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects) MarkDestroyed(go);
            objects.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            activeScenePath = string.Empty;
            activeScene = ++lastScene;
            frameCount = 0;
            Time.time = 0;
            Coroutines.Clear();
            NetworkRuntime.Reset();
            Input.Set(Vector3.zero);
            TouchScreenKeyboard.visible = false;
        }

        static IEnumerable<Component> Components()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed) yield return c;
                }
            }
        }

        static bool Enabled(Component c)
        {
            Behaviour b = c as Behaviour;
            return !c.destroyed && c.gameObject.activeInHierarchy && (b == null || b.enabled);
        }

        internal static int SceneForNewObject() { return buildingAssets > 0 ? AssetScene : activeScene; }

        internal static void Register(GameObject go)
        {
            if (!go.isAsset) objects.Add(go);
        }

        internal static void SetScene(GameObject go, int scene)
        {
            go.scene = scene;
            foreach (Transform child in go.transform.children) SetScene(child.gameObject, scene);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!loading && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) Wake(c);
        }

        static void Wake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            activity = true;
            Send(c, "Awake");
            Behaviour b = c as Behaviour;
            if (!c.destroyed && (b == null || b.enabled)) Send(c, "OnEnable");
        }

        static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy || go.destroyed) return;
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.children.ToArray()) WakeTree(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (loading || go.isAsset || go.destroyed || was == go.activeInHierarchy) return;
            ActiveChangedTree(go, !was);
        }

        static void ActiveChangedTree(GameObject go, bool now)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (now)
                {
                    if (!c.awoken) Wake(c);
                    else if (!(c is Behaviour) || ((Behaviour)c).enabled) Send(c, "OnEnable");
                }
                else if (c.awoken)
                {
                    if (!(c is Behaviour) || ((Behaviour)c).enabled) Send(c, "OnDisable");
                    if (c is MonoBehaviour) Coroutines.Stop((MonoBehaviour)c, co => true);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.active) ActiveChangedTree(child.gameObject, now);
            }
        }

        internal static void QueueDestroy(Object o)
        {
            if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (o.destroyed) continue;
                activity = true;
                if (o is GameObject) DestroyNow((GameObject)o);
                else DestroyComponent((Component)o, true);
            }
        }

        static void DestroyComponent(Component c, bool detach)
        {
            if (c.destroyed) return;
            Notify(c);
            Forget(c);
            if (detach) c.gameObject.components.Remove(c);
        }

        static void Notify(Component c)
        {
            bool live = c.awoken && c.gameObject.activeInHierarchy;
            if (live && (!(c is Behaviour) || ((Behaviour)c).enabled)) Send(c, "OnDisable");
            if (c.awoken) Send(c, "OnDestroy");
        }

        static void Forget(Component c)
        {
            if (c is MonoBehaviour) Coroutines.Stop((MonoBehaviour)c, co => true);
            NetworkRuntime.Destroyed(c);
            c.destroyed = true;
        }

        // Siblings stay reachable from OnDestroy; all of them go afterwards.
        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
            foreach (Component c in go.components.ToArray()) Notify(c);
            foreach (Component c in go.components.ToArray()) Forget(c);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            go.destroyed = true;
            objects.Remove(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
        }

        internal static void LoadScene(string path)
        {
            pendingScene = path;
        }

        static void LoadNow()
        {
            string path = pendingScene;
            pendingScene = null;
            string key = FindScene(path);
            if (key == null)
            {
                Debug.LogError("Scene '" + path + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.scene == activeScene && go.transform.parent == null) DestroyNow(go);
            }
            activeScene = ++lastScene;
            activeScenePath = key;
            int first = objects.Count;
            loading = true;
            try { sceneBuilders[key](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { loading = false; }
            foreach (GameObject go in objects.GetRange(first, objects.Count - first)) WakeTree(go);
            activity = true;
            NetworkRuntime.SceneLoaded();
        }

        static string FindScene(string path)
        {
            foreach (string key in sceneBuilders.Keys)
            {
                if (string.Equals(key, path, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(SceneName(key), path, StringComparison.OrdinalIgnoreCase)) return key;
            }
            return null;
        }

        internal static string SceneName(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? path : path.Substring(slash + 1);
        }

        internal static List<GameObject> RootsOf(int scene)
        {
            return objects.FindAll(go => !go.destroyed && go.scene == scene && go.transform.parent == null);
        }

        // Messages (Awake, Start, Update...) found by name on the most derived type, private ones too.
        internal static object Send(Component c, string method, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), method, args.Length);
            if (m == null) return null;
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        internal static object Call(Component c, string method, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), method, args.Length);
            if (m == null) throw new MissingMethodException(c.GetType().Name, method);
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        static MethodInfo Method(Type type, string name, int argc)
        {
            string key = type.FullName + "." + name + "/" + argc;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argc) { found = m; break; }
                }
            }
            methods[key] = found;
            return found;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (source == null)
            {
                // An object that is neither a GameObject nor a Component is copied field by field
                // with MemberwiseClone, so reference fields such as lists and arrays stay shared
                // with the original; Unity's Instantiate copies the serialized data instead.
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.NewInstanceId();
                return copy;
            }
            bool wasLoading = loading;
            int wasBuilding = buildingAssets;
            loading = true;
            buildingAssets = 0;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone;
            try
            {
                clone = CloneTree(source, map, null);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component) Serialization.CopyFields((Component)pair.Key, (Component)pair.Value, map);
                }
                clone.name = source.name + "(Clone)";
                clone.transform.localScale = source.transform.localScale;
                // With a parent, the position and rotation arguments are ignored and the clone
                // keeps the source's local values; Unity's Instantiate with position, rotation and
                // parent places the clone at that world position and rotation.
                if (parent != null)
                {
                    clone.transform.SetParent(parent, false);
                }
                else
                {
                    clone.transform.position = position ?? source.transform.position;
                    clone.transform.rotation = rotation ?? source.transform.rotation;
                }
            }
            finally
            {
                loading = wasLoading;
                buildingAssets = wasBuilding;
            }
            if (!loading) WakeTree(clone);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, GameObject parent)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.active = source.active;
            if (source.transform is RectTransform) copy.AddComponent(typeof(RectTransform));
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
                if (c is Behaviour) ((Behaviour)n).enabled = ((Behaviour)c).enabled;
            }
            if (parent != null)
            {
                copy.transform.m_Parent = parent.transform;
                parent.transform.children.Add(copy.transform);
                copy.scene = parent.scene;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, map, copy);
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int handle;
        public string path { get { return Engine.activeScene == handle ? Engine.activeScenePath : string.Empty; } }
        public string name { get { return Engine.SceneName(path); } }
        public bool isLoaded { get { return Engine.activeScene == handle; } }
        /// <summary>
        /// Unity throws an ArgumentException here when the scene is not loaded; this stub never
        /// throws and lists the live root objects that still carry the handle, which can be none.
        /// </summary>
        public GameObject[] GetRootGameObjects() { return Engine.RootsOf(handle).ToArray(); }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect before the next frame.</summary>
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }

        public static Scene GetActiveScene() { return new Scene { handle = Engine.activeScene }; }
    }
}
