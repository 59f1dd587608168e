// Stand-in for the Unity engine (UnityEngine): the one world of GameObjects and the frame loop
// that the host's part advances. Per frame: pending Start, Update, coroutines, Invoke timers,
// LateUpdate, OnGUI, end-of-frame coroutines, deferred Destroy, input edges cleared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        /// <summary>
        /// Time runs on this fixed step and not on a clock. Step sets TimeNow to the number of
        /// frames already run times 1/30 s, so frame 1 sees 0, frame 2 about 0.033 and frame 31
        /// exactly 1. Unity's time follows real elapsed time.
        /// </summary>
        internal const double FrameSeconds = 1.0 / 30.0;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Exception> Exceptions = new List<Exception>();

        internal static int FrameCount;
        internal static float TimeNow;
        internal static bool InFrame;
        internal static bool AtEndOfFrame;
        internal static int assetDepth;
        internal static bool LoadingScene;

        internal static bool CreatingAssets { get { return assetDepth > 0; } }

        sealed class InvokeTimer
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal float due;
            internal float rate;
            internal int frame;
            internal bool cancelled;
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void RegisterBehaviour(MonoBehaviour behaviour) { behaviours.Add(behaviour); }

        internal static void ReportException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static object Invoke(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                ReportException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Call(MonoBehaviour target, string message)
        {
            MethodInfo method = Messages.Find(target.GetType(), message);
            if (method == null) return;
            object result = Invoke(target, method, null);
            if (result is IEnumerator routine && target.gameObject.IsLive) StartCoroutine(target, routine, null);
        }

        // Lifecycle: a behaviour on a live GameObject is awake, and enabled ones have had OnEnable.
        internal static void Awaken(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            if (!behaviour.destroyed && behaviour.enabledFlag && !behaviour.enableCalled && behaviour.gameObject.IsLive)
            {
                behaviour.enableCalled = true;
                Call(behaviour, "OnEnable");
            }
        }

        internal static void LiveChanged(GameObject go, bool wasLive)
        {
            bool isLive = go.IsLive;
            if (!wasLive && isLive) Activate(go);
            else if (wasLive && !isLive) Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed || !go.IsLive) continue;
                if (c is MonoBehaviour behaviour) Awaken(behaviour);
                else c.EngineActivated();
            }
            foreach (Transform child in go.transform.ChildList())
                if (child.gameObject.activeSelfFlag && child.gameObject.IsLive) Activate(child.gameObject);
        }

        // A loaded scene starts: each root object's scripts wake in the order they were created.
        internal static void ActivateRoots()
        {
            foreach (GameObject go in objects.ToArray())
                if (ReferenceEquals(go.transform.parent, null) && go.IsLive) Activate(go);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour behaviour)) continue;
                StopCoroutines(behaviour, null, null);
                if (behaviour.enableCalled)
                {
                    behaviour.enableCalled = false;
                    Call(behaviour, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.ChildList())
                if (child.gameObject.activeSelfFlag) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken || !behaviour.gameObject.IsLive) return;
            if (behaviour.enabledFlag && !behaviour.enableCalled)
            {
                behaviour.enableCalled = true;
                Call(behaviour, "OnEnable");
            }
            else if (!behaviour.enabledFlag && behaviour.enableCalled)
            {
                behaviour.enableCalled = false;
                Call(behaviour, "OnDisable");
            }
        }

        internal static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            foreach (Transform child in go.transform.ChildList()) MarkAsset(child.gameObject);
        }

        // Finding objects: active scene objects only.
        internal static GameObject Find(string name)
        {
            // GameObject.Find in Unity also accepts a hierarchy path such as "Parent/Child". Here
            // only an exact name matches, so a path finds only an object whose own name contains
            // that slash. The first live match is taken in creation order.
            foreach (GameObject go in objects)
                if (go.IsLive && go.name == name) return go;
            return null;
        }

        internal static GameObject[] FindWithTag(string tag)
        {
            // Unity's FindGameObjectsWithTag throws a UnityException for a tag that is not defined
            // in the project. Here any tag is accepted, and an unknown one simply gives an empty
            // array.
            return objects.FindAll(go => go.IsLive && go.tag == tag).ToArray();
        }

        internal static List<Object> FindObjects(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in objects)
            {
                if (!go.IsLive) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        // Coroutines.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(owner, routine, methodName);
            coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
            {
                if (!ReferenceEquals(c.owner, owner)) continue;
                bool all = methodName == null && routine == null;
                if (all || (methodName != null && c.methodName == methodName) || (routine != null && ReferenceEquals(c.routine, routine)))
                    c.Stop();
            }
        }

        // Invoke timers.
        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float rate)
        {
            invokes.Add(new InvokeTimer { owner = owner, methodName = methodName, due = TimeNow + time, rate = rate, frame = FrameCount });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeTimer timer in invokes)
                if (ReferenceEquals(timer.owner, owner) && (methodName == null || timer.methodName == methodName))
                    timer.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            return invokes.Exists(t => !t.cancelled && ReferenceEquals(t.owner, owner) && t.methodName == methodName);
        }

        // Destroy.
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            // Delays count on the fixed frame clock. For example, Destroy with a 1 s delay called
            // at TimeNow 0 is due at 1, so the object goes at the end of frame 31, when TimeNow
            // first reaches 1. In Unity it would go after about one real second.
            destroys.Add(new KeyValuePair<Object, float>(obj, TimeNow + Math.Max(delay, 0f)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.IsLive) Deactivate(go);
                CallOnDestroy(go);
                go.transform.DetachFromParent();
                Forget(go);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour)
                {
                    if (behaviour.enableCalled)
                    {
                        behaviour.enableCalled = false;
                        Call(behaviour, "OnDisable");
                    }
                    if (behaviour.awoken) Call(behaviour, "OnDestroy");
                    StopCoroutines(behaviour, null, null);
                    CancelInvoke(behaviour, null);
                    behaviours.Remove(behaviour);
                }
                component.gameObject.components.Remove(component);
                component.OnEngineDestroy();
            }
            else
            {
                obj.OnEngineDestroy();
            }
        }

        static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour behaviour && behaviour.awoken) Call(behaviour, "OnDestroy");
            foreach (Transform child in go.transform.ChildList()) CallOnDestroy(child.gameObject);
        }

        static void Forget(GameObject go)
        {
            foreach (Transform child in go.transform.ChildList()) Forget(child.gameObject);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour behaviour)
                {
                    StopCoroutines(behaviour, null, null);
                    CancelInvoke(behaviour, null);
                    behaviours.Remove(behaviour);
                }
            }
            objects.Remove(go);
            go.OnEngineDestroy();
        }

        // One frame.
        internal static void Step()
        {
            if (FrameCount > 0) TimeNow = (float)(FrameCount * FrameSeconds);
            FrameCount++;
            InFrame = true;
            AtEndOfFrame = false;

            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.destroyed || b.started || !b.enabledFlag || !b.gameObject.IsLive) continue;
                b.started = true;
                Call(b, "Start");
            }
            CallAll("Update");

            foreach (Coroutine c in coroutines.ToArray())
                if (c.ReadyInUpdatePhase()) c.Advance();

            foreach (InvokeTimer timer in invokes.ToArray())
            {
                if (timer.cancelled || timer.owner.destroyed)
                {
                    invokes.Remove(timer);
                    continue;
                }
                if (FrameCount <= timer.frame || TimeNow < timer.due) continue;
                if (timer.rate > 0f) timer.due += timer.rate;
                else invokes.Remove(timer);
                MethodInfo method = Messages.Find(timer.owner.GetType(), timer.methodName);
                if (method != null) Invoke(timer.owner, method, null);
            }

            CallAll("LateUpdate");
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!Runs(b)) continue;
                // Unity calls OnGUI several times a frame, once per GUI event, with at least a
                // layout pass and a repaint pass. Here each running script gets exactly one OnGUI
                // call per frame, after LateUpdate.
                GUI.BeginOnGUI();
                Call(b, "OnGUI");
            }

            AtEndOfFrame = true;
            foreach (Coroutine c in coroutines.ToArray())
                if (c.ReadyAtEndOfFrame()) c.Advance();
            coroutines.RemoveAll(c => c.finished);

            foreach (KeyValuePair<Object, float> entry in destroys.ToArray())
            {
                if (entry.Value > TimeNow) continue;
                destroys.Remove(entry);
                DestroyNow(entry.Key);
            }

            Input.EndFrame();
            InFrame = false;
            AtEndOfFrame = false;
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.started && b.enabledFlag && b.gameObject.IsLive; }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (Runs(b)) Call(b, message);
        }

        // Empties the world: every scene object is destroyed (OnDisable, OnDestroy), then the
        // engine's state returns to its start.
        internal static void Reset()
        {
            // Found afresh each time: a script's OnDisable may move a child out to the root while its
            // parent goes (GyroGameUpdate unparents the camera), and it goes too.
            GameObject root;
            while (!ReferenceEquals(root = objects.Find(go => !go.destroyed && ReferenceEquals(go.transform.parent, null)), null)) DestroyNow(root);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Exceptions.Clear();
            FrameCount = 0;
            TimeNow = 0f;
            InFrame = false;
            AtEndOfFrame = false;
            assetDepth = 0;
            LoadingScene = false;
            Input.ResetState();
            Screen.ResetState();
            Application.ResetState();
            GUI.ResetState();
            AssetRegistry.ResetState();
        }
    }

    // Finds the methods the engine calls by name: messages, SendMessage, Invoke, StartCoroutine.
    internal static class Messages
    {
        static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

        static IEnumerable<MethodInfo> Candidates(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) yield return m;
        }

        internal static MethodInfo Find(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            if (cache.TryGetValue(key, out MethodInfo cached)) return cached;
            MethodInfo found = null;
            foreach (MethodInfo m in Candidates(type, name))
                if (m.GetParameters().Length == 0) { found = m; break; }
            cache[key] = found;
            return found;
        }

        internal static MethodInfo FindWithArgument(Type type, string name, object value)
        {
            MethodInfo withArgument = null, without = null;
            foreach (MethodInfo m in Candidates(type, name))
            {
                if (m.GetParameters().Length == 1) { if (withArgument == null) withArgument = m; }
                else if (without == null) without = m;
            }
            if (value != null) return withArgument ?? without;
            return without ?? withArgument;
        }

        internal static object Convert(object value, Type to)
        {
            if (value == null) return to.IsValueType ? Activator.CreateInstance(to) : null;
            if (to.IsInstanceOfType(value)) return value;
            if (to.IsEnum) return Enum.Parse(to, value.ToString());
            return System.Convert.ChangeType(value, to, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
