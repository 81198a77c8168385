// Stand-in for UnityEngine.GameObject (the Unity engine is not here): tag, layer, active state,
// components, Find by name or tag among active objects, and SendMessage, which is how the host
// delivers trigger and collision messages to every script on the object.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true;
        internal bool asset;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Frames.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !asset && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy)
                Activation(activeInHierarchy);
        }

        // Awake and OnEnable when the object becomes active in the scene, OnDisable and the end of
        // its coroutines when it stops being active.
        internal void Activation(bool on)
        {
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour m))
                    continue;
                if (on)
                {
                    if (!m.awoken)
                    {
                        m.awoken = true;
                        m.Message("Awake");
                    }
                    if (m.enabled)
                        m.Message("OnEnable");
                }
                else
                {
                    if (m.enabled)
                        m.Message("OnDisable");
                    Frames.StopCoroutines(m, null);
                }
            }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.active)
                    child.gameObject.Activation(on);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour script)
                Serialize(script);
            if (c is MonoBehaviour m && activeInHierarchy)
            {
                m.awoken = true;
                m.Message("Awake");
                m.Message("OnEnable");
            }
            return c;
        }

        // As Unity's serializer does: a script's public strings start empty, its arrays and lists
        // start with no elements, never null.
        static void Serialize(MonoBehaviour script)
        {
            foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(script) != null)
                    continue;
                if (f.FieldType == typeof(string))
                    f.SetValue(script, "");
                else if (f.FieldType.IsArray)
                    f.SetValue(script, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(script, Activator.CreateInstance(f.FieldType));
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default;
        }

        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (c.GetType().Name == type)
                    return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default;
            T own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
            {
                T found = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent<T>() : default;
                if (found != null)
                    return found;
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
                return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour m && Alive(m))
                    m.Message(methodName, value);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in Frames.Live())
                if (go.name == name)
                    return go;
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in Frames.Live())
                if (go.tag == tag)
                    found.Add(go);
            return found.ToArray();
        }
    }
}
