/*
 * Pause menu that resumes the battle, or asks through the common yes/no dialog before restarting
 * or leaving it. mIsTerminate doubles as a closed flag: Awake sets it so the first Boot goes
 * through, Boot clears it and Terminate sets it again, so a repeated Boot while open or a repeated
 * Terminate while closed does nothing. mIsQuestion blocks input while a question coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class Menu_Pause : ELEZ_Menu
{
	private bool mIsTerminate;
	private bool mIsTerminateFinish;
	private bool mIsQuestion;

	public override void Boot( GameObject iResumeObject )
	{
		if( !mIsTerminate )					return;

		mIsTerminate = false;
		base.Boot( iResumeObject );
	}

	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );
	}

	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		if( mIsTerminate )							return;
		if( mIsQuestion )							return;
		// Input is also ignored while any common dialog is open.
		if( UI_Manager.IsBootCommonDialog() )		return;

		if( iButton.name == "Resume" )
		{
			Terminate();
			SoundManager.Play( SE.BUTTON_NO );
		}
		else if( iButton.name == "Retry" )
		{
			mIsQuestion	= true;
			StartCoroutine( RetryQuestion() );
			SoundManager.Play( SE.BUTTON_YES );
		}
		else if( iButton.name == "ToMenu" )
		{
			mIsQuestion	= true;
			StartCoroutine( GoToMenuQuestion() );
			SoundManager.Play( SE.BUTTON_YES );
		}

		base.OnButtonPressed( iButton );
	}

	private IEnumerator RetryQuestion()
	{
		ELEZ_Dialog aDialog = UI_Manager.GetMenu<ELEZ_Dialog>( "Dialog_Common", true );
		UI_Manager.BootCommonDialogYesNo( gameObject, GameStrings.GetString("Pause_RestartQuestion") );
		while( aDialog.IsBoot() )					yield return null;

		// DIALOG_YES is the answer that carries on with the action; any other answer just
		// reopens the pause buttons.
		if( aDialog.GetResult() == UI_Manager.DIALOG_YES )
		{
			// WaitForSeconds counts scaled time, so the battle time scale is restored before the
			// 0.5 second wait; with a time scale of zero the wait would never finish.
			Time.timeScale	= Game.BATTLE_TIME_SCALE;
			yield return new WaitForSeconds( 0.500f );
			Terminate();
			BattleManager.Restart();
		}
		mIsQuestion	= false;
	}

	private IEnumerator GoToMenuQuestion()
	{
		ELEZ_Dialog aDialog = UI_Manager.GetMenu<ELEZ_Dialog>( "Dialog_Common", true );
		UI_Manager.BootCommonDialogYesNo( gameObject, GameStrings.GetString("Pause_ExitQuestion") );
		while( aDialog.IsBoot() )					yield return null;

		if( aDialog.GetResult() == UI_Manager.DIALOG_YES )
		{
			Time.timeScale	= Game.BATTLE_TIME_SCALE;
			yield return new WaitForSeconds( 0.500f );
			Terminate();
			BattleManager.Exit();
		}
		mIsQuestion	= false;
	}

	public override void Terminate()
	{
		if( mIsTerminate )						return;

		base.Terminate();
		mIsTerminate = true;
	}

	protected override void Awake()
	{
		mIsTerminate	= true;

		base.Awake();
	}
}
