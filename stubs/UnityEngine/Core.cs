// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform (state only).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal string _name;
        internal bool destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject._name : _name;
            set { if (this is Component c) c.gameObject._name = value; else _name = value; }
        }

        internal virtual void Cloned() { }
        internal Object Copy() => (Object)MemberwiseClone();

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => base.GetHashCode();
        public static implicit operator bool(Object exists) => exists is not null && !exists.destroyed;
        public static bool operator ==(Object x, Object y) => !x || !y ? !x && !y : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);

        public static Object Instantiate(Object original) => EngineHost.Instantiate(original);
        public static T Instantiate<T>(T original) where T : Object => (T)EngineHost.Instantiate(original);
        public static void Destroy(Object obj, float t = 0f) => EngineHost.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target) => EngineHost.DontDestroyOnLoad(target);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, prefab, ddol;

        public GameObject(string name)
        {
            _name = name;
            // Every GameObject gets a RectTransform as its first component, where Unity gives a
            // plain Transform unless one is requested; the transform property depends on it
            // staying at index 0.
            comps.Add(new RectTransform { gameObject = this });
            EngineHost.Created(this);
        }

        public Transform transform => (Transform)comps[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.p is null || transform.p.gameObject.activeInHierarchy);
        internal GameObject Root => transform.root.gameObject;
        internal bool Live => !destroyed && !Root.prefab;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            EngineHost.SyncTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType) => EngineHost.AddComponent(this, componentType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => comps.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(GetComponents<T>());
            foreach (var child in transform.children) child.gameObject.Collect(found, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t is not null; t = t.p)
                if (t.gameObject.activeInHierarchy && t.gameObject.GetComponent(typeof(T)) is T c) return c;
            return default;
        }

        public void SendMessage(string methodName) => EngineHost.SendMessage(this, methodName, false, null);
        public void SendMessage(string methodName, object value) => EngineHost.SendMessage(this, methodName, true, value);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool on = true, awoken, live, started;
        public bool enabled
        {
            get => on;
            set { if (on == value) return; on = value; EngineHost.Sync(this); }
        }
        public bool isActiveAndEnabled => on && gameObject.activeInHierarchy;
        internal virtual void Enabled() { }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
        public void StopAllCoroutines() => EngineHost.StopCoroutines(this);
    }

    public class Transform : Component
    {
        internal Transform p;
        internal readonly List<Transform> children = new List<Transform>();
        internal Transform() { }

        /// <summary>
        /// Only local position, rotation and scale are stored: there is no world position, and
        /// helpers such as TransformPoint do not exist here.
        /// </summary>
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Transform parent { get => p; set => SetParent(value); }
        public Transform root => p is null ? this : p.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Quaternion rotation
        {
            get => p is null ? localRotation : p.rotation * localRotation;
            set => localRotation = p is null ? value : Quaternion.Inverse(p.rotation) * value;
        }
        public Vector3 eulerAngles => rotation.eulerAngles;
        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers);

        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays) => EngineHost.SetParent(this, parent, worldPositionStays);
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// anchoredPosition is just the local x and y, ignoring anchors, pivot and parent size,
        /// which Unity takes into account; setting it keeps the local z.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}
