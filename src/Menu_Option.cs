/*
 * Option menu that turns background music and sound effects on or off, switches the display
 * language between Japanese and English, and fades itself in and out. A button press changes
 * SoundManager or Localize state and then calls UpdateStatus, which reads that state back to show
 * or hide the on/off and check-mark buttons, so the display follows the managers and not local
 * fields. Opening and closing run a 0.3 second iTween value tween that feeds OnUpdateAlpha.
 */
using UnityEngine;
using System.Collections;

public class Menu_Option : ELEZ_Menu
{
	public UIButton Off_BGM;
	public UIButton Off_SE;
	public UIButton CheckLocalize_JP;
	public UIButton CheckLocalize_EN;
	public Transform CenterLocator;

	private bool mIsTerminate = false;

	public override void OnButtonPressed(ELEZ_ButtonAction iButton)
	{
		if( SceneManager.IsChangeScene() )			return;
		if( mIsTerminate )							return;

		ELEZ_ButtonGroup aButtonGroup = iButton as ELEZ_ButtonGroup;
		if( aButtonGroup != null )
		{
			if( aButtonGroup.name == "BGM" )
			{
				ELEZ_ButtonAction aButton = aButtonGroup.GetCaller();
				// The caller named "OFF" switches BGM on and "ON" switches it off; this branch has
				// no return, so it goes on to the later name checks and base.OnButtonPressed.
				if( aButton.name == "OFF" )
				{
					SoundManager.SetIsBGM( true );
					UpdateStatus();
				}
				else if( aButton.name == "ON" )
				{
					SoundManager.SetIsBGM( false );
					UpdateStatus();
				}
			}
			if( aButtonGroup.name == "SE" )
			{
				ELEZ_ButtonAction aButton = aButtonGroup.GetCaller();
				if( aButton.name == "OFF" )
				{
					SoundManager.SetIsSE( true );
					SoundManager.Play( SE.OPTION_SE_VOLUME_CHECK );
					UpdateStatus();
				}
				else if( aButton.name == "ON" )
				{
					SoundManager.SetIsSE( false );		
					SoundManager.Play( SE.OPTION_SE_VOLUME_CHECK );
					UpdateStatus();
				}
				// Unlike the BGM branch, the SE and language branches return here, so
				// base.OnButtonPressed is not reached.
				return;
			}
			if( aButtonGroup.name == "Language_JP" )
			{
				Localize.Language aCurrentLanguage = Localize.GetLanguage();
				// Pressing the language already in use returns without any change or refresh.
				if( aCurrentLanguage == Localize.Language.JAPANESE )		return;
				Localize.SetLanguage( Localize.Language.JAPANESE );
				UpdateStatus();
				return;
			}
			if( aButtonGroup.name == "Language_EN" )
			{
				Localize.Language aCurrentLanguage = Localize.GetLanguage();
				if( aCurrentLanguage == Localize.Language.ENGLISH )			return;
				Localize.SetLanguage( Localize.Language.ENGLISH );
				UpdateStatus();
				return;
			}
		}
		if( iButton.name == "Back" )
		{
			// Set before Terminate so presses during the fade-out are ignored; BringIn clears it
			// when the menu opens again.
			mIsTerminate = true;
			SoundManager.Play( SE.BUTTON_NO );
			Terminate();
			return;
		}
		base.OnButtonPressed( iButton );
	}

	// 終了.
	public override void Terminate()
	{
		base.Terminate();

		Hashtable args = iTween.Hash();
		args.Add( "from", 1.0f );
		args.Add( "to", 0.0f );
		args.Add( "time", 0.3f );
		args.Add( "easetype", iTween.EaseType.linear );
		args.Add( "onupdate", "OnUpdateAlpha" );
		iTween.ValueTo( gameObject, args );
	}

	// 起動.
	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );
		UpdateStatus();

		Hashtable args = iTween.Hash();
		args.Add( "from", 0.0f );
		args.Add( "to", 1.0f );
		args.Add( "time", 0.3f );
		args.Add( "easetype", iTween.EaseType.linear );
		args.Add( "onupdate", "OnUpdateAlpha" );
		iTween.ValueTo( gameObject, args );

		mIsTerminate = false;
	}
	
	protected override void Start()
	{
		base.Start();

		// Starts fully transparent so nothing shows until BringIn fades it in.
		OnUpdateAlpha( 0.0f );
	}

	private void UpdateStatus()
	{
		Vector3 aPosition = Vector3.zero;
		// When ads are not released the block moves down by two-thirds of the ad height, e.g. an
		// ad height of 90 gives y = -60; x is kept and z becomes 0.
		aPosition.y = Game.IsReleaseAd() ? 0f : -( UI_Manager.AD_VIEW_SIZE.y * ( 2.0f / 3.0f ) );
		aPosition.x = CenterLocator.localPosition.x;
		CenterLocator.localPosition = aPosition;

		Off_BGM.Hide( SoundManager.IsBGM() );
		Off_SE.Hide( SoundManager.IsSE() );
		// Each check mark is hidden unless its language is the current one.
		CheckLocalize_JP.Hide( Localize.GetLanguage() != Localize.Language.JAPANESE );
		CheckLocalize_EN.Hide( Localize.GetLanguage() != Localize.Language.ENGLISH );
	}

	private void OnUpdateAlpha( float iAlpha )
	{
		UI_Color aUIColor = GetComponent<UI_Color>();
		aUIColor.SetAlpha( iAlpha );
	}
}
