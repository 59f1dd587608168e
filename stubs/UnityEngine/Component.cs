// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour. The world
// (World.cs) calls a script's Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable and
// OnDestroy, and runs its coroutines and Invoke timers.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject gameObject) { owner = gameObject; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string tag) { return owner.CompareTag(tag); }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public Component GetComponent(string type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }

        // Called when the engine's own component becomes active in the scene (play on awake).
        internal virtual void EngineActivated() { }

        public void SendMessage(string methodName) { owner.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour behaviour) World.EnabledChanged(behaviour);
            }
        }

        public bool isActiveAndEnabled { get { return enabledFlag && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        // OnEnable has run and OnDisable has not run since.
        internal bool enableCalled;

        public bool useGUILayout = true;

        public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            System.Reflection.MethodInfo method = Messages.FindWithArgument(GetType(), methodName, value);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = method.GetParameters().Length == 0 ? null : new object[] { Messages.Convert(value, method.GetParameters()[0].ParameterType) };
            IEnumerator routine = (IEnumerator)World.Invoke(this, method, args);
            return routine == null ? null : World.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) { World.StopCoroutines(this, methodName, null); }
        public void StopCoroutine(IEnumerator routine) { World.StopCoroutines(this, null, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopAllCoroutines() { World.StopCoroutines(this, null, null); }

        public void Invoke(string methodName, float time) { World.AddInvoke(this, methodName, time, 0f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { World.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { World.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { World.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return World.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
