// Stand-in for UnityEngine.Transform (the Unity engine is not here), in 2D: position, rotation about
// z and scale, local to the parent; children follow their parent, and setting the parent keeps the
// world position.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Vector3 local;
        float angle;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localScale = Vector3.one;

        public Vector3 localPosition { get => local; set => local = value; }

        public Vector3 position
        {
            get => parentTransform is null ? local : parentTransform.TransformPoint(local);
            set => local = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        float worldAngle => angle + (parentTransform is null ? 0f : parentTransform.worldAngle);

        /// <summary>
        /// Only the z part of a set value is kept, so x and y are dropped, whereas Unity would also
        /// tilt the object about those axes.
        /// </summary>
        public Vector3 localEulerAngles { get => new Vector3(0, 0, Mathf.Repeat(angle, 360f)); set => angle = value.z; }

        public Vector3 eulerAngles { get => new Vector3(0, 0, Mathf.Repeat(worldAngle, 360f)); set => angle += value.z - worldAngle; }

        public Quaternion rotation { get => Quaternion.Euler(0, 0, worldAngle); set => eulerAngles = new Vector3(0, 0, value.angle); }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                float turn = worldAngle;
                Attach(value);
                position = world;
                angle += turn - worldAngle;
            }
        }

        internal void Attach(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }

        internal void CopyLocal(Transform other)
        {
            local = other.local;
            angle = other.angle;
            localScale = other.localScale;
        }

        Vector3 TransformPoint(Vector3 point) => position + Quaternion.Euler(0, 0, worldAngle) * Vector3.Scale(point, localScale);

        Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Euler(0, 0, -worldAngle) * (point - position);
            return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
        }

        static float Divide(float a, float b) => b == 0 ? 0 : a / b;

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                    if (child.gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                if (next is null)
                    return null;
                current = next;
            }
            return current;
        }

        public void Translate(Vector3 translation) => position += rotation * translation;

        /// <summary>
        /// Only eulers.z turns the object here; Unity's Rotate would also rotate about x and y.
        /// </summary>
        public void Rotate(Vector3 eulers) => angle += eulers.z;
    }
}
