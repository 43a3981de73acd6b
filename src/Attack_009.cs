/*
 * Moves a projectile in a straight line toward a fixed point at Speed and removes it after three
 * seconds. Every hit that Damage reports also applies decay at the animal's rate, and the
 * projectile keeps flying after hits.
 */
using UnityEngine;

/// <summary>
/// ぷすんくらすー
/// 稲光
/// </summary>
public class Attack_009 : AttackBase {
  #region 変数
  // スピード
  public float Speed;
  Vector3 mPosition;
  Vector3 mDirection;
  #endregion

  #region メソッド
  #endregion

  #region 派生メソッド
  public void SetTargetPosition(Vector3 iPosition) {
    mPosition = iPosition;
    // The direction is captured once and normalized, so the projectile does not home and travels
    // Speed units per second.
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

    if(Damage(enemy)) {
      Decay(GetAnimalController().GetDecayRate());
    }
  }

  #region オーバーライドメソッド
  protected override void Awake() {
    base.Awake();

    Destroy(gameObject, 3.0f);
  }
  #endregion
}
