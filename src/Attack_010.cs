/*
 * Toggles a flame area with Enter and Exit by switching its collider and scaling it between one
 * and zero. Each collider entering the active area gets duration damage for the animal's duration
 * seconds.
 */
using UnityEngine;

/// <summary>
/// ぷすんくらすー
/// 炎
/// </summary>
public class Attack_010 : AttackBase {
  #region 変数
  #endregion

  #region メソッド
  #endregion

  #region 派生メソッド
  public override void Enter() {
    if(!collider.enabled) {
      collider.enabled = true;
      transform.localScale = Vector3.one;
    }
  }

  public override void Exit() {
    base.Exit();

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
    // The duration comes from the animal each time there is contact, so a change to the animal's
    // value applies to later contacts.
    DurationDamege(enemy, GetAnimalController().GetDurationSeconds());
  }

  #region オーバーライドメソッド
  /// <summary>
  /// The area starts hidden and inactive, so nothing is hit before the first Enter.
  /// </summary>
  protected override void Awake() {
    base.Awake();
    collider.enabled = false;
    transform.localScale = Vector3.zero;
  }
  #endregion
}
