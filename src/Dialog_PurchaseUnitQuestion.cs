/*
 * A confirmation menu for spending gems to unlock an animal. SetUp stores the animal, shows its
 * model and price, and resets the flags. Yes then either deducts ReleaseAppleCount, unlocks the
 * animal and marks it new, or opens an OK dialog when gems are short. Termination is requested on
 * success and carried out by Update once the blind animation has ended.
 */
using UnityEngine;

public class Dialog_PurchaseUnitQuestion : ELEZ_Menu
{
	public UI_AnimalModel2          UIAnimalModel   = null;
	public SpriteText				Message			= null;
	public UI_String                GemCount		= null;
	public Transform                CenterLocator   = null;

	private bool					mPurchaseFinish			= false;
	private bool					mTerminateRequest		= false;

	private Animal mAnimal;

	public void SetUp( Animal iAnimal )
	{
		// Changes are refused while the menu is booted, which keeps the shown animal and price
		// fixed while it is open.
		if(IsBoot())			return;

		mAnimal = iAnimal;
		mPurchaseFinish			= false;
		mTerminateRequest		= false;

		UIAnimalModel.UpdateModel( iAnimal );
		GemCount.SetString( string.Format("x{0:0}", mAnimal.ReleaseAppleCount) );

		UpdateStatus();
	}

	// Button押下イベントハンドラ
	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		// Yes is handled here and returns early, skipping the base handler; mAnimal must have been
		// set by SetUp.
		if(iButton.name == "Yes")
		{
			// はい
			if(mAnimal.ReleaseAppleCount > Gem.GetCount())
			{
				// 所持数が足りない(ロックしているはず…
				mPurchaseFinish			= false;	// 直ちにキャンセルさせる
				
				// With too few gems nothing is spent and the menu stays open behind the OK dialog.
				UI_Manager.BootCommonDialogOK( gameObject, GameStrings.GetString("Purchase_PossessionShortOfGem") );
			}
			else
			{
				// 足りてる
				Gem.AddCount ( -mAnimal.ReleaseAppleCount );	// 消費
				mAnimal.SetUnlocked( true );
				mAnimal.SetNew( true );
				mPurchaseFinish			= true;		// Dialog_Common結果処理待ち
				mTerminateRequest		= true;	// 成功
			}
			
			// SE(それっぽく)
			SoundManager.Play( SE.BUTTON_YES );
			return;
		}
		else if(iButton.name == "No")
		{
			// いいえ
			SoundManager.Play( SE.BUTTON_NO );
		}
		
		base.OnButtonPressed( iButton );
	}

	void UpdateStatus()
	{
		Vector3 lPosition	= Vector3.zero;
		lPosition.y			= Game.IsReleaseAd() ? 0.0f : -UI_Manager.AD_VIEW_SIZE.y * 0.6666667f;
		lPosition.x			= CenterLocator.localPosition.x;
		CenterLocator.localPosition = lPosition;
	}

	protected override void Awake()
	{
		base.Awake();
		mPurchaseFinish			= false;
		mTerminateRequest		= false;

		Message.Text = GameStrings.GetString("PurchaseUnit_Question");
	}

	void OnDialogFinish( ELEZ_Dialog iDialog )
	{
		// After a successful unlock the request is already set, so dialog results are ignored.
		if(mTerminateRequest)			return;

		if(iDialog.name == "Dialog_Common" && mPurchaseFinish)
		{
			mTerminateRequest	= true;		// 解放確認キャンセル後の終了待ち
			mPurchaseFinish		= false;	// Dialog_Common処理終了
		}
	}
	
	void Update()
	{
		// Terminate waits for the blind animation to end, and clearing the flag makes it run once.
		if(mTerminateRequest && !IsBlindAnimation())
		{
			Terminate();
			mTerminateRequest = false;
		}
	}
}
