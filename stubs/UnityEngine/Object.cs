// Stand-in for Unity 4 UnityEngine.Object: names, destroyed-equals-null, Instantiate (clone with references remapped), Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal string mName;
		internal bool mDestroyed;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return mName; }
		internal virtual void SetName(string iName) { mName = iName; }

		static bool IsNull(Object iObject) { return (object)iObject == null || iObject.mDestroyed; }
		public static implicit operator bool(Object iExists) { return !IsNull(iExists); }
		public static bool operator ==(Object iX, Object iY)
		{
			if ((object)iX == null || (object)iY == null) {
				return IsNull(iX) && IsNull(iY);
			}
			return ReferenceEquals(iX, iY);
		}
		public static bool operator !=(Object iX, Object iY) { return !(iX == iY); }
		public override bool Equals(object iOther) { return this == (iOther as Object); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		// ---------------------------------------------------------------- destroy
		struct PendingDestroy { public Object mObject; public double mTime; }
		static readonly List<PendingDestroy> sPending = new List<PendingDestroy>();

		// takes effect at the end of the frame (after iSeconds of scaled time)
		public static void Destroy(Object iObject) { Destroy(iObject, 0f); }
		public static void Destroy(Object iObject, float iSeconds)
		{
			if (IsNull(iObject)) {
				return;
			}
			sPending.Add(new PendingDestroy { mObject = iObject, mTime = Time.sTime + iSeconds });
		}

		internal static void DestroyPending()
		{
			for (int i = 0; i < sPending.Count; ) {
				if (sPending[i].mTime <= Time.sTime + 1e-6) {
					Object lObject = sPending[i].mObject;
					sPending.RemoveAt(i);
					DestroyNow(lObject);
				} else {
					i++;
				}
			}
		}

		internal static void HostReset()
		{
			while (GameObject.sLive.Count > 0) {
				GameObject lObject = GameObject.sLive[0];
				DestroyNow(lObject);
				GameObject.sLive.Remove(lObject);
			}
			sPending.Clear();
		}

		internal static void DestroyNow(Object iObject)
		{
			if (IsNull(iObject)) {
				return;
			}
			GameObject lObject = iObject as GameObject;
			if (lObject == null) {
				Component lComponent = iObject as Component;
				// In this stub, destroying a Transform on its own skips this branch but still
				// marks it destroyed below, so it then compares equal to null while staying on its
				// object; Unity refuses this and logs an error instead.
				if (lComponent != null && !(lComponent is Transform)) {
					MonoBehaviour.Deactivate(lComponent as MonoBehaviour, true);
					lComponent.mGameObject.mComponents.Remove(lComponent);
				}
				iObject.mDestroyed = true;
				return;
			}
			List<GameObject> lTree = new List<GameObject>();
			lObject.Collect(lTree);
			foreach (GameObject lItem in lTree) {
				foreach (Component lComponent in lItem.mComponents.ToArray()) {
					MonoBehaviour.Deactivate(lComponent as MonoBehaviour, true);
				}
			}
			foreach (GameObject lItem in lTree) {
				lItem.mDestroyed = true;
				foreach (Component lComponent in lItem.mComponents) {
					lComponent.mDestroyed = true;
				}
				GameObject.sLive.Remove(lItem);
			}
			Transform lParent = lObject.mTransform.mParent;
			if ((object)lParent != null) {
				lParent.mChildren.Remove(lObject.mTransform);
				lObject.mTransform.mParent = null;
			}
		}

		// live objects (and components of live objects) of the type, active in the hierarchy
		public static Object[] FindObjectsOfType(Type iType)
		{
			List<Object> lFound = new List<Object>();
			foreach (GameObject lObject in GameObject.sLive) {
				if (lObject.activeInHierarchy) {
					if (iType.IsInstanceOfType(lObject)) {
						lFound.Add(lObject);
					}
					lFound.AddRange(lObject.mComponents.FindAll(z => iType.IsInstanceOfType(z)));
				}
			}
			return lFound.ToArray();
		}

		// nothing is unloaded here (LoadLevel loads no scene)
		public static void DontDestroyOnLoad(Object iTarget) { }

		// ---------------------------------------------------------------- instantiate
		public static Object Instantiate(Object iOriginal)
		{
			// A null or destroyed original throws a NullReferenceException here or is cloned as if
			// alive, and any original that is neither a GameObject nor a Component fails on the
			// cast; Unity throws an ArgumentException for a null or destroyed original and clones
			// any other Object type.
			Transform lFrom = iOriginal is GameObject ? ((GameObject)iOriginal).mTransform : ((Component)iOriginal).mGameObject.mTransform;
			return Instantiate(iOriginal, lFrom.position, lFrom.rotation);
		}

		public static Object Instantiate(Object iOriginal, Vector3 iPosition, Quaternion iRotation)
		{
			// The same cast makes this overload fail for assets that are neither a GameObject nor
			// a Component, which Unity clones.
			GameObject lRoot = iOriginal is GameObject ? (GameObject)iOriginal : ((Component)iOriginal).mGameObject;
			Dictionary<object, object> lMap = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject lClone = CloneTree(lRoot, null, lMap);
			lClone.mName = lRoot.mName + "(Clone)";
			lClone.mTransform.mLocalPosition = iPosition;
			lClone.mTransform.mLocalRotation = iRotation;
			foreach (KeyValuePair<object, object> lPair in lMap) {
				Component lFrom = lPair.Key as Component;
				if (lFrom != null && !(lFrom is Transform)) {
					CopyFields(lFrom, lPair.Value, lFrom.GetType(), lMap);
					if (lFrom is Behaviour) {
						((Behaviour)lPair.Value).mEnabled = ((Behaviour)lFrom).mEnabled;
					}
				}
			}
			List<GameObject> lTree = new List<GameObject>();
			lClone.Collect(lTree);
			foreach (GameObject lItem in lTree) {
				lItem.mAsset = false;
				GameObject.sLive.Add(lItem);
			}
			GameObject.RefreshActive(lClone);
			return (Object)lMap[iOriginal];
		}

		// builds the clone's objects and components (inert; fields copied afterwards)
		static GameObject CloneTree(GameObject iFrom, Transform iParent, Dictionary<object, object> iMap)
		{
			GameObject lTo = new GameObject(iFrom.mName, true);
			iMap[iFrom] = lTo;
			iMap[iFrom.mTransform] = lTo.mTransform;
			lTo.mTag = iFrom.mTag;
			lTo.mLayer = iFrom.mLayer;
			lTo.mActiveSelf = iFrom.mActiveSelf;
			Transform lTransform = lTo.mTransform;
			lTransform.mLocalPosition = iFrom.mTransform.mLocalPosition;
			lTransform.mLocalRotation = iFrom.mTransform.mLocalRotation;
			lTransform.mLocalScale = iFrom.mTransform.mLocalScale;
			if ((object)iParent != null) {
				lTransform.mParent = iParent;
				iParent.mChildren.Add(lTransform);
			}
			foreach (Component lComponent in iFrom.mComponents) {
				if (lComponent is Transform) {
					continue;
				}
				Component lNew = (Component)NewInstance(lComponent.GetType());
				lNew.mGameObject = lTo;
				lTo.mComponents.Add(lNew);
				iMap[lComponent] = lNew;
			}
			foreach (Transform lChild in iFrom.mTransform.mChildren) {
				CloneTree(lChild.mGameObject, lTransform, iMap);
			}
			return lTo;
		}

		internal static object NewInstance(Type iType)
		{
			return iType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(iType, true) : RuntimeHelpers.GetUninitializedObject(iType);
		}

		// Unity copies serialized fields: engine types all their state, scripts their public fields of serializable types
		static void CopyFields(object iFrom, object iTo, Type iType, Dictionary<object, object> iMap)
		{
			for (Type lType = iType; lType != null && lType != typeof(object) && lType != typeof(MonoBehaviour) && lType != typeof(Behaviour) && lType != typeof(Component) && lType != typeof(Object); lType = lType.BaseType) {
				bool lEngine = lType.Namespace == "UnityEngine";
				foreach (FieldInfo lField in lType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (lField.IsInitOnly || lField.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(lField.FieldType)) {
						continue;
					}
					// Script fields are copied only when public in this stub; Unity also copies
					// private fields marked SerializeField.
					if (lEngine || (lField.IsPublic && IsSerializable(lField.FieldType))) {
						lField.SetValue(iTo, CopyValue(lField.GetValue(iFrom), iMap));
					}
				}
			}
		}

		static object CopyValue(object iValue, Dictionary<object, object> iMap)
		{
			if (iValue == null) {
				return null;
			}
			object lMapped;
			if (iValue is Object) {
				return iMap.TryGetValue(iValue, out lMapped) ? lMapped : iValue;
			}
			Type lType = iValue.GetType();
			if (lType.IsValueType || iValue is string || iValue is Delegate) {
				return iValue;
			}
			if (lType.IsArray) {
				Array lFrom = (Array)iValue;
				Array lTo = Array.CreateInstance(lType.GetElementType(), lFrom.Length);
				for (int i = 0; i < lFrom.Length; i++) {
					lTo.SetValue(CopyValue(lFrom.GetValue(i), iMap), i);
				}
				return lTo;
			}
			if (iValue is IList && lType.IsGenericType) {
				IList lTo = (IList)Activator.CreateInstance(lType);
				foreach (object lItem in (IList)iValue) {
					lTo.Add(CopyValue(lItem, iMap));
				}
				return lTo;
			}
			if (lType.Namespace == "UnityEngine" || IsScriptClass(lType)) {
				object lTo = NewInstance(lType);
				CopyFields(iValue, lTo, lType, iMap);
				return lTo;
			}
			return iValue;
		}

		static bool IsSerializable(Type iType)
		{
			if (iType.IsArray) {
				return iType.GetArrayRank() == 1 && IsSerializable(iType.GetElementType());
			}
			if (iType.IsGenericType && iType.GetGenericTypeDefinition() == typeof(List<>)) {
				return IsSerializable(iType.GetGenericArguments()[0]);
			}
			return iType.IsValueType || iType == typeof(string) || typeof(Object).IsAssignableFrom(iType) || IsScriptClass(iType);
		}

		static bool IsScriptClass(Type iType) { return iType.IsClass && iType.IsDefined(typeof(SerializableAttribute), false) && !iType.IsGenericType && iType.Assembly != typeof(object).Assembly; }

		// Unity's serializer defaults on scripts: null public arrays become empty, strings "", lists new
		internal static void ApplyDefaults(Component iComponent)
		{
			for (Type lType = iComponent.GetType(); lType != null && lType.Namespace != "UnityEngine"; lType = lType.BaseType) {
				foreach (FieldInfo lField in lType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					if (lField.IsInitOnly || lField.IsDefined(typeof(NonSerializedAttribute), false) || lField.GetValue(iComponent) != null || !IsSerializable(lField.FieldType)) {
						continue;
					}
					Type lFieldType = lField.FieldType;
					if (lFieldType == typeof(string)) {
						lField.SetValue(iComponent, "");
					} else if (lFieldType.IsArray) {
						lField.SetValue(iComponent, Array.CreateInstance(lFieldType.GetElementType(), 0));
					} else if (lFieldType.IsGenericType) {
						lField.SetValue(iComponent, Activator.CreateInstance(lFieldType));
					}
				}
			}
		}
	}
}
