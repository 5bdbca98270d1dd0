// Stand-in for the Unity engine: the host's side (scenes, frames, input) and the lifecycle that
// the engine runs for the scripts. It keeps state only: no physics, drawing or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Only three phases exist here; Unity's TouchPhase also has Stationary and Canceled.
    /// </summary>
    public enum TouchPhase { Began, Moved, Ended }
    /// <summary>
    /// Only Escape and X exist here.
    /// </summary>
    public enum KeyCode { Escape, X }

    public struct Touch
    {
        public int fingerId { get; set; }
        public TouchPhase phase { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal double resumeAt;
        internal int resumeFrame;
        internal bool done;
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.now; } }
        /// <summary>
        /// Each Frame sets this from its argument, 1/60 s unless one is given, rather than from
        /// measured time.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        internal static Touch[] current = new Touch[0];
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        /// <summary>
        /// This is settable here; Unity's mousePosition is read-only.
        /// </summary>
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static int touchCount { get { return current.Length; } }
        public static Touch GetTouch(int index) { return current[index]; }
        /// <summary>
        /// GetKeyDown and GetKey read the same set, and Frame clears it at its end. A key given by
        /// Engine.PressKey is therefore down for one frame only, whereas Unity's GetKey stays true
        /// while the key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// This always returns 0, unlike Unity, which reads the named input axis.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
    }

    public static class Application
    {
        static string dataPath;
        internal static readonly List<string> levels = new List<string>();

        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// This is the index among the names loaded so far, in load order, not the build settings
        /// index that Unity gives.
        /// </summary>
        public static int loadedLevel { get { return levels.IndexOf(loadedLevelName); } }

        /// <summary>
        /// This is settable here, and the default folder is created on each read; Unity's
        /// persistentDataPath is read-only.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity-standin");
                Directory.CreateDirectory(path);
                return path;
            }
            set { dataPath = value; }
        }

        public static void LoadLevel(string name)
        {
            if (!levels.Contains(name)) levels.Add(name);
            // A script's load waits for the frame's end; one reached between frames (a tap) for the next frame's.
            if (Engine.inFrame || Engine.scripts > 0) Engine.pendingLevel = name; else Engine.Load(name);
        }

        /// <summary>
        /// The index looks up the same list of loaded names, so only a level already loaded by name
        /// can be reached by number.
        /// </summary>
        public static void LoadLevel(int index) { LoadLevel(levels[index]); }

        /// <summary>
        /// The URL is recorded and printed, and nothing is opened.
        /// </summary>
        public static void OpenURL(string url)
        {
            Engine.OpenedUrls.Add(url);
            Console.WriteLine("OpenURL: " + url);
        }

        /// <summary>
        /// This only sets a flag; frames keep running when asked to.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Resources
    {
        /// <summary>
        /// This does nothing and returns nothing; Unity returns an AsyncOperation and unloads
        /// unused assets.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// The figure comes from the .NET garbage collector's available memory, in megabytes, not
        /// the device RAM that Unity reports.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
    }

    /// <summary>The host's members: builds scenes, runs frames and gives input.</summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<string> Errors = new List<string>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;

        internal static double now;
        internal static int frame;
        internal static bool inFrame;
        /// <summary>How many script calls are running: a level load asked for by a script waits.</summary>
        internal static int scripts;
        internal static string pendingLevel;
        static int building;
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<MonoBehaviour> waking = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, double at, float rate)> invokes = new List<(MonoBehaviour, string, double, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Register(GameObject go) { go.inScene = true; scene.Add(go); }
        /// <summary>A copy of the scene's objects (destroyed ones leave the list), safe to iterate while scripts change it.</summary>
        internal static List<GameObject> SceneObjects() { return new List<GameObject>(scene); }
        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

        // ---- host members ----

        /// <summary>One frame: time, Start, Update, due coroutines and Invokes, a pending level load, then input is cleared.</summary>
        public static void Frame(float deltaTime = 1 / 60f)
        {
            // Unlike Unity's loop, a frame here calls no FixedUpdate, LateUpdate or physics
            // callbacks; trigger messages arrive only when sent explicitly.
            inFrame = true;
            frame++;
            now += deltaTime;
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour mb in live)
                if (Runs(mb) && !mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start", null, false);
                }
            foreach (MonoBehaviour mb in live)
                if (Runs(mb) && mb.started) Call(mb, "Update", null, false);
            foreach (Coroutine co in routines.ToList())
                if (!co.done && frame >= co.resumeFrame && now + 1e-6 >= co.resumeAt) Step(co);
            routines.RemoveAll(co => co.done);
            foreach (var inv in invokes.ToList())
                if (now + 1e-6 >= inv.at && invokes.Remove(inv) && inv.owner)
                {
                    if (inv.rate >= 0) invokes.Add((inv.owner, inv.method, inv.at + Math.Max(inv.rate, 1e-4f), inv.rate));
                    Call(inv.owner, inv.method, null, false);
                }
            inFrame = false;
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                Load(level);
            }
            Input.current = new Touch[0];
            Input.keys.Clear();
        }

        /// <summary>Frames until that much game time has passed.</summary>
        public static void Run(float seconds)
        {
            double end = now + seconds - 1e-6;
            while (now < end) Frame();
        }

        /// <summary>Makes a host-built object a prefab asset: out of the scene, its own active state kept.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject g in Hierarchy(go))
            {
                g.inScene = false;
                scene.Remove(g);
            }
            return go;
        }

        public static void Touches(params Touch[] touches) { Input.current = touches; }
        public static void PressKey(KeyCode key) { Input.keys.Add(key); }

        /// <summary>Destroys every object, kept ones too, and clears time, input, layers and records.</summary>
        public static void Reset()
        {
            foreach (GameObject g in scene.ToList()) MarkDestroyed(g);
            scene.Clear();
            waking.Clear();
            routines.Clear();
            invokes.Clear();
            Errors.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            now = 0;
            frame = 0;
            pendingLevel = null;
            Input.current = new Touch[0];
            Input.keys.Clear();
            Input.mousePosition = Vector3.zero;
            Physics2D.Clear();
            LayerMask.Clear();
            Application.levels.Clear();
            Application.loadedLevelName = "";
        }

        // ---- scenes ----

        internal static void Load(string name)
        {
            foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null && !g.kept)) DestroyObject(g);
            Application.loadedLevelName = name;
            if (Scenes.TryGetValue(name, out Action builder)) Build(builder);
            foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnLevelWasLoaded", Application.loadedLevel, true);
        }

        /// <summary>Runs a scene builder; Awake and OnEnable wait until it returns, as in a scene load.</summary>
        internal static void Build(Action builder)
        {
            building++;
            try { builder(); }
            finally { building--; }
            if (building > 0) return;
            foreach (MonoBehaviour mb in waking.ToList()) { waking.Remove(mb); Wake(mb); }
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.Children())
                foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
        }

        static List<MonoBehaviour> Behaviours() { return SceneObjects().SelectMany(g => g.GetComponents().OfType<MonoBehaviour>()).ToList(); }
        static bool Runs(MonoBehaviour mb) { return mb && mb.enabled && mb.gameObject.activeInHierarchy; }

        // ---- lifecycle ----

        /// <summary>Awake once, then OnEnable when enabled; deferred while a scene is being built.</summary>
        internal static void Wake(MonoBehaviour mb)
        {
            if (building > 0) { if (!waking.Contains(mb)) waking.Add(mb); return; }
            if (!mb || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null, false);
            }
            if (mb.enabled && !mb.enableSent && mb.gameObject.activeInHierarchy)
            {
                mb.enableSent = true;
                Call(mb, "OnEnable", null, false);
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            StopRoutines(mb, null);
            Disable(mb);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableSent) return;
            mb.enableSent = false;
            Call(mb, "OnDisable", null, false);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.enabled) Wake(mb); else Disable(mb);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.activeInHierarchy != was) Propagate(go, !was);
        }

        static void Propagate(GameObject go, bool wake)
        {
            foreach (MonoBehaviour mb in go.GetComponents().OfType<MonoBehaviour>().ToList())
                if (wake) Wake(mb); else Sleep(mb);
            foreach (Transform child in go.transform.Children())
                if (child.gameObject.activeSelf) Propagate(child.gameObject, wake);
        }

        /// <summary>
        /// No OnDestroy is sent here, whereas Unity calls it on each destroyed script.
        /// </summary>
        internal static void DestroyObject(GameObject go)
        {
            if (!go) return;
            if (go.activeInHierarchy)
            {
                go.SetActive(false);
            }
            go.transform.SetParentRaw(null);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (GameObject g in Hierarchy(go).ToList())
            {
                g.destroyed = true;
                foreach (Component c in g.GetComponents()) c.destroyed = true;
                scene.Remove(g);
                routines.RemoveAll(co => ReferenceEquals(co.owner.gameObject, g));
                invokes.RemoveAll(i => ReferenceEquals(i.owner.gameObject, g));
            }
        }

        /// <summary>Copies the whole hierarchy; fields that point into it point into the copy.</summary>
        internal static GameObject Copy(GameObject original)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            foreach (GameObject g in Hierarchy(copy)) Register(g);
            if (copy.activeInHierarchy)
            {
                copy.activeState = false;
                copy.SetActive(true);
            }
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(original.name, false) { tag = original.tag, layer = original.layer };
            copy.activeState = original.activeSelf;
            copy.transform.CopyFrom(original.transform, parent == null);
            copy.transform.SetParentRaw(parent);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.GetComponents().Where(c => !(c is Transform)))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.Attach(copy);
                copy.GetComponents().Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform.Children()) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Every instance field is copied, private ones included, down to MonoBehaviour; Unity's
        /// Instantiate copies only serialized fields.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Array a && !(value is string))
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Engine state is the copy's own: an Animator's set triggers, a renderer's own material.
            if (value is HashSet<string> set) return new HashSet<string>(set);
            if (value is Material m) return new Material { color = m.color, mainTextureOffset = m.mainTextureOffset };
            return value;
        }

        // ---- calls, coroutines, invokes ----

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        internal static object Invoke(MonoBehaviour target, MethodInfo m, object arg, bool hasArg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                args[i] = i == 0 && hasArg ? arg : ps[i].HasDefaultValue ? ps[i].DefaultValue : ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>Calls a method by name as the engine does: a script's exception is logged and recorded.</summary>
        internal static bool Call(MonoBehaviour target, string name, object arg, bool hasArg)
        {
            MethodInfo m = Method(target.GetType(), name);
            if (m == null) return false;
            scripts++;
            try { Invoke(target, m, arg, hasArg); }
            catch (Exception e) { LogException(e); }
            finally { scripts--; }
            return true;
        }

        internal static void LogError(string message)
        {
            Errors.Add(message);
            Console.Error.WriteLine(message);
        }

        static void LogException(Exception e)
        {
            LogError(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, routine = routine, name = name };
            if (!owner.gameObject.activeInHierarchy)
            {
                LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return co;
            }
            routines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                LogException(e);
                return;
            }
            co.resumeFrame = frame + 1;
            // Any yield other than WaitForSeconds, including a Coroutine or a nested IEnumerator,
            // resumes on the next frame; Unity waits for a yielded coroutine to finish.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? now + w.seconds : 0;
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in routines.Where(co => co.owner == owner && (name == null || co.name == name))) co.done = true;
        }

        internal static void Schedule(MonoBehaviour owner, string method, float delay, float rate)
        {
            invokes.Add((owner, method, now + delay, rate));
        }
    }
}
