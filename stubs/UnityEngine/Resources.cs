// Stand-in for Unity 4 UnityEngine: Resources
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path, Type systemTypeInstance) { return null; }
        public static AsyncOperation UnloadUnusedAssets() { return null; }
    }
}
