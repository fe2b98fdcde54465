// Stand-in for the engine's player loop (not the engine's code): the scene's objects, the messages sent by name,
// activation, Instantiate's copy, Destroy, and the frames. The host (example/) drives it through the public members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Every frame here lasts exactly this much unscaled time, whereas Unity's frame time
        /// follows the real clock.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static float fixedTime;

        internal static void Register(GameObject g) => objects.Add(g);

        /// <summary>Every live object, in creation order.</summary>
        public static IEnumerable<GameObject> Objects() => objects.Where(g => !g.destroyed).ToList();

        internal static IEnumerable<Component> Components(bool includeInactive) =>
            Objects().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed);

        /// <summary>The object and everything under it, depth first in sibling order.</summary>
        public static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToList())
                foreach (var g in Subtree(child.gameObject)) yield return g;
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            Components(false).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        /// <summary>Calls a message by name, public or private, as the engine does; an exception is printed, not thrown.</summary>
        public static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour)) return;
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out var m))
            {
                for (var t = c.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                messages[key] = m;
            }
            if (m == null) return;
            try
            {
                var result = m.Invoke(c, args);
                // Any message that returns an IEnumerator is started as a coroutine here. Unity
                // does this only for Start and some event messages, and logs an error for Update
                // and the like.
                if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogError($"{message} on {c.name}: {e.InnerException}"); }
        }

        internal static void Awaken(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (c is Behaviour be && be.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static void ActivationChanged(GameObject g, bool wasActive)
        {
            bool now = g.activeInHierarchy;
            if (now == wasActive) return;
            foreach (var o in Subtree(g).ToList())
            {
                if (o != g && !o.activeSelf) continue;
                if (now && !o.activeInHierarchy) continue;
                foreach (var c in o.components.ToList())
                {
                    if (c.destroyed) continue;
                    if (now) Awaken(c);
                    else if (c is MonoBehaviour b)
                    {
                        b.StopAllCoroutines();
                        if (b.enabled) Send(b, "OnDisable");
                    }
                }
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            toDestroy.Add((obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                foreach (var o in Subtree(g).Reverse().ToList())
                {
                    foreach (var c in o.components.ToList()) DestroyComponent(c);
                    o.destroyed = true;
                }
                g.transform.m_Parent?.children.Remove(g.transform);
                g.transform.m_Parent = null;
            }
            else if (obj is Component c)
            {
                // Destroying a Transform here destroys its whole object, whereas Unity refuses to
                // destroy a Transform and logs an error.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                b.StopAllCoroutines();
                if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                if (b.awoken) Send(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- Instantiate: copies the hierarchy with its serialized fields and re-points references inside it.

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null) return CopyAsset(original);
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObjects(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, pair.Value, from.GetType(), map, 0);
            copy.name = source.name + "(Clone)";
            copy.transform.m_Parent = parent;
            parent?.children.Add(copy.transform);
            if (copy.activeInHierarchy) ActivationChanged(copy, false);
            return (Object)map[original];
        }

        static Object CopyAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType());
            CopyFields(original, copy, original.GetType(), new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CopyObjects(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { m_Active = source.m_Active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Skip(1).Where(c => !c.destroyed))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType());
                cc.m_GameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var cg = CopyObjects(child.gameObject, map);
                cg.transform.m_Parent = copy.transform;
                copy.transform.children.Add(cg.transform);
            }
            return copy;
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map, int depth)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f) && Copyable(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        /// <summary>
        /// Delegates count as copyable here, so Instantiate carries handlers over and re-targets
        /// those aimed at copied objects. Unity does not serialize plain delegate fields, so its
        /// Instantiate does not copy them.
        /// </summary>
        static bool Copyable(Type t) =>
            t.IsValueType || t == typeof(string) || t.IsArray || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) || t.IsDefined(typeof(SerializableAttribute), false);

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            // A null field stays null here, whereas Unity fills a null field of a serializable
            // class with a new instance when it serializes.
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object u) return map.TryGetValue(u, out var mapped) ? mapped : u;
            if (value is Delegate d)
                return Delegate.Combine(d.GetInvocationList().Select(x =>
                    x.Target != null && map.TryGetValue(x.Target, out var target) ? Delegate.CreateDelegate(x.GetType(), target, x.Method) : x).ToArray());
            if (depth > 10 || map.TryGetValue(value, out var seen)) return map.TryGetValue(value, out seen) ? seen : value;
            var type = value.GetType();
            if (value is Array a)
            {
                var copy = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false)) return value;
            var obj = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            // Recording the copy lets two fields that share one object go on sharing one copy.
            // Unity's serializer writes such a shared object once per field, so its clone gets
            // separate copies.
            map[value] = obj;
            CopyFields(value, obj, type, map, depth + 1);
            return obj;
        }

        // ---- The frames.

        /// <summary>Runs one frame of 1/60 s: FixedUpdate steps, Start, Update, coroutines, LateUpdate, end of frame, Destroy.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            Time.realtimeSinceStartup += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            fixedTime += Time.deltaTime;
            while (Time.timeScale > 0 && fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.fixedUnscaledDeltaTime = Time.fixedDeltaTime / Time.timeScale;
                foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Send(b, "FixedUpdate");
            }

            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0)
                foreach (var b in fresh) { b.started = true; Send(b, "Start"); }
            foreach (var b in Behaviours()) if (b.isActiveAndEnabled) Send(b, "Update");
            Tick("update");
            foreach (var b in Behaviours()) if (b.isActiveAndEnabled) Send(b, "LateUpdate");
            Tick("end");

            foreach (var d in toDestroy.Where(d => d.at <= Time.time).ToList())
            {
                toDestroy.Remove(d);
                DestroyNow(d.obj);
            }
            Input.NextFrame();
        }

        static void Tick(string phase)
        {
            foreach (var b in Objects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
                foreach (var c in b.coroutines.ToList()) c.Tick(phase);
        }

        /// <summary>Runs frames for that many seconds of simulated time.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i < n; i++) Frame();
        }

        static void SendAll(string message, params object[] args)
        {
            foreach (var c in Components(false).OfType<MonoBehaviour>().ToList()) Send(c, message, args);
        }

        public static void Focus(bool focus) => SendAll("OnApplicationFocus", focus);
        public static void Pause(bool pause) => SendAll("OnApplicationPause", pause);

        /// <summary>Quits: OnApplicationQuit to every object, then the scene is torn down.</summary>
        public static void Quit()
        {
            SendAll("OnApplicationQuit");
            foreach (var g in Objects().Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
        }
    }
}
