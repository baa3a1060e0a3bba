// Stand-in for the Unity engine's AsyncOperation: a scene load, done at the end of the frame in
// which its activation is allowed.
namespace UnityEngine
{
    public class AsyncOperation
    {
        internal readonly string sceneName;
        public bool allowSceneActivation = true;
        public bool isDone;

        internal AsyncOperation(string sceneName)
        {
            this.sceneName = sceneName;
            Engine.pendingLoad = this;
        }

        public float progress
        {
            get { return isDone ? 1f : 0.9f; }
        }
    }
}
