/*
 * Lays out a list of UI_ScrollListItem children along the inherited scroll offset. Each frame the
 * base class updates the offset, and when it has changed, UpdateItems hands every item its
 * position (the offset plus its index times the span), recomputes the scroll limit from the item
 * count, and toggles the optional arrow renderers. Adding or removing items and changing the arrow
 * switch run the same pass at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//-------------------------------------------------------------------------
public class UI_ScrollList : UI_Scroll
{
  // Refferense
  //---------------------------------------------------------------------
  // @summary 描画の可視範囲（秒数）
  public Vector2 RenderSeconds;

  // @summary アイテムのサイズ（秒数）
  public Vector2 SizeSeconds;

  // @summary アイテムの間隔（秒数）
  public Vector2 SpanSeconds;
  
  
  // @summary 左矢印のオブジェクト（省略可）
  public GameObject ArrowLeft;

  // @summary 右矢印のオブジェクト（省略可）
  public GameObject ArrowRight;

  // @summary 上矢印のオブジェクト（省略可）
  public GameObject ArrowUp;

  // @summary 下矢印のオブジェクト（省略可）
  public GameObject ArrowDown;
  //---------------------------------------------------------------------
  // Variables
  //---------------------------------------------------------------------
  // @summary アイテムリスト
  private List<UI_ScrollListItem> mItems;
  
  // @summary 前回のスクロール位置
  private Vector2 mPreviousScroll;

  // @summary 矢印を描画するかのフラグ（true:描画 false:非描画）
  private bool mIsRenderArrows;
  //---------------------------------------------------------------------
  // スクロールリストの自動スクロールリミット計算を無効にできるように変更
  public bool AutoCalculateScrollMax = true;
  // Method
  //---------------------------------------------------------------------
  // @summary アイテムのスパン（サイズ＋間隔）を計算する
  public Vector2 GetSpan() { return SizeSeconds + SpanSeconds; }
  
  // @summary アイテムをクリアする
  // @param iIsDestroy GameObjectを破棄するかのフラグ
  public void ClearItems( bool iIsDestroy )
  {
    // 遅延させてから削除する
    if ( true == iIsDestroy )
    {
      foreach ( var lItem in mItems )
      {
        UnityEngine.Object.Destroy( lItem.gameObject );
      }
    }
    
    // Without iIsDestroy the objects stay parented here but are no longer placed by UpdateItems.
    mItems.Clear();
  }
  
  // @summary アイテムを追加する
  // @param iItem アイテム
  public void AddItem( UI_ScrollListItem iItem )
  {
    // Setting transform.parent keeps the world scale, which changes the local scale, so the
    // original local scale is saved and put back.
    Vector3 lScale = iItem.transform.localScale;
    
    iItem.transform.parent          = this.transform;
    iItem.transform.localPosition   = Vector3.zero;
    iItem.transform.localRotation   = Quaternion.identity;
    iItem.transform.localScale      = lScale;

    this.mItems.Add( iItem );
    
    // Relayout positions the new item and lengthens the scroll limit right away.
    this.UpdateItems();
  }

  // @summary アイテムを削除する
  // @param iItem アイテム
  public void RemoveItem( UI_ScrollListItem iItem )
  {
    // Every later item moves back one span in the relayout; the removed object is neither
    // destroyed nor unparented here.
    this.mItems.Remove( iItem );

    this.UpdateItems();
  }
  
  
  // @summary アイテムの量を取得する
  // @return アイテムの量
  public int GetItemCount() { return this.mItems.Count; }
  
  // @summary アイテムを取得する
  // @return アイテム
  public IEnumerable<UI_ScrollListItem> GetItems() { return this.mItems; }
  
  // @summary アイテムを取得する
  // @param aIndex アイテムインデックス
  // @return アイテム
  public UI_ScrollListItem GetItem( int aIndex )
  {
    return this.mItems[ aIndex ];
  }
  
  
  // @summary 矢印の描画有無を設定する
  // @param iIs 描画有無
  public void SetRenderArrows( bool iIs )
  {
    // Returns early when the flag is unchanged, so repeated calls cost no relayout.
    if ( iIs == true && this.mIsRenderArrows == true )
    {
      return;
    }
    
    if ( iIs == false && this.mIsRenderArrows == false )
    {
      return;
    }
    
    this.mIsRenderArrows  = iIs;
    
    this.UpdateItems();
  }

  protected override void Awake()
  {
    // Base scroll state is set first; mItems is created here, so AddItem needs Awake to have run.
    base.Awake();

    this.mItems               = new List<UI_ScrollListItem>();        
    this.mPreviousScroll      = Vector2.zero;
    this.mIsRenderArrows      = true;
  }
  
  protected override void Update()
  {
    if ( enabled == false )
    {
      return;
    }
    
    base.Update();
    
    this.UpdateScrollItems();
  }

  // @summary スクロールアイテムの更新
  protected void UpdateScrollItems()
  {
    var lScroll     = -GetScroll();
    
    // Relayout happens only when the offset has moved, so a list at rest does no per-item work.
    if ( lScroll != mPreviousScroll )
    {
      this.UpdateItems();
      
      this.mPreviousScroll  = lScroll;
    }
  }
  
  // @summary アイテムの更新
  private void UpdateItems()
  {
    var lScroll     = this.GetScroll();
    var lSpan       = this.GetSpan();
    
    // Items take successive slots: with span (2.5,0) and scroll (-3,0), the first gets (-3,0), the
    // second (-0.5,0) and the third (2,0).
    foreach ( var lItem in this.mItems )
    {
      lItem.OnScroll( lScroll );
      
      lScroll += lSpan;
    }
    
	// スクロールリストの自動スクロールリミット計算を無効にできるように変更
	if( AutoCalculateScrollMax )
	{
		// Subtracting one SpanSeconds drops the trailing gap: size (2,0), gap (0.5,0) and 4 items
		// give 4 × 2.5 − 0.5 = 9.5.
		var lScrollMax  = lSpan * ( float )GetItemCount() - SpanSeconds;
    
    	// リストの描画部を超えた分のスクロールできるように変更
    	if ( ScrollArea != null )
    	{
      	// With RenderSeconds.x 6 the limit becomes 3.5, the length beyond the visible part; a list
      	// shorter than the view clamps to 0 and cannot scroll.
      	lScrollMax.x = Mathf.Max( lScrollMax.x - RenderSeconds.x, 0 );
      	lScrollMax.y = Mathf.Max( lScrollMax.y - RenderSeconds.y, 0 );
    	}
    
    	SetScrollMax( lScrollMax );
    }
    
    
    // Negated so it compares with the limits directly: left and up show while the view is past the
    // minimum, right and down while it is short of the maximum.
    var lIndicator  = -GetScroll();
    
    if ( ArrowLeft != null )
    {
      SetArrowRendererEnabled( ArrowLeft, lIndicator.x > GetScrollMin().x );
    }
    
    if ( ArrowRight != null )
    {
      SetArrowRendererEnabled( ArrowRight, lIndicator.x < GetScrollMax().x );
    }
    
    if ( ArrowUp != null )
    {
      SetArrowRendererEnabled( ArrowUp, lIndicator.y > GetScrollMin().y );
    }
    
    if ( ArrowDown != null )
    {
      SetArrowRendererEnabled( ArrowDown, lIndicator.y < GetScrollMax().y );
    }
  }

  // @summary 矢印Rendererの有効無効を設定する
  // @param iArrow 矢印GameObject
  // @param iIsRender 描画有無
  private void SetArrowRendererEnabled( GameObject iArrow, bool iIsRender )
  {
    // The global switch overrides per-arrow visibility; only renderers are toggled, so the arrow
    // objects stay active.
    bool lIsRender  = this.mIsRenderArrows && iIsRender;
    
    foreach ( var lRenderer in iArrow.GetComponentsInChildren<Renderer>() )
    {
      lRenderer.enabled = lIsRender;
    }
  }
//-------------------------------------------------------------------------
}
