/*
 * Moves a projectile in a set direction at Speed until it is as far from its spawn point as the
 * animal's attack range, then destroys it. Each hit that Damage reports also applies decay at the
 * animal's rate.
 */
using UnityEngine;

/// <summary>
/// ぷすんくらすー
/// うずうず
/// </summary>
public class Attack_003 : AttackBase {
  #region 変数
  // スピード
  public float Speed;

  Vector3 mDirection;
  float mDistance;
  Vector3 mStartPosition;
  #endregion

  #region メソッド
  #endregion

  #region 派生メソッド
  public override void SetUp(AnimalController iAnimal) {
    base.SetUp(iAnimal);
    mDistance = iAnimal.GetAttackRange();

    // The start position is recorded at SetUp, so range is measured from where the projectile was
    // at that moment.
    mStartPosition = transform.position;
  }

  public void SetDirection(Vector3 iDirection) {
    mDirection = iDirection;
  }
  #endregion

  #region Unity標準関数
  void Update() {
    if(Vector3.Distance(mStartPosition, transform.position) < mDistance) {
      // Each frame it moves mDirection × Speed × frame time, so the length of the given direction
      // also scales its speed.
      transform.position += mDirection * Speed * Time.deltaTime;
    }
    else {
      Destroy(gameObject);
    }
  }
  #endregion

  void OnTriggerEnter(Collider iCollider) {
    EnemyController enemy = iCollider.GetComponent<EnemyController>();

    if(Damage(enemy)) {
      Decay(GetAnimalController().GetDecayRate());
    }
  }

  #region オーバーライドメソッド
  protected override void Awake() {
    base.Awake();
  }
  #endregion
}
