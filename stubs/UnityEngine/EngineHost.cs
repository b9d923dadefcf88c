// Stand-in for the part of Unity that runs a game: the object list, the messages (Awake, OnEnable,
// Start, Update, OnDisable), frames that pass only when the host lets them, coroutines, Invoke
// timers, scene loading through a builder the host registers, and one log hook that reports what
// a screen or speaker would show. Exceptions in messages are reported and the game goes on, as in
// Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 0.02f;

        /// <summary>Builds the named scene's objects; registered by the host.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>
        /// What a screen or speaker would show, one line each, with a key for a value that may
        /// change every frame (a colour or an alpha in a fade), else null.
        /// </summary>
        public static event Action<string, string> Report;

        internal static readonly List<GameObject> Objects = new List<GameObject>();

        /// <summary>The live objects, oldest first.</summary>
        public static IReadOnlyList<GameObject> AllObjects => Objects;
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static string pendingScene;
        private static int building;

        internal static double Now;
        internal static int FrameCount;
        internal static string ActiveScene = "";

        public static void Say(string line)
        {
            if (building == 0) Report?.Invoke(line, null);
        }

        /// <summary>Reports a value that may change every frame, such as a colour in a fade.</summary>
        internal static void SayChange(string what, string value)
        {
            if (building == 0) Report?.Invoke(what + " " + value, what);
        }

        /// <summary>Stores a shown value; true when it differs from the one before, so the change is reported.</summary>
        internal static bool Changes<T>(ref T field, T value)
        {
            if (Equals(field, value)) return false;
            field = value;
            return true;
        }

        /// <summary>Lets one frame pass: Start, Update, coroutines, Invoke timers, end of frame, then a pending scene load.</summary>
        public static void Frame()
        {
            Now += FrameTime;
            FrameCount++;
            foreach (Behaviour b in LiveBehaviours().Where(b => !b.started).ToList())
            {
                b.started = true;
                if (Live(b)) Send(b, "Start");
            }
            foreach (Behaviour b in LiveBehaviours().ToList()) if (Live(b)) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToList()) if (!c.done && !c.atEndOfFrame && c.Ready()) c.Step();
            foreach (var call in invokes.Where(i => i.due <= Now + 1e-6).ToList())
            {
                invokes.Remove(call);
                if (call.owner != null) Call(call.owner, call.owner.GetType().GetMethod(call.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
            }
            foreach (Coroutine c in coroutines.Where(c => c.atEndOfFrame).ToList()) { c.atEndOfFrame = false; c.Step(); }
            coroutines.RemoveAll(c => c.done);
            if (pendingScene != null) LoadNow();
        }

        /// <summary>Lets frames pass until the given seconds have gone by.</summary>
        public static void Wait(float seconds)
        {
            double end = Now + seconds - 1e-6;
            do Frame(); while (Now < end);
        }

        /// <summary>Ends every object and timer, for a fresh start.</summary>
        public static void Reset()
        {
            building++;
            foreach (GameObject go in Objects.ToList()) DestroyObject(go);
            building--;
            Objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingScene = null;
            ActiveScene = "";
            Now = 0;
            FrameCount = 0;
        }

        internal static void RequestScene(string name) => pendingScene = name;

        private static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            building++;
            foreach (GameObject go in Objects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToList()) DestroyObject(go);
            building--;
            ActiveScene = name;
            Say("scene " + name);
            Create(() => SceneBuilder?.Invoke(name));
        }

        /// <summary>Runs the host's making of objects, then wakes them as a loaded scene's objects wake.</summary>
        public static void Create(Action make)
        {
            int first = Objects.Count;
            building++;
            try { make(); }
            catch (Exception e) { building--; Fail(e); return; }
            building--;
            foreach (GameObject go in Objects.Skip(first).ToList())
                foreach (Component c in go.components.ToList())
                    if (c is Behaviour b && !b.awoken && go.activeInHierarchy) Wake(b);
        }

        internal static void Register(GameObject go) => Objects.Add(go);

        internal static void ComponentAdded(Component c)
        {
            if (building == 0 && c is Behaviour b && c.gameObject.activeInHierarchy) Wake(b);
        }

        private static void Wake(Behaviour b)
        {
            b.awoken = true;
            Send(b, "Awake");
            if (b.enabled && !b.destroyed) Send(b, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToList())
            {
                if (!(c is Behaviour b) || b.destroyed) continue;
                if (nowActive && !b.awoken) { if (building == 0) Wake(b); }
                else if (b.awoken && b.enabled) Send(b, nowActive ? "OnEnable" : "OnDisable");
            }
            if (!nowActive) coroutines.RemoveAll(c => c.owner.gameObject == go);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, nowActive);
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToList()) DestroyObject(child.gameObject);
            foreach (Component c in go.components.ToList()) DestroyComponent(c);
            go.transform.SetParent(null);
            go.destroyed = true;
            Objects.Remove(go);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Send(b, "OnDisable");
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            coroutines.RemoveAll(r => r.owner == (object)c);
            invokes.RemoveAll(i => i.owner == (object)c);
        }

        private static IEnumerable<Behaviour> LiveBehaviours() => Objects.SelectMany(o => o.components).OfType<Behaviour>().Where(Live);

        /// <summary>Awake, enabled and on an active object, so it gets Start and Update.</summary>
        private static bool Live(Behaviour b) => b.enabled && b.awoken && !b.destroyed && b.gameObject.activeInHierarchy;

        internal static void Send(Behaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = b.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            Call(b, method);
        }

        private static void Call(object target, MethodInfo method)
        {
            if (method == null) return;
            try { method.Invoke(target, null); }
            catch (TargetInvocationException e) { Fail(e.InnerException); }
        }

        internal static void Fail(Exception e) => Say("error " + e.GetType().Name + ": " + e.Message);

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner)) c.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Now + delay));

        internal static void CancelInvokes(MonoBehaviour owner) => invokes.RemoveAll(i => i.owner == (object)owner);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>A running coroutine: resumes when what it yielded is done.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly IEnumerator routine;
        internal bool done, atEndOfFrame;
        private double resumeAt;
        private int yieldedFrame;
        private Coroutine inner;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Ready() =>
            inner != null ? inner.done : EngineHost.FrameCount > yieldedFrame && EngineHost.Now >= resumeAt - 1e-6;

        internal void Step()
        {
            if (done) return;
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { EngineHost.Fail(e); more = false; }
            if (!more) { done = true; return; }
            inner = null;
            yieldedFrame = EngineHost.FrameCount;
            resumeAt = 0;
            switch (routine.Current)
            {
                case WaitForSeconds w: resumeAt = EngineHost.Now + w.seconds; break;
                case WaitForEndOfFrame _: atEndOfFrame = true; break;
                case Coroutine c: inner = c; break;
                case IEnumerator nested: inner = owner.StartCoroutine(nested); break;
            }
        }
    }
}
