// Stand-in for the Unity engine's Application: scene loads go to the frame loop, a URL is printed.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        public static void LoadLevel(string name)
        {
            new AsyncOperation(name);
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }
    }
}
