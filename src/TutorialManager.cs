/*
 * Runs a scripted first-play tutorial as a chain of coroutines on a singleton. Boot blocks input
 * and starts MainProcess, which moves to stage select and then runs the stage-select, unit-select
 * and battle steps one after another, each waiting on scene changes, menu boot flags or player
 * actions before showing the next message. Each NextMessage call shows the string keyed by a
 * shared counter and advances it, so messages appear in call order. The steps and the CheckStatus
 * polls share the hint-object fields, and the polls create or destroy finger hints every frame.
 * The static operation-disabled flag is switched around each message. At the end the finish flag
 * is set, gems are granted and the data is saved.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : EL_Singleton< TutorialManager >
{
	/// <summary>
	/// Formats a message index as a zero-padded three-digit key, so index 7 becomes
	/// "TutorialMessage_007"; ShowMessage looks that key up through GameStrings.
	/// </summary>
	private const string MESSAGE_FORMAT = "TutorialMessage_{0:000}";
	/// <summary>
	/// Static so it can be read without an instance; MainProcess sets it true only after the whole
	/// sequence has run.
	/// </summary>
	private static bool sIsFinish = false;
	public static void SetFinish( bool iIs ) { sIsFinish = iIs; }
	public static bool IsFinish() { return sIsFinish; }
	/// <summary>
	/// Polled by other code through IsOperationDisabled; set true while a message or staging is in
	/// progress and false when the player is expected to act.
	/// </summary>
	private static bool sIsOperationDisabled = false;
	public static bool IsOperationDisabled() { return sIsOperationDisabled; }
	
	/// <summary>
	/// Each NextMessage reads and then increments this, so message keys are consumed strictly in
	/// call order; skipping a message means incrementing it by hand.
	/// </summary>
	private int mMessageIndex = 0;
	
	/// <summary>
	/// Baseline two-finger distance for the pinch checks; 0 means no sample yet, so the first
	/// two-touch frame records it.
	/// </summary>
	private float mFingerDistance = 0.0f;
	/// <summary>
	/// The hint fields are null-checked every frame by the CheckStatus polls to decide whether a
	/// hint must be recreated. A destroyed Unity object compares equal to null, so Destroy alone
	/// makes a hint count as absent.
	/// </summary>
	private Transform mFinger_Drag = null;
	private Transform mFinger_Tap = null;
	/// <summary>
	/// Caption attached to whichever finger hint is current; each poll destroys it along with the
	/// finger it belongs to.
	/// </summary>
	private Transform mFinger_Text = null;
	/// <summary>
	/// Object running the drag tween, kept so iTween.Stop can halt it when the drag hint is
	/// removed.
	/// </summary>
	private GameObject mTweenAnim = null;
	private Transform mFinger_Tap2 = null;

	private ELEZ_Dialog mCommonDialog = null;

	/// <summary>
	/// Cached by UnitSelectTutorial so CheckStatus_UnitSelect can read the slot count.
	/// </summary>
	private Menu_UnitSelect mMenu_UnitSelect = null;

	/// <summary>
	/// When this menu is booted, the deploy and upgrade polls show a tap hint on it instead of the
	/// drag or follow hint.
	/// </summary>
	private Menu_BattleOperation mMenuBattleOperation = null;
	/// <summary>
	/// Found by tag just before the first deploy check; its deploy and upgrade counts are compared
	/// against baselines to detect player actions.
	/// </summary>
	private AnimalTransporter mAnimalTransporter = null;

	private float mZoom = 0.0f;

	protected override void Initialize()
	{
		// Rewinds the message counter so the sequence starts at key 000.
		mMessageIndex = 0;
	}
	
	/// <summary>
	/// Returns the coroutine so callers can yield on it; PrepareProcess only waits one frame.
	/// </summary>
	public static YieldInstruction Prepare()
	{
		TutorialManager instance = TutorialManager.GetInstance();
		return instance.StartCoroutine( instance.PrepareProcess() );
	}
	
	/// <summary>
	/// Input is blocked before the coroutine starts, so it is disabled from the very first frame;
	/// the caller cannot wait on the result.
	/// </summary>
	public static void Boot()
	{
		sIsOperationDisabled = true;
		TutorialManager instance = TutorialManager.GetInstance();
		instance.StartCoroutine( instance.MainProcess() );
	}
	
	/// <summary>
	/// Calls Execute on every UI_FunctionalRestriction under the target, including the target
	/// itself. With the default GetComponentsInChildren, components on inactive objects are
	/// skipped. The layer value is passed through unchanged.
	/// </summary>
	private void SetRestriction( GameObject iTarget, bool iIsRestriction, int iLayer )
	{
		UI_FunctionalRestriction[] components = iTarget.GetComponentsInChildren< UI_FunctionalRestriction >();
		foreach( UI_FunctionalRestriction component in components )
		{
			component.Execute( iIsRestriction, iLayer );
		}
	}
	
	private IEnumerator MainProcess()
	{
		// Battle slots start empty here; BattleTutorial clears them again before leaving the
		// battle.
		Animals.ClearBattleSlots();
		
		// ゲームデータ読み込み完了まで待つ.
		yield return new WaitForSeconds( 1.0f );
		
		// ステージセレクトシーンに移動.
		SceneManager.RequestScene( Game.Scene.STAGE_SELECT, false );

		// 次のフレームまで待つ.
		yield return null;
		
		// ステージセレクトシーンのロードが完了するまで待つ.
		while ( SceneManager.GetCurrentScene() != Game.Scene.STAGE_SELECT )
		{
			yield return null;
		}
		
		// Each step is yielded, so stage select, unit select and battle run strictly in sequence.
		yield return StartCoroutine( "StageSelectTutorial" );
		
		yield return StartCoroutine( "UnitSelectTutorial" );
		
		yield return StartCoroutine( "BattleTutorial" );
		
		// ローディング中.
		while ( SceneManager.GetCurrentScene() != Game.Scene.STAGE_SELECT )
		{
			// BattleTutorial ends by exiting the battle, so this waits for the return to stage
			// select.
			yield return null;
		}

		// The battle step leaves input enabled, so it is blocked again for the closing messages.
		sIsOperationDisabled = true;
		
		// ステージ開始メニューが生成完了するまで待つ.
		Menu_StageSelectDetail aStageSelectDetail = UI_Manager.GetMenu< Menu_StageSelectDetail >( "Menu_StageSelectDetail", true );
			
		// 次のフレームまで待つ.
		yield return null;
		
		// The single yield above gives the menu one frame; this loop then polls until it reports
		// booted.
		while ( !aStageSelectDetail.IsBoot() )
		{
			// 次のフレームまで待つ.
			yield return null;
		}
		
		// Locks the menu and freezes paging with a zero scroll rate; the old rate is saved so it
		// can be restored once the messages are done.
		SetRestriction( aStageSelectDetail.gameObject, true, 0 );
		UI_PagingList aPagingList = aStageSelectDetail.StageScrollList.GetComponent< UI_PagingList >();
		float aScrollRate = aPagingList.ScrollRate;
		aPagingList.ScrollRate = 0.0f;
		yield return new WaitForSeconds( 3.0f );
		
		yield return NextMessage();
		yield return NextMessage();
		yield return NextMessage();
		yield return NextMessage();
		
		SetRestriction( aStageSelectDetail.gameObject, false, 0 );
		
		// プレイデータに進行データを登録.
		aStageSelectDetail.UpdateStageList();
		aPagingList.ScrollRate = aScrollRate;
		
		// ゲーム開始待ち
		sIsOperationDisabled = false;
		
		// Completion, the 5-gem grant and Save run in this order, so the saved data includes both
		// the finish and the gems.
		SetFinish( true );
		
		// ジェム配布
		Gem.AddCount( 5 );
		
		// プレイデータ登録
		GameData.Save( true );
	}
	
	/// <summary>
	/// Teaches swiping the category list and tapping into a stage, then waits until the player
	/// leaves the stage-select scene.
	/// </summary>
	private IEnumerator StageSelectTutorial()
	{
		Menu_StageSelect aStageSelect = UI_Manager.GetMenu< Menu_StageSelect >( "Menu_StageSelect", true );

		yield return null;
		
		SetRestriction( aStageSelect.gameObject, true, 0 );
		
		// The category list's rate is saved before freezing; it is restored only while the player
		// is meant to swipe.
		UI_PagingList aPagingList = aStageSelect.CategoryScrollList.GetComponent< UI_PagingList >();
		float aScrollRate = aPagingList.ScrollRate;
		aPagingList.ScrollRate = 0.0f;
		yield return new WaitForSeconds( 1.0f );
		
		yield return NextMessage();
		yield return NextMessage();
		
		// チュートリアル操作(スワイプ)
		Transform aFingerLocator = GameObject.FindWithTag( "TutorialLocator_001" ).transform;
		// The finger is parented under the tagged locator and the slide caption under the finger,
		// so destroying the finger also removes the caption.
		Transform aTutorialFinger = UI_Manager.CreateUI< Transform >( aFingerLocator, "UI_TutorialFinger" );
		Transform aFingerText = UI_Manager.CreateUI< Transform >( aTutorialFinger, "UI_TutorialText_Slide", true );
		
		// Vector3.back is -z, so the caption moves 5 units toward a camera looking along +z and 90
		// units down in world space.
		aFingerText.position += Vector3.back * 5.0f;
		aFingerText.position += Vector3.down * 90.0f;
		
		aTutorialFinger.animation.Play( "UI_TutorialFinger_Swipe_Left" );
		
		// The current page is recorded before scrolling is unfrozen; the loop ends on any page
		// change, in either direction.
		int aPage = aPagingList.GetCurrentPage();
		aPagingList.ScrollRate = aScrollRate;
		// スワイプするまで待つ
		while ( aPage == aPagingList.GetCurrentPage() )
		{
			yield return null;
		}
		Destroy( aTutorialFinger.gameObject );
		yield return new WaitForSeconds( 1.0f );
		
		aPagingList.ScrollRate = 0.0f;
		
		// 指が離れるまで待つ
		EL_InputManager.Touch aTouch;
		// Waits until no touch is reported, so a finger still down from the swipe cannot carry
		// into the next step.
		while ( EL_InputManager.GetTouch( out aTouch ) )
		{
			yield return null;
		}
		
		yield return new WaitForSeconds( 1.0f );
		
		// If the swipe left the list off page 0, one extra message and a swipe-right hint bring it
		// back. Otherwise that message's index is skipped by hand, so the next message uses the
		// same key either way: after two messages the counter is 2, and both paths reach the
		// following NextMessage with it at 3.
		if ( aPagingList.GetCurrentPage() != 0 )
		{
			yield return NextMessage();
			aPagingList.ScrollRate = aScrollRate;
			
			// チュートリアル操作(スワイプ)
			aFingerLocator = GameObject.FindWithTag( "TutorialLocator_001" ).transform;
			aTutorialFinger = UI_Manager.CreateUI< Transform >( aFingerLocator, "UI_TutorialFinger" );
			aFingerText = UI_Manager.CreateUI< Transform >( aTutorialFinger, "UI_TutorialText_Slide", true );
			
			aFingerText.position += Vector3.back * 5.0f;
			aFingerText.position += Vector3.down * 90.0f;
			
			aTutorialFinger.animation.Play( "UI_TutorialFinger_Swipe_Right" );

			// Holds until the list is back on page 0; a swipe that lands elsewhere keeps the hint
			// up.
			while ( aPagingList.GetCurrentPage() != 0 )
			{
				yield return null;
			}
			Destroy( aTutorialFinger.gameObject );
			yield return new WaitForSeconds( 1.0f );
			
			aPagingList.ScrollRate = 0.0f;
		}
		else
		{
			mMessageIndex++;
		}
		
		yield return NextMessage();
		
		// チュートリアル操作(タップ)
		aFingerLocator = GameObject.FindWithTag( "TutorialLocator_002" ).transform;
		// Tap hint on the third tagged locator; the caption's local offset places it up and left
		// of the finger.
		aTutorialFinger = UI_Manager.CreateUI< Transform >( aFingerLocator, "UI_TutorialFinger" );
		aFingerText = UI_Manager.CreateUI< Transform >( aTutorialFinger, "UI_TutorialText_Tap", true );
		aFingerText.localPosition = new Vector3( -50.0f, 50.0f, 10.0f );
		aTutorialFinger.animation.Play( "UI_TutorialFinger_Tap" );
			
		aPagingList.ScrollRate = aScrollRate;
		
		// Input is enabled so the tap can open the detail menu; it is blocked again once that menu
		// has booted.
		sIsOperationDisabled = false;
		
		// ステージ開始メニューが生成完了するまで待つ.
		Menu_StageSelectDetail aStageSelectDetail = UI_Manager.GetMenu< Menu_StageSelectDetail >( "Menu_StageSelectDetail", true );

		// 次のフレームまで待つ.
		yield return null;
		
		while ( !aStageSelectDetail.IsBoot() )
		{
			// 次のフレームまで待つ.
			yield return null;
		}
		
		sIsOperationDisabled = true;
		Destroy( aTutorialFinger.gameObject );

		SetRestriction( aStageSelectDetail.gameObject, true, 0 );
		// From here the paging list and saved rate refer to the detail menu's stage list; the
		// category list's rate was already restored.
		aPagingList = aStageSelectDetail.StageScrollList.GetComponent< UI_PagingList >();
		aScrollRate = aPagingList.ScrollRate;
		aPagingList.ScrollRate = 0.0f;
		yield return new WaitForSeconds( 1.0f );
		
		yield return NextMessage();
		yield return NextMessage();
		yield return NextMessage();
		yield return NextMessage();

		// チュートリアル操作(タップ)
		aFingerLocator = GameObject.FindWithTag( "TutorialLocator_003" ).transform;
		// The last tap hint stays until the player's tap loads another scene.
		aTutorialFinger = UI_Manager.CreateUI< Transform >( aFingerLocator, "UI_TutorialFinger" );
		aFingerText = UI_Manager.CreateUI< Transform >( aTutorialFinger, "UI_TutorialText_Tap", true );
		aFingerText.localPosition = new Vector3( -50.0f, 50.0f, 10.0f );
		aTutorialFinger.animation.Play( "UI_TutorialFinger_Tap" );
		
		aPagingList.ScrollRate = aScrollRate;
		
		sIsOperationDisabled = false;
		
		while ( SceneManager.GetCurrentScene() == Game.Scene.STAGE_SELECT )
		{
			yield return null;
		}
		
		// The scene change may already have destroyed the finger, which then compares equal to
		// null.
		if ( aTutorialFinger != null )
		{
			Destroy( aTutorialFinger.gameObject );
		}
	}
	
	/// <summary>
	/// Teaches dragging an animal into a slot, then tapping onward, and returns once the
	/// unit-select scene is left.
	/// </summary>
	private IEnumerator UnitSelectTutorial()
	{
		while ( SceneManager.GetCurrentScene() != Game.Scene.UNIT_SELECT )
		{
			yield return null;
		}
		
		sIsOperationDisabled = true;
		// Fixes the current stage ID and difficulty before the battle; BattleTutorial reads camera
		// setting 999, the same ID.
		Stages.SetCurrentID( 999 );
		Stages.SetCurrentDifficulty( 1 );
		
		// ステージ開始メニューが生成完了するまで待つ.
		mMenu_UnitSelect = UI_Manager.GetMenu< Menu_UnitSelect >( "Menu_UnitSelect", true );
		while ( !mMenu_UnitSelect.IsBoot() )
		{
			// 次のフレームまで待つ.
			yield return null;
		}
		SetRestriction( mMenu_UnitSelect.gameObject, true, 0 );
		yield return new WaitForSeconds( 1.0f );
		yield return NextMessage();
		yield return NextMessage();
		
		sIsOperationDisabled = false;
		
		// チュートリアル操作(ドラッグアンドドロップ)
		Transform aFingerLocator = GameObject.FindWithTag( "TutorialLocator_004" ).transform;
		Transform aTutorialFinger = UI_Manager.CreateUI< Transform >( aFingerLocator, "UI_TutorialFinger" );
		// Stored in the field so CheckStatus_UnitSelect can find and replace this finger later.
		mFinger_Drag = aTutorialFinger;
		// The drag animation runs on the locator object, which is why that object is what
		// iTween.Stop targets below.
		Tween_DragAndDropAnimation aTweenAnim = aFingerLocator.GetComponent< Tween_DragAndDropAnimation >();
		aTweenAnim.Execute_From();
		
		Transform aFingerText = CraeteText_Drag( aTweenAnim.FromPoint.position );
		
		// Ends once at least one animal sits in a slot.
		while ( mMenu_UnitSelect.GetSlotAnimalCount() <= 0 )
		{
			yield return null;
		}

		// The tween is stopped before the finger is destroyed so it stops driving the locator.
		iTween.Stop( aTweenAnim.gameObject );
		if ( aTutorialFinger != null )
		{
			Destroy( aTutorialFinger.gameObject );
		}
		if ( aFingerText != null )
		{
			Destroy( aFingerText.gameObject );
		}
		
		sIsOperationDisabled = true;
		yield return NextMessage();
		
		sIsOperationDisabled = false;
		
		aFingerLocator = GameObject.FindWithTag( "TutorialLocator_005" ).transform;
		aTutorialFinger = UI_Manager.CreateUI< Transform >( aFingerLocator, "UI_TutorialFinger" );
		aFingerText = UI_Manager.CreateUI< Transform >( aTutorialFinger, "UI_TutorialText_Tap", true );
		aFingerText.localPosition = new Vector3( -50.0f, 50.0f, 10.0f );
		aTutorialFinger.animation.Play( "UI_TutorialFinger_Tap" );
		// Stored so CheckStatus_UnitSelect can remove this tap hint if the slot is emptied again.
		mFinger_Tap = aTutorialFinger;
		
		// The poll keeps the drag or tap hint in step with the slot count and returns true only
		// after the scene has changed.
		while ( !CheckStatus_UnitSelect() )
		{
			yield return null;
		}
		
		sIsOperationDisabled = true;
		
		if ( aTutorialFinger != null )
		{
			Destroy( aTutorialFinger.gameObject );
		}
		
		while ( SceneManager.GetCurrentScene() == Game.Scene.UNIT_SELECT )
		{
			yield return null;
		}
	}
	
	/// <summary>
	/// Scripts the battle lesson: camera pans, pinch zoom, two guided deploys, a third with a newly
	/// added animal, and an upgrade. Waves are run only in controlled bursts, and the battle is
	/// exited at the end.
	/// </summary>
	private IEnumerator BattleTutorial()
	{
		sIsOperationDisabled = true;
		
		while ( SceneManager.GetCurrentScene() != Game.Scene.BATTLE )
		{
			yield return null;
		}

		// ローディング中.
		while ( Application.isLoadingLevel )
		{
			yield return null;
		}
		
		while ( !BattleManager.IsBattle() )
		{
			yield return null;
		}
		
		StageController aStageController = BattleManager.GetStageController();
		// Halts wave progress so the tutorial decides when waves advance; it is released briefly
		// later and re-halted each time.
		aStageController.StopWave( true );
		
		Menu_Battle aBattle = UI_Manager.GetMenu< Menu_Battle >( "Menu_Battle", true );
		yield return null;
		
		// Restriction layers 0, 2 and 5 all start applied; later steps lift and reapply 2 and 5
		// individually to open parts of the UI in turn.
		SetRestriction( aBattle.gameObject, true, 0 );
		SetRestriction( aBattle.gameObject, true, 2 );
		SetRestriction( aBattle.gameObject, true, 5 );

		yield return null;
		
		mMenuBattleOperation = UI_Manager.GetMenu< Menu_BattleOperation >( "Menu_BattleOperation", true );
		
		yield return null;
		
		CameraController aCameraController = GameObject.FindWithTag( "CameraController" ).GetComponent< CameraController >();
		Tween_BattleStart aTween_BattleStart = aCameraController.GetComponent< Tween_BattleStart >();
		while ( !aTween_BattleStart.IsFinish() )
		{
			yield return null;
		}
		
		// The controller runs for one second and is then disabled, so the camera cannot be moved
		// during the messages.
		aCameraController.enabled = true;
		yield return new WaitForSeconds( 1.0f );
		aCameraController.enabled = false;
		
		yield return NextMessage();
		
		MapManager aMapManager = BattleManager.GetMapManager();
		CameraSetting aCameraSetting = CameraSettings.GetSetting( 999 );

		// Pans to the setting's From X and Z while keeping the camera's current height.
		Vector3 aPosition = Vector3.zero;
		aPosition.x = aCameraSetting.FromX;
		aPosition.y = aCameraController.transform.position.y;
		aPosition.z = aCameraSetting.FromZ;
		Hashtable aArgs = iTween.Hash();
		aArgs.Add(  "position"	, aPosition );
		aArgs.Add(  "time"		, 1.5f );
		aArgs.Add(  "isLocal"	, false );
		aArgs.Add(  "easetype"	, iTween.EaseType.easeInOutSine );

		// iTween.MoveTo adds an iTween component to the camera; the loop waits for it to be
		// removed at the end, then the position is snapped to the exact target.
		iTween.MoveTo( aCameraController.gameObject, aArgs );
		
		while ( aCameraController.GetComponent< iTween >() != null )
		{
			yield return null;
		}
		
		aCameraController.transform.position = aPosition;
		
		yield return new WaitForSeconds( 1.0f );
		
		yield return NextMessage();

		// 時間経過
		yield return new WaitForSeconds( 1.0f );

		yield return NextMessage();

		Transform aTarget = aMapManager.GetStartPoint();

		// Frames the map start point, offset 2 right and 6 back at the current height; a start
		// point at (10, 0, 20) with camera height 15 gives (12, 15, 14).
		aPosition = aTarget.position;
		aPosition.x += 2.0f;
		aPosition.y = aCameraController.transform.position.y;
		aPosition.z -= 6.0f;

		aArgs = iTween.Hash();
		aArgs.Add(  "position"	, aPosition );
		aArgs.Add(  "time"		, 1.5f );
		aArgs.Add(  "isLocal"	, false );
		aArgs.Add(  "easetype"	, iTween.EaseType.easeInOutSine );
		iTween.MoveTo( aCameraController.gameObject, aArgs );
		
		while ( aCameraController.GetComponent< iTween >() != null )
		{
			yield return null;
		}
		aCameraController.transform.position = aPosition;
		
		yield return new WaitForSeconds( 2.0f );
		
		yield return NextMessage();
		
		yield return new WaitForSeconds( 1.0f );
		
		yield return NextMessage();
		yield return NextMessage();

		// カメラ移動
		aPosition.x = aCameraSetting.StartX;
		// Unlike the first two pans, this one also sets height from the setting's start values.
		aPosition.y = aCameraSetting.StartY;
		aPosition.z = aCameraSetting.StartZ;
		aArgs = iTween.Hash();
		aArgs.Add(  "position"	, aPosition );
		aArgs.Add(  "time"		, 1.5f );
		aArgs.Add(  "isLocal"	, false );
		aArgs.Add(  "easetype"	, iTween.EaseType.easeInOutSine );
		iTween.MoveTo( aCameraController.gameObject, aArgs );
		
		while ( aCameraController.GetComponent< iTween >() != null )
		{
			yield return null;
		}
		aCameraController.transform.position = aPosition;

		FlickSensor aFlickSensor = aCameraController.GetComponent< FlickSensor >();
		// Sets the flick scroll to the negated start X and Z; StartX 4 and StartZ -10 give (-4,
		// 10).
		aFlickSensor.SetScroll( new Vector2( -aCameraSetting.StartX, -aCameraSetting.StartZ ) );

		yield return new WaitForSeconds( 1.0f );
		
		yield return NextMessage();
		yield return NextMessage();

		aCameraController.enabled = true;
		
		Transform aPinchOut = UI_Manager.CreateUI< Transform >( aBattle.transform, "UI_PinchOut" );
		// Reset to 0 so the pinch check samples a fresh baseline on the first two-touch frame.
		mFingerDistance = 0.0f;
		
		while ( !CheckStatus_PinchOut() )
		{
			yield return null;
		}
		
		yield return new WaitForSeconds( 0.5f );
		
		if ( aPinchOut != null )
		{
			Destroy( aPinchOut.gameObject );
		}

		Transform aPinchIn = UI_Manager.CreateUI< Transform >( aBattle.transform, "UI_PinchIn" );
		// Reset again; otherwise the pinch-in check would compare against the pinch-out baseline.
		mFingerDistance = 0.0f;
		while ( !CheckStatus_PinchIn() )
		{
			yield return null;
		}
		if ( aPinchIn != null )
		{
			Destroy( aPinchIn.gameObject );
		}

		yield return new WaitForSeconds( 0.5f );
		
		aCameraController.enabled = false;
		
		yield return NextMessage();
		
		GameObject aArrow_Cost = GameObject.FindWithTag( "TutorialArrow_001" );
		// The arrow is parented under the tagged object, so it appears at that UI element.
		Transform aCostArrow = UI_Manager.CreateUI< Transform >( aArrow_Cost.transform, "UI_TutorialArrow" );
		aCostArrow.animation.Play( "UI_TutorialArrow_Attention" );
		
		yield return NextMessage();
		
		yield return new WaitForSeconds( 0.5f );
		if ( aCostArrow != null )
		{
			Destroy( aCostArrow.gameObject );
		}
		
		GameObject aArrow_WaveTime = GameObject.FindWithTag( "TutorialArrow_002" );
		Transform aWaveTimeArrow = UI_Manager.CreateUI< Transform >( aArrow_WaveTime.transform, "UI_TutorialArrow" );
		aWaveTimeArrow.animation.Play( "UI_TutorialArrow_Attention" );
		
		yield return NextMessage();
		yield return NextMessage();
		
		yield return new WaitForSeconds( 0.5f );
		if ( aWaveTimeArrow != null )
		{
			Destroy( aWaveTimeArrow.gameObject );
		}
		
		yield return NextMessage();
		yield return NextMessage();
		
		Transform aWaveTimeDeployImage = UI_Manager.CreateUI< Transform >( aBattle.transform, "UI_TutorialImage_001" );
		
		Vector3 aTutorialImagePosition = aWaveTimeDeployImage.localPosition;
		// Pulls the image to local z -20 relative to its parent UI.
		aTutorialImagePosition.z = -20.0f;
		aWaveTimeDeployImage.localPosition = aTutorialImagePosition;
		
		yield return new WaitForSeconds( 1.0f );
		
		EL_InputManager.Touch aTouch;
		// Any touch reported by EL_InputManager dismisses the image, after the one-second delay.
		while ( !EL_InputManager.GetTouch( out aTouch ) )
		{
			yield return null;
		}
		
		if ( aWaveTimeDeployImage != null )
		{
			Destroy( aWaveTimeDeployImage.gameObject );
		}
		
		aCameraController.enabled = true;
		
		// Layer 2 restrictions are lifted only for the deploy and reapplied right after it.
		SetRestriction( aBattle.gameObject, false, 2 );
		
		mAnimalTransporter = GameObject.FindWithTag( "AnimalTransporter" ).GetComponent< AnimalTransporter >();
		
		sIsOperationDisabled = false;
		
		// Returns true once the deploy count exceeds 0, meaning the first deployment has happened.
		while ( !CheckStatus_Deploy( 0, "TutorialLocator_006" ) )
		{
			yield return null;
		}
		
		sIsOperationDisabled = true;
		
		// Kept for the target watch below and as the upgrade target later.
		AnimalController aSelectedAnimal = mAnimalTransporter.GetDeployedAnimal();
		
		SetRestriction( aBattle.gameObject, true, 2 );
		SetRestriction( aBattle.gameObject, false, 5 );
		yield return new WaitForSeconds( 1.0f );

		sIsOperationDisabled = true;
		aCameraController.enabled = false;
		
		SetRestriction( aBattle.gameObject, true, 5 );
		yield return NextMessage();
		
		SetRestriction( aBattle.gameObject, false, 5 );
		aCameraController.enabled = true;
		sIsOperationDisabled = false;
		
		GameObject aArrow_TimeScale = GameObject.FindWithTag( "TutorialArrow_003" );
		Transform aTimeScaleArrow = UI_Manager.CreateUI< Transform >( aArrow_TimeScale.transform, "UI_TutorialArrow" );
		aTimeScaleArrow.animation.Play( "UI_TutorialArrow_Attention" );
		
		// Waves run until the count passes 0, run one more second, and then halt.
		aStageController.StopWave( false );
		while ( aStageController.GetWaveCount() <= 0 )
		{
			yield return null;
		}
		yield return new WaitForSeconds( 1.0f );
		aStageController.StopWave( true );
		
		if ( aTimeScaleArrow != null )
		{
			Destroy( aTimeScaleArrow.gameObject );
		}
		
		// Waits for the deployed animal to acquire a target and then lose it, which is one full
		// engagement.
		while ( aSelectedAnimal.GetTarget() == null )
		{
			yield return null;
		}
		while ( aSelectedAnimal.GetTarget() != null )
		{
			yield return null;
		}
		
		yield return new WaitForSeconds( 1.0f );
		
		// Entries are null-checked because destroyed enemies compare equal to null.
		foreach ( EnemyController aEnemy in aStageController.GetEnemies() )
		{
			if ( aEnemy != null )
			{
				aEnemy.SetPause( true );
			}
		}
		
		SetRestriction( aBattle.gameObject, true, 5 );
		
		yield return null;
		
		// WaitForSeconds and the pauses scale with Time.timeScale, so speed is forced to 1 while
		// messages show and restored afterwards.
		float aTimeScale = Time.timeScale;
		Time.timeScale = 1.0f;
		yield return NextMessage();
		
		GameObject aArrow_ToggleAnimalDeploy = GameObject.FindWithTag( "TutorialArrow_004" );
		Transform aToggleAnimalDeployArrow = UI_Manager.CreateUI< Transform >( aArrow_ToggleAnimalDeploy.transform, "UI_TutorialArrow" );
		aToggleAnimalDeployArrow.animation.Play( "UI_TutorialArrow_Attention" );
		
		yield return NextMessage();
		
		foreach ( EnemyController aEnemy in aStageController.GetEnemies() )
		{
			if ( aEnemy != null )
			{
				aEnemy.SetPause( false );
			}
		}
		Time.timeScale = aTimeScale;
		
		yield return null;
		
		SetRestriction( aBattle.gameObject, false, 5 );
		
		// When the restored speed is above Game.BATTLE_TIME_SCALE, waits 3 more scaled seconds
		// before removing the arrow.
		if ( Game.BATTLE_TIME_SCALE < Time.timeScale )
		{
			yield return new WaitForSeconds( 3.0f );
		}
		
		if ( aToggleAnimalDeployArrow != null )
		{
			Destroy( aToggleAnimalDeployArrow.gameObject );
		}
		
		float aCost = BattleManager.GetCost();
		
		// Ends on any change to the cost value, up or down; 33 is then added.
		while ( aCost == BattleManager.GetCost() )
		{
			yield return null;
		}
		
		BattleManager.AddCost( 33 );
		SetRestriction( aBattle.gameObject, true, 5 );
		
		yield return null;
		
		aTimeScale = Time.timeScale;
		Time.timeScale = 1.0f;
		
		aArrow_Cost = GameObject.FindWithTag( "TutorialArrow_001" );
		aCostArrow = UI_Manager.CreateUI< Transform >( aArrow_Cost.transform, "UI_TutorialArrow" );
		aCostArrow.animation.Play( "UI_TutorialArrow_Attention" );
		
		yield return new WaitForSeconds( 2.0f );
		
		aCameraController.enabled = false;
		sIsOperationDisabled = true;
		yield return NextMessage();
		
		sIsOperationDisabled = false;
		aCameraController.enabled = true;
		if ( aCostArrow != null )
		{
			Destroy( aCostArrow.gameObject );
		}
		SetRestriction( aBattle.gameObject, false, 2 );
		sIsOperationDisabled = false;
		
		// The baseline is 1 here, so a second deployment is required.
		while ( !CheckStatus_Deploy( 1, "TutorialLocator_006" ) )
		{
			yield return null;
		}
		
		sIsOperationDisabled = true;
		SetRestriction( aBattle.gameObject, true, 2 );
		
		Time.timeScale = aTimeScale;
		
		yield return null;
		
		SetRestriction( aBattle.gameObject, false, 5 );
		
		yield return new WaitForSeconds( 1.0f );
		
		// Waves run for 3 scaled seconds and are then halted again.
		yield return StartCoroutine( AdvanceWaveSeconds( 3.0f ) );
		
		SetRestriction( aBattle.gameObject, true, 5 );
		yield return null;
		
		aTimeScale = Time.timeScale;
		Time.timeScale = 1.0f;
		
		aArrow_TimeScale = GameObject.FindWithTag( "TutorialArrow_003" );
		aTimeScaleArrow = UI_Manager.CreateUI< Transform >( aArrow_TimeScale.transform, "UI_TutorialArrow" );
		aTimeScaleArrow.animation.Play( "UI_TutorialArrow_Attention" );
		
		yield return new WaitForSeconds( 2.0f );
		
		aCameraController.enabled = false;
		sIsOperationDisabled = true;
		yield return NextMessage();
		yield return NextMessage();
		
		aCameraController.enabled = true;
		sIsOperationDisabled = false;
		if ( aTimeScaleArrow != null )
		{
			Destroy( aTimeScaleArrow.gameObject );
		}
		
		// Puts animal 13 into battle slot 1 and rebuilds the slot UI so the new animal appears.
		Animals.SetBattleSlot( 1, Animals.GetAnimal( 13 ) );
		aBattle.AnimalSlots.SetUp();
		
		// The baseline is read now, so the check needs one more deploy than have happened so far,
		// however many that is.
		int aDeployCount = mAnimalTransporter.GetDeployCount();
		sIsOperationDisabled = false;
		
		while ( !CheckStatus_Deploy( aDeployCount, "TutorialLocator_007" ) )
		{
			yield return null;
		}
		
		sIsOperationDisabled = true;
		SetRestriction( aBattle.gameObject, true, 3 );
		yield return new WaitForSeconds( 1.0f );
		
		Time.timeScale = aTimeScale;
		yield return null;
		
		SetRestriction( aBattle.gameObject, false, 5 );
		sIsOperationDisabled = false;
		
		aStageController.StopWave( false );
		// Lets waves run until the count passes 1, then halts them until the field is clear.
		while ( aStageController.GetWaveCount() <= 1 )
		{
			yield return null;
		}
		aStageController.StopWave( true );
		
		while ( 0 < BattleManager.GetEnemyCount() )
		{
			yield return null;
		}
		
		yield return new WaitForSeconds( 2.0f );
		
		SetRestriction( aBattle.gameObject, true, 5 );
		yield return null;
		
		aTimeScale = Time.timeScale;
		Time.timeScale = 1.0f;
		
		aCameraController.enabled = false;
		
		sIsOperationDisabled = true;
		yield return NextMessage();
		yield return NextMessage();
		
		aWaveTimeDeployImage = UI_Manager.CreateUI< Transform >( aBattle.transform, "UI_TutorialImage_002" );
		aTutorialImagePosition = aWaveTimeDeployImage.localPosition;
		aTutorialImagePosition.z = -20.0f;
		aWaveTimeDeployImage.localPosition = aTutorialImagePosition;

		yield return new WaitForSeconds( 1.0f );
		
		while ( !EL_InputManager.GetTouch( out aTouch ) )
		{
			yield return null;
		}
		
		if ( aWaveTimeDeployImage != null )
		{
			Destroy( aWaveTimeDeployImage.gameObject );
		}
		
		sIsOperationDisabled = false;
		aCameraController.enabled = true;
		
		int aUpgradeCount = mAnimalTransporter.GetUpgradeCount();
		// Falls back to the transporter's deployed animal if the kept one has been destroyed.
		if ( aSelectedAnimal == null )
		{
			aSelectedAnimal = mAnimalTransporter.GetDeployedAnimal();
		}
		
		// Returns true once the upgrade count rises above the baseline taken just before.
		while ( !CheckStatus_Upgrade( aUpgradeCount, aSelectedAnimal.transform ) )
		{
			yield return null;
		}
		
		SetRestriction( mMenuBattleOperation.gameObject, true, 1 );
		yield return new WaitForSeconds( 1.0f );

		// Closes the operation menu after the upgrade, once layer 1 has been locked.
		mMenuBattleOperation.Terminate();
		
		yield return new WaitForSeconds( 1.0f );
		
		sIsOperationDisabled = true;
		aCameraController.enabled = false;
		
		// メッセージ.
		yield return NextMessage();
		
		yield return null;

		aCameraController.enabled = true;
		
		// Waves resume freely from here at the player's saved speed.
		aStageController.StopWave( false );
		Time.timeScale = aTimeScale;
		
		yield return null;
		
		SetRestriction( aBattle.gameObject, false, 5 );
		sIsOperationDisabled = false;
		
		// Waits for enemies to appear and then for all of them to be gone.
		while ( BattleManager.GetEnemyCount() == 0 )
		{
			yield return null;
		}
		
		while ( BattleManager.GetEnemyCount() != 0 )
		{
			yield return null;
		}
		
		// Speed is forced to 1 for the closing pause and is left at 1 when the battle exits.
		Time.timeScale = 1.0f;
		yield return new WaitForSeconds( 3.0f );
		
		// 選択していたMagicAnimalを初期化.
		Animals.ClearBattleSlots();
		
		// 戦闘を中断.
		BattleManager.Exit();
		
		while ( SceneManager.GetCurrentScene() == Game.Scene.BATTLE )
		{
			yield return null;
		}
	}
	
	/// <summary>
	/// Releases waves for the given scaled seconds and then halts them; it reads the stage
	/// controller itself.
	/// </summary>
	private IEnumerator AdvanceWaveSeconds( float iSeconds )
	{
		StageController aStageController = BattleManager.GetStageController();
		aStageController.StopWave( false );
		
		yield return new WaitForSeconds( iSeconds );
		
		aStageController.StopWave( true );
	}
	
	/// <summary>
	/// Creates the drag caption with no parent, 100 units right of the point and 10 toward the
	/// camera; a point at the origin gives (100, 0, -10).
	/// </summary>
	private Transform CraeteText_Drag( Vector3 iPosition )
	{
		Transform rValue = UI_Manager.CreateUI< Transform >( "UI_TutorialText_Drag", true );
		rValue.position = iPosition + ( Vector3.right * 100.0f );
		rValue.position += Vector3.back * 10.0f;
		
		return rValue;
	}
	
	/// <summary>
	/// Counts only frames with exactly two touches. The first such frame records the baseline, and
	/// later frames return true once the distance exceeds it: with a baseline of 200, a distance of
	/// 201 passes. A distance of exactly 0 leaves the baseline unset, so it is sampled again.
	/// </summary>
	private bool CheckStatus_PinchOut()
	{
		if ( Input.touchCount == 2 )
		{
			float aDistance = Vector3.Distance( Input.GetTouch( 0 ).position, Input.GetTouch( 1 ).position );

			if ( mFingerDistance == 0.0f )
			{
				mFingerDistance = aDistance;
			}
			else
			{
				if ( mFingerDistance < aDistance )
				{
					return true;
				}
			}
			
			return false;
		}
		
		return false;
	}
	
	/// <summary>
	/// Mirror of the pinch-out check: true once the two-touch distance drops below the first
	/// sampled baseline.
	/// </summary>
	private bool CheckStatus_PinchIn()
	{
		if ( Input.touchCount == 2 )
		{
			float aDistance = Vector3.Distance( Input.GetTouch( 0 ).position, Input.GetTouch( 1 ).position );

			if ( mFingerDistance == 0.0f )
			{
				mFingerDistance = aDistance;
			}
			else
			{
				if ( aDistance < mFingerDistance )
				{
					return true;
				}
			}
			
			return false;
		}
		
		return false;
	}

	/// <summary>
	/// While no scene change is in progress, an empty slot list swaps to a drag hint and a filled
	/// one to a tap hint, each created only if absent. The return value depends only on whether the
	/// current scene is still unit select.
	/// </summary>
	private bool CheckStatus_UnitSelect()
	{
		if ( !SceneManager.IsChangeScene() )
		{
			if ( mMenu_UnitSelect != null && mMenu_UnitSelect.GetSlotAnimalCount() <= 0 )
			{
				if ( mFinger_Tap != null )
				{
					// The field is not cleared; the destroyed object reads as null on later
					// frames, so the tap hint is recreated when slots fill again.
					Destroy( mFinger_Tap.gameObject );
					if ( mFinger_Text != null )
					{
						Destroy( mFinger_Text.gameObject );
					}
				}
				if ( mFinger_Drag == null )
				{
					Transform aFingerLocator = GameObject.FindWithTag( "TutorialLocator_004" ).transform;
					mFinger_Drag = UI_Manager.CreateUI< Transform >( aFingerLocator, "UI_TutorialFinger" );
					Tween_DragAndDropAnimation aTweenAnim = aFingerLocator.GetComponent< Tween_DragAndDropAnimation >();
					aTweenAnim.Execute_From();
					// Kept so the drag tween can be stopped when this hint is swapped out.
					mTweenAnim = aTweenAnim.gameObject;
					
					mFinger_Text = CraeteText_Drag( aTweenAnim.FromPoint.position );
				}
				
				return false;
			}
			
			if ( mFinger_Drag != null )
			{
				iTween.Stop( mTweenAnim );
				Destroy( mFinger_Drag.gameObject );
				if ( mFinger_Text != null )
				{
					Destroy( mFinger_Text.gameObject );
				}
			}
			
			if ( mFinger_Tap == null )
			{
				Transform aFingerLocator = GameObject.FindWithTag( "TutorialLocator_005" ).transform;
				mFinger_Tap = UI_Manager.CreateUI< Transform >( aFingerLocator, "UI_TutorialFinger" );
				mFinger_Text = UI_Manager.CreateUI< Transform >( mFinger_Tap, "UI_TutorialText_Tap", true );
				mFinger_Text.localPosition = new Vector3( -50.0f, 50.0f, 10.0f );
				mFinger_Tap.animation.Play( "UI_TutorialFinger_Tap" );
			}
		}
		
		if ( SceneManager.GetCurrentScene() == Game.Scene.UNIT_SELECT )
		{
			return false;
		}
		
		// 移動完了.
		return true;
	}
	
	/// <summary>
	/// When the operation menu is booted, shows a tap hint on the eighth tagged locator; otherwise
	/// shows a finger that follows the deployed animal on screen. Returns true, after clearing
	/// every hint, once the upgrade count exceeds the baseline.
	/// </summary>
	private bool CheckStatus_Upgrade( int iUpgradeCount, Transform iDeployedAnimal )
	{
		if ( mMenuBattleOperation != null && mMenuBattleOperation.IsBoot() )
		{
			if ( mFinger_Tap == null )
			{
				SetRestriction( mMenuBattleOperation.gameObject, true, 0 );
				SetRestriction( mMenuBattleOperation.gameObject, false, 1 );
				SetRestriction( mMenuBattleOperation.gameObject, false, 1 );
				
				if ( mFinger_Tap2 != null )
				{
					Destroy( mFinger_Tap2.gameObject );
				}
				if ( mFinger_Text != null )
				{
					Destroy( mFinger_Text.gameObject );
				}
				
				Transform aTutorialLocator = GameObject.FindWithTag( "TutorialLocator_008" ).transform;
				mFinger_Tap = UI_Manager.CreateUI< Transform >( aTutorialLocator, "UI_TutorialFinger" );
				mFinger_Tap.localPosition = new Vector3( 50.0f, 0.0f, 0.0f );
				mFinger_Text = UI_Manager.CreateUI< Transform >( mFinger_Tap, "UI_TutorialText_Tap", true );
				mFinger_Text.localPosition = new Vector3( -50.0f, 60.0f, 1.0f );
				mFinger_Tap.animation.Play( "UI_TutorialFinger_Tap" );
			}
		}
		else
		{
			if ( mFinger_Tap2 == null )
			{
				if ( mFinger_Tap != null )
				{
					Destroy( mFinger_Tap.gameObject );
				}
				if ( mFinger_Text != null )
				{
					Destroy( mFinger_Text.gameObject );
				}

				// Created with no parent, so its position is set directly from the converted
				// animal position below.
				mFinger_Tap2 = UI_Manager.CreateUI< Transform >( "UI_TutorialFinger" );
				mFinger_Text = UI_Manager.CreateUI< Transform >( mFinger_Tap2, "UI_TutorialText_Tap", true );
				mFinger_Text.localPosition = new Vector3( -50.0f, 50.0f, 1.0f );
				mFinger_Tap2.animation.Play( "UI_TutorialFinger_Tap" );
			}
			
			// Updated every frame so the hint tracks the animal. The viewport point is centred and
			// scaled to UI units: viewport (0.75, 0.5) with a 960 by 640 base gives x 240 + 50 =
			// 290, y 0 + 30 = 30, z -30.
			if ( mFinger_Tap2 != null )
			{
				Vector3 aFocusPosition = Camera.main.WorldToViewportPoint( iDeployedAnimal.position );
				Vector3 aAnimalPosition = Vector3.zero;
				aAnimalPosition.x = ( aFocusPosition.x - 0.5f ) * UI_Manager.BASED_RESOLUTION.x;
				aAnimalPosition.y = ( aFocusPosition.y - 0.5f ) * UI_Manager.BASED_RESOLUTION.y;
				// 調整.
				aAnimalPosition.x += 50.0f;
				aAnimalPosition.y += 30.0f;
				aAnimalPosition.z = -30.0f;
				mFinger_Tap2.position = aAnimalPosition;
			}
		}
		
		if ( iUpgradeCount < mAnimalTransporter.GetUpgradeCount() )
		{
			if ( mFinger_Tap2 != null )
			{
				Destroy( mFinger_Tap2.gameObject );
			}
			if ( mFinger_Text != null )
			{
				Destroy( mFinger_Text.gameObject );
			}
			if ( mFinger_Tap != null )
			{
				Destroy( mFinger_Tap.gameObject );
			}
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Same pattern as the upgrade check: a tap hint while the operation menu is booted, otherwise
	/// a drag hint from the named locator. Returns true, after removing hints and stopping the
	/// tween, once the deploy count exceeds iDeployCount.
	/// </summary>
	private bool CheckStatus_Deploy( int iDeployCount, string iDragLocatorName )
	{
		if ( mMenuBattleOperation != null && mMenuBattleOperation.IsBoot() )
		{
			if ( mFinger_Tap == null )
			{
				SetRestriction( mMenuBattleOperation.gameObject, true, 0 );
				SetRestriction( mMenuBattleOperation.gameObject, true, 1 );
				
				if ( mFinger_Drag != null )
				{
					Destroy( mFinger_Drag.gameObject );
				}
				if ( mFinger_Text != null )
				{
					Destroy( mFinger_Text.gameObject );
				}
				iTween.Stop( mTweenAnim );
				
				Transform aTutorialLocator = GameObject.FindWithTag( "TutorialLocator_008" ).transform;
				mFinger_Tap = UI_Manager.CreateUI< Transform >( aTutorialLocator, "UI_TutorialFinger" );
				mFinger_Tap.localPosition = new Vector3( 50.0f, 0.0f, 0.0f );
				mFinger_Text = UI_Manager.CreateUI< Transform >( mFinger_Tap, "UI_TutorialText_Tap", true );
				mFinger_Text.localPosition = new Vector3( -50.0f, 60.0f, 1.0f );
				mFinger_Tap.animation.Play( "UI_TutorialFinger_Tap" );
			}
		}
		else
		{
			if ( mFinger_Drag == null )
			{
				if ( mFinger_Tap != null )
				{
					Destroy( mFinger_Tap.gameObject );
				}
				if ( mFinger_Text != null )
				{
					Destroy( mFinger_Text.gameObject );
				}
				
				Transform aFingerLocator = GameObject.FindWithTag( iDragLocatorName ).transform;
				mFinger_Drag = UI_Manager.CreateUI< Transform >( aFingerLocator, "UI_TutorialFinger" );
				Tween_DragAndDropAnimation aTweenAnim = aFingerLocator.GetComponent< Tween_DragAndDropAnimation >();
				// Unlike the unit-select hint, this starts Execute_To, and the caption is placed
				// at the tween's home position.
				aTweenAnim.Execute_To();
				mTweenAnim = aTweenAnim.gameObject;
				
				mFinger_Text = CraeteText_Drag( aTweenAnim.GetHomePosition() );
			}
		}
		
		if ( iDeployCount < mAnimalTransporter.GetDeployCount() )
		{
			if ( mFinger_Drag != null )
			{
				Destroy( mFinger_Drag.gameObject );
			}
			if ( mFinger_Text != null )
			{
				Destroy( mFinger_Text.gameObject );
			}
			if ( mFinger_Tap != null )
			{
				Destroy( mFinger_Tap.gameObject );
			}

			iTween.Stop( mTweenAnim );
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Hides the base Terminate with a static version that starts TerminateProcess, which only
	/// waits one frame.
	/// </summary>
	public new static YieldInstruction Terminate()
	{
		TutorialManager instance = TutorialManager.GetInstance();
		return instance.StartCoroutine( instance.TerminateProcess() );
	}
	
	private IEnumerator PrepareProcess()
	{
		yield return null;
	}
	
	private IEnumerator TerminateProcess()
	{
		yield return null;
	}
	
	private YieldInstruction NextMessage()
	{
		// Vector3.zero converts to Vector2, so this uses the no-image overload with the position
		// at the origin.
		return NextMessage( Vector3.zero );
	}
	
	private YieldInstruction NextMessage( Vector2 iPosition )
	{
		return NextMessage( null, iPosition );
	}
	
	private YieldInstruction NextMessage( string iImage )
	{
		return NextMessage( iImage, Vector3.zero );
	}
	
	private YieldInstruction NextMessage( string iImage, Vector2 iPosition )
	{
		// Post-increment: the current key is shown and the counter moves on, even if the message
		// is never displayed.
		int aMessageIndex = mMessageIndex;
		mMessageIndex++;
		return ShowMessage( aMessageIndex, iImage, iPosition );
	}
	
	private YieldInstruction ShowMessage( int iIndex, string iImage, Vector2 iPosition )
	{
		// Looks up the localized text for the formatted key, for example index 12 to
		// "TutorialMessage_012".
		return ShowMessage( GameStrings.GetString( string.Format( MESSAGE_FORMAT, iIndex ) ), iImage, iPosition );
	}
	
	private YieldInstruction ShowMessage( string iMessage )
	{
		return ShowMessage( iMessage, Vector3.zero );
	}
	
	private YieldInstruction ShowMessage( string iMessage, Vector2 iPosition )
	{
		return ShowMessage( iMessage, null, iPosition );
	}
	
	private YieldInstruction ShowMessage( string iMessage, string iImage )
	{
		return ShowMessage( iMessage, iImage, Vector3.zero );
	}
	
	private YieldInstruction ShowMessage( string iMessage, string iImage, Vector2 iPosition )
	{
		// Returns the coroutine so the steps can yield on it and resume only after the dialog
		// closes.
		return StartCoroutine( ShowMessageProcess( iMessage, iImage, iPosition ) );
	}
	
	private IEnumerator ShowMessageProcess( string iMessage, string iImage, Vector2 iPosition )
	{
		Dialog_Tutorial aDialog = GetDialog();
		// If the previous message's dialog still reports booted, waits just one frame before
		// reusing it.
		if ( aDialog.IsBoot() )
		{
			yield return null;
		}
		
		aDialog.SetMessage( iMessage );
		aDialog.SetImage( iImage );

		// Only x and y come from the argument; the dialog keeps its current z.
		Vector3 aPosition = aDialog.transform.position;
		aPosition.x = iPosition.x;
		aPosition.y = iPosition.y;
		aDialog.transform.position = aPosition;

		// Boot is called again every frame until the dialog reports booted.
		while ( !aDialog.IsBoot() )
		{
			aDialog.Boot( gameObject );
			
			yield return null;
		}

		// Waits for the dialog to close, then one extra frame so the next step starts on a fresh
		// frame.
		while ( aDialog.IsBoot() )
		{
			yield return null;
		}
		
		yield return null;
	}
	
	private Dialog_Tutorial GetDialog()
	{
		// The dialog is fetched by name each time rather than cached.
		return UI_Manager.GetMenu< Dialog_Tutorial >( "Dialog_Tutorial", true );
	}
}
