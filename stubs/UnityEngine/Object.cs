// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject, Transform): only what src/ and the example call, as
// ../shared/engine-stand-in.md describes. It is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => o != null;

        public override bool Equals(object o) => o is Object other && this == other;

        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Engine.toDestroy.Add(obj);

        public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();

        public static T Instantiate<T>(T original) where T : Object
        {
            Component component = original as Component;
            GameObject source = component == null ? original as GameObject : component.gameObject;
            GameObject copy = source.Copy();
            return component == null ? copy as T : copy.components[source.components.IndexOf(component)] as T;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Engine.objects.Add(this);
            Attach(new Transform());
        }

        public Transform transform => (Transform)components[0];

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            // OnEnable and OnDisable are never sent in this stub, and deactivating does not stop
            // children, which run on their own activeSelf; Unity sends both messages and its
            // activity passes down the hierarchy.
            activeSelf = value;
            foreach (Component c in components.ToArray())
            {
                Wake(c);
            }
        }

        Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.components.Add(c);
            Wake(c);
            return c;
        }

        void Wake(Component c)
        {
            if (activeSelf && !c.woken)
            {
                c.woken = true;
                Engine.Send(c, "Awake");
            }
        }

        // Copies this object and its components; references to this object, its transform and its
        // components are pointed at the copy's. The copy wakes at once.
        internal GameObject Copy()
        {
            // The copy keeps the original's name and copies no child objects, whereas Unity's
            // Instantiate appends "(Clone)" to the name and copies the whole hierarchy.
            GameObject copy = new GameObject(name) { tag = tag, layer = layer, activeSelf = false };
            copy.transform.position = transform.position;
            copy.transform.rotation = transform.rotation;
            Dictionary<Object, Object> map = new Dictionary<Object, Object> { [this] = copy, [transform] = copy.transform };
            foreach (Component c in components.Skip(1))
            {
                Component clone = c.Clone();
                clone.woken = clone.started = false;
                map[c] = copy.Attach(clone);
            }
            foreach (Component c in copy.components.Skip(1))
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object to))
                        {
                            f.SetValue(c, to);
                        }
                    }
                }
            }
            // The copy is always activated, even from an inactive original such as the level's
            // soul ball; Unity's copy keeps the original's active state.
            copy.SetActive(true);
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool woken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string value) => gameObject.tag == value;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Transform : Component
    {
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        // World position: the parent's position plus localPosition (no rotation or scale carried down).
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 right => rotation * Vector3.right;

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            parent = newParent;
            if (worldPositionStays)
            {
                position = world;
            }
        }
    }
}
