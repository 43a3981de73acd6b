/*
 * Shows the target frame rate next to a measured rate, which is refreshed once every
 * UpdateFrameSpan frames from the real time that has passed over that span.
 */
using UnityEngine; 

public class Menu_DebugRender : ELEZ_Menu 
{
	/// <summary>
	/// Number of frames per measurement; Update raises any value below 1 to 1.
	/// </summary>
	public int UpdateFrameSpan;

	// 定義FPS
	public SpriteText FPSDefine;

	// 実測FPS
	public SpriteText FPSReal;

	// フレームカウント
	private int mFrameCount;

	// 前フレームの時間
	private float mLastUpdateTime;


	//---------------------------------------------------------------------------
	public Menu_DebugRender()
	{
	}

	//---------------------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();

		mFrameCount		= 0;
		mLastUpdateTime	= 0;

		// Shows the frame rate the game asks for.
		FPSDefine.Text = GetFPSString( 1.0f / Application.targetFrameRate );
	}

	//---------------------------------------------------------------------------
	// 更新
	//---------------------------------------------------------------------------
	private void Update()
	{
		// 1に満たない場合は1に規制する
		UpdateFrameSpan = Mathf.Max( UpdateFrameSpan, 1 );

		// フレームカウントが、この数値を越えたなら
		if( mFrameCount >= UpdateFrameSpan ){

			// 現フレームの時間
			UpdateStatus();

			// リセット
			mFrameCount = 0;
		}
		mFrameCount++;
	}


	//---------------------------------------------------------------------------
	void UpdateStatus()
	{
		float aTime = Time.realtimeSinceStartup;
		float aDelta = aTime - mLastUpdateTime;

		// Average seconds per frame over the span: with a span of 30 and 0.5 seconds elapsed, 0.5
		// / 30 is about 0.0167, which shows as 60.00. The first reading runs from time 0 because
		// mLastUpdateTime starts at 0.
		FPSReal.Text = GetFPSString( aDelta / UpdateFrameSpan );

		mLastUpdateTime = aTime;
	}

	//---------------------------------------------------------------------------
	private string GetFPSString( float iSPF )
	{
		// Takes seconds per frame and prints frames per second with two decimals and at least two
		// integer digits, so 9.5 shows as 09.50.
		return string.Format( "{0:00.00}", 1.0f / iSPF );
	}
}
