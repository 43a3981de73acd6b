// Stand-in for Unity 4 UnityEngine.AndroidJNI as used against the game's Android activity: every class,
// field and method resolves to a non-zero id; the activity's methods act on readable host state:
// InitializeAdView / TerminateAdView show and hide the banner (BannerShown), OpenReviews counts a
// review request (ReviewRequests); ShowFullScreenAds, the ad closing at once, sends
// OnFinishFullScreenAds to the GameObject named Native on the next frame;
// GetApplicationURL answers the store page of the activity's package.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class AndroidJNI
	{
		static List<string> sNames = new List<string>();
		static int sPendingAdsClose;

		public static bool BannerShown { get; private set; }
		public static int ReviewRequests { get; private set; }

		// ids are 1-based indices into sNames
		static IntPtr Id(string iName)
		{
			sNames.Add(iName);
			return new IntPtr(sNames.Count);
		}
		static string NameOf(IntPtr iId)
		{
			int lIndex = iId.ToInt32() - 1;
			return lIndex >= 0 && lIndex < sNames.Count ? sNames[lIndex] : null;
		}

		public static IntPtr FindClass(string iName) { return Id(iName); }
		public static void ExceptionClear() { }
		public static IntPtr GetStaticFieldID(IntPtr iClass, string iName, string iSignature) { return Id(iName); }
		// the static field holds the activity: its handle names the activity's class
		public static IntPtr GetStaticObjectField(IntPtr iClass, IntPtr iField) { return Id(NameOf(iClass)); }
		public static IntPtr NewGlobalRef(IntPtr iObject) { return iObject; }
		public static void DeleteGlobalRef(IntPtr iObject) { }
		public static IntPtr GetMethodID(IntPtr iClass, string iName, string iSignature) { return Id(iName); }
		public static IntPtr NewStringUTF(string iBytes) { return Id(iBytes); }

		public static string CallStringMethod(IntPtr iObject, IntPtr iMethod, jvalue[] iArgs)
		{
			string lClass = NameOf(iObject);
			if (NameOf(iMethod) == "GetApplicationURL" && lClass != null) {
				return "market://details?id=" + lClass.Substring(0, Math.Max(lClass.LastIndexOf('/'), 0)).Replace('/', '.');
			}
			return null;
		}

		public static void CallVoidMethod(IntPtr iObject, IntPtr iMethod, jvalue[] iArgs)
		{
			switch (NameOf(iMethod)) {
			case "InitializeAdView": BannerShown = true; break;
			case "TerminateAdView": BannerShown = false; break;
			case "OpenReviews": ++ReviewRequests; break;
			case "ShowFullScreenAds": ++sPendingAdsClose; break;
			}
		}

		internal static void HostBeginFrame()
		{
			for (; sPendingAdsClose > 0; --sPendingAdsClose) {
				GameObject lNative = GameObject.Find("Native");
				if (lNative != null) {
					lNative.SendMessage("OnFinishFullScreenAds");
				}
			}
		}

		internal static void HostReset()
		{
			sNames.Clear();
			sPendingAdsClose = 0;
			BannerShown = false;
			ReviewRequests = 0;
		}
	}

	public struct jvalue
	{
		public bool z;
		public byte b;
		public char c;
		public short s;
		public int i;
		public long j;
		public float f;
		public double d;
		public IntPtr l;
	}
}
