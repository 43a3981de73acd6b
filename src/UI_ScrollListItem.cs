/*
 * Drives an item's look from the scroll position by scrubbing its animation clip: the clip is
 * started at speed 0, and each OnScroll maps the horizontal offset to a clip time and samples that
 * pose.
 */
using UnityEngine;

// @brief 横スクロールリストのアイテム専用
public class UI_ScrollListItem : MonoBehaviour
{
  // @summary ゼロポイント（秒数）
  public float ZeroSeconds;
  

  // @summary アニメーション
  private Animation mAnimation;
  
  // @summary ステート
  private AnimationState mState;

  // @summary スクロールイベント
  public void OnScroll( Vector2 iScroll )
  {
    this.SetupAnimation();
    
    if ( mState == null )
    {
      return;
    }
    
    // Only x is used; with ZeroSeconds 1, an offset of 120 gives 3 seconds, clamped to the clip
    // length.
    var lTime       = Mathf.Clamp( iScroll.x / 60.0f + this.ZeroSeconds, 0, mState.length );

    if ( lTime != this.mState.time )
    {
      this.mState.time = lTime;
      this.mAnimation.Sample();
    }
  }
  
  private void Awake()
  {
    this.mAnimation   = GetComponentInChildren<Animation>();
    this.mState       = null;
  }
  
  private void SetupAnimation()
  {
    var lClipName     = this.mAnimation.clip.name;

    if ( mAnimation.IsPlaying( lClipName ) == false )
    {
      mAnimation.Play( lClipName );
      
      this.mState       = mAnimation[ lClipName ];
      this.mState.speed = 0;
    }
  }
}
