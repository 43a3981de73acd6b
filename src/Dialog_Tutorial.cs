/*
 * A tutorial menu that shows an optional image above a message and closes on a tap. SetImage and
 * SetMessage replace content and redo the layout. Boot and OnBootFinish reset the tap state.
 * Update accepts a tap only after the boot animation has finished and half a second has passed,
 * and only when a recorded Began is followed by an Ended.
 */
using UnityEngine;

public class Dialog_Tutorial : ELEZ_Menu
{
	/// <summary>
	/// Seconds after boot finish during which touches are ignored.
	/// </summary>
	private const float TAP_WAIT_SECONDS = 0.5f;

	public Transform	ImageLocator	= null;
	public SpriteText	Message			= null;
	
	private Transform mImageUI;

	private bool	mIsBootFinish;
	private float	mSeconds;
	private bool	mIsTouch;

	public bool SetImage( string iUIName )
	{
		// The previous image is destroyed first, so passing null just clears it; the method always
		// returns true.
		if(mImageUI != null)
		{
			Destroy( mImageUI.gameObject );
			mImageUI = null;
		}

		if(iUIName != null)
		{
			mImageUI = UI_Manager.CreateUI<Transform>( iUIName );

			if(mImageUI != null)
			{
				// The scale is saved and restored because setting the parent keeps world scale,
				// which would otherwise change the local scale.
				Vector3 lScale = mImageUI.localScale;
				mImageUI.parent = ImageLocator;
				mImageUI.localPosition = Vector3.zero;
				mImageUI.localRotation = Quaternion.identity;
				mImageUI.localScale = lScale;
			}
		}

		UpdateStatus();

		return true;
	}

	public bool SetMessage( string iMessage )
	{
		// Message changes are refused while the menu is booted.
		if(IsBoot())
		{
			return false;
		}

		Message.Text	= iMessage;
		UpdateStatus();

		return true;
	}

	public override void Boot (GameObject iResumeObject)
	{
		base.Boot (iResumeObject);

		mIsBootFinish	= false;
		mSeconds		= 0.0f;
		mIsTouch		= false;
	}

	protected override void OnBootFinish ()
	{
		base.OnBootFinish ();

		mIsBootFinish	= true;
		mSeconds		= 0.0f;		// タッチ判定時間のループ用に初期化
		mIsTouch		= false;
	}

	void Update()
	{
		if(!IsBoot())					return;
		if(!IsEnable())					return;
		if(!mIsBootFinish)				return;

		EL_InputManager.Touch lTouch = new EL_InputManager.Touch();

		// Example: at 60 fps about 30 frames pass before touches are read; mSeconds stops growing
		// once it reaches the wait.
		if(mSeconds >= TAP_WAIT_SECONDS)
		{
			if( EL_InputManager.GetTouch( out lTouch ) )
			{
				if(lTouch.phase == TouchPhase.Began)
				{
					// Beganの場合は記録
					mIsTouch = true;
				}
				else if (lTouch.phase == TouchPhase.Ended && mIsTouch)
				{
					// Beganであった場合のみ許可
					Terminate();
				}
			}
			else
			{
				// Any frame in which GetTouch reports nothing clears the recorded Began.
				mIsTouch = false;
			}
		}
		else
		{
			mSeconds += Time.deltaTime;		// チュートリアル表示瞬間のタッチ除外
		}
	}

	void UpdateStatus()
	{
		// Image height comes from UIButton.height, is overridden by UI_Area.Size.y when both are
		// present, and stays 0 with no image.
		float lOffsetY = 0.0f;
		float lMessageHeight = Message.TopLeft.y - Message.BottomRight.y;

		if(mImageUI != null)
		{			
			UIButton lUIButton = mImageUI.GetComponent<UIButton>();
			if(lUIButton != null)
			{
				lOffsetY = lUIButton.height;
			}
			
			UI_Area lUIArea = mImageUI.GetComponent<UI_Area>();
			if(lUIArea != null)
			{
				lOffsetY = lUIArea.Size.y;
			}
		}

		// Example: a message 40 high and an image 100 high put ImageLocator at y = 20 and the
		// message at y = -50.
		Vector3 lImageLocatorPosition	= ImageLocator.localPosition;
		lImageLocatorPosition.y			= lMessageHeight / 2.0f;
		ImageLocator.localPosition		= lImageLocatorPosition;
		
		Vector3 lMessagePosition	= Message.transform.localPosition;
		lMessagePosition.y			= -lOffsetY / 2.0f;	// デフォルトでちゃんと0.0fセンタリングなので
		Message.transform.localPosition = lMessagePosition;
	}
}
