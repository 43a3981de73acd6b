/*===============================================
 * Description:動物接近
 =================================================*/
using UnityEngine;

/// <summary>
/// 動物歩行クラス
/// </summary>
public class AnimalState_Approach : EL_FSMState<ANIMAL_STATE, AnimalController>
{
    // 表すパラメータ

    /// <summary>
    /// モーションの名前
    /// </summary>
    private const string MOTION_NAME = "run000";

    /// <summary>
    /// 制御していた動物
    /// </summary>
    private AnimalController mThis;

    /// <summary>
    /// アニメーション
    /// </summary>
    private Animation mAnimation;

    /// <summary>
    /// ステートに入った瞬間呼ばれる
    /// </summary>
    public override void Enter()
    {
        // 参照を保持しておく
        mThis = GetThis();

        // アニメーションの取得
        mAnimation = mThis.GetAnimation();

        // アニメーションの初期設定
        mAnimation.CrossFade(MOTION_NAME);
    }

    /// <summary>
    /// ステート更新
    /// </summary>
    public override void Update()
    {
        // アニメーションしていない場合アニメーションさせる
        if(!mAnimation.IsPlaying(MOTION_NAME))
        {
            mAnimation.CrossFade(MOTION_NAME);
        }

        // By default the animal heads back to its base point and stops within 0.5.
        Vector3 aDestination = mThis.GetBasePoint().position;
        float aDistance = 0.5f;

        // With a target, the destination becomes the target and the stopping distance becomes
        // ApproachDistance.
        if (mThis.GetTarget() != null)
        {
            aDestination = mThis.GetTarget().transform.position;
            aDistance = mThis.ApproachDistance;
        }
		
        // Outside the stopping distance, the animal turns toward the destination and moves at
        // ApproachSpeed.
        if (Vector3.Distance(aDestination, mThis.transform.position) > aDistance)
        {
            // 方向修正
            Quaternion aBefore = mThis.transform.rotation;
            mThis.transform.LookAt(aDestination);
            if (mThis.MoveType == MOVE_TYPE.FLY)
            {
                // 縦に傾かないようにする
                Vector3 aAfterRotation = mThis.transform.rotation.eulerAngles;
                aAfterRotation.x = 0.0f;
                aAfterRotation.z = 0.0f;
                mThis.transform.rotation = Quaternion.Euler(aAfterRotation);
            }
            Quaternion aAfter = mThis.transform.rotation;
            // Lerp by 0.3 turns 30% of the remaining angle per frame, so the facing eases toward
            // the destination over several frames.
            mThis.transform.rotation = Quaternion.Lerp(aBefore, aAfter, 0.3f);

            // 移動処理
            Vector3 aVelocity = aDestination - mThis.transform.position;

            // 移動量を格納する
            mThis.SetVelocity(aVelocity.normalized * mThis.ApproachSpeed);
        }
        else
        {
            // 移動しない
            mThis.SetVelocity(Vector3.zero);

            // Close to a target, it switches to ACTION_000. Back at base with no target, it idles
            // and snaps exactly onto the base point, facing the unit's rotation.
            if(mThis.GetTarget() != null)
            {
                // 攻撃モードに移行させる
                mThis.ChangeState(ANIMAL_STATE.ACTION_000);
            }
            else
            {
                // 待機ステートに移動する
                mThis.ChangeState(ANIMAL_STATE.IDLE);

                // 元の位置に移動する
                mThis.transform.position = mThis.GetBasePoint().position;
                mThis.transform.rotation = mThis.GetUnitBase().transform.rotation;
            }
        }
    }
}
