// Issue 8: the daily bonus, counted for a start on the day after the last one and paid out from the title.
using System;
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
		Input.InjectTouch(new Vector2(400f, 240f), TouchPhase.Ended);
		EngineHost.Run(1f);
		Assert.False(IsOpen("Menu_DailyBonus"));
		AssertNoExceptions();
	}

	// Days since the last bonus date: exactly one adds a bonus; the same day, a longer gap and a clock
	// set back add none; all but the clock set back move the date to today.
	[Theory]
	[InlineData(0, 0)]
	[InlineData(1, 1)]
	[InlineData(3, 0)]
	[InlineData(-1, 0)]
	public void ABonusIsCountedOnlyExactlyOneDayLater(int iDaysAgo, int iCount)
	{
		DateTime aLastDate = DateTime.Now.Date.AddDays(-iDaysAgo);
		PlayerPrefs.SetString("DailyBonus_LastDate", aLastDate.ToString());
		BootToTitle();
		Assert.Equal(iCount, DailyBonuses.GetPayableBonusCount());
		Assert.Equal(iCount > 0, IsOpen("Menu_DailyBonus"));
		Assert.Equal(iDaysAgo < 0 ? aLastDate : DateTime.Now.Date, DailyBonuses.GetLastBonusDate());
		AssertNoExceptions();
	}
}
