// Issue 9: stage select (areas, the stage rows of an area, difficulty into unit select, review request) and its unlock rules.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives stage select from the title: which areas and stage rows are locked, which difficulty
/// buttons open, the new marks that a save clears, paging, and the one-time review request.
/// Progress is seeded through PlayerPrefs before boot, and the helpers read the open menus' scroll
/// lists back as components in list order.
/// </summary>
public class StageSelectTests : GameTest
{
	static UI_SelectCategory[] Areas()
	{
		return Menu<Menu_StageSelect>("Menu_StageSelect").CategoryScrollList.GetItems().Select(z => z.GetComponent<UI_SelectCategory>()).ToArray();
	}

	static UI_StageSelect[] Rows()
	{
		return Menu<Menu_StageSelectDetail>("Menu_StageSelectDetail").StageScrollList.GetItems().Select(z => z.GetComponent<UI_StageSelect>()).ToArray();
	}

	static Stage StageOf(UI_StageSelect iRow)
	{
		return iRow.GetComponent<ELEZ_ButtonGroup>().GetParameter<Stage>();
	}

	/// <summary>
	/// True for each row whose lock icon is shown.
	/// </summary>
	static bool[] Locked(UI_StageSelect[] iRows)
	{
		return iRows.Select(z => !z.Lock.IsHidden()).ToArray();
	}

	[Fact]
	public void NewSaveOpensWoodsStageOneIntoUnitSelectAndBackWalksToTheTitle()
	{
		BootToTitle();
		Press("Start", 4f);
		// A new save opens only the first area; the second, SAVANNA as the later test shows, is
		// locked.
		Assert.Equal(new[] { false, true, true, true }, Areas().Select(z => !z.Lock.IsHidden()).ToArray());
		Press("UI_CategorySelectBG_SAVANNA");
		// Pressing a locked area opens no stage list.
		Assert.False(IsOpen("Menu_StageSelectDetail"));

		// WOODS holds the Normal stages 1-10, only the first open
		Press("UI_CategorySelectBG_WOODS", 2.5f);
		UI_StageSelect[] aRows = Rows();
		Assert.Equal(Enumerable.Range(1, 10), aRows.Select(z => StageOf(z).ID));
		Assert.All(aRows, z => Assert.Same(Stages.GetStage(StageOf(z).ID, Stages.NORMAL), StageOf(z)));
		Assert.Equal(new[] { false }.Concat(Enumerable.Repeat(true, 9)), Locked(aRows));
		// UIManager.Press gives false here, so Hard cannot be pressed while the first stage is
		// uncleared.
		Assert.False(UIManager.Press("UI_StageSelect/Hard"));

		Press("UI_StageSelect/Easy", 4f);
		Assert.Equal(Game.Scene.UNIT_SELECT, SceneManager.GetCurrentScene());
		Assert.Same(Stages.GetStage(1, Stages.EASY), Stages.GetCurrentStage());

		// unit select -> stage select (WOODS reopens) -> areas -> title
		Press("Back", 4f);
		Assert.True(IsOpen("Menu_StageSelectDetail"));
		Press("Back");
		Assert.False(IsOpen("Menu_StageSelectDetail"));
		Press("Back", 4f);
		Assert.Equal(Game.Scene.TITLE, SceneManager.GetCurrentScene());
		AssertNoExceptions();
	}

	// Stages.AddLatestID after a win, Stages.IsUnlocked, the new marks of an area and its first stage.
	[Fact]
	public void ClearingStageTenOpensSavannaMarkedNewUntilItIsOpened()
	{
		PlayerPrefs.SetInt("LatestStageID", 10);
		BootToTitle();
		Assert.False(Stages.IsUnlocked(ROUTE_CATEGORY.SAVANNA));
		// Stage 10 is the latest but not cleared, so no ID is added; after its Normal clear the
		// same call reports one.
		Assert.Equal(0, Stages.AddLatestID(1));
		Stages.GetStage(10, Stages.NORMAL).SetClear(true);
		Assert.Equal(1, Stages.AddLatestID(1));
		// Saved before the restart so the clear survives into the new boot.
		GameData.Save(true);

		Restart(9f);
		Press("Start", 4f);
		UI_SelectCategory[] aAreas = Areas();
		Assert.Equal(new[] { false, false, true, true }, aAreas.Select(z => !z.Lock.IsHidden()).ToArray());
		// A NewLocator with children marks an area as new; only the freshly opened SAVANNA has
		// one.
		Assert.Equal(new[] { false, true, false, false }, aAreas.Select(z => z.NewLocator.childCount > 0).ToArray());

		Press("UI_CategorySelectBG_SAVANNA", 2.5f);
		UI_StageSelect[] aRows = Rows();
		Assert.Equal(Enumerable.Range(11, 10), aRows.Select(z => StageOf(z).ID));
		Assert.Equal(new[] { false }.Concat(Enumerable.Repeat(true, 9)), Locked(aRows));
		Assert.True(aRows[0].NewLocator.childCount > 0);
		Press("UI_StageSelect/Nomal", 4f);
		Assert.Same(Stages.GetStage(11, Stages.NORMAL), Stages.GetCurrentStage());

		// saved at the scene's end: neither is new any more
		Press("Back", 4f);
		// Row 11 lost its mark after the visit to unit select.
		Assert.Equal(0, Rows()[0].NewLocator.childCount);
		Press("Back");
		Restart(9f);
		Press("Start", 4f);
		Assert.All(Areas(), z => Assert.Equal(0, z.NewLocator.childCount));
		AssertNoExceptions();
	}

