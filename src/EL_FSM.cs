/*
 * A generic state machine whose states are registered under IDs after Initialize. ChangeState only
 * records a request, and Update applies it by calling Exit on the old state and Enter on the new
 * one before updating the current state. Only the latest pending request is kept. Terminate exits
 * the current state and then calls Terminate on every registered state.
 */
using System.Collections.Generic;

// `using EL_FSM;` を書いているファイルのための名前空間（中身は無い）
namespace EL_FSM
{
}

/*=========================================================================================
  ライブラリ：ステートマシーン
  S がステートID、O がオーナー
=========================================================================================*/
public class EL_FSM<S, O>
{
	private O mOwner;
	private Dictionary<S, EL_FSMState<S, O>> mStates;
	private EL_FSMState<S, O> mCurrent = null;
	private S mCurrentID;
	private S mPreviousID;
	private S mRequestID;
	private bool mIsRequest = false;

	// 初期化
	public void Initialize(O iOwner)
	{
		mOwner = iOwner;
		// Must run before AddState, because it creates the dictionary and sets the owner that gets
		// bound into each state.
		mStates = new Dictionary<S, EL_FSMState<S, O>>();
	}

	// ステートの登録、ここでは開始しない
	public void AddState(S iID, EL_FSMState<S, O> iState)
	{
		iState.Bind(mOwner, iID);
		// Dictionary.Add throws on a duplicate ID.
		mStates.Add(iID, iState);
	}

	// ステートの変更を要求、次の Update で切り替わる（同じステートでも入り直す）
	public void ChangeState(S iID)
	{
		mRequestID = iID;
		// A later call before the next Update replaces this request.
		mIsRequest = true;
	}

	// iIsImmediate が true ならその場で切り替える
	public void ChangeState(S iID, bool iIsImmediate)
	{
		ChangeState(iID);
		if (iIsImmediate) ApplyRequest();
	}

	public S GetCurrentState()
	{
		return mCurrentID;
	}

	public S GetPreviousState()
	{
		return mPreviousID;
	}

	// 要求中のステート、要求が無ければ現在のステート
	public S GetRequestState()
	{
		// ApplyRequest copies the request into the current ID, so once a request is applied the
		// two are equal.
		return mRequestID;
	}

	// 現在のステートへ割り込み、ステートが無ければ 0
	public int Interrupt(int iParameter)
	{
		if (mCurrent == null) return 0;
		return mCurrent.Interrupt(iParameter);
	}

	// 更新
	public void Update()
	{
		ApplyRequest();
		if (mCurrent != null) mCurrent.Update();
	}

	// 終了、現在のステートを抜けて全ステートを終了させる
	public void Terminate()
	{
		if (mCurrent != null) mCurrent.Exit();
		mCurrent = null;
		mIsRequest = false;
		foreach (EL_FSMState<S, O> zState in mStates.Values)
		{
			zState.Terminate();
		}
	}

	// 要求されたステートへ切り替え
	private void ApplyRequest()
	{
		if (!mIsRequest) return;
		mIsRequest = false;

		if (mCurrent != null)
		{
			mCurrent.Exit();
			// The previous ID changes only when a state was running, so the first switch leaves it
			// at the default value of S.
			mPreviousID = mCurrentID;
		}
		mCurrentID = mRequestID;
		// The requested ID must have been added, otherwise the dictionary lookup throws.
		mCurrent = mStates[mRequestID];
		mCurrent.Enter();
	}
}
