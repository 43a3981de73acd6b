// Stand-in for Unity 4 UnityEngine rendering parts: Renderer, MeshRenderer, Material, ParticleSystem.
// Nothing is drawn; they keep the state the scripts set and read (enabled, colours, emission).
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool mEnabled = true;
		Material mSharedMaterial, mInstance;
		int mInstanceOwner;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		// this renderer's own copy (a clone of this renderer makes its own) of the shared material, made on the first read, as in Unity
		public Material material
		{
			get
			{
				if (mInstance == null || !ReferenceEquals(mInstance, mSharedMaterial) || mInstanceOwner != Periphery.Id(this)) {
					mInstance = mSharedMaterial != null ? new Material(mSharedMaterial) : new Material();
					mSharedMaterial = mInstance;
					mInstanceOwner = Periphery.Id(this);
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
		bool mEnableEmission = true, mIsPlaying;
		float mStartSize = 1f;
		int mEmitted;
		public bool enableEmission { set { mEnableEmission = value; } }
		public float startSize { set { mStartSize = value; } }
		public void Play() { mIsPlaying = true; }
		public void Stop() { mIsPlaying = false; }
		public void Emit(int iCount) { mEmitted += iCount; }
	}
}
