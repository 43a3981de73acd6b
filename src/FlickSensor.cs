/*
 * Turns a single touch drag into a 2D scroll offset with momentum and a springy return to its
 * bounds, only in the battle and book scenes. Each frame UpdateScroll reads the touch and turns
 * the finger movement into velocity in reference-resolution units. It pushes that velocity into an
 * eight-slot ring buffer and adds the buffer's mean to mScroll. After release the velocity decays
 * each frame while still feeding the buffer. Last, mScroll is pulled a BackRate fraction back
 * toward the scaled bounds, which other code sets through the setters.
 */
using UnityEngine;

public class FlickSensor : MonoBehaviour {

	// プロパティ.

	// 領域.
	public UI_Area ScrollArea;

	// 座標.
	private Vector2 mPosition;

	// 速度.
	private Vector2 mVelocity;

	// サンプリング中.
	private bool mIsSampling;

	// サンプル.
	private Vector2[] mSamples;
	/// <summary>
	/// Next slot AddSample writes; it wraps within 0..7, so the oldest sample is overwritten first.
	/// </summary>
	private int mSampleIndex;
	private const int SAMPLING_FRAME = 8;

	// スクロール.
	private Vector2 mScroll;

	// 最小スクロール.
	private Vector2 mScrollMin;

	// 最大スクロール.
	private Vector2 mScrollMax;

	/// <summary>
	/// ScrollRate multiplies the raw finger movement, DecayRate is the per-frame velocity factor
	/// after release, and BackRate is the share of any overshoot removed each frame.
	/// </summary>
	public float ScrollRate = 1.0f;
	public float DecayRate = 0.9f;
	public float BackRate = 0.2f;

	/// <summary>
	/// Scales both bounds before the limit step; 0.5 with mScrollMax.x -200 gives an effective
	/// -100.
	/// </summary>
	private float mScrollRangeRate = 1.0f;

	//--------------------------------------------------------------------------------
	// パブリックメソッド.
	//--------------------------------------------------------------------------------

	public bool IsSampling() {
		return mIsSampling;
	}

	// 速度を取得する.
	public Vector2 GetVelocity() {
		return mVelocity;
	}

	// スクロールを設定する.
	public void SetScroll(Vector2 iScroll) {
		mScroll = iScroll;
	}

	// スクロールを取得する.
	public Vector2 GetScroll() {
		return mScroll;
	}

	// 最小スクロールを設定する.
	public void SetScrollMin(Vector2 iScroll) {
		mScrollMin = iScroll;
	}

	// 最小スクロールを取得する.
	public Vector2 GetScrollMin() {
		return mScrollMin;
	}

	// 最大スクロールを設定する.
	public void SetScrollMax(Vector2 iScroll) {
		mScrollMax = iScroll;
	}


	// 最大スクロールを取得する.
	public Vector2 GetScrollMax() {
		return mScrollMax;
	}

	// スクロールの幅率.
	public float GetScrollRangeRate() {
		return mScrollRangeRate;
	}

	// スクロールの幅率を設定する.
	public void SetScrollRangeRate(float iRate) {
		mScrollRangeRate = iRate;
	}

	// 止める.
	public void Stop() {
		mVelocity = Vector2.zero;
		// The buffer must be cleared too, because the scroll step adds the buffer's mean rather
		// than mVelocity, so stale samples would keep moving the scroll.
		InitializeSamples();
	}

	//--------------------------------------------------------------------------------
	// プライベートメソッド.
	//--------------------------------------------------------------------------------

	protected virtual void Awake() {
		mPosition = Vector2.zero;
		mVelocity = Vector2.zero;

		mIsSampling = false;
		// Allocated before InitializeSamples, which writes into it through AddSample.
		mSamples = new Vector2[SAMPLING_FRAME];
		mSampleIndex = 0;

		mScroll = Vector2.zero;
		mScrollMin = Vector2.zero;
		mScrollMax = Vector2.zero;

		InitializeSamples();
	}

	protected virtual void Update() {
		if (!enabled) {
			return;
		}

		// Scrolling runs only while the CameraController on this same GameObject is enabled.
		if (!GetComponent<CameraController>().enabled) {
			return;
		}
		UpdateScroll();
	}

	private void SetPause(bool iIs) {
	}

