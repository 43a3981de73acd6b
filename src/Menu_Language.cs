/*
 * Language picker with Japanese and English buttons and a check mark on the active language.
 * Choosing a language calls Localize.SetLanguage and redraws the check marks, and OK plays the
 * confirm sound and closes the menu. The menu fades in over 0.3 seconds in BringIn and fades out
 * the same way in Terminate, with OnUpdateAlpha applying each value.
 */
using UnityEngine; 
using System.Collections; 

//=============================================================================
// 言語設定
//=============================================================================
public class Menu_Language : ELEZ_Menu 
{
	public UIButton		CheckLocalize_JP;
	public UIButton		CheckLocalize_EN;

	public Transform	CenterLocator;

	//---------------------------------------------------------------------------
	public Menu_Language()
	{
	}


	//===========================================================================
	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		if( SceneManager.IsChangeScene() ){ return; }

		ELEZ_ButtonGroup aGroup = iButton as ELEZ_ButtonGroup;
		if( aGroup != null ){
			// Pressing the language that is already active returns at once, so SetLanguage runs
			// only on a real change.
			if( aGroup.name == "Language_JP" ){
				Localize.Language aCurrentLanguage = Localize.GetLanguage();

				// すでに日本語です
				if( aCurrentLanguage == Localize.Language.JAPANESE ){ return; }

				// 日本語にします
				Localize.SetLanguage( Localize.Language.JAPANESE );

				UpdateStatus();
				return;
			}

			if( aGroup.name == "Language_EN" ){
				Localize.Language aCurrentLanguage = Localize.GetLanguage();

				// すでに英語です
				if( aCurrentLanguage == Localize.Language.ENGLISH ){ return; }

				// 英語にします
				Localize.SetLanguage( Localize.Language.ENGLISH );

				UpdateStatus();
				return;
			}
		}

		// OK returns after closing, so the base handler never receives it.
		if( iButton.name == "OK" ){
			SoundManager.Play( SE.BUTTON_YES );
			Terminate();
			return;
		}

		base.OnButtonPressed( iButton );
	}

	/// <summary>
	/// The base Terminate runs before the fade-out tween starts.
	/// </summary>
	public override void Terminate()
	{
		base.Terminate();

		// 消えるときにフェードして消える
		Hashtable aParameters = iTween.Hash();
		aParameters.Add( "from", 1.0f );
		aParameters.Add( "to", 0.0f );
		aParameters.Add( "time", 0.3f );
		aParameters.Add( "easetype", iTween.EaseType.easeInOutSine );
		aParameters.Add( "onupdate", "OnUpdateAlpha" );
		iTween.ValueTo( gameObject, aParameters );
	}

	//===========================================================================
	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );

		UpdateStatus();

		// 開いたときにフェードして現れる
		Hashtable aParameters = iTween.Hash();
		aParameters.Add( "from", 0.0f );
		aParameters.Add( "to", 1.0f );
		aParameters.Add( "time", 0.3f );
		aParameters.Add( "easetype", iTween.EaseType.easeInOutSine );
		aParameters.Add( "onupdate", "OnUpdateAlpha" );
		iTween.ValueTo( gameObject, aParameters );
	}

	protected override void Start()
	{
		base.Start();

		// The menu stays hidden until the first fade-in.
		OnUpdateAlpha( 0.0f );
	}

	//===========================================================================
	private void UpdateStatus()
	{
		// 位置補正
		Vector3 aNewLocalPosition = Vector3.zero;
		// y is 0 with the release-ad flag and is otherwise lowered by two thirds of the ad view
		// height; x is kept and z is set to 0.
		aNewLocalPosition.y = Game.IsReleaseAd() ? 0.0f : -( UI_Manager.AD_VIEW_SIZE.y * ( 2.0f / 3.0f ) );
		aNewLocalPosition.x = CenterLocator.localPosition.x;
		CenterLocator.localPosition = aNewLocalPosition;

		// ボタン
		CheckLocalize_JP.Hide( Localize.GetLanguage() != Localize.Language.JAPANESE );
		// Each check mark, Japanese above and English here, is hidden unless its language is the
		// active one.
		CheckLocalize_EN.Hide( Localize.GetLanguage() != Localize.Language.ENGLISH );
	}

	private void OnUpdateAlpha( float iAlpha )
	{
		UI_Color aUIColor = GetComponent<UI_Color>();
		aUIColor.SetAlpha( iAlpha );
	}
}
