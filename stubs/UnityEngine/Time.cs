// Stand-in for the Unity engine's Time; the frame loop in Engine advances it.
namespace UnityEngine
{
    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float timeScale = 1f;
    }
}
