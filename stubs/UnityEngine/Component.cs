// Stand-in for the Unity engine's Component.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool isDestroyed
        {
            get { return gameObject.isDestroyed; }
        }

        /// <summary>
        /// Adds a missing T here through GameObject; Unity returns null.
        /// </summary>
        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }
}
