/*
 * Keeps a list of enemies inside a trigger volume around an animal and picks one of them as the
 * attack target on every LateUpdate. SetUp builds the capsule trigger and sets the layer.
 * OnTriggerEnter and OnTriggerExit add to and remove from the list. Search drops dead or null
 * entries and chooses a target by weighted arrival time, and callers read the choice through
 * GetTarget.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackSensor : MonoBehaviour {
  List<EnemyController> mEnemies;
  AnimalController mAnimalController;
  EnemyController mTarget;

  public EnemyController GetTarget() {
    return mTarget;
  }

  public AnimalController GetAnimal() {
    return mAnimalController;
  }

  /// <summary>
  /// Reuses an existing CapsuleCollider or adds one. Direction 1 points the capsule along Y, so the
  /// trigger is a vertical column 30 units tall with the given radius.
  /// </summary>
  public void SetUp(AnimalController iAnimal, float iRadius, int iLayer) {
    mAnimalController = iAnimal;

    CapsuleCollider capsoleCollider = GetComponent<CapsuleCollider>();
    if(capsoleCollider == null) {
      capsoleCollider = gameObject.AddComponent<CapsuleCollider>();
    }
    capsoleCollider.isTrigger = true;
    capsoleCollider.radius = iRadius;
    capsoleCollider.height = 30f;
    capsoleCollider.direction = 1;

    gameObject.layer = iLayer;
  }

  public void Search() {
    // These two checks run before the empty-list return, so a target in a tunnel or no longer
    // placed is cleared even when the list is empty.
    if(mTarget != null && mTarget.IsInTunnel()) {
      mTarget = null;
    }

    if(mTarget != null && !mTarget.IsPlaced()) {
      mTarget = null;
    }

    if(mEnemies.Count <= 0) {
      return;
    }

    // 死亡しているか、破棄されたもの削除
    mEnemies.RemoveAll(IsRemoveEnemy);

    // 動物が格納で出ているなら処理しない
    if(mAnimalController == null) {
      return;
    }

    // 襲撃対象設定
    foreach(EnemyController enemy in mEnemies) {
      // 襲撃対象と一緒なら処理しない
      if(mTarget == enemy) {
        continue;
      }
      // 死んでるなら処理しない
      if(enemy.IsDead()) {
        continue;
      }
      // 配置されていなければ処理しない
      if(!enemy.IsPlaced()) {
        continue;
      }
      // トンネルの中なら除外
      if(enemy.IsInTunnel()) {
        continue;
      }

      // まだ何も設定されていないなら、とりあえず入れる
      if(mTarget == null) {
        mTarget = enemy;
      }
      else {
        // Each side's seconds are multiplied by 10000 when it carries a crystal and by 1000 when
        // it flies. For example, a target at 2 s with a crystal weighs 20000 and a flying
        // candidate at 3 s weighs 3000. Since 20000 < 3000 is false, the target stays. A candidate
        // replaces the target only when its weighted value is the larger one.
        float targetSeconds = mTarget.GetArriveSecconds();
        float enemySeconds = enemy.GetArriveSecconds();

        // クリスタルを持っているなら狙う
        targetSeconds *= mTarget.GetCrystalCount() > 0 ? 10000.0f: 1.0f;
        enemySeconds *= enemy.GetCrystalCount() > 0 ? 10000.0f: 1.0f;

        targetSeconds *= mTarget.IsFlyer ? 1000.0f: 1.0f;
        enemySeconds *= enemy.IsFlyer ? 1000.0f: 1.0f;

        // 現在のターゲットよりも到着するまでの時間が短いなら狙う
        if(targetSeconds < enemySeconds) {
          mTarget = enemy;
        }
      }
    }
  }

  void LateUpdate() {
    Search();
  }

  #region イベント処理関数
  // 削除対象の検索
  static bool IsRemoveEnemy(EnemyController iEnemy) {
    return (iEnemy == null) || iEnemy.IsDead();
  }

  void OnTriggerEnter(Collider iCollider) {
    // GetComponent returns null for colliders without an EnemyController, and such null entries
    // stay in the list until Search's RemoveAll drops them.
    mEnemies.Add(iCollider.GetComponent<EnemyController>());
  }

  void OnTriggerExit(Collider iCollider) {
    EnemyController enemy = iCollider.transform.GetComponent<EnemyController>();
    mEnemies.Remove(enemy);

    // ターゲットが外れたなら次のターゲットを探す
    if(enemy == mTarget) {
      // Clearing the target and searching at once picks a replacement in the same step, without
      // waiting for the next LateUpdate.
      mTarget = null;
      Search();
    }
  }
  #endregion

  #region Unity標準関数
  /// <summary>
  /// Creating the list in Awake means it exists before any trigger callback or Search uses it.
  /// </summary>
  void Awake() {
    mTarget = null;
    mEnemies = new List<EnemyController>();
  }
  #endregion
}