	// Hard opens once Easy and Normal are cleared; medals by clear rank; the review request on the fourth stage, once.
	[Fact]
	public void HardNeedsEasyAndNormalClearedAndTheReviewIsAskedOnce()
	{
		// Stage 4 is the latest, so opening WOODS asks for the review; the clears below give the
		// medals and Hard states asserted later.
		PlayerPrefs.SetInt("LatestStageID", 4);
		PlayerPrefs.SetInt("ST_001_01_IsClear", 1);
		PlayerPrefs.SetInt("ST_001_01_ClearRank", 3);
		PlayerPrefs.SetInt("ST_002_01_IsClear", 1);
		PlayerPrefs.SetInt("ST_002_01_ClearRank", 1);
		PlayerPrefs.SetInt("ST_002_02_IsClear", 1);
		PlayerPrefs.SetInt("ST_002_02_ClearRank", 2);
		BootToTitle();
		Press("Start", 4f);
		Press("UI_CategorySelectBG_WOODS", 2.5f);
		Assert.True(IsOpen("Dialog_Common"));
		Press("Yes");
		Assert.Equal(1, AndroidJNI.ReviewRequests);

		UI_StageSelect[] aRows = Rows();
		// The row list starts on page 3 with stage 4 as latest; the swipe must bring it to 4 and
		// leave the area list on 0.
		Assert.Equal(3, Menu<Menu_StageSelectDetail>("Menu_StageSelectDetail").StageScrollList.GetComponent<UI_PagingList>().GetCurrentPage());
		// a swipe on the rows turns them, not the area list behind them
		Touch(new Vector2(600, 240), new Vector2(200, 240));
		EngineHost.Run(1.5f);
		Assert.Equal(4, Menu<Menu_StageSelectDetail>("Menu_StageSelectDetail").StageScrollList.GetComponent<UI_PagingList>().GetCurrentPage());
		Assert.Equal(0, Menu<Menu_StageSelect>("Menu_StageSelect").CategoryScrollList.GetComponent<UI_PagingList>().GetCurrentPage());
		// Only stage 2, with both Easy and Normal cleared, has Hard enabled; stage 1 has only its
		// Easy clear.
		Assert.Equal(new[] { false, true, false, false }, aRows.Take(4).Select(z => z.Hard.GetComponent<UIButton>().enabled).ToArray());
		// Each row lights one medal per cleared difficulty, at the index its saved clear rank
		// gives; stage 2 has no Hard medal.
		Assert.Equal(new[] { false, false, true }, aRows[0].MedalEasy.Select(z => !z.IsHidden()).ToArray());
		Assert.Equal(new[] { true, false, false }, aRows[1].MedalEasy.Select(z => !z.IsHidden()).ToArray());
		Assert.Equal(new[] { false, true, false }, aRows[1].MedalNomal.Select(z => !z.IsHidden()).ToArray());
		Assert.All(aRows[1].MedalHard, z => Assert.True(z.IsHidden()));

		Press("UI_StageSelect/Hard", 4f);
		Assert.Same(Stages.GetStage(2, Stages.HARD), Stages.GetCurrentStage());
		Press("Back", 4f);
		Assert.True(IsOpen("Menu_StageSelectDetail"));
		Assert.False(IsOpen("Dialog_Common"));
		// Still one: coming back from unit select does not ask for the review again.
		Assert.Equal(1, AndroidJNI.ReviewRequests);
		AssertNoExceptions();
	}
}
