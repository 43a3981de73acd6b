// Stand-in for Unity 4 UnityEngine rendering parts: Renderer, MeshRenderer, Material, ParticleSystem.
// Nothing is drawn; they keep the state the scripts set and read (enabled, colours); particles do nothing.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool mEnabled = true;
		Material mSharedMaterial;
		[NonSerialized] Material mInstance;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		// this renderer's own copy (mInstance is not copied, so a clone makes its own) of the shared material, made on the first read, as in Unity
		public Material material
		{
			get
			{
				if (mInstance == null || !ReferenceEquals(mInstance, mSharedMaterial)) {
					mInstance = mSharedMaterial != null ? new Material(mSharedMaterial) : new Material();
					mSharedMaterial = mInstance;
				}
				return mInstance;
			}
		}
		public Material sharedMaterial { set { mSharedMaterial = value; } }
	}
	public class MeshRenderer : Renderer { }

	public class Material : Object
	{
		Color mColor = Color.white;
		internal Material() { }
		public Material(Material iSource) { mColor = iSource.mColor; name = iSource.name; }
		public Color color { get { return mColor; } set { mColor = value; } }
		public void SetColor(string iPropertyName, Color iColor)
		{
			if (iPropertyName == "_Color") {
				mColor = iColor;
			}
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission { set { } }
		public float startSize { set { } }
		public void Play() { }
		public void Stop() { }
		public void Emit(int iCount) { }
	}
}
