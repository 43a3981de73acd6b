/*
 * Help screen that pages through a fixed set of help pages and fades in and out. BringIn refills
 * the paging list from Pages, sets up HelpPages and starts a 0.3 second fade of the alpha from 0
 * to 1. Terminate starts the matching fade back to 0. Update repositions the page locators every
 * frame and turns on only the switch for the page now shown.
 */
using UnityEngine; 
using System.Collections; 

//=============================================================================
// 遊び方
//=============================================================================
public class Menu_Help : ELEZ_Menu 
{
	public Transform[]		CenterLocators;

	public UI_PagingList	PageList;
	public UI_ScrollListItem[] Pages;

	public UI_Switch[]		Switches;
	public UI_HelpPages		HelpPages;

	public Transform		Anchor_CC;

	//---------------------------------------------------------------------------
	public Menu_Help()
	{
	}

	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		if( SceneManager.IsChangeScene() ){ return; }

		if( iButton.name == "Back" ){
			SoundManager.Play( SE.BUTTON_NO );
		}
		base.OnButtonPressed( iButton );
	}

	/// <summary>
	/// The base Terminate runs first and then the fade-out starts; iTween passes each faded value
	/// to OnUpdateAlpha on this object.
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

	protected override void OnTerminateFinish()
	{
		base.OnTerminateFinish();
	}

	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );

		// ページリストクリア
		PageList.ClearItems(false);

		// ページリストにページを追加
		foreach( UI_ScrollListItem aPage in Pages ){
			PageList.AddItem( aPage );
		}

		// ページング設定
		HelpPages.SetUp();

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

		// Starts fully transparent, so nothing shows before the first fade-in.
		OnUpdateAlpha( 0.0f );
	}

	private void Update()
	{
		UpdateStatus();
	}

	//---------------------------------------------------------------------------
	private void UpdateStatus()
	{
		// 位置補正
		Vector3 aNewLocalPosition = Vector3.zero;
		// Without the release-ad flag, the content moves down by two thirds of the ad view height,
		// so a height of 90 gives y = -60.
		aNewLocalPosition.y = Game.IsReleaseAd() ? 0.0f : -( UI_Manager.AD_VIEW_SIZE.y * ( 2.0f / 3.0f ) );

		// ページ
		foreach( Transform aLocator in CenterLocators ){
			// Each locator keeps its own x, and its z is set to 0.
			aNewLocalPosition.x = aLocator.localPosition.x;
			aLocator.localPosition = aNewLocalPosition;
		}

		// 何番目のページを表示しているか
		int aCurrentPageNo = PageList.GetCurrentPage();

		// スイッチの表示更新
		for( int i = 0; i < Switches.Length; ++ i ){
			// Switch i is on only when i equals the index of the current page.
			Switches[ i ].SetValue( i == aCurrentPageNo );
		}
	}

	private void OnUpdateAlpha( float iAlpha )
	{
		UI_Color aUIColor = GetComponent<UI_Color>();
		aUIColor.SetAlpha( iAlpha );
	}
}
