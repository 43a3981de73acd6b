// Stand-in for Unity's prefab assets: builds a prefab template (an asset: no life cycle until
// instantiated) from its view file Resources/<path>.xml.
//   <GameObject name="X" tag="T" layer="8" active="false" localPosition="x,y,z" localEulerAngles="x,y,z" localScale="x,y,z">
//     child <GameObject> elements, and components named by type: <BoxCollider size="1,1,1"/>, <Menu_Title StartButton="Start"/>
// A component element reuses a component of its type that RequireComponent already added (else adds one).
// Its attributes are public fields or settable properties: strings; numbers (invariant culture); bools;
// enum names; Vector2/Vector3/Quaternion(x,y,z,w)/Color(r,g,b[,a]) as comma lists; arrays and Lists as
// ';'-separated items; a GameObject or component as a '/'-path of object names from the prefab root
// ('.' = the root, "" = null); another resource as @Folder/Name (Resources.Load of the field's type);
// an AnimationClip as its name. A field holding a plain class (or an array/List of them) is a child
// element named after the field, with one <Item .../> per element, or the attributes on the field
// element itself for a single object. Unknown names throw, naming the file and line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Turns one view file into a GameObject tree. Build parses the XML with line info, BuildObject
	/// walks it depth-first creating objects and components, and SetMembers fills their members.
	/// Child elements holding plain-class values are built on the spot, but every attribute is
	/// queued in mAssignments and converted only after the whole tree exists, because a path
	/// reference may name an object later in the file. The type cache outlives a load, while the
	/// made-component set and the clip table belong to one load.
	/// </summary>
	internal class ViewLoader
	{
		/// <summary>
		/// Shared by every load: an element name is searched across the loaded assemblies once,
		/// then answered from here.
		/// </summary>
		static Dictionary<string, Type> sTypes = new Dictionary<string, Type>();
		string mFile;
		GameObject mRoot;
		/// <summary>
		/// Deferred attribute conversions, run in document order by Build; a failing conversion
		/// throws only then, after the tree is complete.
		/// </summary>
		List<Action> mAssignments = new List<Action>();
		/// <summary>
		/// Components already filled from an element in this load, so a component that
		/// RequireComponent added is reused at most once.
		/// </summary>
		HashSet<Component> mMade = new HashSet<Component>();
		/// <summary>
		/// One clip per name in this load, so every attribute naming the same clip gets the same
		/// object.
		/// </summary>
		Dictionary<string, AnimationClip> mClips = new Dictionary<string, AnimationClip>();

		internal static GameObject Build(string iFile)
		{
			ViewLoader lLoader = new ViewLoader();
			lLoader.mFile = iFile;
			XElement lRoot = XDocument.Load(iFile, LoadOptions.SetLineInfo).Root;
			if (lRoot.Name.LocalName != "GameObject") {
				throw lLoader.Error(lRoot, "the root element must be <GameObject>");
			}
			// mRoot must be set before the assignments run, since Reference resolves every path
			// from it.
			lLoader.mRoot = lLoader.BuildObject(lRoot, null);
			// references are resolved once the whole tree exists
			foreach (Action lAssign in lLoader.mAssignments) {
				lAssign();
			}
			return lLoader.mRoot;
		}

		Exception Error(XObject iAt, string iMessage)
		{
			IXmlLineInfo lLine = iAt;
			return new InvalidDataException(string.Format("{0}({1}): {2}", mFile, lLine.HasLineInfo() ? lLine.LineNumber : 0, iMessage));
		}

		GameObject BuildObject(XElement iElement, Transform iParent)
		{
			GameObject lObject = new GameObject("GameObject");
			if (iParent != null) {
				// Parenting comes first: the parent setter keeps the world pose, so setting the
				// local values only afterwards keeps them exactly as written.
				lObject.transform.parent = iParent;
			}
			Vector3 lPosition = Vector3.zero, lEuler = Vector3.zero, lScale = Vector3.one;
			foreach (XAttribute lAttribute in iElement.Attributes()) {
				string lValue = lAttribute.Value;
				switch (lAttribute.Name.LocalName) {
				case "name": lObject.name = lValue; break;
				case "tag": lObject.tag = lValue; break;
				case "layer": lObject.layer = (int)Convert(lAttribute, lValue, typeof(int)); break;
				case "active": lObject.mActiveSelf = (bool)Convert(lAttribute, lValue, typeof(bool)); break;
				case "localPosition": lPosition = (Vector3)Convert(lAttribute, lValue, typeof(Vector3)); break;
				case "localEulerAngles": lEuler = (Vector3)Convert(lAttribute, lValue, typeof(Vector3)); break;
				case "localScale": lScale = (Vector3)Convert(lAttribute, lValue, typeof(Vector3)); break;
				default: throw Error(lAttribute, "<GameObject> has no attribute " + lAttribute.Name);
				}
			}
			lObject.transform.localPosition = lPosition;
			lObject.transform.localRotation = Quaternion.Euler(lEuler);
			lObject.transform.localScale = lScale;
			foreach (XElement lChild in iElement.Elements()) {
				if (lChild.Name.LocalName == "GameObject") {
					BuildObject(lChild, lObject.transform);
					continue;
				}
				Type lType = ComponentType(lChild);
				Component lComponent = lObject.GetComponent(lType);
				// Example: RequireComponent already added a BoxCollider, so the first
				// <BoxCollider/> finds it unmarked and fills it; a second <BoxCollider/> finds
				// that same one in mMade and gets a new component.
				if (lComponent == null || mMade.Contains(lComponent)) {
					lComponent = lObject.AddComponent(lType);
				}
				mMade.Add(lComponent);
				SetMembers(lComponent, lChild);
			}
			return lObject;
		}

		Type ComponentType(XElement iElement)
		{
			string lName = iElement.Name.LocalName;
			Type lType;
			if (!sTypes.TryGetValue(lName, out lType)) {
				try {
					// Brings the game's component types into the domain before the search; a
					// missing assembly (FileNotFoundException is an IOException) is ignored and
					// only the loaded assemblies are searched.
					Assembly.Load("Assembly-CSharp");
				} catch (IOException) {
				}
				foreach (Assembly lAssembly in AppDomain.CurrentDomain.GetAssemblies()) {
					// A UnityEngine-namespaced type wins over a global one of the same name; the
					// first assembly yielding a Component subclass ends the search.
					lType = lAssembly.GetType("UnityEngine." + lName) ?? lAssembly.GetType(lName);
					if (lType != null && typeof(Component).IsAssignableFrom(lType)) {
						break;
					}
					// A same-named type that is not a Component is dropped and the next assembly
					// is tried.
					lType = null;
				}
				if (lType == null) {
					throw Error(iElement, "no component type " + lName);
				}
				sTypes[lName] = lType;
			}
			return lType;
		}

		// attributes are assigned after the tree is built; child elements are field values made now
		void SetMembers(object iTarget, XElement iElement)
		{
			foreach (XAttribute lAttribute in iElement.Attributes()) {
				// The member is looked up now, so an unknown attribute name fails while building,
				// with its line.
				MemberInfo lMember = FindMember(iTarget.GetType(), lAttribute.Name.LocalName, lAttribute, iElement);
				XAttribute lAt = lAttribute;
				mAssignments.Add(() => SetValue(iTarget, lMember, Convert(lAt, lAt.Value, MemberType(lMember))));
			}
			foreach (XElement lChild in iElement.Elements()) {
				MemberInfo lMember = FindMember(iTarget.GetType(), lChild.Name.LocalName, lChild, iElement);
				// Nested values are set at once; their own attributes still go to mAssignments
				// through the SetMembers call in NewItem.
				SetValue(iTarget, lMember, Nested(MemberType(lMember), lChild));
			}
		}

		MemberInfo FindMember(Type iType, string iName, XObject iAt, XElement iOwner)
		{
			// Walks from the most derived type to its bases; at each level a public field wins
			// over a property, and a property may have any access as long as it has a setter.
			for (Type lType = iType; lType != null; lType = lType.BaseType) {
				FieldInfo lField = lType.GetField(iName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (lField != null) {
					return lField;
				}
				PropertyInfo lProperty = lType.GetProperty(iName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (lProperty != null && lProperty.GetSetMethod(true) != null) {
					return lProperty;
				}
			}
			throw Error(iAt, string.Format("<{0}> has no public field or settable property {1}", iOwner.Name.LocalName, iName));
		}

		static Type MemberType(MemberInfo iMember) { return iMember is FieldInfo ? ((FieldInfo)iMember).FieldType : ((PropertyInfo)iMember).PropertyType; }

		static void SetValue(object iTarget, MemberInfo iMember, object iValue)
		{
			if (iMember is FieldInfo) {
				((FieldInfo)iMember).SetValue(iTarget, iValue);
			} else {
				((PropertyInfo)iMember).GetSetMethod(true).Invoke(iTarget, new object[] { iValue });
			}
		}

		static Type ItemType(Type iType)
		{
			if (iType.IsArray) {
				return iType.GetElementType();
			}
			// Only arrays and List<T> count as collections; any other type gives null and is
			// handled as a single value.
			return iType.IsGenericType && iType.GetGenericTypeDefinition() == typeof(List<>) ? iType.GetGenericArguments()[0] : null;
		}

		static object MakeList(Type iType, Type iItemType, List<object> iItems)
		{
			// An array has a fixed length and is filled by index; a List is made with its
			// parameterless constructor and filled by Add.
			IList lList = iType.IsArray ? (IList)Array.CreateInstance(iItemType, iItems.Count) : (IList)Activator.CreateInstance(iType);
			for (int i = 0; i < iItems.Count; ++i) {
				if (iType.IsArray) {
					lList[i] = iItems[i];
				} else {
					lList.Add(iItems[i]);
				}
			}
			return lList;
		}

		// a plain-class field value: <Field><Item .../>...</Field> for arrays/Lists, <Field .../> for one object
		object Nested(Type iType, XElement iElement)
		{
			Type lItemType = ItemType(iType);
			if (lItemType == null) {
				return NewItem(iType, iElement);
			}
			List<object> lItems = new List<object>();
			foreach (XElement lItem in iElement.Elements()) {
				// Every child of a collection field must be <Item>, one per element, in order.
				if (lItem.Name.LocalName != "Item") {
					throw Error(lItem, "expected <Item> in <" + iElement.Name.LocalName + ">");
				}
				lItems.Add(NewItem(lItemType, lItem));
			}
			return MakeList(iType, lItemType, lItems);
		}

		object NewItem(Type iType, XElement iElement)
		{
			object lItem = Object.NewInstance(iType);
			// Unity's serializer defaults: strings "", arrays and Lists empty
			foreach (FieldInfo lField in iType.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				// Only fields still null after construction get these defaults, so field
				// initializers are kept.
				if (lField.GetValue(lItem) == null && (lField.FieldType == typeof(string) || ItemType(lField.FieldType) != null)) {
					lField.SetValue(lItem, lField.FieldType == typeof(string) ? "" : MakeList(lField.FieldType, ItemType(lField.FieldType), new List<object>()));
				}
			}
			SetMembers(lItem, iElement);
			return lItem;
		}

		object Convert(XObject iAt, string iValue, Type iType)
		{
			try {
				if (iType == typeof(string)) {
					return iValue;
				}
				if (iType == typeof(bool)) {
					return bool.Parse(iValue);
				}
				if (iType.IsEnum) {
					return Enum.Parse(iType, iValue);
				}
				if (iType.IsPrimitive) {
					return System.Convert.ChangeType(iValue, iType, CultureInfo.InvariantCulture);
				}
				if (iType == typeof(Vector2) || iType == typeof(Vector3) || iType == typeof(Quaternion) || iType == typeof(Color)) {
					// Missing parts stay 0: Vector3 from "1,2" is (1,2,0), a three-part Quaternion
					// gets w 0, and Color "1,0,0" gets alpha 1 from the check below; a fifth part
					// overflows the array and is reported as a conversion error.
					string[] lParts = iValue.Split(',');
					float[] lF = new float[4];
					for (int i = 0; i < lParts.Length; ++i) {
						lF[i] = float.Parse(lParts[i], CultureInfo.InvariantCulture);
					}
					if (iType == typeof(Vector2)) {
						return new Vector2(lF[0], lF[1]);
					}
					if (iType == typeof(Vector3)) {
						return new Vector3(lF[0], lF[1], lF[2]);
					}
					if (iType == typeof(Quaternion)) {
						return new Quaternion(lF[0], lF[1], lF[2], lF[3]);
					}
					return new Color(lF[0], lF[1], lF[2], lParts.Length > 3 ? lF[3] : 1f);
				}
				Type lItemType = ItemType(iType);
				if (lItemType != null) {
					List<object> lItems = new List<object>();
					// A blank value gives an empty collection; otherwise each ';' part is trimmed
					// and converted recursively, so "1; 2" for an int[] gives {1, 2}.
					if (iValue.Trim() != "") {
						foreach (string lPart in iValue.Split(';')) {
							lItems.Add(Convert(iAt, lPart.Trim(), lItemType));
						}
					}
					return MakeList(iType, lItemType, lItems);
				}
				if (typeof(Object).IsAssignableFrom(iType)) {
					return Reference(iAt, iValue, iType);
				}
			} catch (Exception lException) when (!(lException is InvalidDataException)) {
				throw Error(iAt, string.Format("{0}=\"{1}\": {2}", iAt is XAttribute ? ((XAttribute)iAt).Name.LocalName : "", iValue, lException.Message));
			}
			// Reached by types none of the cases above handle, such as other structs or a plain
			// class given as an attribute.
			throw Error(iAt, "no conversion from text to " + iType.Name);
		}

		Object Reference(XObject iAt, string iValue, Type iType)
		{
			if (iValue == "") {
				return null;
			}
			if (iValue.StartsWith("@")) {
				Object lAsset = Resources.Load(iValue.Substring(1), iType);
				if (lAsset == null) {
					throw Error(iAt, iValue + " has no " + iType.Name);
				}
				return lAsset;
			}
			// Clips are created by name, not loaded, and shared through mClips.
			if (iType == typeof(AnimationClip)) {
				AnimationClip lClip;
				if (!mClips.TryGetValue(iValue, out lClip)) {
					lClip = new AnimationClip();
					lClip.name = iValue;
					mClips[iValue] = lClip;
				}
				return lClip;
			}
			// Any other Object type can only come from Resources in the @ form.
			if (iType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(iType)) {
				throw Error(iAt, "a " + iType.Name + " is given as @Folder/Name");
			}
			// Paths start below the root, whose own name is not part of them; "Panel/Start" takes
			// the root's first child named Panel, then that one's first child named Start.
			Transform lAt = mRoot.transform;
			if (iValue != ".") {
				foreach (string lName in iValue.Split('/')) {
					Transform lNext = null;
					for (int i = 0; i < lAt.childCount && lNext == null; ++i) {
						if (lAt.GetChild(i).name == lName) {
							lNext = lAt.GetChild(i);
						}
					}
					if (lNext == null) {
						throw Error(iAt, "no object at path " + iValue);
					}
					lAt = lNext;
				}
			}
			if (iType == typeof(GameObject)) {
				return lAt.gameObject;
			}
			// The first component of the type on that object; finding none is an error naming the
			// path.
			Component lComponent = lAt.gameObject.GetComponent(iType);
			if (lComponent == null) {
				throw Error(iAt, "object " + iValue + " has no " + iType.Name);
			}
			return lComponent;
		}
	}
}
