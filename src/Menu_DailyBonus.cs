/*
 * Lets the player claim the daily bonus that is payable now. BringIn binds each bonus slot to its
 * data and records the payable index. Pressing that slot plays a flash and starts OpenDialog,
 * which waits, pays the bonus, refreshes the slots, waits again and opens an OK dialog with the
 * reward text. When the dialog finishes, the game is saved, and from then on a released touch
 * closes the menu. mIsAnimation and mIsCrashCrystal decide which of these steps input may trigger.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; 

//=============================================================================
// デイリーボーナス
//=============================================================================
public class Menu_DailyBonus : ELEZ_Menu 
{
	/// <summary>
	/// Slot i shows the bonus from DailyBonuses.GetDailyBonus(i); slots are matched to presses by
	/// comparing their names with the button names.
	/// </summary>
	public UI_DailyBonus[]	Bonuses;

	private int			mPayableIndex;			// 払い出しできるIndex
	private bool		mIsAnimation;
	private bool		mIsCrashCrystal;
	private GameObject	mUIBonusGet;

	//---------------------------------------------------------------------------
	public Menu_DailyBonus()
	{
	}

	//---------------------------------------------------------------------------
	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );

		mPayableIndex	= DailyBonuses.GetPayableBonusIndex();
		mIsAnimation	= false;
		mIsCrashCrystal	= false;

		for( int i = 0; i < Bonuses.Length; ++ i ){
			Bonuses[ i ].SetDailyBonus( DailyBonuses.GetDailyBonus( i ) );
		}
		UpdateStatus();
	}

	//===========================================================================
	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		if( SceneManager.IsChangeScene() ){ return; }

		// Bonus buttons are handled only before a claim starts; after that, presses go straight to
		// the base handler.
		if( !mIsCrashCrystal && !mIsAnimation ){
			// 支払い可能なデイリーボーナスを選択させる
			for( int i = 0; i < Bonuses.Length; ++ i ){
				if( Bonuses[ i ].name == iButton.name ){
					// A press on any bonus slot returns here, but only the payable slot starts the
					// claim; with index 2 payable, a press on slot 0 does nothing.
					if( i == mPayableIndex ){
						Transform aFlash = UI_Manager.CreateUI<Transform>( Bonuses[ i ].transform, "UI_Flash01" );
						aFlash.localPosition = Vector3.zero + Vector3.back * 5;
						// The flash is destroyed after one second, and the 1.2 second wait in
						// OpenDialog outlasts it.
						Destroy( aFlash.gameObject, 1 );

						mIsAnimation = true;

						StartCoroutine( OpenDialog() );
					}
					// デイリーボーナスのボタンなら
					// ここで終了
					return;
				}
			}
		}

		base.OnButtonPressed( iButton );
	}

	//===========================================================================
	// 演出後ダイアログを開く
	//===========================================================================
	private IEnumerator OpenDialog()
	{
		float aWaitSeconds = 1.2f;
		float aSeconds = 0.0f;

		// 発光演出待ち
		while( aSeconds < aWaitSeconds ){
			aSeconds += Time.deltaTime;
			yield return null;
		}

		// 払い出し可能なデイリーボーナスを取得する
		DailyBonus aBonus = DailyBonuses.PayDailyBonus();
		// Only a paid bonus that is not null advances the index and leads on to the dialog.
		if( aBonus != null ){
			mPayableIndex ++;

			UpdateStatus();

			// 払い出しをしたなら
			aWaitSeconds = 1.0f;
			aSeconds = 0.0f;

			// 待つ
			while( aSeconds < aWaitSeconds ){
				aSeconds += Time.deltaTime;
				yield return null;
			}

			// ダイアログを開く
			string aMessage = string.Format( GameStrings.GetString( "DailyBonus_Message" ), aBonus.Description.Get() );
			UI_Manager.BootCommonDialogOK( gameObject, aMessage );
		}
	}
	private void OnDialogFinish( ELEZ_Dialog iDialog )
	{
		if( iDialog.name == "Dialog_Common" ){
			// After this, the next released touch ends the menu through Update.
			mIsCrashCrystal = true;
			GameData.Save( false );
		}
	}

	//===========================================================================
	private void UpdateStatus()
	{
		foreach( UI_DailyBonus aBonus in Bonuses ){
			// Each slot gets the current payable index and whether it may still be pressed, which
			// becomes false once a claim has started.
			aBonus.UpdateStatus( DailyBonuses.GetPayableBonusIndex(), !mIsAnimation );
		}
	}

	//---------------------------------------------------------------------------
	// 更新
	//---------------------------------------------------------------------------
	private void Update()
	{
		if( !IsEnable() ){ return; }
		if( SceneManager.IsChangeScene() ){ return; }
		if( !mIsAnimation ){ return; }
		if( !mIsCrashCrystal ){ return; }

		// タッチされたら閉じる
		EL_InputManager.Touch aTouch;
		if( EL_InputManager.GetTouch( out aTouch ) ){
			if( aTouch.phase == TouchPhase.Ended ){
				Terminate();
			}
		}
	}
}
