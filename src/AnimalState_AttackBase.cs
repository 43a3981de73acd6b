/*===============================================
 * Description:動物攻撃
 =================================================*/
using UnityEngine;

/// <summary>
/// A subclass Enter builds mAttackController. Update turns toward the target, advances the
/// controller, and then attacks, approaches, or leaves the state.
/// </summary>
public class AnimalState_AttackBase : EL_FSMState<ANIMAL_STATE, AnimalController>
{
    /// <summary>
    /// These names must match clips in the model's Animation. AnimalController.Update also checks
    /// "attack000" to pause its attack timer.
    /// </summary>
    public const string ATTACK_MOTION_NAME = "attack000";
    public const string IDLING_MOTION_NAME = "idling000";
    public const string RUN_MOTION_NAME = "run000";

    /// <summary>
    /// 参照を保持する
    /// </summary>
    protected AnimalController mThis;

    /// <summary>
    /// 保持しておくアニメーション
    /// </summary>
    protected Animation mAnimation;

    /// <summary>
    /// 攻撃制御
    /// </summary>
    protected AttackController mAttackController;

    /// <summary>
    /// 攻撃データを保持する変数
    /// </summary>
    private Transform mResource_Attack;

    /// <summary>
    /// 攻撃データの取得
    /// </summary>
    protected GameObject mAttack;

    /// <summary>
    /// 攻撃回数(二回攻撃しないようにするための仕様)
    /// </summary>
    private int mAttackCount;

    /// <summary>
    /// ステートに入った瞬間呼ばれる
    /// </summary>
    public override void Enter()
    {
        mThis = GetThis();

        if(mThis == null)
        {
            return;
        }
        // The count restarts on each entry, which limits ID 16 to one attack per visit.
        mAttackCount = 0;
        mAnimation = mThis.GetAnimation();
    }

