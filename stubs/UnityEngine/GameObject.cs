// Stand-in for the Unity engine (UnityEngine): GameObject. A new GameObject joins the scene at
// once (or the prefab assets, inside EngineHost.AssetScope); Find and FindGameObjectsWithTag see
// active scene objects only.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isAsset;
        Transform ownTransform;
        string ownTag = "Untagged";
        int ownLayer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, World.CreatingAssets) { }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components) AddComponent(type);
        }

        internal GameObject(string name, bool asAsset)
        {
            this.name = name;
            isAsset = asAsset;
            ownTransform = new Transform();
            ownTransform.Attach(this);
            components.Add(ownTransform);
            World.Register(this);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }

        public string tag
        {
            get { return ownTag; }
            // Any string is kept and null becomes Untagged, unlike Unity, which throws when the
            // tag is not defined in the project's tag list.
            set { ownTag = value ?? "Untagged"; }
        }

        public int layer
        {
            get { return ownLayer; }
            // Any int is kept, unlike Unity, which logs an error for a layer outside 0 to 31.
            set { ownLayer = value; }
        }

        public bool CompareTag(string tag) { return ownTag == tag; }

        public bool activeSelf { get { return activeSelfFlag; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfFlag) return false;
                Transform parent = ownTransform.parent;
                return ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy;
            }
        }

        // In the scene, active, not destroyed, and the scene loaded: the state in which scripts run.
        internal bool IsLive { get { return !isAsset && !destroyed && !World.LoadingScene && activeInHierarchy; } }

        public bool active
        {
            get { return activeInHierarchy; }
            set { SetActive(value); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool wasLive = IsLive;
            activeSelfFlag = value;
            World.LiveChanged(this, wasLive);
        }

        public void SetActiveRecursively(bool state)
        {
            SetActive(state);
            foreach (Transform child in ownTransform.ChildList())
                child.gameObject.SetActiveRecursively(state);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
                throw new ArgumentException("Can't add component of type " + componentType.Name);
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Serialization.InitDefaults(component);
            AttachComponent(component);
            if (component is MonoBehaviour behaviour && IsLive) World.Awaken(behaviour);
            else if (IsLive) component.EngineActivated();
            return component;
        }

        internal void AttachComponent(Component component)
        {
            component.Attach(this);
            components.Add(component);
            if (component is MonoBehaviour behaviour) World.RegisterBehaviour(behaviour);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }

        public Component[] GetComponents(Type type)
        {
            return components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<Component> found = GetComponentsInChildren(typeof(T), includeInactive);
            return found.Count > 0 ? (T)(object)found[0] : default(T);
        }

        public Component GetComponentInChildren(Type type)
        {
            List<Component> found = GetComponentsInChildren(type, false);
            return found.Count > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).ConvertAll(c => (T)(object)c).ToArray();
        }

        internal List<Component> GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> found = new List<Component>();
            Collect(this, type, includeInactive, found);
            return found;
        }

        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.components)
                if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            foreach (Transform child in go.ownTransform.ChildList())
                Collect(child.gameObject, type, includeInactive, found);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !(c is MonoBehaviour behaviour)) continue;
                MethodInfo method = Messages.FindWithArgument(c.GetType(), methodName, value);
                if (method == null) continue;
                received = true;
                object[] args = method.GetParameters().Length == 0 ? null : new object[] { Messages.Convert(value, method.GetParameters()[0].ParameterType) };
                object result = World.Invoke(behaviour, method, args);
                if (result is System.Collections.IEnumerator routine) behaviour.StartCoroutine(routine);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name) { return World.Find(name); }

        public static GameObject[] FindGameObjectsWithTag(string tag) { return World.FindWithTag(tag); }

        public static GameObject FindWithTag(string tag)
        {
            GameObject[] found = World.FindWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        internal override void OnEngineDestroy()
        {
            base.OnEngineDestroy();
            foreach (Component c in components) c.OnEngineDestroy();
        }
    }
}
