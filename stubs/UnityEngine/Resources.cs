// Stand-in for Unity 4 UnityEngine.Resources and TextAsset. A prefab is built from its view file
// Resources/<path>.xml (see ViewLoader.cs) as an asset template, cached per path; with no file it is a
// blank placeholder GameObject named after the path's last part (holding the asked component type).
// Other asset types (AudioClip, Material, AnimationClip) are blank placeholders of that type;
// a TextAsset reads Resources/<path>.txt or .xml, or is null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, Object> sCache = new Dictionary<string, Object>();
		static HashSet<GameObject> sPlaceholders = new HashSet<GameObject>();

		internal static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		// a prefab, as its root GameObject
		public static Object Load(string iPath) { return Load(iPath, typeof(GameObject)); }

		public static Object Load(string iPath, Type iType)
		{
			string lFile = Path.Combine(Folder, iPath);
			Object lAsset;
			if (iType == typeof(TextAsset)) {
				if (!sCache.TryGetValue("text:" + iPath, out lAsset)) {
					string lText = File.Exists(lFile + ".txt") ? File.ReadAllText(lFile + ".txt") : (File.Exists(lFile + ".xml") ? File.ReadAllText(lFile + ".xml") : null);
					lAsset = lText == null ? null : new TextAsset(lText);
					if (lAsset != null) {
						lAsset.name = Path.GetFileName(iPath);
					}
					sCache["text:" + iPath] = lAsset;
				}
				return lAsset;
			}
			if (iType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(iType)) {
				string lKey = iType.FullName + ":" + iPath;
				if (!sCache.TryGetValue(lKey, out lAsset)) {
					lAsset = (Object)Object.NewInstance(iType);
					lAsset.name = Path.GetFileName(iPath);
					sCache[lKey] = lAsset;
				}
				return lAsset;
			}
			GameObject lRoot;
			if (sCache.TryGetValue(iPath, out lAsset)) {
				lRoot = (GameObject)lAsset;
			} else {
				bool lWasBuilding = GameObject.sBuildingAsset;
				GameObject.sBuildingAsset = true;
				try {
					if (File.Exists(lFile + ".xml")) {
						lRoot = ViewLoader.Build(lFile + ".xml");
					} else {
						lRoot = new GameObject(Path.GetFileName(iPath));
						sPlaceholders.Add(lRoot);
					}
				} finally {
					GameObject.sBuildingAsset = lWasBuilding;
				}
				sCache[iPath] = lRoot;
			}
			if (iType == typeof(GameObject)) {
				return lRoot;
			}
			Component lComponent = lRoot.GetComponent(iType);
			if (lComponent == null && sPlaceholders.Contains(lRoot)) {
				lComponent = lRoot.AddComponent(iType);
			}
			return lComponent;
		}

		// nothing is held that could be unloaded
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		internal static void HostReset()
		{
			sCache.Clear();
			sPlaceholders.Clear();
		}
	}

	public class TextAsset : Object
	{
		string mText;
		internal TextAsset(string iText) { mText = iText; }
		public string text { get { return mText; } }
	}
}
