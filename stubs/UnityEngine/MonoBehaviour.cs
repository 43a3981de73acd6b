// Stand-in for Unity 4 MonoBehaviour: life-cycle messages, SendMessage by reflection, coroutines and their yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken, mStarted, mStartPending, mEnabledActive;

		static readonly List<MonoBehaviour> sStartPending = new List<MonoBehaviour>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo[]> sMethods = new Dictionary<(Type, string), MethodInfo[]>();

		// ---------------------------------------------------------------- life cycle
		internal static void Activate(MonoBehaviour iBehaviour)
		{
			if ((object)iBehaviour == null || iBehaviour.mDestroyed) {
				return;
			}
			if (!iBehaviour.mAwoken) {
				iBehaviour.mAwoken = true;
				iBehaviour.Call("Awake");
			}
			if (iBehaviour.mEnabled && !iBehaviour.mEnabledActive && !iBehaviour.mDestroyed && iBehaviour.mGameObject.mActiveCached) {
				Enable(iBehaviour);
			}
		}

		static void Enable(MonoBehaviour iBehaviour)
		{
			iBehaviour.mEnabledActive = true;
			iBehaviour.Call("OnEnable");
			if (!iBehaviour.mStarted && !iBehaviour.mStartPending) {
				iBehaviour.mStartPending = true;
				sStartPending.Add(iBehaviour);
			}
		}

		internal static void Deactivate(MonoBehaviour iBehaviour, bool iDestroying)
		{
			if ((object)iBehaviour == null || iBehaviour.mDestroyed) {
				return;
			}
			if (iBehaviour.mEnabledActive) {
				iBehaviour.mEnabledActive = false;
				iBehaviour.Call("OnDisable");
			}
			foreach (Coroutine lCoroutine in sCoroutines.FindAll(z => ReferenceEquals(z.mOwner, iBehaviour))) {
				lCoroutine.mStopped = true;
				sCoroutines.Remove(lCoroutine);
			}
			if (iDestroying && iBehaviour.mAwoken) {
				iBehaviour.Call("OnDestroy");
			}
		}

		internal static void EnabledChanged(MonoBehaviour iBehaviour)
		{
			if ((object)iBehaviour == null || !iBehaviour.mAwoken || iBehaviour.mDestroyed || !iBehaviour.mGameObject.mActiveCached) {
				return;
			}
			if (iBehaviour.mEnabled && !iBehaviour.mEnabledActive) {
				Enable(iBehaviour);
			} else if (!iBehaviour.mEnabled && iBehaviour.mEnabledActive) {
				iBehaviour.mEnabledActive = false;
				iBehaviour.Call("OnDisable");
			}
		}

		internal static void RunStarts()
		{
			// the list grows while Starts run; those not enabled yet stay for later
			for (int i = 0; i < sStartPending.Count; ) {
				MonoBehaviour lBehaviour = sStartPending[i];
				if (lBehaviour.mDestroyed || lBehaviour.mEnabledActive) {
					sStartPending.RemoveAt(i);
					lBehaviour.mStartPending = false;
					if (!lBehaviour.mDestroyed) {
						lBehaviour.mStarted = true;
						lBehaviour.Call("Start");
					}
				} else {
					i++;
				}
			}
		}

		// Update, LateUpdate or FixedUpdate on every started, enabled behaviour of an active object
		internal static void RunMessage(string iName)
		{
			foreach (GameObject lObject in GameObject.sLive.ToArray()) {
				if (!lObject.mActiveCached) {
					continue;
				}
				foreach (Component lComponent in lObject.mComponents.ToArray()) {
					MonoBehaviour lBehaviour = lComponent as MonoBehaviour;
					if ((object)lBehaviour != null && lBehaviour.mStarted && lBehaviour.mEnabledActive && !lBehaviour.mDestroyed) {
						lBehaviour.Call(iName);
					}
				}
			}
		}

		internal static void HostReset()
		{
			sStartPending.Clear();
			sCoroutines.Clear();
		}

		// ---------------------------------------------------------------- messages by name
		// methods named iName, private and inherited ones too; the most derived of each signature
		static MethodInfo[] Methods(Type iType, string iName)
		{
			MethodInfo[] lMethods;
			if (!sMethods.TryGetValue((iType, iName), out lMethods)) {
				List<MethodInfo> lFound = new List<MethodInfo>();
				for (Type lType = iType; lType != null && lType != typeof(MonoBehaviour); lType = lType.BaseType) {
					foreach (MethodInfo lMethod in lType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (lMethod.Name == iName && !lMethod.IsGenericMethodDefinition && !lFound.Exists(z => SameParameters(z, lMethod))) {
							lFound.Add(lMethod);
						}
					}
				}
				lMethods = lFound.ToArray();
				sMethods[(iType, iName)] = lMethods;
			}
			return lMethods;
		}

		static bool SameParameters(MethodInfo iA, MethodInfo iB)
		{
			ParameterInfo[] lA = iA.GetParameters();
			ParameterInfo[] lB = iB.GetParameters();
			if (lA.Length != lB.Length) {
				return false;
			}
			for (int i = 0; i < lA.Length; i++) {
				if (lA[i].ParameterType != lB[i].ParameterType) {
					return false;
				}
			}
			return true;
		}

		// a one-parameter method taking the value, else a parameterless one (preferred when the value is null)
		static MethodInfo Pick(MethodInfo[] iMethods, object iValue, bool iHasValue, out object[] oArguments)
		{
			MethodInfo lNone = null;
			MethodInfo lOne = null;
			foreach (MethodInfo lMethod in iMethods) {
				ParameterInfo[] lParameters = lMethod.GetParameters();
				if (lParameters.Length == 0) {
					lNone = lNone ?? lMethod;
				} else if (lParameters.Length == 1 && iHasValue && lOne == null
					&& (iValue == null ? !lParameters[0].ParameterType.IsValueType : lParameters[0].ParameterType.IsInstanceOfType(iValue))) {
					lOne = lMethod;
				}
			}
			if (lOne != null && (iValue != null || lNone == null)) {
				oArguments = new object[] { iValue };
				return lOne;
			}
			oArguments = null;
			return lNone;
		}

		void Call(string iName)
		{
			object[] lArguments;
			MethodInfo lMethod = Pick(Methods(GetType(), iName), null, false, out lArguments);
			if (lMethod != null) {
				CallMethod(lMethod, null);
			}
		}

		// a script's exception is logged and the frame goes on, as in Unity
		object CallMethod(MethodInfo iMethod, object[] iArguments)
		{
			try {
				return iMethod.Invoke(this, iArguments);
			} catch (TargetInvocationException e) {
				EngineHost.Report(e.InnerException);
				return null;
			}
		}

		// iReach: 0 the object, 1 it and its children, -1 it and its parents; inactive objects get nothing
		internal static void Message(GameObject iObject, string iName, object iValue, bool iHasValue, SendMessageOptions iOptions, int iReach)
		{
			List<GameObject> lTargets = new List<GameObject>();
			if (iReach > 0) {
				iObject.Collect(lTargets);
			} else {
				for (Transform l = iObject.mTransform; (object)l != null; l = iReach < 0 ? l.mParent : null) {
					lTargets.Add(l.mGameObject);
				}
			}
			bool lReceived = false;
			foreach (GameObject lTarget in lTargets) {
				if (lTarget.mDestroyed || !lTarget.activeInHierarchy) {
					continue;
				}
				foreach (Component lComponent in lTarget.mComponents.ToArray()) {
					MonoBehaviour lBehaviour = lComponent as MonoBehaviour;
					if ((object)lBehaviour == null || lBehaviour.mDestroyed) {
						continue;
					}
					object[] lArguments;
					MethodInfo lMethod = Pick(Methods(lBehaviour.GetType(), iName), iValue, iHasValue, out lArguments);
					if (lMethod != null) {
						lReceived = true;
						lBehaviour.CallMethod(lMethod, lArguments);
					}
				}
			}
			if (!lReceived && iOptions == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + iName + " has no receiver!");
			}
		}

		// ---------------------------------------------------------------- coroutines
		public Coroutine StartCoroutine(IEnumerator iRoutine)
		{
			if (!mGameObject.mActiveCached) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine lCoroutine = new Coroutine();
			lCoroutine.mRoutine = iRoutine;
			lCoroutine.mOwner = this;
			sCoroutines.Add(lCoroutine);
			Step(lCoroutine);
			return lCoroutine;
		}

		public Coroutine StartCoroutine(string iMethodName)
		{
			object[] lArguments;
			MethodInfo lMethod = Pick(Methods(GetType(), iMethodName), null, false, out lArguments);
			// A name with no parameterless method of that name makes this throw a
			// NullReferenceException in this stub, whereas Unity logs that the coroutine couldn't
			// be started and goes on.
			return StartCoroutine((IEnumerator)CallMethod(lMethod, null));
		}

		// runs the routine to its next yield
		static void Step(Coroutine iCoroutine)
		{
			bool lMore;
			try {
				lMore = iCoroutine.mRoutine.MoveNext();
			} catch (Exception e) {
				EngineHost.Report(e);
				lMore = false;
			}
			if (iCoroutine.mStopped) {
				return;
			}
			if (!lMore) {
				iCoroutine.mDone = true;
				sCoroutines.Remove(iCoroutine);
				// those waiting on it go on at once
				foreach (Coroutine lWaiter in iCoroutine.mWaiters) {
					if (!lWaiter.mStopped && lWaiter.mWait == iCoroutine) {
						Step(lWaiter);
					}
				}
				return;
			}
			iCoroutine.mFrame = EngineHost.FrameCount;
			iCoroutine.mWait = iCoroutine.mRoutine.Current;
			WaitForSeconds lSeconds = iCoroutine.mWait as WaitForSeconds;
			if (lSeconds != null) {
				iCoroutine.mUntil = Time.sTime + lSeconds.mSeconds;
			}
			Coroutine lInner = iCoroutine.mWait as Coroutine;
			if (lInner != null && !lInner.mDone) {
				lInner.mWaiters.Add(iCoroutine);
			}
		}

		// resumes, once a frame, the coroutines whose wait is over (WaitForSeconds counts scaled time)
		internal static void RunCoroutines()
		{
			foreach (Coroutine lCoroutine in sCoroutines.ToArray()) {
				if (lCoroutine.mDone || lCoroutine.mStopped || lCoroutine.mFrame >= EngineHost.FrameCount) {
					continue;
				}
				object lWait = lCoroutine.mWait;
				bool lReady = true;
				if (lWait is WaitForSeconds) {
					lReady = Time.sTime + 1e-6 >= lCoroutine.mUntil;
				} else if (lWait is Coroutine) {
					lReady = ((Coroutine)lWait).mDone;
				} else if (lWait is AsyncOperation) {
					lReady = ((AsyncOperation)lWait).mDone;
				}
				if (lReady) {
					Step(lCoroutine);
				}
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;
		public WaitForSeconds(float iSeconds) { mSeconds = iSeconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator mRoutine;
		internal MonoBehaviour mOwner;
		internal object mWait;
		internal double mUntil;
		internal int mFrame;
		internal bool mDone, mStopped;
		internal readonly List<Coroutine> mWaiters = new List<Coroutine>();
		internal Coroutine() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Every operation counts as finished from the start in this stub, so a coroutine that
		/// yields one resumes on the next frame, unlike Unity, where it waits until the operation
		/// completes.
		/// </summary>
		internal bool mDone = true;
	}
}
