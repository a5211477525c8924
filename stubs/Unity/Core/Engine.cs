// Stand-in for Unity's player loop: the scene's root objects, the frame (Start, FixedUpdate + 2D physics,
// Update, Invoke, coroutines, LateUpdate, end of frame, Destroy), activation (Awake/OnEnable/OnDisable/OnDestroy)
// and messages sent by reflection to the most derived method of any access level.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static int offstage;                       // > 0: new GameObjects are templates, not in the scene
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> doomed = new List<Object>();   // Destroy: at the end of the frame

        internal sealed class Invocation { public MonoBehaviour target; public string method; public double due; public float repeat; }

        // ---- traversal ----
        internal static IEnumerable<GameObject> Subtree(GameObject go, bool activeOnly)
        {
            var list = new List<GameObject>();
            if (go != null && (!activeOnly || go.activeInHierarchy)) Collect(go.transform, activeOnly, list);
            return list;
        }
        static void Collect(Transform t, bool activeOnly, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (var c in t.children)
                if (!c.gameObject.destroyed && (!activeOnly || c.gameObject.activeSelf)) Collect(c, activeOnly, list);
        }
        internal static List<GameObject> ActiveObjects()
        {
            var list = new List<GameObject>();
            foreach (var r in roots.ToArray()) if (!r.destroyed && r.activeSelf) Collect(r.transform, true, list);
            return list;
        }
        static List<Behaviour> LiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in ActiveObjects())
                foreach (var c in go.components) if (c is Behaviour b && b.live) list.Add(b);
            return list;
        }

        internal static GameObject Find(string name) => FindAll(name).FirstOrDefault();

        // Every active object called name, or whose path ends in A/B ("/A/B": A is a root), in hierarchy order.
        internal static IEnumerable<GameObject> FindAll(string name)
        {
            if (name == null) yield break;
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var g in ActiveObjects())
            {
                Transform t = g.transform; int i = parts.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == parts[i]) { t = t.parent; i--; }
                if (i < 0 && (!rooted || t == null)) yield return g;
            }
        }

        // ---- activation ----
        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfFlag == value) return;
            bool was = go.onStage && go.activeInHierarchy;
            go.activeSelfFlag = value;
            bool now = go.onStage && go.activeInHierarchy;
            if (!was && now) Activate(go); else if (was && !now) Deactivate(go);
        }
        internal static void Activate(GameObject go)
        {
            foreach (var g in Subtree(go, true))
                foreach (var c in g.components.ToArray())
                    if (g.activeInHierarchy && c is Behaviour b) Wake(b);
        }
        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabledFlag && !b.live && !b.destroyed && b.go.activeInHierarchy) { b.live = true; Send(b, "OnEnable"); }
        }
        static void Deactivate(GameObject go)
        {
            var objs = new List<GameObject>();
            Collect(go.transform, true, objs);
            foreach (var g in objs)
                foreach (var c in g.components.ToArray())
                {
                    if (c is MonoBehaviour m) StopCoroutines(m, x => true);
                    if (c is Behaviour b && b.live) { b.live = false; Send(b, "OnDisable"); }
                }
        }
        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledFlag == value) return;
            b.enabledFlag = value;
            if (b.go == null || !b.go.onStage || !b.go.activeInHierarchy) return;
            if (value) Wake(b);
            else if (b.live) { b.live = false; Send(b, "OnDisable"); }
        }
        internal static void Reparent(Transform t, Transform p, bool worldPositionStays)
        {
            var go = t.gameObject;
            if (p == t.parentTr && (p != null || roots.Contains(go) || !go.onStage)) return;
            bool was = go.onStage && go.activeInHierarchy;
            Vector3 pos = t.position, scale = t.lossyScale; Quaternion rot = t.rotation;
            if (t.parentTr == null) roots.Remove(go);
            t.Link(p);
            bool stage = p == null ? go.onStage : p.gameObject.onStage;
            if (stage != go.onStage) foreach (var g in Subtree(go, false)) g.onStage = stage;
            if (p == null && stage) roots.Add(go);
            if (worldPositionStays)
            {
                t.position = pos; t.rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                t.localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
            bool now = go.onStage && go.activeInHierarchy;
            if (!was && now) Activate(go); else if (was && !now) Deactivate(go);
        }
        // Adds a built (template) hierarchy to the scene, optionally under a parent, and wakes it.
        internal static void Stage(GameObject go, Transform parent)
        {
            if (parent != null && !parent.gameObject.onStage) { go.transform.Link(parent); return; }
            foreach (var g in Subtree(go, false)) g.onStage = true;
            if (parent != null) go.transform.Link(parent); else roots.Add(go);
            if (go.activeInHierarchy) Activate(go);
        }

        // ---- destruction ----
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.onStage && go.activeInHierarchy) Deactivate(go);
                foreach (var g in Subtree(go, false))
                {
                    foreach (var c in g.components.ToArray()) Kill(c);
                    g.destroyed = true;
                }
                if (go.transform.parentTr != null) go.transform.Link(null); else roots.Remove(go);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.live) { b.live = false; Send(b, "OnDisable"); }
                Kill(c);
                c.go?.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void Kill(Component c)
        {
            if (c is MonoBehaviour m) { StopCoroutines(m, x => true); invokes.RemoveAll(i => i.target == m); }
            if (c is Behaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
            c.destroyed = true;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            var key = (type, name, withArg);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
            {
                var found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1).ToList();
                m = found.FirstOrDefault(x => x.GetParameters().Length == (withArg ? 1 : 0)) ?? found.FirstOrDefault();
            }
            return methods[key] = m;
        }
        internal static bool Send(Behaviour b, string name) => Send(b, name, null, false);
        internal static bool Send(Behaviour b, string name, object arg, bool withArg)
        {
            var m = FindMethod(b.GetType(), name, withArg && arg != null);
            if (m == null) return false;
            var ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
                args = new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            object r = Call(m, b, args);
            // Any message that returns an IEnumerator is run as a coroutine here, Awake and Update
            // included; Unity accepts this for messages such as Start but reports an error for
            // Awake and Update.
            if (r is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e, null);
            return true;
        }
        internal static object Call(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
            catch (ArgumentException ex) { Debug.LogException(ex); return null; }   // an argument of the wrong type
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines) if (c.owner == owner && which(c)) c.done = true;
            coroutines.RemoveAll(c => c.done);
        }
        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); more = false; }
            if (!more)
            {   // a routine waiting on this one goes on at once
                co.done = true;
                foreach (var p in coroutines.ToArray())
                    if (!p.done && p.wait == co && p.yieldFrame < Time.frameCount) Step(p);
                return;
            }
            object w = co.routine.Current;
            co.yieldFrame = Time.frameCount;
            if (w is IEnumerator e) w = StartCoroutine(co.owner, e, null);
            else if (w is WaitForSeconds ws) w = Time.timeD + ws.seconds;   // resume time
            co.wait = w;
        }
        static bool Ready(Coroutine co)
        {
            if (co.yieldFrame >= Time.frameCount) return false;
            switch (co.wait)
            {
                case double until: return Time.timeD >= until - 1e-6;
                case WaitForEndOfFrame _: return false;
                case AsyncOperation op: return op.isDone;
                case Coroutine c: return c.done;
                default: return true;
            }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                bool ready = endOfFrame ? co.wait is WaitForEndOfFrame : Ready(co);
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) =>
            invokes.Add(new Invocation { target = target, method = method, due = Time.timeD + time, repeat = repeat });
        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || inv.due > Time.timeD + 1e-6) continue;
                if (inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0) inv.due += inv.repeat; else invokes.Remove(inv);
                var m = FindMethod(inv.target.GetType(), inv.method, false);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called."); continue; }
                var r = Call(m, inv.target, m.GetParameters().Length == 1 ? new object[] { null } : null);
                if (r is IEnumerator e && inv.target.go.activeInHierarchy) StartCoroutine(inv.target, e, null);
            }
        }

        // ---- the frame ----
        static void SendAll(string message, bool startedOnly)
        {
            foreach (var b in LiveBehaviours())
                if (b.live && (!startedOnly || b.started)) Send(b, message);
        }
        internal static void Frame(Action beforeUpdate = null)
        {
            Time.BeginFrame();
            foreach (var b in LiveBehaviours())
                if (b.live && !b.started) { b.started = true; Send(b, "Start"); }
            while (Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + 1e-6)
            {
                Time.fixedTimeD += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                SendAll("FixedUpdate", true);
                try { Physics2D.Simulate(Time.fixedDeltaTime); } catch (Exception ex) { Debug.LogException(ex); }
                Time.inFixedStep = false;
            }
            beforeUpdate?.Invoke();
            SendAll("Update", true);
            RunInvokes();
            RunCoroutines(false);
            SendAll("LateUpdate", true);
            RunCoroutines(true);
            var dead = doomed.ToArray();
            doomed.Clear();
            foreach (var d in dead) DestroyNow(d);
            SceneManagement.SceneManager.Pump();
            Input.EndFrame();
        }
    }

    // Instantiate: copies a GameObject hierarchy (or a lone object) with its components' fields; references to
    // objects inside the copied hierarchy point at the copies.
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Only a shallow MemberwiseClone is made here, so a cloned ScriptableObject or
                // other asset shares its arrays, lists and nested objects with the original;
                // Unity's Instantiate copies them through serialization.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            Engine.offstage++;
            try
            {
                root = CopyTree(src, map);
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component sc) CopyFields(sc, pair.Value, map, sc is Transform ? typeof(Transform) : typeof(Component));
            }
            finally { Engine.offstage--; }
            root.name = src.name + "(Clone)";
            Engine.Stage(root, parent);   // the copy keeps the original's local position, rotation and scale
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            g.activeSelfFlag = src.activeSelfFlag;
            map[src] = g;
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                Component d;
                if (c is Transform st)
                {
                    if (st.GetType() != typeof(Transform)) g.Attach((Component)Activator.CreateInstance(st.GetType(), true));
                    d = g.transform;
                    d.transform.localPosition = st.localPosition; d.transform.localRotation = st.localRotation; d.transform.localScale = st.localScale;
                }
                else
                {
                    d = (Component)Activator.CreateInstance(c.GetType(), true);
                    g.Attach(d);
                    if (c is Behaviour b) ((Behaviour)d).enabledFlag = b.enabledFlag;
                }
                map[c] = d;
            }
            foreach (var child in src.transform.children)
                if (!child.gameObject.destroyed) CopyTree(child.gameObject, map).transform.Link(g.transform);
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        internal static FieldInfo[] Fields(Type type, Type stopAt)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != stopAt && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized) list.Add(f);
            return fieldCache[type] = list.ToArray();
        }
        static void CopyFields(object src, object dst, Dictionary<object, object> map, Type stopAt)
        {
            foreach (var f in Fields(src.GetType(), stopAt))
            {
                object v = f.GetValue(src);
                if (Copy(v, map, out var copy)) f.SetValue(dst, copy);
            }
        }
        // false: a value Unity would not copy (dictionaries, delegates...); the copy keeps its own initial value.
        static bool Copy(object v, Dictionary<object, object> map, out object copy)
        {
            copy = v;
            if (v == null || v is string) return true;
            var type = v.GetType();
            if (type.IsValueType)
            {
                // A serializable struct is copied field by field, so its references are remapped too.
                if (type.IsPrimitive || type.IsEnum || (type.Namespace ?? "").StartsWith("System")) return true;
                copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(v, copy, map, typeof(object));
                return true;
            }
            if (v is Object o) { if (map.TryGetValue(o, out var m)) copy = m; return true; }
            // A plain object reached twice stays one shared copy here, and a null field stays
            // null; Unity's serializer, without [SerializeReference], gives each field its own
            // instance and fills a null field of a serializable class with a new one.
            if (map.TryGetValue(v, out var seen)) { copy = seen; return true; }
            if (v is Array a)
            {
                var na = Array.CreateInstance(type.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) if (Copy(a.GetValue(i), map, out var e)) na.SetValue(e, i);
                copy = na; return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                map[v] = nl;
                foreach (var x in (IList)v) nl.Add(Copy(x, map, out var e) ? e : null);
                copy = nl; return true;
            }
            if (v is Delegate || (type.Namespace ?? "").StartsWith("System")) return false;
            // Any other class is copied here, marked [Serializable] or not; Unity copies only
            // serializable classes.
            var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            map[v] = n;
            CopyFields(v, n, map, typeof(object));
            copy = n; return true;
        }
    }
}
