/*===============================================
 * Description:動物攻撃
 =================================================*/
using UnityEngine;

public class AnimalState_Attack_001 : AnimalState_AttackBase
{
    /// <summary>
    /// ステートに入った瞬間呼ばれる
    /// </summary>
    public override void Enter()
    {
        base.Enter();

        // The prefab follows the animal's own ID, so an ID that falls back to this class loads its
        // own attack resource.
        LoadAttack(mThis.GetAnimal().GetID());
        Attack aAttack = CreateAttack<Attack>();
        aAttack.transform.parent = mThis.transform;
        aAttack.transform.localPosition = Vector3.zero;
        aAttack.transform.localRotation = Quaternion.identity;

        BoxCollider aCollider = aAttack.transform.GetComponent<BoxCollider>();
        Vector3 aPoint = aCollider.center;
        // The box is stretched forward from the animal: center z is half the range and size z is
        // the full range. With range 3.5, the center is 1.75 and the size is 3.5, covering 0 to
        // 3.5 ahead.
        aPoint.z = mThis.GetAttackRange() * 0.5f;
        aCollider.center = aPoint;

        Vector3 aSize = aCollider.size;
        aSize.z = mThis.GetAttackRange();
        aCollider.size = aSize;

        aAttack.SetUp(mThis);

        // 攻撃制御のセットアップ
        mAttackController = new AttackController(aAttack.GetComponent<AttackBase>(), true);

        // セットアップ
        mAttackController.SetUp(mAnimation[ATTACK_MOTION_NAME], 0.4f, 2.0f);

        // 攻撃開始時にエフェクトを生成
        mAttackController.AttackEnter += CreateEffect;
    }

    /// <summary>
    /// Called on each AttackEnter. It spawns an unparented effect at the animal's position, removes
    /// it after 3 seconds, and plays the attack sound.
    /// </summary>
    private void CreateEffect()
    {
        Transform aEffect = (Transform)Resources.Load("Effects/Unit_Attack_001", typeof(Transform));

        Transform aMyTransform = mThis.transform;
        // エフェクトの生成
        Transform aEffectInstance = Object.Instantiate(aEffect,
            aMyTransform.position, aMyTransform.rotation) as Transform;

        // 参照を切る
        aEffect = null;

        // 削除
        Object.Destroy(aEffectInstance.gameObject, 3.0f);

        // サウンド
        SoundManager.Play(SE.ATTACK_GIRAFFE);
    }

    /// <summary>
    /// ステート更新
    /// </summary>
    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// ステートを抜けるときに呼ばれる
    /// </summary>
    public override void Exit()
    {
        base.Exit();
    }
}
