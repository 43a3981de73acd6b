// Stand-in for the Unity 4 player loop (EngineHost, the host's handle), Time, Application, Debug and small engine types.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	// The host drives frames: input, Start calls, FixedUpdate and trigger messages, Update, coroutines, LateUpdate, end-of-frame Destroy, stand-ins' tick and input cleared.
	public static class EngineHost
	{
		internal const float cFrameSeconds = 1f / 60f;
		const float cFixedSeconds = 0.02f;
		static float sFixedTime;
		static bool sQuitSent;

		// frames begun so far (raised at the start of each Step)
		public static int FrameCount { get; private set; }
		// exceptions thrown by scripts; Unity logs them and goes on, so does this
		public static readonly List<Exception> Exceptions = new List<Exception>();
		// Application.Quit was called (OnApplicationQuit has been sent at the end of that frame)
		public static bool QuitRequested { get { return Application.sQuit; } }

		public static void Step()
		{
			FrameCount++;
			Time.sDeltaTime = cFrameSeconds * Time.sTimeScale;
			Time.sTime += Time.sDeltaTime;
			Time.sRealtime += cFrameSeconds;
			Input.HostBeginFrame();
			MonoBehaviour.RunStarts();
			for (sFixedTime += Time.sDeltaTime; sFixedTime >= cFixedSeconds; sFixedTime -= cFixedSeconds) {
				MonoBehaviour.RunMessage("FixedUpdate");
				Physics.HostStep();
			}
			MonoBehaviour.RunMessage("Update");
			MonoBehaviour.RunCoroutines();
			MonoBehaviour.RunMessage("LateUpdate");
			if (Application.sPendingLevel != null) {
				Application.sLevel = Application.sPendingLevel;
				Application.sPendingLevel = null;
			}
			Object.DestroyPending();
			if (Application.sQuit && !sQuitSent) {
				sQuitSent = true;
				MonoBehaviour.RunMessage("OnApplicationQuit");
			}
			Input.HostEndFrame();
		}

		public static void Step(int iFrames)
		{
			for (int i = 0; i < iFrames; i++) {
				Step();
			}
		}

		// iSeconds of real time, in frames of 1/60 s
		public static void Run(float iSeconds) { Step((int)Math.Ceiling(iSeconds / cFrameSeconds - 0.001)); }

		// destroys every object at once and clears the engine's static state
		public static void Reset()
		{
			Object.HostReset();
			MonoBehaviour.HostReset();
			FrameCount = 0;
			sFixedTime = 0f;
			sQuitSent = false;
			Time.sTime = 0.0;
			Time.sRealtime = 0.0;
			Time.sTimeScale = 1f;
			Time.sDeltaTime = cFrameSeconds;
			Application.sLevel = "";
			Application.sPendingLevel = null;
			Application.sQuit = false;
			Input.HostReset();
			Physics.HostReset();
			Exceptions.Clear();
		}

		internal static void Report(Exception iException)
		{
			Exceptions.Add(iException);
			Console.Error.WriteLine(iException);
		}
	}

	public static class Time
	{
		internal static double sTime, sRealtime;
		internal static float sDeltaTime = EngineHost.cFrameSeconds;
		internal static float sTimeScale = 1f;
		public static float deltaTime { get { return sDeltaTime; } }
		public static float time { get { return (float)sTime; } }
		public static float realtimeSinceStartup { get { return (float)sRealtime; } }
		public static float timeScale { get { return sTimeScale; } set { sTimeScale = value; } }
	}

	public static class Application
	{
		internal static string sLevel = "";
		internal static string sPendingLevel;
		internal static bool sQuit;

		// no scene is loaded; the name is taken at the end of the frame
		public static void LoadLevel(string iName) { sPendingLevel = iName; }
		public static bool isLoadingLevel { get { return sPendingLevel != null; } }
		public static string loadedLevelName { get { return sLevel; } }
		public static void Quit() { sQuit = true; }
		public static SystemLanguage systemLanguage { get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English; } }
		static int sTargetFrameRate = -1;
		public static int targetFrameRate { get { return sTargetFrameRate; } set { sTargetFrameRate = value; } }
	}
	public enum SystemLanguage { English = 10, Japanese = 22 }

	public static class Debug
	{
		public static void LogError(object iMessage) { Console.Error.WriteLine("Error: " + iMessage); }
		public static void LogWarning(object iMessage) { Console.Error.WriteLine("Warning: " + iMessage); }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type mType;
		public RequireComponent(Type iRequiredComponent) { mType = iRequiredComponent; }
	}
}
