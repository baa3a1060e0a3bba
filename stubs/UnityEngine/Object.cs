// Stand-in for the Unity engine's Object: names, cloning, destroying and finding live objects.
using System;

namespace UnityEngine
{
    public class Object
    {
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal virtual bool isDestroyed
        {
            get { return false; }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject;
            // Only GameObjects are cloned here, and any other original gives null; Unity also
            // clones a component's GameObject and returns the copied component.
            if (source == null)
            {
                return null;
            }

            GameObject copy = Clone(source, parent);
            copy.name = source.name + "(Clone)";
            return copy as T;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = Instantiate(original, parent) as GameObject;
            if (copy != null)
            {
                // Only the position is applied. The rotation argument is ignored, whereas Unity
                // sets it.
                copy.transform.position = position;
            }
            return copy;
        }

        static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject copy = new GameObject(source.name, parent);
            foreach (Component component in source.GetComponents<Component>())
            {
                // Only component types are copied: the new instances start from their defaults,
                // unlike Unity, which copies the serialized field values.
                copy.AddComponent(component.GetType());
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                Clone(child.gameObject, copy.transform);
            }
            copy.SetActive(source.activeSelf);
            return copy;
        }

        /// <summary>
        /// Destruction happens at once here; Unity delays it until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                gameObject.DestroyTree();
            }
            else if (obj is Component)
            {
                ((Component)obj).gameObject.RemoveComponent((Component)obj);
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectOfType(typeof(T)) as T;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject gameObject in Engine.liveObjects.ToArray())
            {
                if (!gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(gameObject))
                {
                    return gameObject;
                }
                foreach (Component component in gameObject.GetComponents<Component>())
                {
                    if (type.IsInstanceOfType(component))
                    {
                        return component;
                    }
                }
            }
            return null;
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.isDestroyed;
            bool bNull = ReferenceEquals(b, null) || b.isDestroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return this == other as Object;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
