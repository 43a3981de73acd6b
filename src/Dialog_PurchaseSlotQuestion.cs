/*
 * A confirmation menu for spending gems to unlock one more slot. SetUp supplies the price and
 * BringIn shows it. The Yes button either deducts the price and adds a slot, or opens an OK dialog
 * when gems are short. A successful purchase sets a terminate request, which Update carries out
 * once the blind animation is over. IsSucceeded reports the outcome to the caller.
 */
using UnityEngine;

public class Dialog_PurchaseSlotQuestion : ELEZ_Menu
{
	public SpriteText				Message						= null;
	public UI_String                AppleCount					= null;
	public Transform				CenterLocator				= null;

	/// <summary>
	/// Gem price; SetUp must set it before BringIn for it to be shown.
	/// </summary>
	private int				mLiquidationValue	= 0;
	private bool			mPurchaseFinish		= false;
	private bool			mTerminateRequest	= false;

	private bool			mIsSucceeded		= false;
	
	/// <summary>
	/// 成功したかどうか
	/// </summary>
	public bool IsSucceeded()
	{
		return mIsSucceeded;
	}

	public void SetUp( int iLiquidationValue )
	{
		mLiquidationValue = iLiquidationValue;
	}

	// Button押下イベントハンドラ
	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		// Yes is handled entirely here and returns early, so the base handler never sees it; No
		// falls through to the base handler after its sound.
		if(iButton.name == "Yes")
		{
			// はい
			if(mLiquidationValue > Gem.GetCount())
			{
				// 所持数が足りない(ロックしているはず…
				mIsSucceeded	= false;
				mPurchaseFinish	= false;	// 直ちにキャンセルさせる
				
				// The menu stays open behind the OK dialog, and because mPurchaseFinish is false,
				// OnDialogFinish will not request termination.
				UI_Manager.BootCommonDialogOK( gameObject, GameStrings.GetString("Purchase_PossessionShortOfGem") );
			}
			else
			{
				// 足りてる
				Gem.AddCount ( -mLiquidationValue );	// 消費

				// アンロックしてしまおー
				Animals.AddUnlockedSlotCount (1);

				mPurchaseFinish = true;		// Dialog_Common結果処理待ち
				mTerminateRequest = true;	// 成功

				mIsSucceeded = true;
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
	
	/// <summary>
	/// メニュー開始
	/// _Comを開いてResumeObjにゲームオブジェクトを割り当てる
	/// _ComはYes/Noが拠点
	/// 結果はこのスクリプトのOnDialogFinishで貰う
	/// </summary>
	/// <param name="iResumeObject">I resume object.</param>
	protected override void BringIn(GameObject iResumeObject)
	{
		// 初期化しとく
		mIsSucceeded = false;

		base.BringIn ( iResumeObject);

		// 確認文章に解放に必要なリンゴ表示
		string	lString;
		// Example: a price of 30 is shown as x30.
		lString = string.Format( "x{0:0}", mLiquidationValue);
		
		AppleCount.SetString( lString );

		UpdateStatus();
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
		mPurchaseFinish		= false;
		mTerminateRequest	= false;

		string lScenarioString = GameStrings.GetString("SlotExtension_Question");
		// Message is formatted only here, from mLiquidationValue as it stands at Awake; SetUp does
		// not rebuild it.
		Message.Text = string.Format( lScenarioString, mLiquidationValue );
	}

	void OnDialogFinish( ELEZ_Dialog iDialog )
	{
		// After a successful purchase the request is already set, so dialog results are ignored.
		if(mTerminateRequest)			return;
		
		if(iDialog.name == "Dialog_Common" && mPurchaseFinish)
		{
			mTerminateRequest	= true;		// GEM確認キャンセル後の終了待ち
			mPurchaseFinish		= false;	// Dialog_Common処理終了
		}
	}

	void Update()
	{
		// Terminate waits until the blind animation has ended, and clearing the flag makes it run
		// once.
		if(mTerminateRequest && !IsBlindAnimation())
		{
			Terminate();
			mTerminateRequest = false;
		}
	}
}
