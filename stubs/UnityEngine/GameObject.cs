// Stand-in for the Unity engine's GameObject. With no scene files, GetComponent adds a missing
// component, and AddComponent fills the new component's empty public GameObject and Component
// fields with new child objects named after the field, as a loaded scene would.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class GameObject : Object
    {
        readonly List<Component> components = new List<Component>();
        bool destroyed;

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }

        public GameObject(string name = "New Game Object") : this(name, null)
        {
        }

        internal GameObject(string name, Transform parent, bool isAsset = false)
        {
            this.name = name;
            activeSelf = true;
            // The Transform is kept out of the component list. As a result,
            // GetComponents<Component>() omits it and GetComponent<Transform>() adds a second
            // Transform. In Unity, both calls find the object's own Transform.
            transform = new Transform();
            transform.gameObject = this;
            transform.parent = parent;
            if (!isAsset)
            {
                Engine.liveObjects.Add(this);
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        internal override bool isDestroyed
        {
            get { return destroyed; }
        }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // On deactivation this only clears the flag, so nothing is called; Unity calls
            // OnDisable.
            activeSelf = value;
            if (activeInHierarchy)
            {
                AwakeTree();
            }
        }

        void AwakeTree()
        {
            foreach (Component component in components.ToArray())
            {
                (component as MonoBehaviour)?.CallAwake();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.AwakeTree();
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.GetValue(component) != null)
                {
                    continue;
                }
                if (field.FieldType == typeof(GameObject))
                {
                    field.SetValue(component, new GameObject(field.Name, transform));
                }
                else if (typeof(Component).IsAssignableFrom(field.FieldType) && field.FieldType != typeof(Transform))
                {
                    field.SetValue(component, new GameObject(field.Name, transform).AddComponent(field.FieldType));
                }
            }
            if (activeInHierarchy)
            {
                (component as MonoBehaviour)?.CallAwake();
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            return AddComponent<T>();
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (Component component in components)
            {
                if (component is T)
                {
                    found.Add((T)component);
                }
            }
            return found.ToArray();
        }

        internal void RemoveComponent(Component component)
        {
            components.Remove(component);
        }

        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (Component component in components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(component, null);
                    received = true;
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            destroyed = true;
            transform.parent = null;
            Engine.liveObjects.Remove(this);
            Engine.StopCoroutines(this);
        }
    }
}
