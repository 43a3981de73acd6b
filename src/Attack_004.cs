/*
 * Flies a projectile in a straight line toward a target point at Speed. The first enemy it damages
 * is also slowed, using the animal's slow rate and seconds, and the projectile is removed.
 * Otherwise it expires after DestroySeconds.
 */
using UnityEngine;

/// <summary>
/// ぷすんくらすー
/// 氷魔法
/// </summary>
public class Attack_004 : AttackBase {
  #region 変数
  // スピード
  public float Speed;
  // 消滅までの秒数
  public float DestroySeconds;

  float mSlowRate;
  float mSlowSeconds;

  Vector3 mPosition;
  Vector3 mDirection;
  #endregion

  #region メソッド
  #endregion

  #region 派生メソッド
  public override void SetUp(AnimalController iAnimal) {
    base.SetUp(iAnimal);
    mSlowRate = iAnimal.GetSlowRate();
    mSlowSeconds = iAnimal.GetSlowSeconds();
  }

  public void SetTargetPosition(Vector3 iPosition) {
    mPosition = iPosition;
    // The direction is fixed when this is called and normalized, so the projectile does not follow
    // a moving target and Speed alone sets units per second.
    mDirection = mPosition - transform.position;
    mDirection.Normalize();
  }
  #endregion

  #region Unity標準関数
  void Update() {
    transform.position += mDirection * Speed * Time.deltaTime;
  }
  #endregion

  void OnTriggerEnter(Collider iCollider) {
    EnemyController enemy = iCollider.GetComponent<EnemyController>();

    // Slowing and removal both depend on Damage reporting a hit, so a contact that Damage rejects
    // leaves the projectile flying.
    if(Damage(enemy)) {
      Slow(enemy, mSlowRate, mSlowSeconds);
      Destroy(gameObject);
    }
  }

  #region オーバーライドメソッド
  protected override void Awake() {
    base.Awake();

    // Lifetime cap of DestroySeconds.
    Destroy(gameObject, DestroySeconds);
  }
  #endregion
}
