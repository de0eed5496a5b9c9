// Stand-in for Unity's player loop (not a Unity API): the scene's objects, the frame loop with Awake,
// Start, FixedUpdate, physics, Update and coroutines, deferred destroys and level loads, Instantiate's
// copy of a hierarchy, and Time and Input. The console host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static TextWriter Out = Console.Out;
        /// <summary>Set by the host: builds scene i after Application.LoadLevel(i).</summary>
        public static Action<int> SceneLoader;
        /// <summary>While true, new objects are prefab assets: outside the scene, never updated or found.</summary>
        public static bool BuildingPrefabs;
        public static int FrameCount;

        internal static List<GameObject> scene = new List<GameObject>();
        internal static Dictionary<string, List<GameObject>> tags = new Dictionary<string, List<GameObject>>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Collider> colliders = new List<Collider>();
        internal static List<Rigidbody> bodies = new List<Rigidbody>();
        internal static List<NavMeshAgent> agents = new List<NavMeshAgent>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> destroyQueue = new List<Object>();
        internal static Dictionary<long, (Collider, Collider)> touching = new Dictionary<long, (Collider, Collider)>();
        internal static int? pendingLevel;
        internal static double realTime;
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static IEnumerable<GameObject> SceneObjects { get { return scene; } }

        /// <summary>Empties the scene and restarts the clocks, for a new run of the host.</summary>
        public static void Reset(int seed)
        {
            ClearScene();
            Random.InitState(seed);
            Time.timeScale = 1;
            Time.scaledTime = 0;
            realTime = 0;
            FrameCount = 0;
            Input.multiTouchEnabled = true;
            pendingLevel = null;
        }

        private static void ClearScene()
        {
            foreach (GameObject obj in scene) MarkDestroyed(obj);
            scene.Clear(); tags.Clear(); behaviours.Clear(); colliders.Clear(); bodies.Clear(); agents.Clear();
            coroutines.Clear(); destroyQueue.Clear(); touching.Clear();
        }

        internal static void Register(GameObject obj)
        {
            if (BuildingPrefabs) return;
            obj.inScene = true;
            scene.Add(obj);
            Retag(obj, null, obj.tag);
        }

        internal static void Register(Component component)
        {
            if (!component.gameObject.inScene) return;
            if (component is MonoBehaviour behaviour)
            {
                behaviours.Add(behaviour);
                // Awake runs here even when the object is inactive; Unity holds Awake back until
                // the GameObject first becomes active.
                Call(behaviour, "Awake");
            }
            if (component is Collider collider) colliders.Add(collider);
            if (component is Rigidbody body) bodies.Add(body);
            if (component is NavMeshAgent agent) agents.Add(agent);
        }

        internal static void Retag(GameObject obj, string oldTag, string newTag)
        {
            if (!obj.inScene) return;
            if (oldTag != null && tags.TryGetValue(oldTag, out List<GameObject> old)) old.Remove(obj);
            if (!tags.TryGetValue(newTag, out List<GameObject> list)) tags[newTag] = list = new List<GameObject>();
            int index = list.Count;
            while (index > 0 && scene.IndexOf(list[index - 1]) > scene.IndexOf(obj)) index--;
            list.Insert(index, obj);
        }

        internal static GameObject[] WithTag(string tag)
        {
            List<GameObject> found = new List<GameObject>();
            // A tag that no object has gives an empty array here; Unity throws for a tag that is
            // not defined in its tag list.
            if (tags.TryGetValue(tag, out List<GameObject> list))
                foreach (GameObject obj in list) if (obj.activeInHierarchy) found.Add(obj);
            return found.ToArray();
        }

        /// <summary>The key pressed by the host is down during the next frame.</summary>
        public static void Press(KeyCode key) { Input.pending.Add(key); }

        /// <summary>Calls the method, where it has one, on every behaviour of the scene.</summary>
        public static void SendToAll(string methodName, object value)
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) Call(b, methodName, value);
        }

        /// <summary>Runs one frame of 0.02 s.</summary>
        public static void Step()
        {
            FrameCount++;
            Input.down = new HashSet<KeyCode>(Input.pending);
            Input.pending.Clear();
            RunStarts();
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.scaledTime += Time.deltaTime;
            realTime += FrameTime;
            // FixedUpdate runs exactly once per frame, before physics and Update; Unity may run it
            // zero or several times in one frame.
            foreach (MonoBehaviour b in Live()) Call(b, "FixedUpdate");
            Physics.Step();
            foreach (MonoBehaviour b in Live()) Call(b, "Update");
            RunCoroutines();
            Input.down.Clear();
            FlushDestroys();
            if (pendingLevel.HasValue)
            {
                int level = pendingLevel.Value;
                pendingLevel = null;
                ClearScene();
                SceneLoader?.Invoke(level);
            }
        }

        private static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                for (int i = 0; i < behaviours.Count; i++)
                {
                    MonoBehaviour b = behaviours[i];
                    if (b.started || b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                    b.started = true;
                    any = true;
                    Call(b, "Start");
                }
            }
        }

        private static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (MonoBehaviour b in behaviours)
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) live.Add(b);
            return live;
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            if (methods.TryGetValue((type, name, parameterCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameterCount) { found = m; break; }
            methods[(type, name, parameterCount)] = found;
            return found;
        }

        internal static void Call(Component target, string name, params object[] args)
        {
            if (target.destroyed) return;
            MethodInfo method = FindMethod(target.GetType(), name, args.Length);
            if (method != null) Invoke(target, method, args.Length == 0 ? null : args);
        }

        internal static void Invoke(Component target, MethodInfo method, object[] args)
        {
            object result;
            try
            {
                result = method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Out.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (" + target.GetType().Name + "." + method.Name + ")");
                return;
            }
            if (result is IEnumerator routine && target is MonoBehaviour behaviour) StartCoroutine(behaviour, routine);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            if (Advance(c)) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner) { coroutines.RemoveAll(c => c.owner == owner); }

        private static bool Advance(Coroutine c)
        {
            if (!c.routine.MoveNext()) return false;
            c.resumeFrame = FrameCount + 1;
            // Any yielded value other than WaitForSeconds, a nested coroutine included, only waits
            // for the next frame; Unity waits for a yielded coroutine to finish.
            c.resumeTime = c.routine.Current is WaitForSeconds wait ? Time.scaledTime + wait.seconds - 1e-6 : 0;
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!coroutines.Contains(c)) continue;
                if (c.owner.destroyed) { coroutines.Remove(c); continue; }
                if (FrameCount < c.resumeFrame || Time.scaledTime < c.resumeTime) continue;
                if (!Advance(c)) coroutines.Remove(c);
            }
        }

        private static void FlushDestroys()
        {
            List<Object> queue = new List<Object>(destroyQueue);
            destroyQueue.Clear();
            foreach (Object obj in queue)
            {
                if (obj is GameObject go)
                {
                    if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                    MarkDestroyed(go);
                }
                else if (obj is Component c)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
                else obj.destroyed = true;
            }
            if (queue.Count == 0) return;
            scene.RemoveAll(o => o.destroyed);
            foreach (List<GameObject> list in tags.Values) list.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(b => b.destroyed);
            bodies.RemoveAll(b => b.destroyed);
            agents.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        private static void MarkDestroyed(GameObject obj)
        {
            obj.destroyed = true;
            foreach (Component c in obj.components) c.destroyed = true;
            foreach (Transform child in obj.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>
        /// Gives a new behaviour's public fields of serializable class, string, array and list type a
        /// value, as a loaded Unity scene does.
        /// </summary>
        internal static void FillSerializedFields(object target)
        {
            // Only public fields are filled; Unity also fills private fields marked
            // [SerializeField].
            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (field.GetValue(target) != null || field.IsDefined(typeof(NonSerializedAttribute))) continue;
                Type type = field.FieldType;
                if (type == typeof(string)) field.SetValue(target, "");
                else if (type.IsArray) field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(target, Activator.CreateInstance(type));
                else if (type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Object).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    object value = Activator.CreateInstance(type);
                    FillSerializedFields(value);
                    field.SetValue(target, value);
                }
            }
        }

        /// <summary>Copies the whole hierarchy with its components and runs Awake on the copies.</summary>
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            bool wasBuilding = BuildingPrefabs;
            BuildingPrefabs = false;
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<(Component from, Component to)> pairs = new List<(Component, Component)>();
            GameObject root = CopyObject(original, null, map, pairs);
            root.name = original.name + "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach ((Component from, Component to) in pairs) CopyFields(from, to, map);
            foreach ((Component from, Component to) in pairs) Register(to);
            BuildingPrefabs = wasBuilding;
            return root;
        }

        private static GameObject CopyObject(GameObject original, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            bool ui = original.transform is RectTransform;
            BuildingPrefabs = true;
            GameObject copy = new GameObject(original.name, ui);
            BuildingPrefabs = false;
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            if (ui) ((RectTransform)copy.transform).sizeDelta = ((RectTransform)original.transform).sizeDelta;
            if (parent != null) { copy.transform.parentTransform = parent; parent.children.Add(copy.transform); }
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                Component to = (Component)Activator.CreateInstance(c.GetType());
                to.gameObject = copy;
                copy.components.Add(to);
                map[c] = to;
                pairs.Add((c, to));
            }
            foreach (Transform child in original.transform.children) CopyObject(child.gameObject, copy.transform, map, pairs);
            if (parent == null) { copy.inScene = false; MarkInScene(copy); }
            copy.tag = original.tag;
            return copy;
        }

        private static void MarkInScene(GameObject obj)
        {
            Register(obj);
            foreach (Transform child in obj.transform.children) MarkInScene(child.gameObject);
        }

        /// <summary>Scripts copy their public fields, the stand-in's own parts every field.</summary>
        private static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute))) continue;
                    // Private script fields stay at their defaults in the copy even with
                    // [SerializeField], which Unity's Instantiate copies.
                    if (!engineType && !field.IsPublic) continue;
                    field.SetValue(to, CopyValue(field.GetValue(from), map));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Object) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            Type type = value.GetType();
            // A serializable class is cloned one level deep: arrays, lists and classes inside it
            // stay shared with the original, where Unity copies them too.
            if (type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && type != typeof(string))
                return type.GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
            // An object of a class without [Serializable] is shared by reference with the
            // original; Unity does not copy such a field, so its copy keeps the field's initial
            // value.
            return value;
        }
    }

    public static class Time
    {
        internal static double scaledTime;

        public static float deltaTime { get; internal set; }

        public static float timeScale { get; set; } = 1;

        /// <summary>
        /// fixedTime equals time here, since each frame is one fixed step; in Unity the two can
        /// differ within Update.
        /// </summary>
        public static float fixedTime { get { return (float)scaledTime; } }

        public static float time { get { return (float)scaledTime; } }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pending = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>
        /// Only keys queued for the frame, as by Engine.Press, count, and only during that one
        /// Step; Unity reads the real keyboard.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these keys exist, and their numbers differ from Unity's KeyCode values, so a cast
        /// to or from int gives other keys.
        /// </summary>
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Escape, Return
    }
}
