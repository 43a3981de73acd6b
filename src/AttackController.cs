/*
 * Turns an animation's playback time into attack events. After SetUp, each Update fires
 * AttackEnter once when the time enters the window from mStart to mEnd. It fires AttackUpdate
 * every frame inside the window and AttackExit once on leaving. In auto-attack mode, these events
 * call Enter and Exit on the AttackBase. Update does nothing before SetUp.
 */
using UnityEngine;

public class AttackController {

	private bool		mIsAttack;

	private	AnimationState	mAnimationState;
	private float			mStart;				// 攻撃判定の開始フレーム秒数
	private float			mEnd;				// 攻撃判定の終了フレーム秒数
	private AttackBase			mAttack;
	private float			mSpeed;

	private float			mPreviousSeconds;

	public event EventHandler	AttackEnter;
	public event EventHandler	AttackUpdate;
	public event EventHandler	AttackExit;

	public AttackController(){
		mAttack				= null;
		mIsAttack			= false;
		mAnimationState		= null;
		mStart				= 0.0f;
		mEnd				= 0.0f;
	}

	public AttackController( AttackBase iAttack, bool iIsAutoAttack ){
		mAttack				= iAttack;
		mIsAttack			= false;
		mAnimationState		= null;
		mStart				= 0.0f;
		mEnd				= 0.0f;
		mPreviousSeconds	= 0.0f;

		if ( iIsAutoAttack ) {
			AttackEnter +=	() => mAttack.Enter();
			AttackExit	+=	() => mAttack.Exit();
		}
	}

	public void	SetUp(AnimationState iAnimationState, float iStart, float iEnd){
		mAnimationState	= iAnimationState;
		mStart			= iStart;
		// The end is clamped to the clip length: an end of 2.0 on a 1.5 s clip becomes 1.5. SetUp
		// also resets speed to 1.
		mEnd			= Mathf.Min(iEnd, mAnimationState.length);

		ChangeSpeed(1.0f);
	}
	
	private void ChangeSpeed(float iSpeed){
		mSpeed				= iSpeed;
		mAnimationState.speed	= mSpeed;
	}

	public bool IsAttack() {
		return mIsAttack;
	}

	public void	Update(){
		if (mAnimationState == null){
			return;
		}

		// The first clause catches a frame that jumps past the window. Example: with a window of
		// 0.3 to 0.35, a previous time of 0.2 and a current time of 0.4, Enter fires this frame
		// and Exit fires the next.
		if ((mPreviousSeconds < mStart && mAnimationState.time >= mStart) ||
			(mStart <= mAnimationState.time && mAnimationState.time <= mEnd)
		){
			if (!mIsAttack){
				mIsAttack	= true;

				if (AttackEnter != null) {
					AttackEnter();
				}
			}

			if (AttackUpdate != null) {
				AttackUpdate();
			}
		}else{
			if (mIsAttack){
				mIsAttack	= false;

				if (AttackExit != null) {
					AttackExit();
				}
			}
		}

		// Stored for the jump check on the next frame.
		mPreviousSeconds = mAnimationState.time;
	}

}
