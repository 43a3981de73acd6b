/*
 * Shows one animal's picture-book page inside an animated book. SetAnimal stores the animal, and
 * BringIn hides every page renderer and calls BookOpen. The open coroutine plays the book's open
 * animation, tilts the book, shows the pages and then runs SetUp to fill in the text, gauges, name
 * and model at level 1. The ChangeModel button cycles the level, and Back runs the close
 * coroutine, which reverses these steps and terminates the menu. mIsAction blocks input and any
 * further open or close while a coroutine runs, and mIsOpened stops a second open, or a close
 * before the book has opened.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; 

public class Menu_BookDetail : ELEZ_Menu 
{
	public Transform	Book;
	public GameObject	BookRotate;
	/// <summary>
	/// Every Renderer under these objects is switched off while the book is shut or turning, and
	/// switched on only after the open rotation ends.
	/// </summary>
	public GameObject[]	Pages;

	public UI_AnimalModel	UIAimalModelLarge;
	public UI_StatusGauges	UIStatusGauges;

	public SpriteText	Description;
	public SpriteText	Information1;
	public SpriteText	Information2;

	public UIButton		UILevel_001;
	public UIButton		UILevel_002;
	public UIButton		UILevel_003;

	public UIButton		Leaf_lv2;
	public UIButton		Leaf_lv3;

	public Transform	NameLocator;

	public UI_Tween_Blinking	Arrow_Left;
	public UI_Tween_Blinking	Arrow_Right;

	public EL_FlickRotation		FlickRotation;

	private Animation	mBookAnimation	= null;
	private Animal	mAnimal		= null;
	private Transform	mUIName		= null;
	/// <summary>
	/// Level of the model on show, kept in 1 to 3; SetUp resets it to 1 and ChangeModel advances
	/// it.
	/// </summary>
	private int			mCurrentLevel;

	private bool	mIsAction	= false;		// 動作中か？
	private bool	mIsOpened	= false;		// 開いたか？

	//---------------------------------------------------------------------------
	public Menu_BookDetail()
	{
	}

	//---------------------------------------------------------------------------
	public override void Boot( GameObject iResumeObject )
	{
		base.Boot( iResumeObject );

		Description.Text = string.Empty;

		// The open animation is found once here and is used by both coroutines, so Boot has to run
		// before BringIn opens the book.
		mBookAnimation = Book.GetComponentInChildren<Animation>();

		Information1.Text = GameStrings.GetString( "Book_Information3" );
		Information2.Text = GameStrings.GetString( "Book_Information4" );
	}

	//---------------------------------------------------------------------------
	protected override void BringIn( GameObject iResumeObject )
	{
		// Pages are hidden before the base BringIn so they stay invisible until the open animation
		// and the rotation have finished.
		foreach( GameObject aPage in Pages ){
			foreach( Renderer aRenderer in aPage.GetComponentsInChildren<Renderer>() ){
				aRenderer.enabled = false;
			}
		}

		base.BringIn( iResumeObject );

		mIsOpened = false;
		mIsAction = false;

		BookOpen();
	}

	//---------------------------------------------------------------------------
	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		// While an open or close coroutine runs, every button is ignored, including the base
		// handling.
		if( mIsAction ){ return; }

		if( iButton.name == "ChangeModel" ){
			mCurrentLevel++;
			// Cycles 1, 2, 3 and back to 1: a press at level 3 gives 4, which wraps to 1.
			if( mCurrentLevel > 3 ){ mCurrentLevel = 1; }
			UpdateStatus();
		}
		else if( iButton.name == "Back" ){
			BookClose();
		}

		base.OnButtonPressed( iButton );
	}

	//---------------------------------------------------------------------------
	public void SetAnimal( Animal iAnimal )
	{
		// Must be called before the book opens, because SetUp bails out when the animal is null.
		mAnimal = iAnimal;
	}

	//---------------------------------------------------------------------------
	public bool SetUp()
	{
		// Returning false makes the open coroutine start the close coroutine.
		if( mAnimal == null ){ return false; }
		mCurrentLevel = 1;

		// Level 1 の説明文
		string aDescription = PictureBooks.GetDescription( mAnimal.ID );
		Description.Text = aDescription;

		// ステータス
		UIStatusGauges.UpdateStatus( mAnimal );

		// 名前
		if( mUIName != null ){
			// Any name prefab left from a previous animal is destroyed before a new one is created
			// under NameLocator.
			Destroy( mUIName.gameObject );
		}
		// The ID is padded to three digits, so ID 7 loads AnimalNames/UI_AnimalName_007.
		string aName = string.Format( "AnimalNames/UI_AnimalName_{0:000}", mAnimal.ID );
		mUIName = UI_Manager.CreateUI<Transform>( NameLocator, aName );

		UpdateStatus();

		return true;
	}

	//---------------------------------------------------------------------------
	public void BookOpen()
	{
		if( mIsAction ){ return; }
		if( mIsOpened ){ return; }

		StartCoroutine( Coroutine_BookOpen() );
	}

	//---------------------------------------------------------------------------
	private IEnumerator Coroutine_BookOpen()
	{
		mIsAction = true;

		// アニメ
		mBookAnimation.Play( "open" );
		// Forward play: the loop below waits until normalizedTime reaches 1, and speed 0 then
		// freezes the clip on its last frame so the book stays open.
		mBookAnimation[ "open" ].speed = 1;

		while( mBookAnimation[ "open" ].normalizedTime < 1.0f ){
			yield return null;
		}
		mBookAnimation[ "open" ].speed = 0;

		// Book回転
		Hashtable aRotateParameters = iTween.Hash();
		aRotateParameters.Add( "x", 300.0f );
		aRotateParameters.Add( "time", 0.3f );
		aRotateParameters.Add( "easetype", iTween.EaseType.easeInOutCubic );
		// Tilts the book to x = 300 degrees over 0.3 seconds; the wait below matches that time, so
		// the pages appear only after the turn.
		iTween.RotateTo( BookRotate, aRotateParameters );

		yield return new WaitForSeconds( 0.3f );

		// ページ表示
		foreach( GameObject aPage in Pages ){
			foreach( Renderer aRenderer in aPage.GetComponentsInChildren<Renderer>() ){
				aRenderer.enabled = true;
			}
		}

		yield return null;

		if( SetUp() == false ){
			StartCoroutine( Coroutine_BookClose() );
		}

		Arrow_Left.Execute();
		Arrow_Right.Execute();

		// The flags are cleared last, so buttons and a close stay blocked until the whole sequence
		// is done.
		mIsOpened = true;
		mIsAction = false;
	}

	//---------------------------------------------------------------------------
	public void BookClose()
	{
		if( mIsAction ){ return; }
		if( !mIsOpened ){ return; }

		SoundManager.Play( SE.BUTTON_NO );
		StartCoroutine( Coroutine_BookClose() );
	}

	//---------------------------------------------------------------------------
	private IEnumerator Coroutine_BookClose()
	{
		mIsAction = true;

		// The model, name and pages are removed first, so nothing shows while the book tilts back
		// to x = 330 over 0.5 seconds.
		UIAimalModelLarge.Clean();

		if( mUIName != null ){
			Destroy( mUIName.gameObject );
		}

		foreach( GameObject aPage in Pages ){
			foreach( Renderer aRenderer in aPage.GetComponentsInChildren<Renderer>() ){
				aRenderer.enabled = false;
			}
		}

		// Book回転
		Hashtable aRotateParameters = iTween.Hash();
		aRotateParameters.Add( "x", 330.0f );
		aRotateParameters.Add( "time", 0.5f );
		aRotateParameters.Add( "easetype", iTween.EaseType.easeInOutCubic );
		iTween.RotateTo( BookRotate, aRotateParameters );

		mBookAnimation.Play( "open" );
		// Speed -1 runs the open clip backwards; the loop waits until normalizedTime drops to 0,
		// and speed 0 then holds the closed pose.
		mBookAnimation[ "open" ].speed = -1;

		while( mBookAnimation[ "open" ].normalizedTime > 0.0f ){
			yield return null;
		}
		mBookAnimation[ "open" ].speed = 0;

		// Stops the blinking tweens that the open coroutine started on both arrows.
		iTween.Stop( Arrow_Right.gameObject );
		iTween.Stop( Arrow_Left.gameObject );
	
		Terminate();

		mIsOpened = false;
		mIsAction = false;
	}

	//---------------------------------------------------------------------------
	private void UpdateStatus()
	{
		// The Enable flag of FlickRotation is off while the model is replaced and is turned back
		// on afterwards.
		FlickRotation.Enable = false;
		UIAimalModelLarge.UpdateModel( mAnimal, mCurrentLevel );
		FlickRotation.Enable = true;

		// Only the level marker that matches mCurrentLevel is shown.
		UILevel_001.Hide( !(mCurrentLevel == 1) );
		UILevel_002.Hide( !(mCurrentLevel == 2) );
		UILevel_003.Hide( !(mCurrentLevel == 3) );

		// The leaves add up with the level: level 1 shows neither, level 2 shows Leaf_lv2, and
		// level 3 shows both.
		Leaf_lv2.Hide( (mCurrentLevel < 2) );
		Leaf_lv3.Hide( (mCurrentLevel < 3) );
	}

	//---------------------------------------------------------------------------
	private void Check_TouchStatus()
	{
		// A touch that begins over UI switches the FlickRotation component off, and the end of a
		// touch switches it back on. This uses the component's enabled flag, which is separate
		// from the Enable flag set in UpdateStatus.
		EL_InputManager.Touch aTouch = new EL_InputManager.Touch();

		if( EL_InputManager.GetTouch( out aTouch ) ){
			if( aTouch.phase == TouchPhase.Began ){
				if( UI_Manager.IsBetweenUI( aTouch.position ) ){
					FlickRotation.enabled = false;
				}
			}
			if( aTouch.phase == TouchPhase.Ended ){
				if( !FlickRotation.enabled ){
					FlickRotation.enabled = true;
				}
			}
		}
	}

	//---------------------------------------------------------------------------
	private void Update()
	{
		Check_TouchStatus();
	}
}
