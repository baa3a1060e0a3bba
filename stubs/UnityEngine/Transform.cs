// Stand-in for the Unity engine's Transform: parent and children, position, scale and local euler
// angles (in degrees; only y, the turn about the vertical axis, is used). Find makes a missing
// child, as no scene file holds them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string childName in path.Split('/'))
            {
                Transform child = found.children.Find(item => item.name == childName);
                found = child ?? new GameObject(childName, found).transform;
            }
            return found;
        }
    }
}
