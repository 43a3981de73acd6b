/*
 * Battle result screen. BringIn fills in the score, medal, stage number and apple reward from
 * BattleManager's result, and chooses the clear or failed effect and the button layout. Retry
 * restarts the battle at once. Continue runs Process_ResultInformation, which shows the
 * released-animal popup and the unlock dialogs one after another, each waiting for the one before
 * to close, then exits the battle. mIsBootResultInformation blocks further input from that point
 * until the next BringIn.
 */
using UnityEngine;
using System.Collections;

public class Menu_Result : ELEZ_Menu
{
	public Transform[] CenterLocators;
	public UIButton[] Medals;
	public UI_String Score;
	public Transform EffLocator;
	public UIButton Retry;
	public Transform Continue;
	public Transform ButtonLocator1;
	public Transform ButtonLocator2;
	public GameObject Reward;
	public UI_String AppleCount;
	public SpriteText AppleInfo;
	public UI_String StageNumber;

	private Transform		mEff;
	private bool			mIsBootResultInformation;

	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );

		mIsBootResultInformation	= false;

		AppleInfo.Text	= GameStrings.GetString( "Result_GetAppleCount" );
		// Destroys the effect from the previous showing so effects do not stack.
		if( mEff != null )			Destroy( mEff.gameObject );

		BattleResult			aBattleResult	= BattleManager.GetBattleResult();
		// N0 adds group separators and no decimals, e.g. 12345 becomes "12,345" in an English
		// culture.
		Score.SetString( string.Format("{0:N0}", aBattleResult.CalcScore()) );

		Retry.Hide( aBattleResult.IsVictory() );
		Continue.parent				= aBattleResult.IsVictory() ? ButtonLocator1 : ButtonLocator2;
		// Resets the local transform so Continue sits exactly on the chosen locator.
		Continue.localPosition		= Vector3.zero;
		Continue.localRotation		= Quaternion.identity;
		Continue.localScale			= Vector3.one;

		string aEffName				= aBattleResult.IsVictory() ? "UI_StageClear" : "UI_StageFailed";
		mEff						= UI_Manager.CreateUI<Transform>( EffLocator, aEffName );

		for( int i = 0; i < Medals.Length; i++ )
		{
			// Only the medal at index clear rank minus one is shown: rank 2 shows Medals[1], and a
			// rank of 0 or one above the array length shows none.
			Medals[i].Hide( i != (aBattleResult.GetClearRank() - 1) );
		}

		if( aBattleResult.IsVictory() && aBattleResult.GetAppleCount() > 0 )
		{
			Reward.SetActiveRecursively( true );
			AppleCount.SetString( string.Format("x{0:0}",aBattleResult.GetAppleCount()) );
		}
		else
		{
			Reward.SetActiveRecursively( false );
		} 
		
		StageNumber.SetString( Stages.GetCurrentID().ToString() );
		UpdateStatus();
	}

	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		if( SceneManager.IsChangeScene() )			return;
		if( mIsBootResultInformation )				return;

		if( iButton.name == "Retry" )
		{
			BattleManager.Restart();
			SoundManager.Play( SE.BUTTON_YES );
		}
		else if( iButton.name == "Continue" )
		{
			ExecuteContinue();
		}
		
		base.OnButtonPressed( iButton );
	}
	
	public void ExecuteContinue()
	{
		if( SceneManager.IsChangeScene() )			return;
		if( mIsBootResultInformation )				return;
		
		SoundManager.Play( SE.BUTTON_YES );
		// Set before the coroutine starts so a second Continue or Retry press cannot start another
		// sequence.
		mIsBootResultInformation	= true;
		StartCoroutine( Process_ResultInformation() );
	}

	private IEnumerator Process_ResultInformation()
	{
		BattleResult			aBattleResult		= BattleManager.GetBattleResult();
		Menu_ReleaseAnimal		aReleaseAnimal		= UI_Manager.GetMenu<Menu_ReleaseAnimal>( "Menu_ReleaseAnimal", true );
		if( aBattleResult.IsReleaseAnimal() == true )
		{
			UI_Manager.BootChildMenu( this, "Menu_ReleaseAnimal" );
		}

		// 起動にちょっと時間かかるから・・・
		yield return null;
		yield return null;
		yield return null;

		while( aReleaseAnimal != null && aReleaseAnimal.IsBoot() )			yield return null;

		if( aBattleResult.IsUnlockedStage() )
		{
			UI_Manager.BootCommonDialogOK( this.gameObject, GameStrings.GetString( "Unlocked_NewStage" ) );
		}
		// Skipping a frame before the loop gives a dialog booted above one frame before
		// IsBootCommonDialog is checked.
		yield return null;
		while( UI_Manager.IsBootCommonDialog() )							yield return null;

		if( aBattleResult.IsUnlockedHardMode() )
		{
			UI_Manager.BootCommonDialogOK( this.gameObject, GameStrings.GetString( "Unlocked_HardMode" ) );
		}
		yield return null;
		while( UI_Manager.IsBootCommonDialog() )							yield return null;

		yield return new WaitForSeconds( 1.0f );

		BattleManager.Exit();
	}

	private void UpdateStatus()
	{
		Vector3 aPosition	= Vector3.zero;
		aPosition.y 		= Game.IsReleaseAd() ? 0f : -( UI_Manager.AD_VIEW_SIZE.y * 0.5f );
		foreach( Transform aCenterLocator in CenterLocators )
		{
			aPosition.x 		= aCenterLocator.localPosition.x;
			aCenterLocator.localPosition = aPosition;
		}
	}
}
