// Stand-in for Unity 4 UnityEngine: Rendering
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get { return false; } set { } }
        public Material material { get { return null; } }
        public Material sharedMaterial { set { } }  // write-only in the scripts
    }
    public class MeshRenderer : Renderer { }
    public class Material : Object
    {
        public Material(Material source) { }
        public Color color { get { return default(Color); } set { } }
        public void SetColor(string propertyName, Color color) { }
    }
    public class ParticleSystem : Component
    {
        public bool enableEmission { set { } }  // write-only in the scripts
        public float startSize { set { } }  // write-only in the scripts
        public void Play() { }
        public void Stop() { }
        public void Emit(int count) { }
    }
}
