// Stand-in for the Unity engine's SceneManager.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return new AsyncOperation(sceneName);
        }
    }
}
