using System;
using UnityEngine;
using Xunit;
public class ZzProbeBattle : BattleTest
{
	[Fact]
	public void Probe()
	{
		StartBattle(1, Stages.EASY, 2, 6);
		Menu_Battle aMenu = Menu<Menu_Battle>("Menu_Battle");
		Press("Pause");
		Press("Retry");
		Assert.True(UIManager.Press("Yes"));
		int aStart = -1;
		for (int i = 0; i < 300; i++) {
			EngineHost.Step();
			if (aStart < 0 && (bool)typeof(ELEZ_Menu).GetField("mIsTerminate", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(aMenu)) aStart = EngineHost.FrameCount;
			if (aMenu == null) { Console.WriteLine("PROBE destroyed after " + (EngineHost.FrameCount - aStart)); break; }
			if (!aMenu.IsBoot()) { Console.WriteLine("PROBE closed after " + (EngineHost.FrameCount - aStart)); }
			if (BattleManager.GetMapManager() == null && aStart > 0) { Console.WriteLine("PROBE mapmanager gone after " + (EngineHost.FrameCount - aStart)); aStart = 100000;break; }
		}
	}
}
