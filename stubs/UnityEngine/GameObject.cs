// Stand-in for Unity 4 GameObject, Component and Behaviour: components, tags, layers, Unity 4 active state, live-object registry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		// live scene objects in creation order (prefab assets are not here)
		internal static readonly List<GameObject> sLive = new List<GameObject>();
		// set while Resources builds a prefab: objects made meanwhile are assets (no life cycle, not found)
		internal static bool sBuildingAsset;

		internal readonly List<Component> mComponents = new List<Component>();
		internal Transform mTransform;
		internal string mTag = "Untagged";
		internal int mLayer;
		internal bool mActiveSelf = true;
		internal bool mAsset;
		// activeInHierarchy as the life cycle last saw it
		internal bool mActiveCached;

		public GameObject() : this("New Game Object") { }
		public GameObject(string iName) : this(iName, sBuildingAsset)
		{
			if (!mAsset) {
				sLive.Add(this);
				mActiveCached = true;
			}
		}
		internal GameObject(string iName, bool iAsset)
		{
			mName = iName;
			mAsset = iAsset;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return mTransform; } }
		public string tag { get { return mTag; } set { mTag = value; } }
		/// <summary>
		/// Any int is stored here, unlike Unity, which accepts only layers 0 to 31 and reports an
		/// error otherwise.
		/// </summary>
		public int layer { get { return mLayer; } set { mLayer = value; } }

		// Unity 4: reading active gives the state in the hierarchy
		public bool active { get { return activeInHierarchy; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform l = mTransform; (object)l != null; l = l.mParent) {
					if (!l.mGameObject.mActiveSelf) {
						return false;
					}
				}
				return true;
			}
		}

		public void SetActiveRecursively(bool iState)
		{
			List<GameObject> lTree = new List<GameObject>();
			Collect(lTree);
			foreach (GameObject lObject in lTree) {
				lObject.mActiveSelf = iState;
			}
			RefreshActive(this);
		}

		internal void Collect(List<GameObject> iList)
		{
			iList.Add(this);
			foreach (Transform lChild in mTransform.mChildren) {
				lChild.mGameObject.Collect(iList);
			}
		}

		// runs Awake/OnEnable/OnDisable for objects whose state in the hierarchy changed
		internal static void RefreshActive(GameObject iObject)
		{
			if (iObject.mAsset || iObject.mDestroyed) {
				return;
			}
			bool lNow = iObject.activeInHierarchy;
			if (lNow != iObject.mActiveCached) {
				iObject.mActiveCached = lNow;
				foreach (Component lComponent in iObject.mComponents.ToArray()) {
					if (iObject.mActiveCached != lNow) {
						break;
					}
					if (lNow) {
						MonoBehaviour.Activate(lComponent as MonoBehaviour);
					} else {
						MonoBehaviour.Deactivate(lComponent as MonoBehaviour, false);
					}
				}
			}
			foreach (Transform lChild in iObject.mTransform.mChildren.ToArray()) {
				RefreshActive(lChild.mGameObject);
			}
		}

		// ---------------------------------------------------------------- components
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		internal Component GetComponent(Type iType)
		{
			foreach (Component lComponent in mComponents) {
				if (iType.IsInstanceOfType(lComponent)) {
					return lComponent;
				}
			}
			return null;
		}

		// Unity 4: the parameterless forms skip inactive objects
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] lFound = GetComponentsInChildren<T>();
			return lFound.Length > 0 ? lFound[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> lFound = new List<T>();
			if (activeInHierarchy) {
				AddInChildren(lFound);
			}
			return lFound.ToArray();
		}
		void AddInChildren<T>(List<T> iList) where T : Component
		{
			if (!mActiveSelf) {
				return;
			}
			foreach (Component lComponent in mComponents) {
				if (lComponent is T) {
					iList.Add((T)lComponent);
				}
			}
			foreach (Transform lChild in mTransform.mChildren) {
				lChild.mGameObject.AddInChildren(iList);
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		internal Component AddComponent(Type iType)
		{
			foreach (RequireComponent lRequire in iType.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(lRequire.mType) == null) {
					AddComponent(lRequire.mType);
				}
			}
			Component lComponent = (Component)NewInstance(iType);
			lComponent.mGameObject = this;
			ApplyDefaults(lComponent);
			mComponents.Add(lComponent);
			if (mActiveCached) {
				MonoBehaviour.Activate(lComponent as MonoBehaviour);
			}
			return lComponent;
		}

		// ---------------------------------------------------------------- messages
		public void SendMessage(string iMethodName) { MonoBehaviour.Message(this, iMethodName, null, false, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string iMethodName, object iValue) { MonoBehaviour.Message(this, iMethodName, iValue, true, SendMessageOptions.RequireReceiver, 0); }
		public void SendMessage(string iMethodName, object iValue, SendMessageOptions iOptions) { MonoBehaviour.Message(this, iMethodName, iValue, true, iOptions, 0); }
		public void BroadcastMessage(string iMethodName, object iParameter, SendMessageOptions iOptions) { MonoBehaviour.Message(this, iMethodName, iParameter, true, iOptions, 1); }

		// ---------------------------------------------------------------- finding live objects
		public static GameObject FindWithTag(string iTag) { return FindGameObjectWithTag(iTag); }
		/// <summary>
		/// An undefined tag gives null in this stub, unlike Unity, which throws for a tag that is
		/// not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string iTag) { return sLive.Find(z => z.mTag == iTag && z.activeInHierarchy); }
		public static GameObject[] FindGameObjectsWithTag(string iTag)
		{
			// In this stub an undefined tag gives an empty array, where Unity throws.
			return sLive.FindAll(z => z.mTag == iTag && z.activeInHierarchy).ToArray();
		}

		// the first live object named iName active in the hierarchy
		public static GameObject Find(string iName) { return sLive.Find(z => z.mName == iName && z.activeInHierarchy); }

		// components of type T on live objects active in the hierarchy, in creation order (for the stand-ins)
		internal static List<T> FindLive<T>() where T : Component
		{
			List<T> lFound = new List<T>();
			foreach (GameObject lObject in sLive) {
				if (lObject.activeInHierarchy) {
					foreach (Component lComponent in lObject.mComponents) {
						if (lComponent is T) {
							lFound.Add((T)lComponent);
						}
					}
				}
			}
			return lFound;
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;
		internal override string GetName() { return mGameObject.mName; }
		internal override void SetName(string iName) { mGameObject.mName = iName; }

		public Transform transform { get { return mGameObject.mTransform; } }
		public GameObject gameObject { get { return mGameObject; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component { return mGameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return mGameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string iMethodName) { mGameObject.SendMessage(iMethodName); }
		public void SendMessage(string iMethodName, object iValue) { mGameObject.SendMessage(iMethodName, iValue); }
		public void SendMessageUpwards(string iMethodName) { MonoBehaviour.Message(mGameObject, iMethodName, null, false, SendMessageOptions.RequireReceiver, -1); }
		public void BroadcastMessage(string iMethodName, object iParameter) { mGameObject.BroadcastMessage(iMethodName, iParameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string iMethodName, object iParameter, SendMessageOptions iOptions) { mGameObject.BroadcastMessage(iMethodName, iParameter, iOptions); }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;
		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled != value) {
					mEnabled = value;
					MonoBehaviour.EnabledChanged(this as MonoBehaviour);
				}
			}
		}
	}
}
