/*
 * Difficulty picker. It shows, for each difficulty, the medal of the current stage's clear rank,
 * and when a difficulty is chosen it stores that difficulty and requests the unit select scene.
 */
using UnityEngine; 

//=============================================================================
// 難易度選択
//=============================================================================
public class Menu_LevelSelect : ELEZ_Menu 
{
	//---------------------------------------------------------------------------
	public UIButton[]		MedalEasy;
	/// <summary>
	/// Each medal array is indexed by the clear rank minus one.
	/// </summary>
	public UIButton[]		MedalNomal;
	public UIButton[]		MedalHard;

	//---------------------------------------------------------------------------
	public Menu_LevelSelect()
	{
	}

	//---------------------------------------------------------------------------
	public override void Boot( GameObject iResumeObject )
	{
		base.Boot( iResumeObject );
	}

	//---------------------------------------------------------------------------
	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );

		// メダルセットアップ
		SetUp();
	}

	//===========================================================================
	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		if( iButton.name == "Easy" ){
			Stages.SetCurrentDifficulty( Stages.EASY );
			// The base handler still runs after each of these choices and for every other button.
			SceneManager.RequestScene( Game.Scene.UNIT_SELECT, false );
		}else if( iButton.name == "Nomal" ){
			Stages.SetCurrentDifficulty( Stages.NORMAL );
			SceneManager.RequestScene( Game.Scene.UNIT_SELECT, false );
		}else if( iButton.name == "Hard" ){
			Stages.SetCurrentDifficulty( Stages.HARD );
			SceneManager.RequestScene( Game.Scene.UNIT_SELECT, false );
		}
		base.OnButtonPressed( iButton );
	}


	//===========================================================================
	private void SetUp()
	{
		// メダルの非表示
		for( int i = 0; i < MedalEasy.Length; ++ i ){
			// All medals are hidden first, so no more than one per difficulty is shown.
			MedalEasy[ i ].Hide( true );
		}
		for( int i = 0; i < MedalNomal.Length; ++ i ){
			MedalNomal[ i ].Hide( true );
		}
		for( int i = 0; i < MedalHard.Length; ++ i ){
			MedalHard[ i ].Hide( true );
		}

		// メダルの表示
		int aClearRank = 0;
		// Reads the current stage's record at each difficulty in turn.
		aClearRank = Stages.GetStage( Stages.GetCurrentID(), Stages.EASY ).GetClearRank();
		// Rank 0 shows no medal, and rank r shows entry r - 1, so rank 3 lights the third medal in
		// the row.
		if( aClearRank > 0 ){
			MedalEasy[ aClearRank - 1 ].Hide( false );
		}

		aClearRank = Stages.GetStage( Stages.GetCurrentID(), Stages.NORMAL ).GetClearRank();
		if( aClearRank > 0 ){
			MedalNomal[ aClearRank - 1 ].Hide( false );
		}

		aClearRank = Stages.GetStage( Stages.GetCurrentID(), Stages.HARD ).GetClearRank();
		if( aClearRank > 0 ){
			MedalHard[ aClearRank - 1 ].Hide( false );
		}
	}
}
