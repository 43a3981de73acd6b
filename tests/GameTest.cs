// Base of the tests: a clean engine and an empty save folder for each test, the boot as the player does it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public abstract class GameTest : IDisposable
{
	protected readonly string mSaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", mSaveFolder);
		EngineHost.Reset();
	}

	public virtual void Dispose()
	{
		EngineHost.Reset();
		if (Directory.Exists(mSaveFolder)) {
			Directory.Delete(mSaveFolder, true);
		}
	}

	// Boots from the boot prefab, as the player does, and runs the given game time.
	protected static void Boot(float iSeconds = 3f)
	{
		Object.Instantiate(Resources.Load("Objects/GameInitializer"));
		EngineHost.Run(iSeconds);
	}

	// Boots a save past the first start (tutorial finished) to the title's buttons.
	protected static void BootToTitle()
	{
		PlayerPrefs.SetInt("IsTutorialFinish", 1);
		Boot(9f);
	}

	// Restarts the game on the same save: what was saved is all that carries over.
	protected static void Restart(float iSeconds = 3f)
	{
		PlayerPrefs.Save();
		EngineHost.Reset();
		Boot(iSeconds);
	}

	protected static void RunUntil(Func<bool> iCondition, float iSeconds = 30f)
	{
		for (int i = 0; i < iSeconds * 60 && !iCondition(); i++) {
			EngineHost.Step();
		}
		Assert.True(iCondition(), "timed out");
	}

	protected static void Press(string iName, float iSeconds = 1.5f)
	{
		Assert.True(UIManager.Press(iName), "no visible button " + iName);
		EngineHost.Run(iSeconds);
	}

	protected static void Back(float iSeconds = 1.5f)
	{
		Input.InjectKeyDown(KeyCode.Escape);
		EngineHost.Run(iSeconds);
	}

	protected static T Menu<T>(string iName) where T : ELEZ_Menu
	{
		return UI_Manager.GetMenu<T>(iName, false);
	}

	protected static bool IsOpen(string iName)
	{
		ELEZ_Menu aMenu = Menu<ELEZ_Menu>(iName);
		return aMenu != null && aMenu.IsBoot();
	}

	protected static string Text(string iName)
	{
		GameObject aObject = GameObject.Find(iName);
		return aObject == null ? null : aObject.GetComponent<SpriteText>().Text;
	}

	// One finger: down at the first point, moved over 10 frames to each next one, up at the last.
	protected static void Touch(params Vector2[] iPoints)
	{
		Input.InjectTouch(iPoints[0], TouchPhase.Began);
		EngineHost.Step();
		for (int i = 1; i < iPoints.Length; i++) {
			for (int k = 1; k <= 10; k++) {
				Input.InjectTouch(iPoints[i - 1] + (iPoints[i] - iPoints[i - 1]) * (k / 10f), TouchPhase.Moved);
				EngineHost.Step();
			}
		}
		Input.InjectTouch(iPoints[iPoints.Length - 1], TouchPhase.Ended);
		EngineHost.Step();
	}

	// A finger down and held still 10 frames, then up.
	protected static void Tap(Vector2 iAt)
	{
		Touch(iAt, iAt);
	}

	// Where the camera sees a point, iDown pixels lower.
	protected static Vector2 OnScreen(Camera iCamera, Vector3 iPosition, float iDown = 0f)
	{
		Vector3 aPoint = iCamera.WorldToScreenPoint(iPosition);
		return new Vector2(aPoint.x, aPoint.y - iDown);
	}

	// What a UI_String shows: its glyphs' texts, left to right.
	protected static string Shown(UI_String iString)
	{
		return string.Concat(iString.Locators.Reverse().Select(zLocator => zLocator.childCount > 0 ? zLocator.GetChild(0).GetComponent<UIButton>().text : ""));
	}

	protected static void AssertNoExceptions()
	{
		Assert.True(EngineHost.Exceptions.Count == 0, string.Join("\n", EngineHost.Exceptions.Select(zException => zException.ToString())));
	}
}
