// Stand-in for the Unity engine: the scene, the frame loop, messages sent by name, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour behaviour, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(GameObject gameObject, float at)> destroys = new List<(GameObject, float)>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int sceneToLoad = -1;
        internal static bool loading;
        public static int frameCount { get; private set; }

        // The start program registers how each scene is built.
        public static void RegisterScene(int index, Action build) => scenes[index] = build;
        internal static void LoadScene(int index) => sceneToLoad = index;

        // Replaces the scene's objects by scene index; Awake and OnEnable run once all are built.
        public static void OpenScene(int index)
        {
            foreach (var root in roots.ToArray()) Remove(root);
            roots.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); Physics2D.touching.Clear();
            loading = true;
            try { scenes[index](); }
            finally { loading = false; }
            foreach (var behaviour in ActiveBehaviours()) Enable(behaviour);
        }

        // Keeps a hierarchy out of the scene, so that only its instances run.
        public static void MakePrefab(GameObject gameObject)
        {
            roots.Remove(gameObject);
            gameObject.isPrefab = true;
        }

        public static void Step(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Physics2D.Simulate(Time.deltaTime);
            foreach (var behaviour in ActiveBehaviours())
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy) { behaviour.started = true; Send(behaviour, "Start"); }
            ForEachStarted("Update");
            foreach (var call in invokes.Where(i => i.at <= Time.time).ToArray())
            {
                invokes.Remove(call);
                Send(call.behaviour, call.method);
            }
            foreach (var coroutine in coroutines.ToArray())
                if (!coroutine.done && coroutine.frame != frameCount && coroutine.owner.gameObject.activeInHierarchy && IsReady(coroutine)) Advance(coroutine);
            ForEachStarted("LateUpdate");
            Input.Clear();
            foreach (var item in destroys.Where(d => d.at <= Time.time).ToArray())
            {
                destroys.Remove(item);
                Remove(item.gameObject);
            }
            if (sceneToLoad >= 0)
            {
                int index = sceneToLoad;
                sceneToLoad = -1;
                OpenScene(index);
            }
        }

        static void ForEachStarted(string message)
        {
            foreach (var behaviour in ActiveBehaviours())
                if (behaviour.started && behaviour.gameObject.activeInHierarchy) Send(behaviour, message);
        }

        // Collects OnDrawGizmos lines from the active scripts.
        public static List<(Vector3 from, Vector3 to, Color color)> DrawGizmos()
        {
            Gizmos.lines.Clear();
            foreach (var behaviour in ActiveBehaviours()) Send(behaviour, "OnDrawGizmos");
            return Gizmos.lines;
        }

        public static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            void Walk(GameObject g)
            {
                if (!g.activeSelf || g.destroyed) return;
                list.Add(g);
                foreach (var child in g.transform.children.ToArray()) Walk(child.gameObject);
            }
            foreach (var root in roots.ToArray()) Walk(root);
            return list;
        }

        /// <summary>
        /// Scripts are listed whatever their enabled state, so Start, Update and LateUpdate reach a
        /// disabled script here too, whereas Unity sends these only to enabled scripts.
        /// </summary>
        internal static List<MonoBehaviour> ActiveBehaviours() => ActiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        // Sends a message by name to the most derived method of that name, private or public.
        internal static void Send(MonoBehaviour behaviour, string name, params object[] args)
        {
            var type = behaviour.GetType();
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[(type, name)] = method;
            }
            try { method?.Invoke(behaviour, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Enable(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken) { behaviour.awoken = true; Send(behaviour, "Awake"); }
            Send(behaviour, "OnEnable");
        }

        internal static void ActiveChanged(GameObject gameObject, bool wasActive)
        {
            if (gameObject.activeInHierarchy == wasActive) return;
            // Deactivating only drops coroutines; no OnDisable is sent here, whereas Unity sends
            // OnDisable to the scripts that become inactive.
            if (wasActive) coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
            else EnableInside(gameObject);
        }

        // Awake and OnEnable for the active scripts of an object and its children.
        static void EnableInside(GameObject gameObject)
        {
            foreach (var behaviour in ActiveBehaviours().Where(b => IsInside(b.transform, gameObject.transform))) Enable(behaviour);
        }

        static bool IsInside(Transform t, Transform ancestor) => t == ancestor || (t.parent != null && IsInside(t.parent, ancestor));

        static bool IsReady(Coroutine c)
        {
            switch (c.routine.Current)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt;
                case Coroutine inner: return inner.done;
                // Any other yielded object waits just one frame here, whereas Unity handles yield
                // instructions such as WaitUntil by their own condition.
                default: return true;
            }
        }

        internal static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            c.frame = frameCount;
            if (!more) { c.done = true; coroutines.Remove(c); return; }
            if (c.routine.Current is WaitForSeconds wait) c.resumeAt = Time.time + wait.seconds;
        }

        internal static void Destroy(Object obj, float t)
        {
            // Only GameObjects are queued, so a component passed here is ignored, whereas Unity's
            // Destroy removes that component.
            if (obj is GameObject g && !g.destroyed) destroys.Add((g, t > 0f ? Time.time + t : float.MinValue));
        }

        // Takes the object and its children out of the scene and stops what they run.
        static void Remove(GameObject g)
        {
            // No OnDisable or OnDestroy reaches the removed scripts here, unlike Unity, which
            // sends them when an object is destroyed.
            if (g.destroyed) return;
            if (g.transform.parent is null) roots.Remove(g); else g.transform.parent.children.Remove(g.transform);
            void Mark(GameObject o) { o.destroyed = true; foreach (var child in o.transform.children) Mark(child.gameObject); }
            Mark(g);
            coroutines.RemoveAll(c => c.owner.gameObject.destroyed);
            invokes.RemoveAll(i => i.behaviour.gameObject.destroyed);
        }

        // Clones the hierarchy; references to parts inside it point at the clone's parts.
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var clone = CloneTree(original, parent, map);
            foreach (var pair in map)
                if (pair.Key is Component source && !(source is Transform)) CopyFields(source, (Component)pair.Value, map);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            if (!loading && clone.inScene && clone.activeInHierarchy) EnableInside(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            if (parent != null) clone.transform.SetParent(parent);
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.rotation = source.transform.rotation;
            clone.transform.localScale = source.transform.localScale;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType());
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[component] = copy;
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, clone.transform, map);
            return clone;
        }

        // Copies what Unity serializes: every field of an engine part, a script's public and [SerializeField] fields.
        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (var t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var field in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    bool engine = t.Assembly == typeof(Engine).Assembly;
                    if (field.IsInitOnly && !engine || !(engine || field.IsPublic || field.IsDefined(typeof(SerializeField)))) continue;
                    field.SetValue(target, MapValue(field.GetValue(source), map));
                }
        }

        static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var mapped)) return mapped;
            // Only generic lists get a new copy; an array or any other reference stays shared
            // between original and clone, while Unity gives the clone its own copy of a serialized
            // array.
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(MapValue(item, map));
                return copy;
            }
            return value;
        }
    }
}
