/*
 * Runs a pull attempt that Enter switches on. The first enemy entering the trigger rolls a chance
 * against the animal's support value, and on success it is put into the BLOW state. IsSucceeded
 * reports the result until the next Enter resets it.
 */
using UnityEngine;

/// <summary>
/// ぷすんくらすー
/// 吸い込み
/// </summary>
public class Attack_014 : AttackBase {
  #region 変数
  AnimalController mAnimal;

  bool mIsHit;
  bool mIsSucceeded;
  #endregion

  #region メソッド
  public bool IsSucceeded() {
    return mIsSucceeded;
  }
  #endregion

  #region 派生メソッド
  public override void SetUp(AnimalController iAnimal) {
    base.SetUp(iAnimal);
    mAnimal = iAnimal;
  }

  public override void Enter() {
    // The flags reset only when the collider was off, so a repeated Enter during an active attempt
    // keeps its result.
    if(!collider.enabled) {
      mIsHit = false;
      mIsSucceeded = false;
      collider.enabled = true;
    }
  }

  public override void Exit() {
    base.Exit();

    if(collider.enabled) {
      collider.enabled = false;
    }
  }
  #endregion

  void OnTriggerEnter(Collider iCollider) {
    if(mIsHit) { return; }
    // Only an enemy takes the single pull attempt.
    EnemyController enemy = iCollider.GetComponent<EnemyController>();
    if(enemy == null) { return; }
    mIsHit = true;
    
    // Random.Range with int arguments yields 0 to 99, so support acts as a percentage. Support 30
    // succeeds on rolls 0 to 29, which is 30 in 100. A value of 100 or more always succeeds, and 0
    // or less never does.
    int percentage = Random.Range(0, 100);

    if(percentage < mAnimal.GetSupport()) {
      mIsSucceeded = true;

      enemy.ChangeState(ENEMY_STATE.BLOW);
    }
  }

  #region オーバーライドメソッド
  protected override void Awake() {
    base.Awake();
    collider.enabled = false;
  }
  #endregion
}
