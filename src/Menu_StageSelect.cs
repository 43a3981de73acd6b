/*
 * Stage select screen that lists four route categories in a scroll list and opens
 * Menu_StageSelectDetail for a chosen unlocked category; its other buttons open Menu_Store or
 * other scenes. Opening the detail menu slides the surrounding UI off screen with iTween, waits
 * for the slide and then boots the menu; OnDismissFinish clears the flags and slides the UI back.
 * mIsBootSelectRouteMenu and mIsBootStorMenu block input while their child menu is open, and
 * mIsDisableBlind forces the blind off during the detail menu.
 */
using UnityEngine;
using System;
using System.Collections;

public class Menu_StageSelect : ELEZ_Menu
{
	public UI_ScrollList	CategoryScrollList;


	public GameObject		FadeOut_Up;
	public GameObject[]		FadeOut_Right;
	public GameObject[]		FadeOut_Left;
	public GameObject[]		FadeOut_Down;

	private bool				mIsBootSelectRouteMenu;
	private UI_SelectCategory[]	mUISelectCategorys;
	private UI_SelectCategory	mCurrentCategory;
	private bool				mIsDisableBlind;

	private bool			mIsBootStorMenu;

	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );

		mIsBootStorMenu				= false;
		SetUp();
	}

	protected override void OnBootFinish()
	{
		base.OnBootFinish();

		// The last category reopens directly only when no category is flagged new and a current
		// category exists; otherwise, or when coming from the title, the daily bonus menu boots
		// once the tutorial is finished.
		if( SceneManager.GetPreviousScene() != Game.Scene.TITLE )
		{
			Boolean		aIsStay	= true;
			foreach( UI_SelectCategory aUISelectCategory in mUISelectCategorys )
			{
				if( Stages.IsNewCategory( aUISelectCategory.Category ) )
				{
					aIsStay	= false;
				}
			}

			if( aIsStay && Stages.GetCurrentCategory() != ROUTE_CATEGORY.NONE )
			{
				mIsBootSelectRouteMenu	= true;
				foreach( UI_SelectCategory aUISelectCategory in mUISelectCategorys )
				{
					if( aUISelectCategory.Category == Stages.GetCurrentCategory() )
					{
						mCurrentCategory	= aUISelectCategory;
					}
				}
				StartCoroutine( BootSelectRouteMenu() );
				// Returning here skips the daily bonus check.
				return;
			}
		}
		if( TutorialManager.IsFinish() )
		{
			DailyBonuses.BootDailyBonusMenu( gameObject );
		}
	}

	public bool IsScrollCategoryList()
	{
		// Any non-zero scroll velocity counts as scrolling.
		return CategoryScrollList.GetVelocity().magnitude > 0f;
	}

	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		// Input is blocked while the tutorial disables operations, while a child menu is opening
		// or open, or during a scene change.
		if( !TutorialManager.IsFinish() && TutorialManager.IsOperationDisabled() )	return;
		if( mIsBootSelectRouteMenu )				return;
		if( SceneManager.IsChangeScene() )			return;
		if( mIsBootStorMenu)						return;

		ELEZ_ButtonGroup aButtonGroup = iButton.GetComponent<ELEZ_ButtonGroup>();
		if( aButtonGroup != null )
		{
			if( aButtonGroup.name == "UI_SelectCategory" )
			{
				UI_SelectCategory aUISelectCategory = aButtonGroup.GetComponent<UI_SelectCategory>();

				// Locked categories are ignored unless the debug unlock-all switch is set;
				// choosing one records it as current and clears its new flag.
				if( Stages.IsUnlocked( aUISelectCategory.Category ) || GameDebug.IsUnlockAll() )
				{
					mIsBootSelectRouteMenu	= true;
					mCurrentCategory		= aUISelectCategory;
					Stages.SetCurrentCategory( aUISelectCategory.Category );
					Stages.SetIsNewCategory( aUISelectCategory.Category, false );
					StartCoroutine( BootSelectRouteMenu() );
				}
			}
		}

		if( iButton.name == "Store" )
		{
			mIsBootStorMenu = true;
			// The scroll list stays disabled while the store is open and is enabled again in
			// OnDismissFinish; this branch returns before base.OnButtonPressed.
			CategoryScrollList.enabled = false;
			UI_Manager.BootMenu( gameObject, "Menu_Store" );
			return;
		}
		else if( iButton.name == "Book" )
		{
			SceneManager.RequestScene(Game.Scene.BOOK, false);
		}
		else if( iButton.name == "Back" )
		{
			SceneManager.RequestScene(Game.Scene.TITLE, false);
			SoundManager.Play( SE.BUTTON_NO );
		}
		base.OnButtonPressed( iButton );
	}

	// SelectRoute表示.
	private IEnumerator BootSelectRouteMenu()
	{
		FadeOut();
		
		// Waits the same 0.3 seconds as the slide tweens in FadeOut before booting the detail
		// menu.
		yield return new WaitForSeconds( 0.300f );
		// Set before BootMenu so any SetBlind call while the detail menu is open keeps the blind
		// off.
		mIsDisableBlind			= true;
		UI_Manager.BootMenu( gameObject, "Menu_StageSelectDetail" );
	}

	// フェードアウト
	public void FadeOut()
	{
		ToOutPosition( FadeOut_Up, Vector3.up, 150f );
		foreach( GameObject aObuject in FadeOut_Right )
		{
			ToOutPosition( aObuject, Vector3.right, 200f );
		}
		foreach( GameObject aObuject in FadeOut_Down )
		{
			ToOutPosition( aObuject, Vector3.down, 500f );
		}
		foreach( GameObject aObuject in FadeOut_Left )
		{
			ToOutPosition( aObuject, Vector3.left, 200f );
		}
	}

	// フェードイン.
	public void FadeIn()
	{
		ToHomePosition( FadeOut_Up );
		foreach( GameObject aObuject in FadeOut_Right )
		{
			ToHomePosition( aObuject );
		}
		foreach( GameObject aObuject in FadeOut_Down )
		{
			ToHomePosition( aObuject );
		}
		foreach( GameObject aObuject in FadeOut_Left )
		{
			ToHomePosition( aObuject );
		}
	}

	public void ToOutPosition( GameObject iTarget, Vector3 iDirection, float iDistanse )
	{
		// World-space target, e.g. an object at y = 100 moved up by 150 ends at y = 250.
		Vector3 aOutPosition		= iTarget.transform.position + ( iDirection * iDistanse ) ;
		
		Hashtable args 				= new Hashtable();
		args[ "time" ]				= 0.3f;
		args[ "islocal" ]			= false;
		args[ "easetype" ]			= iTween.EaseType.linear;
		args[ "position" ]			= aOutPosition ;
		iTween.MoveTo( iTarget, args );
	}

	public void ToHomePosition( GameObject iTarget )
	{
		Hashtable args 				= new Hashtable();
		args[ "time" ]				= 0.3f;
		args[ "islocal" ]			= true;
		args[ "easetype" ]			= iTween.EaseType.linear;
		// Home is the parent's origin, so FadeIn returns each object to local (0,0,0) whatever its
		// position was before the slide.
		args[ "position" ]			= Vector3.zero;
		iTween.MoveTo( iTarget, args );
	}

	protected override void OnDismissFinish( ELEZ_Menu iMenu )
	{
		base.OnDismissFinish( iMenu );

		if( mIsBootSelectRouteMenu && iMenu.name == "Menu_StageSelectDetail" )
		{
			mIsDisableBlind			= false;
			mIsBootSelectRouteMenu	= false;
			if( mCurrentCategory != null )
			{
				FadeIn();
			}
		}
		else if( mIsBootStorMenu && iMenu.name == "Menu_Store" )
		{
			CategoryScrollList.enabled = true;
			mIsBootStorMenu	= false;
		}
	}

	protected override void SetBlind( bool iIsActive, bool iIsTween )
	{
		if( mIsDisableBlind )
		{
			// The requested state is ignored and the blind is turned off without a tween.
			base.SetBlind( false, false );
		}
		else
		{
			base.SetBlind( iIsActive, iIsTween );
		}
	}

	void SetUp()
	{
		// Four items in the order WOODS, SAVANNA, LAKE, JUNGLE; each is named UI_SelectCategory so
		// OnButtonPressed's group name check matches it, and each needs a UI_ScrollListItem
		// component to join the list.
		mUISelectCategorys = new UI_SelectCategory[ 4 ];
		mUISelectCategorys[ 0 ] = UI_Manager.CreateUI<UI_SelectCategory>( "UI_CategorySelect" );
		mUISelectCategorys[ 0 ].gameObject.name = "UI_SelectCategory";
		mUISelectCategorys[ 0 ].Category = ROUTE_CATEGORY.WOODS;
		CategoryScrollList.AddItem( mUISelectCategorys[ 0 ].GetComponent<UI_ScrollListItem>() );

		mUISelectCategorys[ 1 ] = UI_Manager.CreateUI<UI_SelectCategory>( "UI_CategorySelect" );
		mUISelectCategorys[ 1 ].gameObject.name = "UI_SelectCategory";
		mUISelectCategorys[ 1 ].Category = ROUTE_CATEGORY.SAVANNA;
		CategoryScrollList.AddItem( mUISelectCategorys[ 1 ].GetComponent<UI_ScrollListItem>() );

		mUISelectCategorys[ 2 ] = UI_Manager.CreateUI<UI_SelectCategory>( "UI_CategorySelect" );
		mUISelectCategorys[ 2 ].gameObject.name = "UI_SelectCategory";
		mUISelectCategorys[ 2 ].Category = ROUTE_CATEGORY.LAKE;
		CategoryScrollList.AddItem( mUISelectCategorys[ 2 ].GetComponent<UI_ScrollListItem>() );

		mUISelectCategorys[ 3 ] = UI_Manager.CreateUI<UI_SelectCategory>( "UI_CategorySelect" );
		mUISelectCategorys[ 3 ].gameObject.name = "UI_SelectCategory";
		mUISelectCategorys[ 3 ].Category = ROUTE_CATEGORY.JUNGLE;
		CategoryScrollList.AddItem( mUISelectCategorys[ 3 ].GetComponent<UI_ScrollListItem>() );

		// SetUp runs on each item only after its Category has been assigned.
		foreach( UI_SelectCategory aUISelectCategory in mUISelectCategorys )
		{
			aUISelectCategory.SetUp();
		}
	}
}
