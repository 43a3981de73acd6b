/*
 * Shows and hides a slowing area through Enter and Exit by toggling its collider and scale. Any
 * collider entering the visible area is passed to Slow with the animal's slow rate and seconds,
 * which are read once at SetUp.
 */
using UnityEngine;

/// <summary>
/// ぷすんくらすー
/// 
/// ふーぷ
/// </summary>
public class Attack_015 : AttackBase {
  #region 変数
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

  public override void Enter() {
    // The enabled check makes repeated Enter calls do nothing, and scale one makes the area
    // visible again.
    if(!collider.enabled) {
      collider.enabled = true;
      transform.localScale = Vector3.one;
    }
  }

  public override void Exit() {
    base.Exit();

    // After the base Exit, the area is scaled to zero and its collider disabled, so no further
    // slows happen.
    if(collider.enabled) {
      collider.enabled = false;
      transform.localScale = Vector3.zero;
    }
  }
  #endregion

  #region Unity標準関数
  #endregion

  void OnTriggerEnter(Collider iCollider) {
    EnemyController enemy = iCollider.GetComponent<EnemyController>();

    Slow(enemy, mSlowRate, mSlowSeconds);
  }

  #region オーバーライドメソッド
  protected override void Awake() {
    base.Awake();
  }
  #endregion
}
