/*
 * Scroll list that snaps horizontally to whole pages. While a touch is held it tracks the page
 * nearest the scroll offset; after release it moves one page from where the touch began if the
 * last swipe was fast enough, then eases the scroll toward that page each frame. Pages sit at a
 * fixed pitch of SizeSeconds.x plus SpanSeconds.x.
 */
using UnityEngine;

public class UI_PagingList : UI_ScrollList 
{
	public Vector2 AutoSwapVelocity = Vector2.zero;

	private int mCurrentPage = 0;
	private int mTapStartPage = 0;
	private Vector2 mLastVelocity = Vector3.zero;
	
	
	
	public int GetCurrentPage()
	{
		return mCurrentPage;
	}
	
	public void SetCurrentPage(int iPage)
	{
		mCurrentPage = iPage;
	}
	
	
	
	protected override void Awake()
	{
		base.Awake();
		
		mCurrentPage = CalculateCurrentPage();
		// -1 means no touch in progress; the first touched frame records the starting page.
		mTapStartPage = -1;
		mLastVelocity = Vector2.zero;
	}
	
	protected override void Update()
	{
		EL_InputManager.Touch touch;
		if(EL_InputManager.GetTouch(out touch)){
			if(mTapStartPage == -1){
				mTapStartPage = GetCurrentPage();
			}
			mCurrentPage = CalculateCurrentPage();
		}else{
			// Uses the velocity stored after base.Update on the last touched frame; past the
			// threshold, leftward goes back a page and rightward forward, clamped to 0 and the
			// last item.
			if(mLastVelocity.x <= -AutoSwapVelocity.x){ // 左方向にスワイプ
				mCurrentPage = Mathf.Max(mTapStartPage - 1, 0);
			}else if(mLastVelocity.x >= AutoSwapVelocity.x){
				mCurrentPage = Mathf.Min(mTapStartPage + 1, GetItemCount() - 1);
			}
			
			Stop();

			mTapStartPage = -1;
			
			// GetScroll holds the negated offset, so it is flipped here and flipped back in
			// SetScroll.
			Vector2 current = -GetScroll();
			Vector2 after = Vector2.zero;
			// Target offset for the page, capped at the scroll limit. Example: pitch 300 + 20 =
			// 320 and page 2 give 640.
			after.x = Mathf.Min((SizeSeconds.x + SpanSeconds.x) * mCurrentPage, GetScrollMax().x);
			Vector2 over = after - current;
			
			if(over.x > 0.0f){
				// Each frame moves BackRate of the remaining distance, at least 0.5 units, without
				// passing the target. Example: 100 left with BackRate 0.2 moves 20; when already
				// on target, the else branch clamps back to it.
				current.x = Mathf.Min(current.x + Mathf.Max((over.x * BackRate), 0.5f), after.x);
			}else{
				current.x = Mathf.Max(current.x + Mathf.Min((over.x * BackRate), -0.5f), after.x);
			}
			SetScroll(-current);
		}
		
		base.Update();

		mLastVelocity = -GetVelocity();
	}
	
	int CalculateCurrentPage()
	{
		Vector2 current = -GetScroll();
		
		int i = 0;
		// Page boundaries sit halfway between pages. Example: pitch 320 gives page 0 below 160,
		// page 1 below 480, and so on up to the last item; a list with one item or none gives 0.
		float over = ((SizeSeconds.x + SpanSeconds.x) * 0.5f);
		
		for( ; i < GetItemCount()-1; ++i){
			if(current.x < over) { break; }
			over += (SizeSeconds.x + SpanSeconds.x);
		}
		
		return i;
	}
}
