// The host's part (Unity's player stand-in): boots the game from its boot prefab, runs its frames,
// takes typed input one command a line and prints the screen. Commands:
//   press NAME | drag NAME TARGET | tap [NAME] | swipe left|right | back | wait SECONDS | screen | quit
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	// Game time each command is followed by, so its transitions finish.
	private const float SETTLE_SECONDS = 1.5f;

	public static int Main(string[] iArgs)
	{
		Object.Instantiate(Resources.Load("Objects/GameInitializer"));
		EngineHost.Run(3.0f);
		string aLine;
		bool aIsQuit = false;
		while (!aIsQuit && !EngineHost.QuitRequested && (aLine = Console.ReadLine()) != null) {
			string[] aWords = aLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (aWords.Length == 0) {
				continue;
			}
			switch (aWords[0]) {
			case "press":
				Report(aWords.Length > 1 && UIManager.Press(aWords[1]), aLine);
				EngineHost.Run(SETTLE_SECONDS);
				break;
			case "drag":
				Report(aWords.Length > 2 && UIManager.Drag(aWords[1], aWords[2]), aLine);
				EngineHost.Run(SETTLE_SECONDS);
				break;
			case "tap":
				Report(Tap(aWords.Length > 1 ? aWords[1] : null), aLine);
				EngineHost.Run(SETTLE_SECONDS);
				break;
			case "swipe":
				Swipe(aWords.Length > 1 && aWords[1] == "left" ? -1f : 1f);
				EngineHost.Run(SETTLE_SECONDS);
				break;
			case "back":
				Input.InjectKeyDown(KeyCode.Escape);
				EngineHost.Run(SETTLE_SECONDS);
				break;
			case "wait":
				EngineHost.Run(aWords.Length > 1 ? float.Parse(aWords[1], CultureInfo.InvariantCulture) : SETTLE_SECONDS);
				break;
			case "screen":
				PrintScreen();
				break;
			case "quit":
				aIsQuit = true;
				break;
			default:
				Console.WriteLine("unknown command: " + aWords[0]);
				break;
			}
		}
		if (!EngineHost.QuitRequested) {
			Application.Quit();
			EngineHost.Step();
		}
		PlayerPrefs.Save();
		Console.WriteLine("quit");
		return 0;
	}

	private static void Report(bool iIsDone, string iLine)
	{
		if (!iIsDone) {
			Console.WriteLine("not found: " + iLine);
		}
	}

	// A touch on the object as its camera sees it, or on the screen centre.
	private static bool Tap(string iName)
	{
		Vector2 aPosition = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
		if (iName != null) {
			GameObject aObject = GameObject.Find(iName) ?? GameObject.Find(iName + "(Clone)");
			if (aObject == null) {
				return false;
			}
			Camera aCamera = Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>()
				.Where(zCamera => zCamera.enabled && zCamera.gameObject.activeInHierarchy && (zCamera.cullingMask & (1 << aObject.layer)) != 0)
				.OrderByDescending(zCamera => zCamera.depth).FirstOrDefault();
			if (aCamera == null) {
				return false;
			}
			Vector3 aPoint = aCamera.WorldToScreenPoint(aObject.transform.position);
			aPosition = new Vector2(aPoint.x, aPoint.y);
		}
		Input.InjectTouch(aPosition, TouchPhase.Began);
		EngineHost.Step();
		Input.InjectTouch(aPosition, TouchPhase.Ended);
		EngineHost.Step();
		return true;
	}

	// One finger across the screen centre, 400 pixels in 10 frames.
	private static void Swipe(float iDirection)
	{
		Vector2 aStart = new Vector2(Screen.width * 0.5f - 200f * iDirection, Screen.height * 0.5f);
		Input.InjectTouch(aStart, TouchPhase.Began);
		EngineHost.Step();
		for (int i = 1; i <= 10; i++) {
			Input.InjectTouch(aStart + Vector2.right * (40f * i * iDirection), TouchPhase.Moved);
			EngineHost.Step();
		}
		Input.InjectTouch(aStart + Vector2.right * (400f * iDirection), TouchPhase.Ended);
		EngineHost.Step();
	}

	// The booted menus front to back, their buttons and texts shown on screen ("Parent/Name" where a name repeats).
	private static void PrintScreen()
	{
		ELEZ_Menu[] aMenus = Object.FindObjectsOfType(typeof(ELEZ_Menu)).Cast<ELEZ_Menu>()
			.Where(zMenu => zMenu.IsBoot()).OrderByDescending(zMenu => zMenu.IsEnable()).ThenBy(zMenu => zMenu.transform.position.z).ToArray();
		foreach (ELEZ_Menu aMenu in aMenus) {
			Console.WriteLine("[" + aMenu.name + "]" + (aMenu.IsEnable() ? "" : " (behind)"));
			UIButton[] aAll = aMenu.GetComponentsInChildren<UIButton>().Where(zButton => zButton.GetComponent<ELEZ_ButtonAction>() != null).ToArray();
			string[] aButtons = aAll.Where(zButton => !zButton.IsHidden() && IsOnScreen(zButton.transform))
				.Select(zButton => (aAll.Count(zOther => zOther.name == zButton.name) > 1 ? zButton.transform.parent.name + "/" + zButton.name : zButton.name)
					+ (zButton.controlState == UIButton.CONTROL_STATE.DISABLED ? " (off)" : "")).ToArray();
			if (aButtons.Length > 0) {
				Console.WriteLine("  buttons: " + string.Join(", ", aButtons));
			}
			// the menu's own pictures that are shown (speed icons, medals, check marks)
			string[] aIcons = aMenu.GetType().GetFields().SelectMany(zField => zField.GetValue(aMenu) as UIButton[] ?? new[] { zField.GetValue(aMenu) as UIButton })
				.Where(zIcon => zIcon != null && zIcon.GetComponent<ELEZ_ButtonAction>() == null && !zIcon.IsHidden()).Select(zIcon => zIcon.name).ToArray();
			if (aIcons.Length > 0) {
				Console.WriteLine("  icons: " + string.Join(", ", aIcons));
			}
			// a paged list shows its current page only
			UI_PagingList[] aLists = aMenu.GetComponentsInChildren<UI_PagingList>();
			Transform[] aOtherPages = aLists.SelectMany(zList => zList.GetItems().Where((zItem, zIndex) => zIndex != zList.GetCurrentPage()).Select(zItem => zItem.transform)).ToArray();
			foreach (UI_PagingList aList in aLists) {
				Console.WriteLine("  page " + (aList.GetCurrentPage() + 1) + "/" + aList.GetItemCount());
			}
			foreach (SpriteText aText in aMenu.GetComponentsInChildren<SpriteText>()) {
				if (!aText.IsHidden() && !string.IsNullOrEmpty(aText.Text) && IsOnScreen(aText.transform) && !IsUnder(aText.transform, aOtherPages)) {
					Console.WriteLine("  " + aText.name + ": " + aText.Text.Replace("\n", " / "));
				}
			}
			// numbers drawn with one glyph a character
			foreach (UI_String aString in aMenu.GetComponentsInChildren<UI_String>()) {
				UIButton[] aGlyphs = aString.GetComponentsInChildren<UIButton>().Where(zGlyph => zGlyph.gameObject != aString.gameObject && !zGlyph.IsHidden()).OrderBy(zGlyph => zGlyph.transform.position.x).ToArray();
				if (aGlyphs.Length > 0 && IsOnScreen(aString.transform)) {
					Console.WriteLine("  " + aString.name + ": " + string.Concat(aGlyphs.Select(zGlyph => zGlyph.text)));
				}
			}
		}
	}

	// the object or one of its parents is in iParents
	private static bool IsUnder(Transform iObject, Transform[] iParents)
	{
		for (Transform aParent = iObject; aParent != null; aParent = aParent.parent) {
			if (iParents.Contains(aParent)) {
				return true;
			}
		}
		return false;
	}

	// Inside the view of a camera that draws the object's layer (panels slid out or pages scrolled away are not).
	private static bool IsOnScreen(Transform iObject)
	{
		foreach (Camera aCamera in Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>()) {
			Vector3 aPoint = aCamera.WorldToViewportPoint(iObject.position);
			if (aCamera.enabled && (aCamera.cullingMask & (1 << iObject.gameObject.layer)) != 0 && aPoint.x >= 0f && aPoint.x <= 1f && aPoint.y >= 0f && aPoint.y <= 1f) {
				return true;
			}
		}
		return false;
	}
}
