/*=========================================================================================
  ライブラリ：ステートマシーンのステート
=========================================================================================*/
public class EL_FSMState<S, O>
{
	/// <summary>
	/// Set by Bind when the state is added to a machine, and holds the default value until then.
	/// </summary>
	private O mThis;
	private S mID;

	// ステートマシーンへの登録
	internal void Bind(O iOwner, S iID)
	{
		// Called from EL_FSM.AddState. Adding the state to another machine overwrites both the
		// owner and the ID.
		mThis = iOwner;
		mID = iID;
	}

	// オーナーの取得
	public O GetThis()
	{
		return mThis;
	}

	public S GetID()
	{
		return mID;
	}

	// 開始
	public virtual void Enter()
	{
	}

	// 更新
	public virtual void Update()
	{
	}

	// 終了
	public virtual void Exit()
	{
	}

	// ステートマシーンの破棄
	public virtual void Terminate()
	{
	}

	// 割り込み、処理しなければ 0
	public virtual int Interrupt(int iParameter)
	{
		// EL_FSM.Interrupt passes this value straight back to its caller.
		return 0;
	}
}
