/*
 * Maps a horizontal touch drag onto a value clamped to 0..1 and shows it with a gauge and a bar
 * transform. StartSampling records the touch origin and a base value, optionally jumping the value
 * to the touched point, then enables the component so Update runs. Each frame Update turns the
 * drag distance into an offset from that base value and disables the component once the touch is
 * gone. The enabled flag doubles as the sampling state, and every change passes through SetValue,
 * which redraws the gauge and moves the bar.
 */
using UnityEngine;

//--------------------------------------------------------------------------------------
// スライダーＵＩ
//--------------------------------------------------------------------------------------
public class UI_Slider : MonoBehaviour 
{
    // メンバ変数 --------------
    public ELEZ_Gauge Gauge;                    // EL演出用ゲージ描画コントローラ
    /// <summary>
    /// Bar whose local x is moved to the gauge's end x on every value change.
    /// </summary>
    public Transform  Slider;

    private float     mValue;                   // 現在の値
    private Vector2   mSamplingPoint;           // サンプリング開始座標
    /// <summary>
    /// Base value that drag offsets are added to; in relative mode it is the value at the moment
    /// sampling started.
    /// </summary>
    private float     mSamplingValue;           // サンプリング開始時の値

	//==================================================================================
	// 現在の値を取得する
	//==================================================================================
    public float
    GetValue()
    {
        return mValue;
    }

	//==================================================================================
	// 現在の値を設定する
	//==================================================================================
    public void
    SetValue( float iValue )
    {
        // Out-of-range input is clamped, e.g. 1.3 becomes 1 and -0.2 becomes 0.
        mValue = Mathf.Clamp( iValue, 0, 1 );

        UpdateStatus();
    }

	//==================================================================================
	// サンプリング開始
	//==================================================================================
    public void
    StartSampling( bool iIsAbsolute )
    {
        // A second start during a drag is ignored, so the origin and base value are not reset.
        if( IsSampling() ) {
            return;
        }

        EL_InputManager.Touch touch;

        if( !EL_InputManager.GetTouch( out touch ) ) {
            return;
        }
        
        // Absolute mode sets the value from where the finger lands before dragging begins.
        if( iIsAbsolute ) {
            Vector2 clipping_size = UI_Manager.BASED_RESOLUTION;

            // スクロールバーの左座標算出
            float clipping_left;
            clipping_left  = touch.position.x - (Screen.width  * 0.5f);
            clipping_left *= Screen.width / clipping_size.x;

            // サンプリング値算出
            mSamplingValue  = clipping_left - (transform.position.x + Gauge.GetStart().x);
            // Divides the offset by the gauge length to get a fraction; SetValue clamps it.
            mSamplingValue /= Gauge.GetLength();

            // 値を確定
            SetValue( mSamplingValue );
        }
        else {
            mSamplingValue = mValue;
        }

        // サンプリング開始
        mSamplingPoint = touch.position;

        // Enabling the component starts Update.
        enabled = true;
    }

	//==================================================================================
	// 値の更新中かチェック
	//==================================================================================
    public bool
    IsSampling()
    {
        return enabled;
    }

	//==================================================================================
	// 初期化
	//==================================================================================
    private void
    Awake()
    {
        // 値の初期化
        mValue          = 0;
        mSamplingPoint  = Vector2.zero;
        mSamplingValue  = mValue;

        // 表示状態を更新
        UpdateStatus();

        // 無効化
        enabled = false;
    }

	//==================================================================================
	// 更新
	//==================================================================================
    private void
    Update()
    {
        EL_InputManager.Touch touch;

        // Losing the touch ends sampling by disabling the component.
        if( !EL_InputManager.GetTouch( out touch ) ) {
            // 無効化
            enabled = false;
            return;
        }

        // Only Moved and Stationary phases change the value.
        if( touch.phase != TouchPhase.Moved &&
            touch.phase != TouchPhase.Stationary ) {
            return;
        }

        // ドラッグ操作量（解像度比）
        float distance;
        distance  = ( touch.position.x - mSamplingPoint.x );
        distance *= Screen.width / UI_Manager.BASED_RESOLUTION.x;

        // スライダー値に適用
        float value;
        // For example, a scaled drag of 50 over a gauge length of 200 gives 0.25, so a base of 0.5
        // becomes 0.75.
        value  = distance / Gauge.GetLength();

        // The offset is measured from the start point each frame, not accumulated, so repeated
        // frames do not drift.
        SetValue( Mathf.Clamp( mSamplingValue + value, 0, 1 ) );
    }

	//==================================================================================
	// 表示状態を更新
	//==================================================================================
    private void
    UpdateStatus()
    {
        // ゲージ更新
        Gauge.SetValue( mValue );

        // ゲージの値を受けてバーの座標を修正する
        Vector3 local_position = Slider.localPosition;
        // This reads the gauge end after Gauge.SetValue has run, so the bar follows the updated
        // gauge.
        local_position.x = Gauge.GetEnd().x;

        // バーを更新
        Slider.localPosition = local_position;
    }
}
