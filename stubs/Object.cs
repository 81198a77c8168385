// Stand-in for UnityEngine.Object (the Unity engine is not here): names, Destroy at the end of the
// frame or after a delay, DontDestroyOnLoad, Instantiate cloning a whole hierarchy,
// FindObjectOfType, and Unity's rule that a destroyed object compares equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f)
        {
            if (Alive(obj))
                Frames.ScheduleDestroy(obj, Time.time + t);
        }

        // The object (a root) outlives SceneManager.LoadScene.
        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).kept = true;

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T found in FindObjectsOfType<T>())
                return found;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Frames.Live())
                foreach (Component c in go.components)
                    if (c is T t && Alive(c))
                        found.Add(t);
            return found.ToArray();
        }

        public static GameObject Instantiate(GameObject original, Transform parent) => Clone(original, parent, null, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Clone(original, null, position, rotation);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, position, rotation);

        static GameObject Clone(GameObject original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            copy.name = original.name + "(Clone)";
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform))
                    Remap(c, map);
            if (parent != null)
                copy.transform.Attach(parent);
            if (position.HasValue)
                copy.transform.position = position.Value;
            if (rotation.HasValue)
                copy.transform.rotation = rotation.Value;
            if (copy.activeInHierarchy)
                copy.Activation(true);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.CopyLocal(source.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform)
                    continue;
                var copy = (Component)c.MemberwiseClone();
                copy.gameObject = go;
                if (copy is Behaviour b)
                    b.awoken = b.started = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.Attach(go.transform);
            return go;
        }

        // Fields that point inside the original hierarchy point inside the clone; lists, arrays and
        // dictionaries are copied so the clone does not share them with the original.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Object o && !ReferenceEquals(o, null) && map.TryGetValue(o, out Object mapped))
                        f.SetValue(c, mapped);
                    else if (value is Array array)
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m))
                                copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                    else if (value is IList list)
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object e in list)
                            copy.Add(e is Object eo && map.TryGetValue(eo, out Object m) ? m : e);
                        f.SetValue(c, copy);
                    }
                    else if (value is IDictionary)
                        f.SetValue(c, Activator.CreateInstance(value.GetType(), value));
                }
            }
        }
    }
}
