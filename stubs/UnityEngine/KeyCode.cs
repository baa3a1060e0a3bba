// Stand-in for the Unity engine's KeyCode: the back key.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape
    }
}
