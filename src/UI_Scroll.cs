/*
 * Turns single-touch drags into a 2D scroll offset with flick inertia and rubber-band limits.
 * While a touch that began inside ScrollArea moves, each frame's finger delta becomes the velocity
 * and is pushed into an 8-entry ring of samples; on release the average of the samples becomes the
 * flick velocity. Every frame the velocity is added to mScroll and then decayed by DecayRate, and
 * while no drag is active the offset is eased back toward the range from -mScrollMax to
 * -mScrollMin. Overriding Awake or Update needs the base calls, as UI_ScrollList makes.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

//-------------------------------------------------------------------------
public class UI_Scroll : MonoBehaviour
{
  // Variables
  //---------------------------------------------------------------------
  private const int SAMPLING_FRAME = 8;

  // @summary スクロールの速さ
  public float ScrollRate = 1;
  // @summary 撫で終わった時の慣性の減衰力(1.0f:減衰なし 0.0f:減衰無限)
  public float DecayRate = 0.9f;
  // @summary スクロール戻りの速さ
  public float BackRate = 0.2f;


  // @summary スクロール操作できる範囲
  public UI_Area ScrollArea;


  // @summary 有効無効フラグ(true:可能 false:その他)
  private bool mEnabled;

  // @summary スクロールの位置(x:横方向 y:縦方向)
  private Vector2 mPosition;
  // @summary スクロールの速度(x:横方向 y:縦方向)
  private Vector2 mVelocity;
  // @summary スクロールのサンプリングフラグ(true:記録中 false:その他)
  private bool mIsSampling;
  // @summary スクロールのサンプリング
  private Vector2[] mSamples;
  // @summary スクロールのサンプリング参照位置
  private int mSampleIndex;
  // @summary スクロールの位置(x:横方向 y:縦方向)
  private Vector2 mScroll;
  // @summary スクロールの最小値(x:横方向 y:縦方向)
  private Vector2 mScrollMin;
  // @summary スクロールの最大値(x:横方向 y:縦方向)
  private Vector2 mScrollMax;
  //---------------------------------------------------------------------
  // Method
  //---------------------------------------------------------------------
  // @summary スクロール操作の有効無効を設定する
  // @param iEnabled スクロール操作の有効無効(true:有効 false:無効)
  public void SetEnabled( bool iEnabled ) { mEnabled = iEnabled; }
  // @summary スクロール操作の有効無効を取得する
  // @return スクロール操作の有効無効(true:有効 false:無効)
  public bool IsEnabled() { return this.mEnabled; }
  
  // @summary スクロールのサンプリング中かを取得する
  // @return スクロールのサンプリング中かのフラグ(true:サンプリング中 false:サンプリングしてない)
  public bool IsSampling() { return this.mIsSampling; }
  // @summary スクロールの速度を取得する
  // @return スクロールの速度
  public Vector2 GetVelocity() { return this.mVelocity; }
  
  
  // @summary スクロールを設定する
  // @param iScroll スクロール
  public void SetScroll( Vector2 iScroll ) { this.mScroll = iScroll; }
  // @summary スクロールを取得する
  // @return スクロール
  public Vector2 GetScroll() { return this.mScroll; }
  
  // @summary スクロール最小値を設定する
  // @param iScroll スクロール
  public void SetScrollMin( Vector2 iScroll ) { this.mScrollMin = iScroll; }
  // @summary スクロール最小値を取得する
  // @return スクロール
  public Vector2 GetScrollMin() { return this.mScrollMin; }
  
  // @summary スクロール最大値を設定する
  // @param iScroll スクロール
  public void SetScrollMax( Vector2 iScroll ) { this.mScrollMax = iScroll; }
  // @summary スクロール最大値を取得する
  // @return スクロール
  public Vector2 GetScrollMax() { return this.mScrollMax; }
  
  
  // @summary スクロールを停止する
  public void Stop()
  {
    // Clearing the samples as well keeps an old drag from being averaged into the next release.
    this.mVelocity = Vector2.zero;
    
    // サンプルを初期化
    this.InitializeSamples();
  }

  protected virtual void Awake()
  {
    this.mEnabled = true;            
    this.mPosition = Vector2.zero;
    this.mVelocity = Vector2.zero;
    this.mIsSampling = false;
    // The buffer must exist before InitializeSamples, which writes into it through AddSample.
    this.mSamples = new Vector2[ SAMPLING_FRAME ];
    this.mSampleIndex = 0;
    this.mScroll = Vector2.zero;
    this.mScrollMin = Vector2.zero;
    this.mScrollMax = Vector2.zero;
    
    // サンプルを初期化
    this.InitializeSamples();
  }

  protected virtual void Update()
  {
    this.UpdateScroll();
  }

  // @summary スクロール位置の更新
  protected void UpdateScroll()
  {
    EL_InputManager.Touch lTouch = new EL_InputManager.Touch();
    
    // With scrolling disabled or no touch, sampling ends, but any remaining velocity still moves
    // the scroll and decays below.
    if ( this.mEnabled == true && EL_InputManager.GetTouch( out lTouch ) == true )
    {
      if ( lTouch.phase == TouchPhase.Began )
      {
        // ScrollArea外の場合はこれ以上進まない
        if ( ScrollArea == null || ScrollArea.IsArea( lTouch.position ) )
        {
          // A drag that starts outside the area leaves mIsSampling false, so its moves are
          // ignored.
          this.mIsSampling  = true;
          this.mPosition    = lTouch.position;
          
          // サンプルを初期化
          this.InitializeSamples();
        }
      }
      else if ( lTouch.phase == TouchPhase.Ended )
      {
        // Averaging all eight slots includes the zeros left from the reset at touch start: three
        // moved frames of (10,0) and then a release give (30,0) / 8 = (3.75,0).
        this.mVelocity  = this.GetSamplesVelocity();
        
        // サンプルを初期化
        this.InitializeSamples();
      }
      else if ( this.mIsSampling == true )
      {
        // A Moved or Stationary phase of a drag that began in the area; the velocity is this
        // frame's finger delta scaled by ScrollRate.
        this.mVelocity  = ( lTouch.position - this.mPosition ) * this.ScrollRate;
        
        // フリック時における速度が、端末解像度ごとに異なっていた問題を修正
        this.mVelocity.x  *= UI_Manager.BASED_RESOLUTION.x / Screen.width;
        this.mVelocity.y  *= UI_Manager.BASED_RESOLUTION.y / Screen.height;
        
        
        
        // @summary スクロールの位置
        this.mPosition  = lTouch.position;
        
        // @summary スクロールのサンプルを追加する
        this.AddSample( this.mVelocity );
      }
    }
    else
    {
      this.mIsSampling  = false;
    }
    
    // Velocity is applied before it decays, so with DecayRate 0.9 a flick of 10 moves 10, then 9,
    // then 8.1, adding up to at most 100.
    this.mScroll      += this.mVelocity;
    this.mVelocity    *= this.DecayRate;
    
    // スクロールを最大最小値の範囲内に収める
    if ( this.mIsSampling == false )
    {
      // lBack is the distance back inside the limits; the limits are negated, so mScroll rests
      // between -mScrollMax and -mScrollMin.
      Vector2 lBack = Vector2.zero;
      
      // With mScrollMin.x 0 and BackRate 0.2, an mScroll.x of 50 gives lBack.x -50 and becomes 40
      // this frame, closing a fifth of the gap each frame.
      if ( this.mScroll.x > -this.mScrollMin.x )
      {
        lBack.x   = -this.mScrollMin.x - this.mScroll.x;
      }
      
      // When both checks on one axis match, the max check runs last and its value is kept.
      if ( this.mScroll.x < -this.mScrollMax.x )
      {
        lBack.x   = -this.mScrollMax.x - this.mScroll.x;
      }
      
      if ( this.mScroll.y > -this.mScrollMin.y )
      {
        lBack.y   = -this.mScrollMin.y - this.mScroll.y;
      }
      
      if ( this.mScroll.y < -this.mScrollMax.y )
      {
        lBack.y   = -this.mScrollMax.y - this.mScroll.y;
      }
      
      this.mScroll  += lBack * this.BackRate;
    }
  }

  // @summary スクロールのサンプルを初期化する
  private void InitializeSamples()
  {
    this.mSampleIndex = 0;

    // Resets the write index, then overwrites all eight slots with zero, which leaves the index
    // back at 0.
    for ( int i = 0; i < SAMPLING_FRAME; i++ )
    {
      this.AddSample( Vector2.zero );
    }
  }

  // @summary スクロールのサンプルを追加する
  private void AddSample( Vector2 iSample )
  {
    this.mSamples[ this.mSampleIndex ] = iSample;
    // Wraps around so the ninth sample overwrites the first, keeping only the latest eight.
    this.mSampleIndex = ( this.mSampleIndex + 1 ) % SAMPLING_FRAME;
  }

  // @summary スクロールのサンプルから速度を取得する
  private Vector2 GetSamplesVelocity()
  {
    Vector2 lVelocity = Vector2.zero;

    for ( int i = 0; i < SAMPLING_FRAME; i++ )
    {
      lVelocity += this.mSamples[ i ];
    }

    lVelocity /= SAMPLING_FRAME;
    
    return lVelocity;
  }
//-------------------------------------------------------------------------
}
