// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour
// and MonoBehaviour, with only what the game's scripts call. Destroyed objects compare equal to null;
// Instantiate deep-copies a hierarchy. Host.cs runs the scenes and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Objects flagged destroyed compare equal to null and test false. Instantiate clones a
    /// GameObject tree through CloneTree, which fills a map from each original object and component
    /// to its copy; then fields of MonoBehaviour subclasses that pointed into the tree are set to
    /// the copies. Each GameObject keeps its components in a list whose first entry is its
    /// Transform. Constructed objects are added to Host's scene, and added components are reported
    /// to Host unless the object is a prefab.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        internal Object Copy() { return (Object)MemberwiseClone(); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        /// <summary>Copies the original's whole hierarchy into the scene; references into it point at the copies.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(null, map);
            foreach (Object clone in map.Values)
                if (clone is MonoBehaviour) Remap(clone, map);
            copy.name = source.name + "(Clone)";
            // The rotation argument is ignored in this stub, whereas Unity also sets the copy's
            // rotation.
            copy.transform.position = position;
            Host.AddToScene(copy);
            return map[original];
        }

        static void Remap(Object clone, Dictionary<Object, Object> map)
        {
            for (Type t = clone.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(clone) is Object value && map.TryGetValue(value, out Object copy))
                        field.SetValue(clone, copy);
        }

        public static void Destroy(Object obj) { Host.DestroyLater(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.transform.root.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T found && !(c is Behaviour b && !b.enabled)) return found;
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent, isPrefab;
        bool active = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new RectTransform { gameObject = this });
            Host.AddToScene(this);
        }

        GameObject(bool unregistered) { }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!isPrefab && was != activeInHierarchy) Host.ActiveChanged(this, value);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            foreach (GameObject go in Tree())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (!isPrefab) Host.ComponentAdded(c);
            return c;
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Host.objects)
                if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Host.objects)
                if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(true) { name = name, tag = tag, layer = layer, active = active };
            map[this] = copy;
            foreach (Component c in components)
            {
                var cc = (Component)c.Copy();
                cc.gameObject = copy;
                cc.ResetCopy();
                copy.components.Add(cc);
                map[c] = cc;
            }
            copy.transform.parent = parent;
            if (parent != null) parent.children.Add(copy.transform);
            foreach (Transform child in transform.children)
                child.gameObject.CloneTree(copy.transform, map);
            return copy;
        }

        /// <summary>This object and its descendants, parents first.</summary>
        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject go in child.gameObject.Tree()) yield return go;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        internal virtual void ResetCopy() { }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Vector3 euler;

        /// <summary>World position; a parent's scale and rotation are not applied to it.</summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Vector3 lossyScale
        {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Vector3 eulerAngles
        {
            get { return euler; }
            set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        static float Wrap(float angle) { angle %= 360f; return angle < 0 ? angle + 360f : angle; }

        public Transform root { get { return parent == null ? this : parent.root; } }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            position = world;
        }

        public Transform FindChild(string childName)
        {
            foreach (Transform child in children)
                if (child.name == childName) return child;
            return null;
        }

        /// <summary>
        /// Adds the offset to localPosition without rotating it, whereas Unity's Translate(x, y, z)
        /// by default moves along the object's own rotated axes.
        /// </summary>
        public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }

        /// <summary>
        /// Adds the angles to the stored Euler angles, whereas Unity composes rotations as
        /// quaternions, so results can differ once rotations about different axes combine.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) { eulerAngles = euler + new Vector3(xAngle, yAngle, zAngle); }

        internal override void ResetCopy() { parent = null; children = new List<Transform>(); }
    }

    /// <summary>The stand-in gives every object a RectTransform; UI layout is not modelled.</summary>
    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal override void ResetCopy() { awoken = false; started = false; }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
