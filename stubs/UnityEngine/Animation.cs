// Stand-in for Unity 4 legacy UnityEngine.Animation, AnimationState and AnimationClip. Nothing is
// animated: a playing state's time runs on by Time.deltaTime x speed; at the end of its clip a state
// stops (Default, time back to 0), wraps (Loop) or keeps playing with time running past
// the end (ClampForever). The clips come from the view:
//   <Animation clip="Idle" playAutomatically="false">
//     <clips> <Item name="Idle" length="1.5" wrapMode="Loop"/> <Item name="Open" length="0.5" wrapMode="ClampForever"/> </clips>
//   </Animation>
// `clip` is the default clip's name (Play()); playAutomatically (default true) plays it on the first frame.
// A field of type AnimationClip written as a plain name (e.g. Hold="Hold") is a clip of that name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public AnimationClip[] clips;
		public bool playAutomatically = true;
		AnimationClip mClip;
		// not copied by Instantiate: a clone builds its own states and plays automatically itself
		[NonSerialized] Dictionary<string, AnimationState> mStates;
		[NonSerialized] bool mAutoPlayed;

		public AnimationClip clip { get { return mClip; } set { mClip = value; } }

		Dictionary<string, AnimationState> States()
		{
			if (mStates == null) {
				mStates = new Dictionary<string, AnimationState>();
				if (clips != null) {
					foreach (AnimationClip lClip in clips) {
						mStates[lClip.name] = new AnimationState(lClip);
					}
				}
			}
			return mStates;
		}

		public AnimationState this[string iName] { get { AnimationState lState; States().TryGetValue(iName, out lState); return lState; } }

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState lState in States().Values) {
					if (lState.mIsPlaying) {
						return true;
					}
				}
				return false;
			}
		}

		public bool IsPlaying(string iName) { AnimationState lState = this[iName]; return lState != null && lState.mIsPlaying; }

		public bool Play() { return mClip != null && Play(mClip.name); }

		// stops the others; a state already playing goes on from its time
		public bool Play(string iName)
		{
			AnimationState lState = this[iName];
			if (lState == null) {
				Debug.LogWarning("The animation state " + iName + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState lOther in States().Values) {
				if (lOther != lState) {
					lOther.mIsPlaying = false;
					lOther.time = 0f;
				}
			}
			lState.mIsPlaying = true;
			return true;
		}

		public void CrossFade(string iName) { Play(iName); }
		public void CrossFade(string iName, float iFadeLength) { Play(iName); }

		public void Stop()
		{
			foreach (AnimationState lState in States().Values) {
				lState.mIsPlaying = false;
				lState.time = 0f;
			}
		}

		public void Sample() { }

		internal void HostTick()
		{
			if (!enabled) {
				return;
			}
			if (!mAutoPlayed) {
				mAutoPlayed = true;
				if (playAutomatically && !isPlaying) {
					Play();
				}
			}
			foreach (AnimationState lState in States().Values) {
				if (lState.mIsPlaying) {
					lState.Advance(Time.deltaTime);
				}
			}
		}
	}

	public class AnimationState
	{
		internal AnimationClip mClip;
		internal bool mIsPlaying;
		float mTime, mSpeed = 1f;

		internal AnimationState(AnimationClip iClip) { mClip = iClip; }

		public float time { get { return mTime; } set { mTime = value; } }
		public float speed { get { return mSpeed; } set { mSpeed = value; } }
		public float length { get { return mClip.length; } }
		public float normalizedTime { get { return mClip.length > 0f ? mTime / mClip.length : 1f; } }

		internal void Advance(float iDeltaTime)
		{
			mTime += iDeltaTime * mSpeed;
			float lLength = mClip.length;
			if (mTime >= 0f && mTime <= lLength) {
				return;
			}
			switch (mClip.wrapMode) {
			case WrapMode.ClampForever:
				break;
			case WrapMode.Loop:
				mTime = lLength > 0f ? mTime - (float)Math.Floor(mTime / lLength) * lLength : 0f;
				break;
			default:
				mIsPlaying = false;
				mTime = 0f;
				break;
			}
		}
	}

	public class AnimationClip : Object
	{
		float mLength;
		public float length { get { return mLength; } internal set { mLength = value; } }
		public WrapMode wrapMode;
	}

	public enum WrapMode { Default = 0, Loop = 2, ClampForever = 8 }
}
