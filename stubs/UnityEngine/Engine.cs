// Stand-in for the Unity engine's player loop (UnityEngine), written for this project: the frame,
// scene loading, messages, Invoke, coroutines, delayed Destroy, Instantiate and the host's hooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: the example and the tests drive the game through it.</summary>
    public static class Engine
    {
        internal class Call { public MonoBehaviour owner; public string method; public float due; public long seq; }
        internal class Routine { public MonoBehaviour owner; public IEnumerator it; public long frame; public float time; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Call> invokes = new List<Call>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<(Action action, long frame)> later = new List<(Action, long)>();
        static readonly List<(GameObject go, float due)> destroys = new List<(GameObject, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static string pendingScene;
        internal static bool building;
        internal static long seq;

        public static long frame { get; private set; }
        public static string scene { get; private set; }
        public static bool hasQuit { get; internal set; }
        /// <summary>Every exception that a message of the game threw, as the engine logs it.</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed); } }

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }
        public static void SetDataPath(string path) { Application.persistentDataPath = path; PlayerPrefs.values = null; }

        /// <summary>Prefabs are built apart from the scene: never updated or found, only cloned.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.prefab = true;
            objects.Remove(go);
            foreach (Component c in go.components) components.Remove(c);
            foreach (Transform t in go.transform.children) MakePrefab(t.gameObject);
            return go;
        }

        public static void Touch(TouchPhase phase, float x, float y)
        {
            if (phase == TouchPhase.Began) Input.list.Clear();
            // No finger down, or lifted this frame: only a new touch counts. A move in the frame the
            // finger went down is still that touch's beginning.
            if (phase != TouchPhase.Began && (Input.list.Count == 0 || Input.list[0].phase == TouchPhase.Ended)) return;
            if (phase == TouchPhase.Moved && Input.list[0].phase == TouchPhase.Began) phase = TouchPhase.Began;
            Input.list.Clear();
            // Only one finger, id 0, is ever down here; the engine tracks several touches at once.
            Input.list.Add(new Touch { fingerId = 0, position = new Vector2(x, y), phase = phase });
        }

        public static void PressKey(KeyCode key) { Input.pressed.Add(key); }

        public static void SendPause(bool paused)
        {
            foreach (MonoBehaviour mb in Live()) Send(mb, "OnApplicationPause", paused);
        }

        /// <summary>Forgets every object, timer, setting and service state (for a fresh run).</summary>
        public static void Reset()
        {
            objects.Clear(); components.Clear(); invokes.Clear(); routines.Clear(); later.Clear();
            destroys.Clear(); contacts.Clear(); errors.Clear(); Input.list.Clear(); Input.pressed.Clear();
            Input.down.Clear();
            pendingScene = null; scene = null; frame = 0; hasQuit = false;
            Time.time = 0; Time.timeScale = 1; Time.deltaTime = 0;
            Application.ClearLog();
            PlayerPrefs.values = null;
            AppodealAds.Unity.Api.Appodeal.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
            Purchasing.UnityPurchasing.Reset();
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name)) Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered");
            else pendingScene = name;
        }

        public static void Step()
        {
            frame++;
            if (pendingScene != null) BuildScene();
            Input.down = new HashSet<KeyCode>(Input.pressed);
            Input.pressed.Clear();
            // Every frame lasts exactly a sixtieth of a second times timeScale, where the engine
            // measures real frame time.
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;

            StartPending();
            Physics();
            foreach (MonoBehaviour mb in Live().ToList()) if (mb.started && Runs(mb)) Send(mb, "Update");

            foreach (Call c in invokes.Where(c => c.due <= Time.time).OrderBy(c => c.due).ThenBy(c => c.seq).ToList())
            {
                invokes.Remove(c);
                if (!c.owner.destroyed) Send(c.owner, c.method);
            }
            foreach (Routine r in routines.ToList())
            {
                // Only a destroyed owner ends a coroutine here; in the engine, deactivating the
                // owner's object also stops it.
                if (r.owner.destroyed) routines.Remove(r);
                else if (frame >= r.frame && Time.time >= r.time) { routines.Remove(r); Advance(r); }
            }
            foreach (var l in later.Where(l => l.frame <= frame).ToList()) { later.Remove(l); l.action(); }
            foreach (MonoBehaviour mb in Live().ToList()) if (mb.started && Runs(mb)) Send(mb, "LateUpdate");

            foreach (var d in destroys.Where(d => d.due <= Time.time).ToList()) { destroys.Remove(d); DestroyNow(d.go); }
            foreach (AudioSource s in components.OfType<AudioSource>())
            {
                // A non-looping sound counts as playing for just the frame it started, whatever
                // the clip's length.
                if (s.isPlaying && !s.loop && s.playFrame < frame) s.isPlaying = false;
            }
            Input.down.Clear();
            Input.list.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < Input.list.Count; i++) { Touch t = Input.list[i]; t.phase = TouchPhase.Stationary; Input.list[i] = t; }
        }

        /// <summary>Starts what was shown since the last frame; a button is clicked only after that.</summary>
        public static void StartPending()
        {
            foreach (MonoBehaviour mb in Live().ToList())
            {
                if (mb.awoken && !mb.started && Runs(mb)) { mb.started = true; Send(mb, "Start"); }
            }
        }

        static void BuildScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject g in objects.Where(g => !g.keep && g.transform.parent == null).ToList()) DestroyNow(g);
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            scene = name;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) Wake(g, false);
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return components.OfType<MonoBehaviour>().Where(mb => !mb.destroyed);
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        internal static void Wake(GameObject go, bool activation)
        {
            if (!go.activeInHierarchy || go.destroyed) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                    if (mb.enabled) Send(mb, "OnEnable");
                }
                else if (activation && mb.enabled) Send(mb, "OnEnable");
            }
            foreach (Transform t in go.transform.children.ToList()) Wake(t.gameObject, activation);
        }

        /// <summary>OnDisable for the enabled behaviours of an active object and of its active children.</summary>
        internal static void Disable(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
            foreach (Transform t in go.transform.children.ToList()) Disable(t.gameObject);
        }

        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), message);
            if (m == null) return;
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e)
            {
                errors.Add(e.InnerException);
                Application.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message, e.InnerException.StackTrace, LogType.Exception);
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return methods[(type, name)] = found;
        }

        internal static void Advance(Routine r)
        {
            bool more;
            try { more = r.it.MoveNext(); }
            catch (Exception e)
            {
                errors.Add(e);
                Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);
                return;
            }
            if (!more) return;
            r.frame = frame + 1;
            // Any yield but WaitForSeconds, a nested coroutine included, resumes on the next
            // frame; the engine would wait for a yielded coroutine to finish.
            r.time = r.it.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            routines.Add(r);
        }

        /// <summary>Runs a service's callback on a later frame (1 = the next).</summary>
        internal static void Later(Action action, int frames = 1) { later.Add((action, frame + frames)); }

        internal static void DestroyLater(GameObject go, float t) { destroys.Add((go, Time.time + t)); }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            // No OnDisable or OnDestroy message is sent, unlike the engine.
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform t in go.transform.children.ToList()) DestroyNow(t.gameObject);
            if (go.transform.parent != null && !go.transform.parent.destroyed) go.transform.parent.children.Remove(go.transform);
            objects.Remove(go);
            components.RemoveAll(c => c.go == go);
        }

        internal static GameObject Clone(GameObject src, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject root = CloneTree(src, parent, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList()) Remap(pair.Value, map);
            return root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = new GameObject(src.name) { tag = src.tag };
            g.SetActive(src.activeSelf);
            Transform t = g.transform;
            t.localPosition = src.transform.localPosition; t.rotation = src.transform.rotation; t.localScale = src.transform.localScale;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            map[src] = g; map[src.transform] = t;
            foreach (Component c in src.components.Skip(1))
            {
                Component copy = (Component)c.CloneRaw();
                copy.go = g; copy.destroyed = false;
                if (copy is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
                g.components.Add(copy);
                components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children) CloneTree(child.gameObject, t, map);
            return g;
        }

        static void Remap(object copy, Dictionary<object, object> map)
        {
            for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    object v = f.GetValue(copy);
                    if (v != null && map.TryGetValue(v, out object mapped)) f.SetValue(copy, mapped);
                }
            }
        }

        static void Physics()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody2D b in components.OfType<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy).ToList())
            {
                if (b.isKinematic) continue;
                // Gravity is fixed at 9.81 downward, with no gravity scale, mass or drag.
                b.velocity += new Vector2(0, -9.81f * dt);
                b.transform.position += (Vector3)(b.velocity * dt);
            }
            List<BoxCollider2D> boxes = components.OfType<BoxCollider2D>().Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();
            contacts.RemoveWhere(p => !boxes.Contains(p.Item1) || !boxes.Contains(p.Item2));
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    // Only trigger pairs are checked and no solid colliders push apart; unlike the
                    // engine, neither box needs a Rigidbody2D for the trigger messages.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    bool touching = a.Overlaps(b);
                    bool had = contacts.Contains((a, b));
                    if (touching == had) continue;
                    if (touching) contacts.Add((a, b)); else contacts.Remove((a, b));
                    string message = touching ? "OnTriggerEnter2D" : "OnTriggerExit2D";
                    foreach (MonoBehaviour mb in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(mb, message, b);
                    foreach (MonoBehaviour mb in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(mb, message, a);
                }
            }
            // FixedUpdate runs once per frame, after the physics step; the engine calls it on its
            // own fixed timestep, before physics, possibly several times a frame.
            foreach (MonoBehaviour mb in Live().ToList()) if (mb.started && Runs(mb)) Send(mb, "FixedUpdate");
        }

        internal static void Quit()
        {
            if (hasQuit) return;
            foreach (MonoBehaviour mb in Live().ToList()) Send(mb, "OnApplicationQuit");
            hasQuit = true;
        }
    }
}
