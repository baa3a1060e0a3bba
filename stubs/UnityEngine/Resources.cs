// Stand-in for the Unity engine's Resources: reads the Resources folder beside the program. A
// prefab placeholder file gives a new empty GameObject named after it; a text file a TextAsset.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".prefab"))
            {
                return new GameObject(Path.GetFileName(path), null, true);
            }
            if (File.Exists(file + ".json"))
            {
                return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file + ".json") };
            }
            return null;
        }
    }
}
