/*
 * Aims a projectile at the animal's current target during SetUp and flies it straight at Speed
 * until it has travelled five units beyond the attack range. It removes itself on its first
 * trigger contact.
 */
using UnityEngine;

/// <summary>
/// ぷすんくらすー
/// 糸玉
/// </summary>
public class Attack_013 : AttackBase {
  #region 変数
  // スピード
  public float Speed;

  Vector3 mDirection;
  float mDistance;
  Vector3 mStartPosition;
  Transform mTarget;
  #endregion

  #region メソッド
  #endregion

  #region 派生メソッド
  public override void SetUp(AnimalController iAnimal) {
    base.SetUp(iAnimal);
    mDistance = iAnimal.GetAttackRange() + 5f;

    mStartPosition = transform.position;
    // SetUp needs the animal to have a target at this point, because its transform is read
    // directly.
    mTarget = iAnimal.GetTarget().transform;
    // The aim point is half a unit above the target's pivot. The direction is fixed here, so the
    // projectile does not track later movement.
    Vector3 targetPosition = mTarget.position + (Vector3.up * 0.50f);
    mDirection = (targetPosition - transform.position).normalized;
    transform.LookAt(mTarget);
  }
  #endregion

  #region Unity標準関数
  void Update() {
    if(Vector3.Distance(mStartPosition, transform.position) < mDistance) {
      transform.position += mDirection * Speed * Time.deltaTime;
    }
    else {
      Destroy(gameObject);
    }
  }
  #endregion

  void OnTriggerEnter(Collider iCollider) {
    EnemyController enemy = iCollider.GetComponent<EnemyController>();

    // The object is destroyed after any trigger contact, whether or not Damage reports a hit.
    if(Damage(enemy)) {
      Destroy(gameObject);
    }
    Destroy(gameObject);
  }

  #region オーバーライドメソッド
  protected override void Awake() {
    base.Awake();
  }
  #endregion
}
