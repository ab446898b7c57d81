// Stand-in for the Unity engine (UnityEngine): objects, components, the frame loop, coroutines, input
// and the scene components the game uses. Written from the game's callers, our own code, not Unity's;
// it renders nothing. Engine message methods (Awake, Start, Update, OnEnable, OnDisable) are found by
// reflection, and exceptions thrown in them are logged and swallowed, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; } = "";

        // Unity's equality: a destroyed Object equals null.
        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object x, Object y) => IsNull(x) || IsNull(y) ? IsNull(x) && IsNull(y) : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CloneTree(original, parent, map, pairs);
            root.name = original.name + "(Clone)";
            foreach (var (from, to) in pairs)
                for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)))
                            f.SetValue(to, Remap(f.GetValue(from), map));
            root.RefreshTree();                        // Awake / OnEnable of the clone
            return root;
        }

        /// <summary>Immediate: the object is detached, its components and children destroyed.</summary>
        public static void Destroy(Object obj)
        {
            // Unity waits until the end of the current frame to destroy and sends OnDestroy; here
            // the object is gone before Destroy returns, and OnDestroy is never called.
            if (IsNull(obj)) return;
            if (obj is GameObject go)
            {
                go.SetDying();
                go.RefreshTree();                      // OnDisable, coroutines and invokes dropped
                go.transform.Attach(null);
                go.MarkDestroyed();
                return;
            }
            if (obj is Component c)
            {
                if (c is Behaviour b) b.Shutdown();
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            Transform st = src.transform;
            var go = new GameObject(src.name, st.GetType()) { activeSelf = src.activeSelf };
            Transform t = go.transform;
            map[src] = go;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localScale = st.localScale;
            t.localEulerAngles = st.localEulerAngles;
            if (st is RectTransform sr) ((RectTransform)t).sizeDelta = sr.sizeDelta;
            t.Attach(parent);
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.destroyed) { Component n = go.Attach(c.GetType()); map[c] = n; pairs.Add((c, n)); }
            foreach (Transform child in st.children.ToArray()) CloneTree(child.gameObject, t, map, pairs);
            return go;
        }

        // References into the cloned hierarchy point at the matching clone; arrays and lists are new copies.
        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (v is Array a && a.Rank == 1)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(Remap(e, map));
                return n;
            }
            // Any other reference is shared as is. A field holding a [Serializable] class ends up
            // as the same instance in the original and the clone, where Unity gives the clone its
            // own copy. A field Unity does not serialize, such as a Dictionary, keeps its
            // initializer in a Unity clone but is shared here.
            return v;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        Transform m_Transform;
        bool dying;

        public GameObject(string name) : this(name, typeof(Transform)) { }
        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            activeSelf = true;
            m_Transform = (Transform)Attach(transformType);
        }

        public Transform transform => m_Transform;
        public bool activeSelf { get; internal set; }
        public bool activeInHierarchy => !destroyed && !dying && activeSelf && (m_Transform.parent is null || m_Transform.parent.gameObject.activeInHierarchy);
        /// <summary>Old Unity API: reads activeSelf, writes through SetActive.</summary>
        public bool active { get => activeSelf; set => SetActive(value); }

        public void SetActive(bool value)
        {
            // A destroyed object is ignored silently here; in Unity, calling SetActive on a
            // destroyed GameObject throws MissingReferenceException.
            if (activeSelf == value || destroyed) return;
            activeSelf = value;
            RefreshTree();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(m_Transform is RectTransform)) ReplaceTransform();
                return m_Transform;
            }
            Component c = Attach(type);
            c.Refresh();
            return c;
        }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default; }
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            components.Add(c);
            Engine.all.Add(c);
            return c;
        }

        void ReplaceTransform()
        {
            Transform old = m_Transform;
            var rt = new RectTransform { m_GameObject = this, localPosition = old.localPosition, localScale = old.localScale, localEulerAngles = old.localEulerAngles };
            rt.parent = old.parent;
            if (!(old.parent is null)) old.parent.children[old.parent.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (Transform child in rt.children) child.parent = rt;
            components[components.IndexOf(old)] = rt;
            Engine.all[Engine.all.IndexOf(old)] = rt;
            old.destroyed = true;
            m_Transform = rt;
        }

        // Brings every component of this object and its children in line with its active state.
        internal void RefreshTree()
        {
            foreach (Component c in components.ToArray()) if (!c.destroyed) c.Refresh();
            foreach (Transform child in m_Transform.children.ToArray()) child.gameObject.RefreshTree();
        }
        internal void SetDying()
        {
            dying = true;
            foreach (Transform child in m_Transform.children) child.gameObject.SetDying();
        }
        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in m_Transform.children) child.gameObject.MarkDestroyed();
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(m_GameObject, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            list.AddRange(go.components.OfType<T>());
            foreach (Transform child in go.transform.children) Collect(child.gameObject, list, includeInactive);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        internal virtual void Refresh() { }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// There is no enabled flag here: a behaviour runs whenever its object is active in the
        /// hierarchy, while Unity also checks Behaviour.enabled.
        /// </summary>
        internal bool awoken, running;

        internal bool isActive => !destroyed && gameObject.activeInHierarchy;

        internal override void Refresh()
        {
            bool active = gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                Engine.Send(this, "Awake");
                if (destroyed) return;
                active = gameObject.activeInHierarchy;
            }
            if (active && !running) { running = true; Engine.Send(this, "OnEnable"); }
            else if (!active && running) { running = false; Engine.Send(this, "OnDisable"); }
            if (!gameObject.activeInHierarchy) Engine.Drop(this);
        }

        internal void Shutdown()
        {
            if (running) { running = false; Engine.Send(this, "OnDisable"); }
            Engine.Drop(this);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        /// <summary>Runs the first step at once; later steps run in the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        /// <summary>Calls the named method (any visibility) after time simulated seconds.</summary>
        public void Invoke(string methodName, float time) =>
            Engine.Schedule(this, time, null, () => { if (!Engine.Send(this, methodName)) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called."); });
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal int frame;                  // frame of the last step: a step runs at most once a frame
        internal float resumeAt = -1;        // WaitForSeconds
        internal Coroutine waitFor, waiter;  // nested coroutines

        internal void Step()
        {
            frame = Time.frameCount;
            resumeAt = -1;
            waitFor = null;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (done) return;                // stopped during its own step
            if (!more) { Finish(); return; }
            object y = routine.Current;
            if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
            else if (y is IEnumerator nested) Wait(owner.StartCoroutine(nested));
            else if (y is Coroutine c) Wait(c);
        }

        void Wait(Coroutine c)
        {
            if (c is null || c.done) return; // already over: resume next frame
            waitFor = c;
            c.waiter = this;
        }

        void Finish()
        {
            Stop();
            Coroutine w = waiter;
            if (w != null && !w.done && w.owner.gameObject.activeInHierarchy) w.Step();
        }

        internal void Stop()
        {
            done = true;
            Engine.coroutines.Remove(this);
        }

        internal bool Ready => waitFor is null && frame < Time.frameCount && (resumeAt < 0 || Time.time + Engine.Epsilon >= resumeAt);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed: every frame advances Time.time by exactly 1/60 s, and there is no timeScale;
        /// Unity measures the real time between frames.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        internal static float time;
        internal static int frameCount;
    }

    /// <summary>
    /// The frame loop. Not Unity API: the host and the tests call Run to play frames.
    /// </summary>
    public static class Engine
    {
        internal const float Epsilon = 1e-4f;
        internal static readonly List<Component> all = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Timer { public Behaviour owner; public float due; public string tag; public Action action; }

        /// <summary>Runs that many frames of 1/60 s each.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            Time.frameCount++;
            Time.time = (float)(Time.frameCount / 60.0);
            Input.BeginFrame();
            foreach (Component c in all.ToArray())
            {
                if (!(c is MonoBehaviour b) || !b.isActive || !b.awoken) continue;
                if (!b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                    if (!b.isActive) continue;
                }
                Send(b, "Update");
            }
            foreach (ParticleSystem ps in all.OfType<ParticleSystem>().ToArray())
                if (!ps.destroyed && ps.gameObject.activeInHierarchy) ps.Tick();
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.Ready && c.owner.gameObject.activeInHierarchy) c.Step();
            foreach (Timer t in timers.OrderBy(t => t.due).ToArray())
            {
                if (!timers.Contains(t)) continue;
                if (t.owner.destroyed || !t.owner.gameObject.activeInHierarchy) { timers.Remove(t); continue; }
                if (Time.time + Epsilon < t.due) continue;
                timers.Remove(t);
                t.action();
            }
            Input.EndFrame();
            all.RemoveAll(c => c.destroyed);
        }

        internal static void Schedule(Behaviour owner, float delay, string tag, Action action) =>
            timers.Add(new Timer { owner = owner, due = Time.time + delay, tag = tag, action = action });

        internal static bool Pending(Behaviour owner, string tag) => timers.Any(t => ReferenceEquals(t.owner, owner) && t.tag == tag);

        // Drops the coroutines and pending calls of a behaviour whose object is no longer active.
        internal static void Drop(Behaviour owner)
        {
            timers.RemoveAll(t => ReferenceEquals(t.owner, owner));
            foreach (Coroutine c in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToArray()) c.Stop();
        }

        /// <summary>Calls a parameterless method of any visibility, declared in the type or a base type.</summary>
        internal static bool Send(object target, string name)
        {
            MethodInfo m = Find(target.GetType(), name);
            if (m is null) return false;
            // The return value is dropped. An IEnumerator Start only builds its iterator here and
            // never runs its body, while Unity runs such a Start as a coroutine.
            try { m.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            return true;
        }

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            MethodInfo m = null;
            for (Type t = type; t != null && m is null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static readonly Queue<bool> mouseQueue = new Queue<bool>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static bool held, mouseUp;

        /// <summary>
        /// Only button 0 can be held or released here; every other button reads false.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>
        /// Host side, not Unity API: from the next frame mouse button 0 is held; set back to false,
        /// it is up for one frame. Calls queue up, one state change a frame.
        /// </summary>
        public static void SetMouseButton(bool held) => mouseQueue.Enqueue(held);

        /// <summary>Host side, not Unity API: GetKeyDown(key) is true for the next frame only.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);

        internal static void BeginFrame()
        {
            if (mouseQueue.Count > 0)
            {
                bool h = mouseQueue.Dequeue();
                if (h != held) { held = h; mouseUp = !h; }
            }
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void EndFrame()
        {
            mouseUp = false;
            down.Clear();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 euler;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>Angles in degrees, kept in 0..360 as Unity reports them.</summary>
        public Vector3 localEulerAngles
        {
            get => euler;
            set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }
        static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }

        /// <summary>World position: parent's position plus localPosition (no rotation or scale).</summary>
        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + localPosition;
            set => localPosition = parent is null ? value : value - parent.position;
        }
        /// <summary>
        /// Built from this transform's own z angle alone, so the x and y angles and the parent's
        /// rotation are ignored; Unity's right applies the full world rotation.
        /// </summary>
        public Vector3 right { get { float z = euler.z * ((float)Math.PI / 180f); return new Vector3((float)Math.Cos(z), (float)Math.Sin(z), 0); } }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform parent { get; internal set; }
        /// <summary>Re-parents, keeping localPosition.</summary>
        public void SetParent(Transform parent)
        {
            // Unity's one-argument SetParent keeps the world position and changes localPosition to
            // match.
            Attach(parent);
            gameObject.RefreshTree();
        }

        internal void Attach(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    public class RectTransform : Transform { public Vector2 sizeDelta { get; set; } }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; there are no tags here, so any
        /// active camera qualifies.
        /// </summary>
        public static Camera main => Engine.all.OfType<Camera>().FirstOrDefault(c => c.isActive);
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public Color startColor = new Color(1, 1, 1);
        public float startLifetime = 5f;
        float elapsed;

        public bool isStopped { get; private set; } = true;

        /// <summary>Plays for duration simulated seconds; does nothing on an inactive object.</summary>
        public void Play()
        {
            if (!gameObject.activeInHierarchy) return;
            isStopped = false;
            elapsed = 0f;
        }

        internal void Tick()
        {
            if (isStopped) return;
            elapsed += Time.deltaTime;
            if (elapsed + Engine.Epsilon >= duration) isStopped = true;
        }
    }

    public class Collider2D : Behaviour { public bool isTrigger; public Vector2 offset; }
    public class BoxCollider2D : Collider2D { public Vector2 size = new Vector2(1, 1); }
    public class PointEffector2D : Behaviour { public float forceMagnitude; }

    public struct RaycastHit2D
    {
        internal Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>Nearest active non-trigger BoxCollider2D (axis-aligned) along the ray.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float dx = length > 1e-5f ? direction.x / length : 0f, dy = length > 1e-5f ? direction.y / length : 0f;
            var best = new RaycastHit2D();
            foreach (BoxCollider2D box in Engine.all.OfType<BoxCollider2D>().ToArray())
            {
                // Triggers are skipped, and a box's size is not multiplied by its transform's
                // scale. Unity's 2D raycasts hit triggers unless Queries Hit Triggers is off in
                // the physics settings, and they test the scaled box.
                if (!box.isActive || box.isTrigger) continue;
                Vector3 p = box.transform.position;
                float tMin = 0f, tMax = distance;
                if (!Slab(origin.x, dx, p.x + box.offset.x, box.size.x / 2f, ref tMin, ref tMax) || !Slab(origin.y, dy, p.y + box.offset.y, box.size.y / 2f, ref tMin, ref tMax)) continue;
                if (best.collider is null || tMin < best.distance)
                    best = new RaycastHit2D { collider = box, distance = tMin };
            }
            return best;
        }

        // The ray's entry into the box's extent centre ± half on one axis.
        static bool Slab(float o, float d, float centre, float half, ref float tMin, ref float tMax)
        {
            float min = centre - half, max = centre + half;
            if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            tMin = Math.Max(tMin, t1);
            tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }
    }

    public class SpriteRenderer : Component { }
    /// <summary>A blank placeholder image.</summary>
    public class Sprite : Object { }
    public class Material : Object { public Color color = new Color(1, 1, 1); }
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale) =>
            Console.WriteLine("Sound: " + clip.name + (volumeScale == 1f ? "" : " (volume " + volumeScale.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")"));
    }

    public class Animator : Behaviour
    {
        [Serializable]
        class AnimationEvent { public string trigger, method; public float delay; }

        [SerializeField] List<AnimationEvent> events = new List<AnimationEvent>();

        /// <summary>
        /// Not Unity API: scene data set by the host, the event at the end of the clip that trigger
        /// plays: methodName is called on the object's components delay seconds later.
        /// </summary>
        public void AddEvent(string trigger, string methodName, float delay = 0.25f) =>
            events.Add(new AnimationEvent { trigger = trigger, method = methodName, delay = delay });

        /// <summary>
        /// Plays the trigger's clip: after its delay, while the object stays active, its event method is
        /// sent to every component of the object. A trigger whose clip is still playing is not queued again.
        /// </summary>
        public void SetTrigger(string name)
        {
            if (!isActive || Engine.Pending(this, name)) return;
            foreach (AnimationEvent e in events.Where(e => e.trigger == name).ToArray())
                Engine.Schedule(this, e.delay, name, () =>
                {
                    foreach (Component c in gameObject.components.ToArray()) if (!c.destroyed) Engine.Send(c, e.method);
                });
        }
    }

    /// <summary>Leaderboard sign-in (Google Play Games / Game Center): here it always refuses.</summary>
    public static class Social
    {
        public static LocalUser localUser { get; } = new LocalUser();
        /// <summary>
        /// Does nothing here; Unity opens the platform's leaderboard screen.
        /// </summary>
        public static void ShowLeaderboardUI() { }

        public class LocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                Console.WriteLine("Social: sign-in refused (no leaderboard service here)");
                callback(false);
            }
        }
    }
}
