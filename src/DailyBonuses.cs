/*
 * Holds the daily bonus table and tracks, in static fields, how many bonuses are owed and which
 * entry comes next. Initialize copies the table and resets the date and counters. Update compares
 * today's date with the last recorded one each frame, adds one owed bonus when exactly one day has
 * passed, and saves. BootDailyBonusMenu opens the bonus menu only while something is owed, and
 * PayDailyBonus grants the next entry and advances both counters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class DailyBonus
{
	[Serializable]
	public class Bonus
	{
		public BonusType BonusType;
		public int BonusID;
		public int BonusCount;
	}

	public int ID;
	public Localize.String Name;
	public Localize.String Description;
	public Bonus[] Bonuses;
}

public class DailyBonuses : EL_XMLImportSingleton<DailyBonuses>
{
	private const string BONUS_MENU_NAME	= "Menu_DailyBonus";
	private const int BONUS_COUNT_MAX		= 999;

	public DailyBonus[] List;

	private static DailyBonus[] sDailyBonuses	= null;
	private static DateTime sLastBonusDate		= DateTime.Now;
	private static int sPayableBonusCount		= 0;
	private static int sPayableBonusIndex		= 0;

	public static DailyBonus[] GetDailyBonuses()
	{
		return sDailyBonuses;
	}

	public static DailyBonus GetDailyBonus( int iIndex )
	{
		// Out-of-range indexes return null instead of throwing; sDailyBonuses must already be set
		// by Initialize.
		return 0 <= iIndex && iIndex < sDailyBonuses.Length ? sDailyBonuses[iIndex] : null;
	}

	public static void SetLastBonusDate( DateTime iDate )
	{
		sLastBonusDate = iDate;
	}

	public static DateTime GetLastBonusDate()
	{
		return sLastBonusDate;
	}

	public static void SetPayableBonusCount( int iCount )
	{
		// Clamped to 0..999, the same cap that Update applies.
		sPayableBonusCount = Mathf.Clamp( iCount, 0, BONUS_COUNT_MAX );
	}

	public static int GetPayableBonusCount()
	{
		return sPayableBonusCount;
	}

	public static void SetPayableBonusIndex( int iIndex )
	{
		// Clamped to a valid table index; with 7 entries, 9 becomes 6 and -2 becomes 0.
		sPayableBonusIndex = Mathf.Clamp( iIndex, 0, sDailyBonuses.Length - 1 );
	}

	public static int GetPayableBonusIndex()
	{
		return sPayableBonusIndex;
	}

	public static bool BootDailyBonusMenu( GameObject iCaller )
	{
		if(GetPayableBonusCount() <= 0)
		{
			return false;
		}

		return UI_Manager.BootMenu( iCaller, BONUS_MENU_NAME );
	}

	public static DailyBonus PayDailyBonus()
	{
		DailyBonus lDailyBonus = GetDailyBonus( GetPayableBonusIndex() );

		if(lDailyBonus != null)
		{
			// Only GEM bonuses are granted here; other bonus types in the entry are passed over.
			foreach(DailyBonus.Bonus lBonus in lDailyBonus.Bonuses)
			{
				switch(lBonus.BonusType)
				{
					case BonusType.GEM:
						Gem.AddCount( lBonus.BonusCount );
						break;
				}
			}
		}
		// The counters advance even when no entry was found; the index wraps, so with 7 entries
		// index 6 returns to 0.
		sPayableBonusCount = Mathf.Max( --sPayableBonusCount, 0 );
		sPayableBonusIndex = ++sPayableBonusIndex % sDailyBonuses.Length;

		return lDailyBonus;
	}

	protected override void Initialize()
	{
		sDailyBonuses			= List;
		sLastBonusDate			= GetNowDate();
		sPayableBonusCount		= 0;
		sPayableBonusIndex		= 0;
	}

	void Update()
	{
		DateTime lNowDate		= GetNowDate();
		// Both values are midnight dates from GetNowDate, so TotalDays is a whole number of
		// calendar days.
		int lPastDays = (int)(lNowDate - sLastBonusDate).TotalDays;

		if(lPastDays <= 0)			return;

		// Example: last date on day 10 and today on day 11 adds one owed bonus; today on day 13
		// gives 3 days and no bonus, but the last date still moves to day 13.
		if(lPastDays == 1)
		{
			// 丁度1日経つまでに前回の更新時間からアプリを立ち上げなかった場合はスキップ処理
			sPayableBonusCount = Mathf.Min( ++sPayableBonusCount, BONUS_COUNT_MAX );
		}

		sLastBonusDate = lNowDate;

		GameData.Save(false);
	}

	static DateTime GetNowDate()
	{
		// Date drops the time of day, so two calls on the same day compare equal.
		return DateTime.Now.Date;
	}
}
