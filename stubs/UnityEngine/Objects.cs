// Plain stand-in for the Unity engine: objects, components and their hierarchy, as the game's scripts use them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Clones the original's object with its children and components into the scene; in the clone, references
        /// to objects inside the original point at their copies, other references stay.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = (original as GameObject ?? (original as Component).gameObject).Clone(map);
            root.name += "(Clone)";
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (var copy in map.Values.OfType<Component>())
                for (var type = copy.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = field.GetValue(copy);
                        if (value is Object[] array)
                        {
                            var mapped = (Object[])array.Clone();
                            for (int i = 0; i < mapped.Length; i++)
                                if (mapped[i] != null && map.TryGetValue(mapped[i], out var inner))
                                    mapped[i] = inner;
                            field.SetValue(copy, mapped);
                        }
                        else if (value is Object reference && map.TryGetValue(reference, out var inside))
                            field.SetValue(copy, inside);
                    }
            return (T)map[original];
        }

        /// <summary>
        /// The object and its children leave the scene at the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);

        internal Object Copy() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public Transform transform => (Transform)components[0];

        /// <summary>
        /// Only the flag changes in this stub; Unity also calls OnEnable or OnDisable on the
        /// object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        /// <summary>
        /// No Awake, OnEnable or Start is called on the new component in this stub, unlike Unity,
        /// which runs Awake while adding it.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// The first active object of the scene with that name.
        /// </summary>
        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal GameObject Clone(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            foreach (var component in components.Skip(1))
            {
                var clone = (Component)component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in transform.children)
                child.gameObject.Clone(map).transform.Attach(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine to its first yield; a yielded WaitForSeconds resumes it after that much game time.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
    }

    public class Transform : Component
    {
        internal Vector3 localPosition;
        internal readonly List<Transform> children = new List<Transform>();

        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get; private set; }

        /// <summary>
        /// World position here is just the sum of the local positions up the parent chain; Unity
        /// also applies each parent's rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get
            {
                var origin = parent == null ? new Vector3(0, 0, 0) : parent.position;
                return new Vector3(origin.x + localPosition.x, origin.y + localPosition.y, origin.z + localPosition.z);
            }
            set
            {
                var origin = parent == null ? new Vector3(0, 0, 0) : parent.position;
                localPosition = new Vector3(value.x - origin.x, value.y - origin.y, value.z - origin.z);
            }
        }

        /// <summary>
        /// Makes this a child of the parent, keeping its place in the world.
        /// </summary>
        public void SetParent(Transform parent)
        {
            var world = position;
            Attach(parent);
            position = world;
        }

        internal void Attach(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }
}
