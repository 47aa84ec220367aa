// A stand-in for the Unity engine, not Unity itself: the scene objects and their components, written from
// what the game scripts call. Positions add up through parents; rotation and scale are stored, not applied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // == compares as Unity does; Equals and GetHashCode stay by reference
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        internal virtual bool Gone => destroyed;

        /// <summary>
        /// A destroyed object equals null, as the scripts' instance checks expect after a scene is gone.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = (object)a == null || a.Gone, bGone = (object)b == null || b.Gone;
            return aGone || bGone ? aGone && bGone : (object)a == (object)b;
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = original.Copy(parent);
            Host.AwakePending();
            return copy;
        }

        /// <summary>
        /// The rotation argument is ignored here; Unity applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = original.Copy(parent);
            copy.transform.position = position;
            Host.AwakePending();
            return copy;
        }

        /// <summary>
        /// Destroys at once, children too, while Unity's Destroy waits until the end of the current
        /// frame.
        /// </summary>
        public static void Destroy(GameObject obj) => obj.Remove();

        public static void DontDestroyOnLoad(GameObject target) => target.persistent = true;
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool asset = Host.scene < 0;
        internal bool persistent;

        /// <summary>
        /// A RectTransform among the types makes this a UI object: its transform is that RectTransform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            if (!asset) Host.objects.Add(this);
            foreach (Type type in components.Where(type => !typeof(Transform).IsAssignableFrom(type)))
                AddComponent(type);
        }

        /// <summary>
        /// Only sets the flag: unlike Unity, no OnEnable or OnDisable is sent and a first
        /// activation runs no Awake.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        private Component AddComponent(Type type) => Attach((Component)Activator.CreateInstance(type));

        private Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            // Awake is queued here even when the object is inactive, whereas Unity waits until it
            // becomes active.
            if (!asset && component is MonoBehaviour behaviour) Host.pendingAwake.Add(behaviour);
            return component;
        }

        /// <summary>
        /// Copies this object, its children and each component's public and [SerializeField] fields into the scene.
        /// </summary>
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name, transform.GetType());
            copy.activeSelf = activeSelf;
            copy.transform.SetParent(parent);
            foreach (Component component in components)
            {
                Component target = component is Transform ? copy.transform : copy.AddComponent(component.GetType());
                for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            field.SetValue(target, field.GetValue(component));
            }
            foreach (Transform child in transform)
                child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal void Remove()
        {
            destroyed = true;
            Host.objects.Remove(this);
            foreach (Transform child in transform)
                child.gameObject.Remove();
            transform.parent?.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal override bool Gone => gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => routine.stopped = true;

        public void Invoke(string methodName, float time) => StartCoroutine(InvokeAfter(methodName, time));

        private IEnumerator InvokeAfter(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Host.Send(this, methodName);
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition, localScale = Vector3.one, eulerAngles;
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Parent rotation and scale are not applied, unlike Unity's world position: a child at
            // local (1, 0) under a parent at (2, 3) scaled 2 is at (3, 3) here.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public int childCount => children.Count;

        /// <summary>
        /// Keeps the world position, as Unity does.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            position = world;
        }

        public void Rotate(Vector3 eulers) => eulerAngles += eulers;

        public void Rotate(Vector3 axis, float angle) => eulerAngles += axis * angle;

        public void Rotate(float xAngle, float yAngle, float zAngle) => eulerAngles += new Vector3(xAngle, yAngle, zAngle);

        public void Translate(Vector3 translation) => localPosition += translation;

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMax, sizeDelta;

        /// <summary>
        /// Centred on the pivot.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
