// Stand-in for the Unity engine's SystemLanguage.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        English
    }
}