	// スクロールを更新する.
	protected void UpdateScroll() {
		// シーン移行中.
		if (SceneManager.IsChangeScene()) {
			return;
		}
		// アニマルブックシーンではない.
		if  (SceneManager.GetCurrentScene() != Game.Scene.BATTLE &&
			SceneManager.GetCurrentScene() != Game.Scene.BOOK) {
			return;
		}

		// バトルシーン.
		if (SceneManager.GetCurrentScene() ==  Game.Scene.BATTLE) {
			// ポーズ中.
			if (BattleManager.IsPause()) {
				return;
			}
			// コマンド中.
			if (!BattleManager.IsBattle()) {
				return;
			}
		}

		// 入力を取得する.
		EL_InputManager.Touch touch;
		if (EL_InputManager.GetTouch(out touch)) {
			// 開始.
			if (!UI_Manager.IsBetweenUI(touch.position) && touch.phase == TouchPhase.Began) {
				// A new touch starts sampling only outside UI and inside ScrollArea, or anywhere
				// when no area is set; the buffer is zeroed so earlier momentum does not carry
				// into the new drag.
				if (ScrollArea == null ||
					ScrollArea.IsArea(touch.position)) {
					mIsSampling = true;
					mPosition = touch.position;
					InitializeSamples();
				}
			}
			// キャンセル.
			else if (mIsSampling && touch.phase == TouchPhase.Ended) {
				// On release the velocity becomes the buffer mean, so the flick keeps its recent
				// average speed; mScroll is not moved in this frame.
				mVelocity = GetSamplesVelocity();
			}
			// 移動中.
			else if (mIsSampling && touch.phase == TouchPhase.Moved) {
				mVelocity = (touch.position - mPosition) * ScrollRate;
				// Converts the pixel delta to reference-resolution units: on a screen twice as
				// wide as BASED_RESOLUTION.x, a 20 px move gives 10.
				mVelocity.x *= UI_Manager.BASED_RESOLUTION.x / (float)Screen.width;
				mVelocity.y *= UI_Manager.BASED_RESOLUTION.y / (float)Screen.height;

				mPosition = touch.position;
				AddSample(mVelocity);
				// Averaging over eight frames softens the start: after a fresh touch, a first move
				// of (16,0) adds only (2,0).
				mScroll += GetSamplesVelocity();
			}
			// 静止.
			if (mIsSampling && touch.phase == TouchPhase.Stationary) {
				// A finger held still feeds zeros, so the scroll eases to a stop over eight frames
				// instead of halting at once.
				mVelocity = Vector3.zero;
				mPosition = touch.position;
				AddSample(mVelocity);
				mScroll += GetSamplesVelocity();
			}
		} else {
			mIsSampling = false;
			// With no touch, velocity shrinks geometrically: at DecayRate 0.9 a speed of 10
			// becomes 9, then 8.1.
			mVelocity = mVelocity * DecayRate;
			AddSample(mVelocity);

			mScroll += GetSamplesVelocity();
		}

		// 限界補正.
		Vector2 limitScroll = Vector2.zero;
		// 実スクロール範囲.
		Vector2 scrollMin = mScrollMin * mScrollRangeRate;
		Vector2 scrollMax = mScrollMax * mScrollRangeRate;

		// The scroll is pulled down toward scrollMin when above it and up toward scrollMax when
		// below it, so scrollMin acts as the upper limit and scrollMax as the lower one; if both
		// tests on an axis hold, the second assignment wins.
		if (mScroll.x > scrollMin.x) {
			limitScroll.x = scrollMin.x - mScroll.x;
		} 
		if (mScroll.x < scrollMax.x) {
			limitScroll.x = scrollMax.x - mScroll.x;
		} 
		if (mScroll.y > scrollMin.y) {
			limitScroll.y = scrollMin.y - mScroll.y;
		} 
		if (mScroll.y < scrollMax.y) {
			limitScroll.y = scrollMax.y - mScroll.y;
		} 
		// Only a BackRate share of the overshoot goes per frame: with scrollMin.x 0, mScroll.x 50
		// and BackRate 0.2, x becomes 40.
		mScroll += limitScroll * BackRate;
	}

	// 初期化する.
	private void InitializeSamples() {
		// After eight AddSample calls the index has wrapped back to 0.
		mSampleIndex = 0;
		for (int i = 0; i < SAMPLING_FRAME; i++) {
			AddSample(Vector2.zero);
		}
	}

	// サンプルを追加する.
	private void AddSample(Vector2 iSample) {
		mSamples[mSampleIndex] = iSample;
		// Pre-increment, then modulo: index 7 becomes 0.
		mSampleIndex = ++mSampleIndex % SAMPLING_FRAME;
	}

	// サンプルの速度を取得する.
	private Vector2 GetSamplesVelocity() {
		Vector2 velocity = Vector2.zero;
		for (int i = 0; i < SAMPLING_FRAME; i++) {
			velocity += mSamples[i];
		}
		// Always divides by eight, zeroed slots included, which gives the gradual ramp up and
		// down.
		velocity /= (float)SAMPLING_FRAME;
		return velocity;
	}

}
