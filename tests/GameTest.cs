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

	protected static void AssertNoExceptions()
	{
		Assert.True(EngineHost.Exceptions.Count == 0, string.Join("\n", EngineHost.Exceptions.Select(zException => zException.ToString())));
	}
}
