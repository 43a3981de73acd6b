// Stand-in for Unity 4 UnityEngine.AudioSource and AudioClip: no sound; a source "plays" its clip for
// the clip's length in real time (or until stopped when looping). A source given no clip holds a blank
// clip of length 0, standing in for the sound art that is not written. Views may set clip (`@Folder/Name`),
// volume and loop on an <AudioSource/>.

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		AudioClip mClip = new AudioClip();
		float mVolume = 1f, mTime;
		bool mLoop, mIsPlaying;

		public AudioClip clip { get { return mClip; } set { mClip = value; } }
		public bool isPlaying { get { return mIsPlaying; } }
		public bool loop { get { return mLoop; } set { mLoop = value; } }
		public float volume { get { return mVolume; } set { mVolume = Mathf.Clamp(value, 0f, 1f); } }
		public void Play() { mTime = 0f; mIsPlaying = mClip != null && (mLoop || mClip.length > 0f); }
		public void Stop() { mIsPlaying = false; mTime = 0f; }

		// sound is not slowed by Time.timeScale
		internal void HostTick()
		{
			if (mIsPlaying && enabled && !mLoop) {
				mTime += EngineHost.cFrameSeconds;
				mIsPlaying = mTime < mClip.length;
			}
		}
	}

	public class AudioClip : Object
	{
		float mLength;
		public float length { get { return mLength; } internal set { mLength = value; } }
	}
}
