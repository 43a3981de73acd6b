// Stand-in for Unity 4 UnityEngine.Input (touch and keys), plus the host's input injection and the
// per-frame hooks EngineHost calls: HostBeginFrame, HostEndFrame, HostReset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static bool sHasPendingTouch, sHasTouch, sHasPendingSecond, sHasSecond;
		static Touch sPendingTouch, sTouch, sPendingSecond, sSecond;
		static List<KeyCode> sPendingKeys = new List<KeyCode>();
		static List<KeyCode> sKeys = new List<KeyCode>();

		public static int touchCount { get { return sHasTouch ? (sHasSecond ? 2 : 1) : 0; } }
		public static Touch GetTouch(int iIndex)
		{
			if (iIndex == 1 && sHasTouch && sHasSecond) {
				return sSecond;
			}
			if (!sHasTouch || iIndex != 0) {
				throw new ArgumentException("Index out of bounds.");
			}
			return sTouch;
		}
		public static bool GetKeyDown(KeyCode iKey) { return sKeys.Contains(iKey); }

		// host: the one touch of the next frame
		public static void InjectTouch(Vector2 iPosition, TouchPhase iPhase)
		{
			sPendingTouch.mPosition = iPosition;
			sPendingTouch.mPhase = iPhase;
			sHasPendingTouch = true;
		}

		// host: two touches (a pinch) for the next frame
		public static void InjectTouch(Vector2 iPosition, Vector2 iSecondPosition, TouchPhase iPhase)
		{
			InjectTouch(iPosition, iPhase);
			sPendingSecond.mPosition = iSecondPosition;
			sPendingSecond.mPhase = iPhase;
			sHasPendingSecond = true;
		}

		// host: a key pressed in the next frame
		public static void InjectKeyDown(KeyCode iKey) { sPendingKeys.Add(iKey); }

		// the pending touch becomes the frame's, moved by the distance from the last one
		static bool Take(ref bool iHasPending, Touch iPending, ref Touch iTouch)
		{
			if (iHasPending) {
				iPending.mDeltaPosition = iPending.mPhase == TouchPhase.Began ? Vector2.zero : iPending.mPosition - iTouch.mPosition;
				iTouch = iPending;
			}
			bool lHas = iHasPending;
			iHasPending = false;
			return lHas;
		}

		internal static void HostBeginFrame()
		{
			sHasTouch = Take(ref sHasPendingTouch, sPendingTouch, ref sTouch);
			sHasSecond = Take(ref sHasPendingSecond, sPendingSecond, ref sSecond);
			sKeys.Clear();
			sKeys.AddRange(sPendingKeys);
			sPendingKeys.Clear();
			AndroidJNI.HostBeginFrame();
		}

		// the stand-ins' work of the frame (Time.deltaTime still the frame's), then the frame's input is gone
		internal static void HostEndFrame()
		{
			foreach (Animation lAnimation in GameObject.FindLive<Animation>()) {
				lAnimation.HostTick();
			}
			foreach (NavMeshAgent lAgent in GameObject.FindLive<NavMeshAgent>()) {
				lAgent.HostTick();
			}
			foreach (AudioSource lSource in GameObject.FindLive<AudioSource>()) {
				lSource.HostTick();
			}
			sHasTouch = sHasSecond = false;
			sKeys.Clear();
		}

		internal static void HostReset()
		{
			sHasTouch = sHasPendingTouch = sHasSecond = sHasPendingSecond = false;
			sKeys.Clear();
			sPendingKeys.Clear();
			Resources.HostReset();
			PlayerPrefs.HostReset();
			AndroidJNI.HostReset();
		}
	}

	public struct Touch
	{
		internal Vector2 mPosition, mDeltaPosition;
		internal TouchPhase mPhase;
		public Vector2 position { get { return mPosition; } }
		public TouchPhase phase { get { return mPhase; } }
		public Vector2 deltaPosition { get { return mDeltaPosition; } }
	}
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }
	public enum KeyCode { Escape = 27 }
}
