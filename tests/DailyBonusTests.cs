// Issue 8: the daily bonus, counted for a start on the day after the last one and paid out from the title.
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class DailyBonusTests : GameTest
{
	[Fact]
	public void AStartTheNextDayPaysTheBonusFromTheTitle()
	{
		PlayerPrefs.SetString("DailyBonus_LastDate", DateTime.Now.Date.AddDays(-1).ToString(CultureInfo.InvariantCulture));
		BootToTitle();
		Assert.True(IsOpen("Menu_DailyBonus"));
		Assert.Equal(DateTime.Now.Date, DailyBonuses.GetLastBonusDate());
		// the payable bonus's crystal pulses; the others stay still
		UI_DailyBonus[] aBonuses = Menu<Menu_DailyBonus>("Menu_DailyBonus").Bonuses;
		Assert.NotEqual(Vector3.one, aBonuses[0].GetComponent<UI_DailyCrystal>().Crystal.transform.localScale);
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

	// Days since the last bonus date (one: the test above): a longer gap and a clock set back add
	// none; the longer gap moves the date to today, the clock set back leaves it.
	[Theory]
	[InlineData(3)]
	[InlineData(-1)]
	public void ABonusIsCountedOnlyExactlyOneDayLater(int iDaysAgo)
	{
		DateTime aLastDate = DateTime.Now.Date.AddDays(-iDaysAgo);
		PlayerPrefs.SetString("DailyBonus_LastDate", aLastDate.ToString(CultureInfo.InvariantCulture));
		BootToTitle();
		Assert.Equal(0, DailyBonuses.GetPayableBonusCount());
		Assert.False(IsOpen("Menu_DailyBonus"));
		Assert.Equal(iDaysAgo < 0 ? aLastDate : DateTime.Now.Date, DailyBonuses.GetLastBonusDate());
		AssertNoExceptions();
	}

	// The last bonus date saved under one culture (a Buddhist-era year) is read back under another.
	[Fact]
	public void TheLastBonusDateIsReadBackAfterTheCultureChanged()
	{
		CultureInfo aCulture = CultureInfo.CurrentCulture;
		try {
			CultureInfo.CurrentCulture = new CultureInfo("th-TH");
			BootToTitle();
			Press("Start", 4f);
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			Restart(9f);
			Assert.Equal(DateTime.Now.Date, DailyBonuses.GetLastBonusDate());
			AssertNoExceptions();
		} finally {
			CultureInfo.CurrentCulture = aCulture;
		}
	}
}
