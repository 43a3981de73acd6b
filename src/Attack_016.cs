/*
 * Once SetTargetPosition starts it, moves a rock along a fixed direction at FallSpeed on each
 * physics step until a downward raycast finds ground. It then enables its collider to damage
 * enemies, plays an effect and a sound, and is destroyed after DestroySeconds. Callers can check
 * IsStart to see whether it has been launched.
 */
using UnityEngine;

/// <summary>
/// ぷすんくらすー
/// 岩石
/// </summary>
public class Attack_016 : AttackBase {
  #region 変数
  // スピード
  public float FallSpeed;

  public float DestroySeconds = 0.3f;
  public float HeightRate;

  Vector3 mDirection;
  bool mIsHitGround;
  bool mIsStart;
  #endregion

  #region メソッド
  public bool IsStart() {
    return mIsStart;
  }

  public void SetTargetPosition(Vector3 iPosition) {
    // The direction runs from the rock's current position to the target and is normalized, so
    // FallSpeed is in units per second.
    SetDirection((iPosition - transform.position).normalized);

    mIsStart = true;
  }

  public void SetDirection(Vector3 iDirection) {
    mDirection = iDirection;
  }
  #endregion

  #region Unity標準関数
  void FixedUpdate() {
    // 発射していないなら処理しない
    if(!mIsStart) { return; }

    if(mIsHitGround) { return; }

    // 地面判定
    RaycastHit hitInfo;
    // The ray starts 50 units above the rock and casts 50 units down, so it finds ground only at
    // or above the rock's own height.
    Vector3 offset = Vector3.up * 50f;
    // 衝突しているなら、地面に接触
    if(Physics.Raycast(transform.position + offset, Vector3.down, out hitInfo, 50f, Game.GetLayerMask(Game.Layer.GROUND))) {
      mIsHitGround = true;
      // Damage comes only from this moment on, because the collider stays off while falling.
      collider.enabled = true;
      Destroy(gameObject, DestroySeconds);

      // エフェクト開始
      Transform effect = (Transform)Resources.Load("Effects/Unit_Attack_016", typeof(Transform));
      Transform fx = Instantiate(effect, transform.position, transform.rotation) as Transform;
      Destroy(fx.gameObject, 3f);

      // SE再生
      SoundManager.Play(SE.HIT_ROCK);
    }

    // 地面に接していないなら進む
    if(mIsHitGround) { return; }
    transform.position += mDirection * FallSpeed * Time.deltaTime;
  }

  void OnTriggerEnter(Collider iCollider) {
    // 地面に着いていたら攻撃
    if(mIsHitGround) {
      EnemyController enemy = iCollider.GetComponent<EnemyController>();
      Damage(enemy);
    }
  }
  #endregion

  #region オーバーライドメソッド
  protected override void Awake() {
    base.Awake();

    // The rock starts unlaunched with zero direction and no collider, so it stays still and
    // harmless until SetTargetPosition.
    collider.enabled = false;
    mIsHitGround = false;
    mIsStart = false;
    mDirection = Vector3.zero;
  }
  #endregion
}
