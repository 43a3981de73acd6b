/*
 * Bridges static C# calls to an Android activity through raw JNI. Initialize looks up the activity
 * class and takes a global reference to the instance in its static field. It also caches the
 * method IDs that the public JNI wrappers use. Activity lifecycle callbacks re-run Initialize or
 * clear the initialized flag. The full-screen ad flag is raised when an ad is shown and cleared by
 * a callback, with Game.UpdateReleaseAd called after each change.
 */
using UnityEngine;

public class Native : EL_Singleton<Native> {
	#region Define
	private const string ACTIVITY_PACKAGE = "com/summer/time/studio/AnimalsJewel";
	private const string ACTIVITY_CLASS_NAME = "MainActivity";
	#endregion

	#region Variable
	/// <summary>
	/// One default jvalue is passed to every no-argument Java method called here.
	/// </summary>
	private static readonly jvalue[] NO_PARAMS = new jvalue[] { new jvalue() };
	#endregion

	#region Accessor
	private static bool sIsInitialize = false;
	private static bool sIsFullScreenAds = false;
	#endregion

	#region Variable_JNI
	/// <summary>
	/// A JNI global reference, so the activity stays valid after Initialize returns. A local
	/// reference would not outlive the call.
	/// </summary>
	private static System.IntPtr sReference_Activity = System.IntPtr.Zero;
	private static System.IntPtr sFunction_GetApplicationURL = System.IntPtr.Zero;
	private static System.IntPtr sFunction_OpenReviews = System.IntPtr.Zero;
	private static System.IntPtr sFunction_InitializeAdView = System.IntPtr.Zero;
	private static System.IntPtr sFunction_TerminateAdView = System.IntPtr.Zero;
	private static System.IntPtr sFunction_ShowFullScreenAds = System.IntPtr.Zero;
	#endregion

	#region Accessor_JNI
	#endregion

	#region Public
	public static bool IsInitialize() {
		return sIsInitialize;
	}

	public static bool IsFullScreenAds() {
		return sIsFullScreenAds;
	}
	#endregion

	#region Public_JNI
	/// <summary>
	/// Every JNI wrapper expects Initialize to have filled the cached reference and method IDs;
	/// IsInitialize reports whether it did.
	/// </summary>
	public static string GetApplicationURL() {
		string aResult = null;

		aResult = AndroidJNI.CallStringMethod(sReference_Activity, sFunction_GetApplicationURL, NO_PARAMS);

		return aResult;
	}

	public static void OpenReviews() {
		AndroidJNI.CallVoidMethod(sReference_Activity, sFunction_OpenReviews, NO_PARAMS);
	}

	public static void InitializeAdView() {
		AndroidJNI.CallVoidMethod(sReference_Activity, sFunction_InitializeAdView, NO_PARAMS);
	}

	public static void TerminateAdView() {
		AndroidJNI.CallVoidMethod(sReference_Activity, sFunction_TerminateAdView, NO_PARAMS);
	}

	/// <summary>
	/// The flag is set before Game.UpdateReleaseAd runs, so IsFullScreenAds already reads true
	/// during that call.
	/// </summary>
	public static void ShowFullScreenAds() {
		sIsFullScreenAds = true;
		Game.UpdateReleaseAd();
		AndroidJNI.CallVoidMethod(sReference_Activity, sFunction_ShowFullScreenAds, NO_PARAMS);
	}
	#endregion

