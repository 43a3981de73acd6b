/*
 * Counteracts the UI root's horizontal stretch on one object so it keeps its shape. UI_Manager
 * calls OnResolutionAdjustment with the root's x scale; WIDTH divides the x scale by it, HEIGHT
 * multiplies the y scale by it, and AUTO picks HEIGHT when the screen is narrower than 800:480 and
 * WIDTH otherwise. With IsUpdateAdjustment on, LateUpdate reapplies whenever the Scale field
 * changes.
 */
using UnityEngine;

public class UI_ResolutionAdjustment : MonoBehaviour, UI_IBase
{
	public enum AdjustType
	{
		AUTO,
		WIDTH,
		HEIGHT,
	}

	public AdjustType AdjustmentType = AdjustType.AUTO;
	public bool IsUpdateAdjustment = false;
	public Vector3 Scale = Vector3.one;
	
	
	private Transform mTransform = null;
	private Vector3 mCurrentScale = Vector3.one;
	private float mCurrentScaleWidth = 0.0f;
	
	private AdjustType mType = AdjustType.WIDTH;
	private float mRate = 1.0f;
	
	
	
	public void OnResolutionAdjustment(float iScaleWidth)
	{
		// A repeated value is skipped; since Awake starts at 1.0, a first call with 1.0 changes
		// nothing.
		if(iScaleWidth == this.mCurrentScaleWidth){ return; }
		
		mType = (AdjustmentType == AdjustType.AUTO) ? ((iScaleWidth < 1.0f) ? AdjustType.HEIGHT : AdjustType.WIDTH) : AdjustmentType;
		
		switch(mType){
		// Example: stretch 1.067 gives rate 0.9375, so x scale 1 becomes 0.9375 and cancels the
		// stretch; HEIGHT with stretch 0.8 shrinks y to 0.8 to match the narrowed x.
		case AdjustType.WIDTH: mRate = 1.0f/iScaleWidth; break;
		case AdjustType.HEIGHT: mRate = iScaleWidth; break;
		}
		
		Adjustment();
		
		mCurrentScaleWidth = iScaleWidth;
	}
	
	void Adjustment()
	{
		Vector3 scale = this.Scale;
		switch(mType){
		case AdjustType.WIDTH: scale.x *= mRate; break;
		case AdjustType.HEIGHT: scale.y *= mRate; break;
		}
		
		mTransform.localScale = scale;
		// Records the base Scale, not the adjusted one, so UpdateScale reacts only to edits of
		// Scale.
		mCurrentScale = this.Scale;
	}
	
	void UpdateScale()
	{
		if(this.Scale != mCurrentScale){
			Adjustment();
		}
	}
	
	void Awake()
	{
		mTransform = transform;
		mCurrentScale = this.Scale;
		mCurrentScaleWidth = 1.0f;
		
		mType = AdjustmentType;
		mRate = 1.0f;
		
		// Without per-frame updates, the current local scale replaces the inspector Scale as the
		// base.
		if(IsUpdateAdjustment == false){
			Scale = mTransform.localScale;
		}
	}
	
	void Start()
	{
		// Disables the component, and so LateUpdate, unless per-frame updates were asked for;
		// OnResolutionAdjustment is still called directly.
		enabled = IsUpdateAdjustment;
	}
	
	void LateUpdate()
	{
		UpdateScale();
	}
}