    /// <summary>
    /// エネミーが有効かどうかを判別
    /// </summary>
    /// <returns>攻撃を行っていい敵かどうか</returns>
    protected bool IsValidEnemy_Attack()
    {
        if (mThis.GetTarget() == null)
        {
            return false;
        }
        if (mThis.GetTarget().IsDead())
        {
            return false;
        }
        if (mThis.GetTarget().IsInTunnel())
        {
            return false;
        }
        if (!mThis.GetTarget().IsPlaced())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// ステート更新
    /// </summary>
    public override void Update()
    {
        // Without a controller from the subclass, this state does nothing.
        if (mAttackController == null)
        {
            return;
        }

        if (IsValidEnemy_Attack())
        {
            // The animal turns only between attacks, covering half the remaining angle per frame.
            // Flying units keep a level facing.
            if (!mAttackController.IsAttack())
            {
                // 方向修正
                Quaternion aBefore = mThis.transform.rotation;
                mThis.transform.LookAt(mThis.GetTarget().transform.position);
                if (mThis.MoveType == MOVE_TYPE.FLY)
                {
                    // 縦に傾かないようにする
                    Vector3 aAfterRotation = mThis.transform.rotation.eulerAngles;
                    aAfterRotation.x = 0.0f;
                    aAfterRotation.z = 0.0f;
                    mThis.transform.rotation = Quaternion.Euler(aAfterRotation);
                }
                Quaternion aAfter = mThis.transform.rotation;
                mThis.transform.rotation = Quaternion.Lerp(aBefore, aAfter, 0.5f);
            }
        }

        // 攻撃の更新
        mAttackController.Update();

        // 攻撃中は攻撃パターンを選択できない
        if (mAttackController.IsAttack())
        {
            // While the controller reports an attack in progress, no further decision is made.
            return;
        }

        // 攻撃モーション中は何もしない
        if (mAnimation.IsPlaying(ATTACK_MOTION_NAME))
        {
            return;
        }

        // アニメーションの終了時点で、ターゲットが有効でない場合切り替え
        if (!IsValidEnemy_Attack())
        {
            // アクションタイプによりステート切り替え
            switch (GetThis().ActionType)
            {
                // Once the attack motion is over and the target is gone, dead, in a tunnel or not
                // placed, STAY units idle and APPROACH units go back to approaching.
                case ACTION_TYPE.STAY: // 止まっている
                    GetThis().ChangeState(ANIMAL_STATE.IDLE);
                    break;
                case ACTION_TYPE.APPROACH: // 動く
                    GetThis().ChangeState(ANIMAL_STATE.APPROACH);
                    break;
                default:
                    GetThis().ChangeState(ANIMAL_STATE.IDLE);
                    break;
            }
            
            if(mAttackController.IsAttack())
            {
                return;
            }
        }
        else
        {
            // サポート以外なら
            switch (GetThis().ActionType)
            {
                case ACTION_TYPE.STAY: // 止まっている
                    // ここでは何もしない
                    break;
                case ACTION_TYPE.APPROACH: // 動く
                    // サポート以外は攻撃
                    {
                        // The range test uses ApproachDistance, not GetAttackRange.
                        float aDistance = mThis.ApproachDistance;

                        Animal aAnimal = mThis.GetAnimal();

                        // モアイと火山は攻撃範囲が広がる
                        if (aAnimal.ID == 16
                            || aAnimal.ID == 13)
                        {
                            // IDs 16 and 13 get 3.5 extra, so ApproachDistance 2.0 becomes 5.5.
                            aDistance += 3.5f;
                        }

                        // 離れすぎていたら接近する
                        if (Vector3.Distance(mThis.GetTarget().transform.position, 
                                mThis.transform.position) > aDistance)
                        {
                            mThis.ChangeState(ANIMAL_STATE.APPROACH);
                            return;
                        }                      
                    }
                    break;
                default:
                    break;
            }
            
            // 攻撃可能か判定
            if (mThis.GetCurrentInterval() >= mThis.GetInterval())
            {
                // 攻撃モーションをしていなかったら攻撃選択ができる
                if (!mAnimation.IsPlaying(ATTACK_MOTION_NAME))
                {
                    // This counts attacks started during this visit. For ID 16, the second ready
                    // attack switches to APPROACH instead.
                    mAttackCount++;

                    // モアイ
                    Animal aAnimal = mThis.GetAnimal();
                    if (mAttackCount > 1 && aAnimal.ID == 16)
                    {
                        mThis.ChangeState(ANIMAL_STATE.APPROACH);
                        return;
                    }

                    // Resetting the timer to 0 starts a new cooldown. AnimalController.Update only
                    // resumes counting after the clip stops.
                    mAnimation.CrossFade(ATTACK_MOTION_NAME);

                    // 経過時間を元に戻す
                    mThis.SetCurrentInterval(0.0f);
                    // Hook for subclasses at the moment the attack clip starts.
                    OnStartAttackMotion();
                }
            }
            else if (GetThis().ActionType == ACTION_TYPE.APPROACH)
            {
                // 近づくならモーションを切り替える
                if (!mAnimation.IsPlaying(RUN_MOTION_NAME))
                {
                    // While cooling down, approaching units play the run motion.
                    mAnimation.CrossFade(RUN_MOTION_NAME);
                }
            }
            else
            {
                // 歩いてこないならアイドリング
                if (!mAnimation.IsPlaying(IDLING_MOTION_NAME))
                {
                    // Stationary units play the idle motion while cooling down.
                    mAnimation.CrossFade(IDLING_MOTION_NAME);
                }
            }
        }
    }

    protected virtual void OnStartAttackMotion()
    {
    }

    /// <summary>
    /// 攻撃データのロード
    /// </summary>
    /// <param name="iID">ロードをかけたい動物のID</param>
    /// <returns>攻撃データ</returns>
    protected Transform LoadAttack(int iID)
    {
        // The ID is formatted to three digits, so ID 1 loads "Attacks/Attack_001". The prefab is
        // cached for CreateAttack, so this must be called first.
        string aResourceName = string.Format("Attacks/Attack_{0:000}", iID);
        mResource_Attack = Resources.Load(aResourceName, typeof(Transform)) as Transform;
        return mResource_Attack;
    }

    /// <summary>
    /// 攻撃のインスタンスの生成
    /// </summary>
    /// <typeparam name="T_TYPE">返しをかけたいデータ型</typeparam>
    /// <returns>生成したデータのクラス</returns>
    protected T_TYPE CreateAttack<T_TYPE>()
        where T_TYPE : UnityEngine.Component
    {
        // 攻撃インスタンスの生成
        Transform aAttack = Object.Instantiate(mResource_Attack,
            mThis.transform.position, mThis.transform.rotation) as Transform;
        // The instance is kept so Exit can destroy it when the state ends.
        mAttack = aAttack.gameObject;

        // The component is looked up on the instance root only.
        return aAttack.GetComponent<T_TYPE>();
    }

    /// <summary>
    /// ステートを抜けるときに呼ばれる
    /// </summary>
    public override void Exit()
    {
        // 参照を切る
        mAnimation = null;
        mThis = null;
        // With the controller cleared, Update returns immediately if it is called after Exit.
        mAttackController = null;

        mResource_Attack = null;
        if (mAttack != null)
        {
            // Each exit destroys the attack built on entry, so re-entering the state builds a new
            // one.
            Object.Destroy(mAttack);
        }
    }
}
