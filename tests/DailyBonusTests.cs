// Issue 8: the daily bonus, counted for a start on the day after the last one and paid out from the title.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DailyBonusTests : GameTest
{
	[Fact]
	public void AStartTheNextDayPaysTheBonusFromTheTitle()
	{
		PlayerPrefs.SetString("DailyBonus_LastDate", DateTime.Now.Date.AddDays(-1).ToString());
		BootToTitle();
		Assert.True(IsOpen("Menu_DailyBonus"));
		Assert.Equal(DateTime.Now.Date, DailyBonuses.GetLastBonusDate());
		// the payable bonus's crystal pulses (iTween ScaleTo 1.2, looping pingPong, never jumping back); the others stay still
		UI_DailyBonus[] aBonuses = Menu<Menu_DailyBonus>("Menu_DailyBonus").Bonuses;
		Transform aPayable = aBonuses[0].GetComponent<UI_DailyCrystal>().Crystal.transform;
		float[] aScales = Enumerable.Range(0, 120).Select(z => { EngineHost.Step(); return aPayable.localScale.x; }).ToArray();
		Assert.Equal(1f, aScales.Min(), 2);
		Assert.Equal(1.2f, aScales.Max(), 2);
		Assert.True(aScales.Zip(aScales.Skip(1), (zLast, zNext) => Mathf.Abs(zNext - zLast)).Max() < 0.05f);
		Assert.Equal(Vector3.one, aBonuses[1].GetComponent<UI_DailyCrystal>().Crystal.transform.localScale);
		Press("Start");
		Assert.Equal(Game.Scene.TITLE, SceneManager.GetCurrentScene());
		Press("Bonus_002", 0.5f);
		Assert.Null(GameObject.Find("UI_Flash01"));
		Press("Bonus_001", 0.5f);
		Assert.NotNull(GameObject.Find("UI_Flash01"));
		EngineHost.Run(2.5f);
		DailyBonus aBonus = DailyBonuses.GetDailyBonus(0);
		Assert.Equal(string.Format(GameStrings.GetString("DailyBonus_Message"), aBonus.Description.Get()), Text("Message"));
		Press("OK");
		Assert.Equal(aBonus.Bonuses[0].BonusCount, Gem.GetCount());
		Assert.Equal(Gem.GetCount(), PlayerPrefs.GetInt("GemCount", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("DailyBonus_Index", -1));
		Tap(new Vector2(400f, 240f));
		EngineHost.Run(1f);
		Assert.False(IsOpen("Menu_DailyBonus"));
		AssertNoExceptions();
	}

	// Days since the last bonus date (one: the test above): the same day, a longer gap and a clock
	// set back add none; all but the clock set back move the date to today.
	[Theory]
	[InlineData(0)]
	[InlineData(3)]
	[InlineData(-1)]
	public void ABonusIsCountedOnlyExactlyOneDayLater(int iDaysAgo)
	{
		DateTime aLastDate = DateTime.Now.Date.AddDays(-iDaysAgo);
		PlayerPrefs.SetString("DailyBonus_LastDate", aLastDate.ToString());
		BootToTitle();
		Assert.Equal(0, DailyBonuses.GetPayableBonusCount());
		Assert.False(IsOpen("Menu_DailyBonus"));
		Assert.Equal(iDaysAgo < 0 ? aLastDate : DateTime.Now.Date, DailyBonuses.GetLastBonusDate());
		AssertNoExceptions();
	}
}
