// Stand-in for UnityEngine.Transform in 2D: a position, a turn about z and a scale, composed through
// the parents. Written for this project; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        float angle;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the local values.</summary>
        public Transform parent
        {
            get => parentTransform;
            // Unlike Unity, whose parent setter keeps the world position, this keeps the local
            // values, so the world pose follows the new parent.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only a direct child's name matches here, with no slash paths as Unity's Find takes.
        /// </summary>
        public Transform Find(string n) => children.Find(c => c.gameObject.name == n);

        float worldAngle => parent == null ? angle : parent.worldAngle + angle;
        internal Vector3 lossyScale => parent == null ? localScale : new Vector3(parent.lossyScale.x * localScale.x, parent.lossyScale.y * localScale.y, 1);

        static float Wrap(float a) => ((a % 360f) + 360f) % 360f;

        static Vector3 Turn(float degrees, Vector3 v)
        {
            float r = degrees * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 v = Turn(angle, new Vector3(p.x * localScale.x, p.y * localScale.y, p.z)) + localPosition;
            return parent == null ? v : parent.TransformPoint(v);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Turn(-angle, (parent == null ? p : parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Vector3 localEulerAngles
        {
            get => new Vector3(0, 0, Wrap(angle));
            set => angle = Wrap(value.z);
        }

        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, Wrap(worldAngle));
            set => angle = Wrap(value.z - (parent == null ? 0 : parent.worldAngle));
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, worldAngle);
            set => eulerAngles = value.eulerAngles;
        }

        public Vector3 up => Turn(worldAngle, new Vector3(0, 1, 0));

        /// <summary>Moves in the object's own space.</summary>
        public void Translate(Vector3 translation) => position += Turn(worldAngle, translation);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

        /// <summary>
        /// xAngle and yAngle are ignored, unlike Unity, which also turns about x and y.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle) => angle = Wrap(angle + zAngle);
    }
}