	#region Override
	protected override void Initialize() {
		string aClassName = CombinePackage(ACTIVITY_PACKAGE, ACTIVITY_CLASS_NAME);
		System.IntPtr aClass = AndroidJNI.FindClass(aClassName);

		// FindClass leaves a pending Java exception on failure. It is cleared so later JNI calls
		// can run, and sIsInitialize stays false.
		if (System.IntPtr.Zero.Equals(aClass)) {
			Debug.LogError(string.Format("Class \"{0}\" is not found.", aClassName));
			AndroidJNI.ExceptionClear();
			return;
		}

		// Reads the activity instance from a static field typed as the activity class itself.
		System.IntPtr aInstanceField = AndroidJNI.GetStaticFieldID(aClass, "sInstance", EL_JNISignature.Class(aClassName));
		System.IntPtr aRefAPI = AndroidJNI.GetStaticObjectField(aClass, aInstanceField);
		// The reference to an earlier activity is let go before the current one is taken.
		if (!System.IntPtr.Zero.Equals(sReference_Activity)) {
			AndroidJNI.DeleteGlobalRef(sReference_Activity);
		}
		sReference_Activity = AndroidJNI.NewGlobalRef(aRefAPI);

		// The JNI descriptors give GetApplicationURL a String return and give the other four a
		// void (V) return.
		sFunction_GetApplicationURL = AndroidJNI.GetMethodID(aClass, "GetApplicationURL", EL_JNISignature.Function("Ljava/lang/String;"));
		sFunction_OpenReviews = AndroidJNI.GetMethodID(aClass, "OpenReviews", EL_JNISignature.Function("V"));
		sFunction_InitializeAdView = AndroidJNI.GetMethodID(aClass, "InitializeAdView", EL_JNISignature.Function("V"));
		sFunction_TerminateAdView = AndroidJNI.GetMethodID(aClass, "TerminateAdView", EL_JNISignature.Function("V"));
		sFunction_ShowFullScreenAds = AndroidJNI.GetMethodID(aClass, "ShowFullScreenAds", EL_JNISignature.Function("V"));

		// Set only after every method ID has been looked up.
		sIsInitialize = true;
	}
	#endregion

	#region Callback
	/// <summary>
	/// Re-runs Initialize so the global reference and method IDs point at the newly created
	/// activity.
	/// </summary>
	private void OnCreateActivity() {
		Initialize();
	}

	/// <summary>
	/// Only the flag is cleared here; the global reference is released on the next Initialize.
	/// </summary>
	private void OnDestroyActivity() {
		sIsInitialize = false;
	}

	private void OnFinishFullScreenAds() {
		sIsFullScreenAds = false;
		Game.UpdateReleaseAd();
	}

	#endregion

#region Static

	private static string CombinePackage(string iFirst, string iSecond)
	{
		return (iFirst + "/" + iSecond);
	}

	/// <summary>
	/// Each element fills the jvalue field for its exact runtime type. A null element throws at
	/// GetType.
	/// </summary>
	private static jvalue[] MakeParams(params object[] iParams)
	{
		jvalue[] aResult = new jvalue[iParams.Length];
		for (int i=0; i<iParams.Length; ++i) {
			jvalue aParameter = new jvalue();
			var aParam = iParams[i];
			var aType = aParam.GetType();
			if(aType == typeof(bool)) {
				aParameter.z = (bool)aParam;
			}
			else if(aType == typeof(byte)) {
				aParameter.b = (byte)aParam;
			}
			else if(aType == typeof(char)) {
				aParameter.c = (char)aParam;
			}
			else if (aType == typeof(short)) {
				aParameter.s = (short)aParam;
			}
			else if (aType == typeof(int)) {
				aParameter.i = (int)aParam;
			}
			else if (aType == typeof(long)) {
				aParameter.j = (long)aParam;
			}
			else if (aType == typeof(float)) {
				aParameter.f = (float)aParam;
			}
			else if (aType == typeof(double)) {
				aParameter.d = (double)aParam;
			}
			else if (aType == typeof(string)) {
				// Strings become new Java strings whose handles go into the object field.
				aParameter.l = AndroidJNI.NewStringUTF((string)aParam);
			}
			else {
				// Any other type must unbox to IntPtr, or the cast throws InvalidCastException.
				aParameter.l = (System.IntPtr)aParam;
			}

			aResult[i]	= aParameter;
		}

		return aResult;
	}
#endregion
}
