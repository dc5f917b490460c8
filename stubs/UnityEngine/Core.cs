// A plain stand-in for the Unity engine: objects, the scene, messages, Invoke and coroutines on
// game time, run one frame at a time by the host. Unity is not on these machines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name = string.Empty;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object other ? this == other : o == null && this == null; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Takes effect at once, so the object reads as null straight after the call, whereas Unity
        /// waits until the end of the current frame; no OnDisable or OnDestroy message is sent
        /// here.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
            {
                go.Detach();
                go.MarkDestroyed();
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
                obj.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.Root().keep = true;
        }

        /// <summary>
        /// Only components are checked, so asking for GameObject always gives null in this stub,
        /// while Unity's search can return an active GameObject.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            foreach (Component c in Host.SceneComponents(true))
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (Component c in Host.SceneComponents(true))
                if (type.IsInstanceOfType(c))
                    found.Add(c);
            return found.ToArray();
        }

        /// <summary>
        /// The copy is made field by field with MemberwiseClone. Every field is copied, serialized
        /// or not. Lists and other reference fields stay shared with the original; only arrays of
        /// Objects are rebuilt. Unity instead copies through serialization.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = source.Copy(null, copies);
            copy.name = source.name + "(Clone)";
            foreach (Object o in copies.Values)
                if (o is Component c && !(c is Transform))
                    Repoint(c, copies);
            if (Host.sceneLoaded)
                Host.roots.Add(copy);
            Host.Awaken(copy);
            return copies[original];
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            Transform t = copy is GameObject go ? go.transform : ((Component)copy).transform;
            t.localPosition = position;
            t.localRotation = rotation;
            return copy;
        }

        // References that a copied component holds to objects inside the original point at their copies.
        static void Repoint(Component c, Dictionary<Object, Object> copies)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && copies.TryGetValue(o, out Object mapped))
                        f.SetValue(c, mapped);
                    else if (value is Object[] array && f.FieldType.GetElementType().IsSubclassOf(typeof(Object)))
                    {
                        Array fresh = Array.CreateInstance(f.FieldType.GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++)
                            fresh.SetValue(array[i] != null && copies.TryGetValue(array[i], out mapped) ? mapped : array[i], i);
                        f.SetValue(c, fresh);
                    }
                }
        }

        internal Object Clone() { return (Object)MemberwiseClone(); }
    }

    public class ScriptableObject : Object { }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep;
        bool active = true;
        public Transform transform;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, Host.sceneLoaded) { }

        internal GameObject(string name, bool joinScene)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (joinScene)
                Host.roots.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable message is sent. Turning an object on only runs
        /// Awake on behaviours that have not had it yet.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
            if (value)
                Host.Awaken(this);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            Host.Awaken(this);
            return c;
        }

        // An active object named by the last part of the path whose parents carry the parts before it.
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            foreach (Component c in Host.SceneComponents(true))
            {
                Transform t = c as Transform;
                if (t == null || t.gameObject.name != parts[parts.Length - 1])
                    continue;
                Transform p = t;
                int i = parts.Length - 2;
                for (; i >= 0 && (p = p.parent) != null && p.gameObject.name == parts[i]; i--) { }
                if (i < 0)
                    return t.gameObject;
            }
            return null;
        }

        internal GameObject Root() { return transform.parent == null ? this : transform.parent.gameObject.Root(); }

        internal void Detach()
        {
            if (transform.parent != null)
                transform.parent.children.Remove(transform);
            else
                Host.roots.Remove(this);
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (Component c in components)
                c.destroyed = true;
            foreach (Transform child in transform.children)
                child.gameObject.MarkDestroyed();
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject go = new GameObject(name, false) { active = active, layer = layer, tag = tag };
            copies[this] = go;
            copies[transform] = go.transform;
            go.transform.localPosition = transform.localPosition;
            go.transform.localRotation = transform.localRotation;
            go.transform.localScale = transform.localScale;
            if (parent != null)
                go.transform.parent = parent;
            foreach (Component c in components)
                if (!(c is Transform))
                {
                    Component clone = (Component)c.Clone();
                    clone.gameObject = go;
                    if (clone is MonoBehaviour mb)
                        mb.awoken = mb.started = false;
                    go.components.Add(clone);
                    copies[c] = clone;
                }
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Copy(go.transform, copies);
            return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        public T GetComponentInParent<T>() where T : class
        {
            T found = GetComponent<T>();
            return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            // The local position, rotation and scale are kept as they are, so the world pose
            // changes; Unity's parent setter instead adjusts them so the world pose stays the
            // same.
            set
            {
                bool inScene = Host.InScene(gameObject);
                gameObject.Detach();
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                else if (inScene)
                    Host.roots.Add(gameObject);
            }
        }

        public Quaternion rotation { get { return parent == null ? localRotation : parent.rotation * localRotation; } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Vector3 position
        {
            // Parent scale is ignored here, while Unity's world position also scales the local
            // position by each parent's scale.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public void Translate(Vector3 translation) { position = position + rotation * translation; }

        /// <summary>
        /// Only direct children are matched, by exact name; Unity also accepts a path such as "a/b"
        /// here.
        /// </summary>
        public Transform Find(string childName)
        {
            foreach (Transform child in children)
                if (child.gameObject.name == childName)
                    return child;
            return null;
        }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }

    public class YieldInstruction { }
    public class Coroutine : YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// A method name that the behaviour does not declare without parameters is dropped silently
        /// by Send, where Unity logs an error.
        /// </summary>
        public void Invoke(string methodName, float time) { Host.Schedule(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.Schedule(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Host.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { Host.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

        /// <summary>
        /// Anything yielded other than WaitForSeconds or an AsyncOperation, a Coroutine included,
        /// waits only one frame. Yielding a nested coroutine therefore does not wait for it to end,
        /// as it would in Unity.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Host.Routine r = new Host.Routine { owner = this, steps = routine };
            Host.routines.Add(r);
            Host.Step(r);
            return new Coroutine();
        }

        // Calls a message such as Awake or Update by name, at any access level, as Unity does.
        internal object Send(string message)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    try { return m.Invoke(this, null); }
                    catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
                }
            }
            return null;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        /// <summary>
        /// Each Frame counts exactly one sixtieth of a second, scaled by timeScale, rather than
        /// Unity's measured frame time. realtimeSinceStartup likewise advances by 1/60 per Frame,
        /// not with the wall clock.
        /// </summary>
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static float realtimeSinceStartup { get; internal set; }
    }

    // The engine's own loop. The host registers scenes and Resources assets, loads the first
    // scene and runs the frames; nothing in the game calls it.
    public static class Host
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public double due; public float rate; public long order; }
        internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public long frame; public double until; public AsyncOperation waitFor; }

        static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static List<Routine> routines = new List<Routine>();
        internal static bool sceneLoaded, building;
        internal static string sceneName;
        internal static string pendingScene;
        internal static AsyncOperation loading;
        static double now;
        static long frameCount, order;

        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray())
                Object.Destroy(go);
            foreach (Object asset in resources.Values)
                Object.Destroy(asset);
            scenes.Clear();
            resources.Clear();
            invokes.Clear();
            routines.Clear();
            sceneLoaded = false;
            sceneName = pendingScene = null;
            loading = null;
            now = frameCount = 0;
            Time.timeScale = 1f;
            Time.deltaTime = 1f / 60f;
            Time.realtimeSinceStartup = 0f;
            AudioListener.volume = 1f;
            PlayerPrefs.Forget();
        }

        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static void AddResource(string path, Object asset) { resources[path] = asset; }
        public static void LoadFirstScene() { Switch(scenes[0].Key); }

        internal static string SceneName(int index) { return scenes[index].Key; }

        public static void Frame()
        {
            frameCount++;
            Time.deltaTime = Time.timeScale / 60f;
            now += Time.deltaTime;
            Time.realtimeSinceStartup += 1f / 60f;
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour mb in behaviours)
                if (!mb.destroyed && !mb.started && mb.enabled)
                {
                    mb.started = true;
                    if (mb.Send("Start") is IEnumerator steps)
                        mb.StartCoroutine(steps);
                }
            foreach (MonoBehaviour mb in behaviours)
                if (!mb.destroyed && mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
                    mb.Send("Update");
            RunInvokes();
            foreach (Routine r in routines.ToArray())
                if (r.frame < frameCount && now >= r.until - 1e-6 && (r.waitFor == null || r.waitFor.isDone))
                    Step(r);
            if (loading != null && !loading.isDone)
            {
                // allowSceneActivation is never read. From 0 the progress goes 0.3, 0.6, 0.9 over
                // three Frames, and the load finishes on the fourth. Unity instead holds at 0.9
                // until that flag is true.
                if (loading.progress < 0.9f)
                    loading.progress = Math.Min(0.9f, loading.progress + 0.3f);
                else
                {
                    loading.isDone = true;
                    pendingScene = loading.scene;
                }
            }
            if (pendingScene != null)
                Switch(pendingScene);
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours())
                mb.Send("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        static void Switch(string name)
        {
            if (!scenes.Exists(s => s.Key == name))
            {
                Debug.LogError("Scene '" + name + "' is not in the build");
                pendingScene = null;
                return;
            }
            foreach (GameObject go in roots.ToArray())
                if (!go.keep)
                    Object.Destroy(go);
            pendingScene = null;
            loading = null;
            sceneName = name;
            sceneLoaded = building = true;
            scenes.Find(s => s.Key == name).Value();
            building = false;
            foreach (GameObject go in roots.ToArray())
                Awaken(go);
        }

        internal static void Load(string name) { pendingScene = name; }

        internal static AsyncOperation LoadAsync(string name)
        {
            loading = new AsyncOperation { scene = name };
            return loading;
        }

        internal static bool InScene(GameObject go) { return roots.Contains(go.Root()); }

        // Awake runs once for each behaviour of an active object in the scene, outside scene building.
        internal static void Awaken(GameObject go)
        {
            if (building || go.destroyed || !go.activeInHierarchy || !InScene(go))
                return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
                {
                    mb.awoken = true;
                    mb.Send("Awake");
                }
            foreach (Transform child in go.transform.children.ToArray())
                Awaken(child.gameObject);
        }

        // The components of the loaded scene's objects, depth first; with activeOnly, of active objects.
        internal static IEnumerable<Component> SceneComponents(bool activeOnly)
        {
            Stack<GameObject> stack = new Stack<GameObject>();
            for (int i = roots.Count - 1; i >= 0; i--)
                stack.Push(roots[i]);
            while (stack.Count > 0)
            {
                GameObject go = stack.Pop();
                if (activeOnly && !go.activeSelf)
                    continue;
                foreach (Component c in go.components.ToArray())
                    yield return c;
                for (int i = go.transform.children.Count - 1; i >= 0; i--)
                    stack.Push(go.transform.children[i].gameObject);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (Component c in SceneComponents(true))
                if (c is MonoBehaviour mb && mb.awoken)
                    list.Add(mb);
            return list;
        }

        internal static void Schedule(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = now + time, rate = rate, order = order++ });
        }

        static void RunInvokes()
        {
            while (true)
            {
                Invocation next = null;
                foreach (Invocation i in invokes)
                    if (i.due <= now + 1e-6 && (next == null || i.due < next.due - 1e-6 || (i.due <= next.due + 1e-6 && i.order < next.order)))
                        next = i;
                if (next == null)
                    return;
                if (next.rate < 0f || next.owner.destroyed)
                    invokes.Remove(next);
                else
                {
                    next.due += next.rate;
                    next.order = order++;
                }
                if (!next.owner.destroyed)
                    next.owner.Send(next.method);
            }
        }

        internal static void Step(Routine r)
        {
            bool more;
            // A routine stops only when its behaviour is destroyed; Unity also stops coroutines
            // when the behaviour's object is deactivated.
            try { more = !r.owner.destroyed && r.steps.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.frame = frameCount;
            r.until = r.steps.Current is WaitForSeconds wait ? now + wait.seconds : 0;
            r.waitFor = r.steps.Current as AsyncOperation;
        }
    }
}
