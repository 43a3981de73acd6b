/*
 * Moves a thrown projectile along a ballistic arc to a target point, after which it lands and
 * becomes a damaging area. SetTargetPosition computes the launch velocity and starts flight.
 * Update adds gravity and moves the projectile, and both Update and FixedUpdate test for ground
 * with a downward sphere cast. On landing the collider is switched on, an effect and a sound play,
 * and the object is destroyed one second later. OnTriggerEnter damages enemies only after landing.
 */
using UnityEngine;

/// <summary>
/// ぷすんくらすー
/// 手裏剣
/// </summary>
public class Attack_002 : AttackBase {
  #region 変数
  // スピード
  public float Speed;
  bool mIsShoot;
  // 行先
  Vector3 mTargetPosition;
  // 進行方向
  Vector3 mVelocity;
  bool mIsHitGround;
  #endregion

  #region メソッド
  /// <summary>
  /// Horizontal speed is Speed toward the target, so flight time t is horizontal distance divided
  /// by Speed. The vertical start speed is solved so that y + vy·t + ½g·t² reaches the target
  /// height. Example: distance 10, Speed 5, both heights 0, g −9.81 gives t = 2 and vy = (0 −
  /// 0.5·−9.81·4) / 2 = 9.81.
  /// </summary>
  public void SetTargetPosition(Vector3 iPosition) {
    mTargetPosition = iPosition;

    Vector3 position = transform.position;
    Vector3 gravity = Physics.gravity;

    Vector3 vect = mTargetPosition - position;
    vect.y = 0f;

    mVelocity = vect.normalized * Speed;
    float t = vect.magnitude / Speed;
    // 重力を無視出来るように速度を算出（y方向の初速を算出）
    mVelocity.y = (mTargetPosition.y - (position.y + 0.5f * gravity.y * (t * t))) / t;

    mIsShoot = true;
  }
  #endregion

  #region Unity標準関数
  void Update() {
    // 打ってないまたは地面に着いていたら処理しない
    if(!mIsShoot) { return; }
    if(mIsHitGround) { return; }

    // 地面判定
    RaycastHit hitInfo;
    // The sphere starts 100 units above the projectile and sweeps 100 units down, so it hits only
    // ground that reaches up to about the projectile's height, within the 0.5 radius.
    Vector3 offset = Vector3.up * 100f;
    // 衝突しているなら、地面に接触
    if(mIsShoot && Physics.SphereCast(transform.position + offset, 0.5f, Vector3.down, out hitInfo, 100f, Game.GetLayerMask(Game.Layer.GROUND))) {
      mIsShoot = false;
      mIsHitGround = true;
      // The collider is enabled only now, so the landing spot deals damage during the one second
      // before Destroy and not during flight.
      collider.enabled = true;
      Destroy(gameObject, 1f);

      // エフェクト開始
      Transform effect = (Transform)Resources.Load("Effects/Unit_Attack_002", typeof(Transform));
      Transform fx = Instantiate(effect, transform.position, transform.rotation) as Transform;
      Destroy(fx.gameObject, 3f);

      // SE再生
      SoundManager.Play(SE.HIT_ROCK);
    }
    // 地面に接していないなら重力加算する
    else {
      // 重力計算
      mVelocity += Physics.gravity * Time.deltaTime;
      transform.position += mVelocity * Time.deltaTime;
    }
  }

  /// <summary>
  /// This repeats the ground test without moving the projectile. Whichever of Update and
  /// FixedUpdate sees ground first clears mIsShoot, and that stops the other.
  /// </summary>
  void FixedUpdate() {
    // 打ってないまたは地面に着いていたら処理しない
    if(!mIsShoot) { return; }
    if(mIsHitGround) { return; }

    // 地面判定
    RaycastHit hitInfo;
    Vector3 offset = Vector3.up * 100f;
    // 衝突しているなら、地面に接触
    if(mIsShoot && Physics.SphereCast(transform.position + offset, 0.5f, Vector3.down, out hitInfo, 100f, Game.GetLayerMask(Game.Layer.GROUND))) {
      mIsShoot = false;
      mIsHitGround = true;
      collider.enabled = true;
      Destroy(gameObject, 1f);

      // エフェクト開始
      Transform effect = (Transform)Resources.Load("Effects/Unit_Attack_002", typeof(Transform));
      Transform fx = Instantiate(effect, transform.position, transform.rotation) as Transform;
      Destroy(fx.gameObject, 3f);

      // SE再生
      SoundManager.Play(SE.HIT_ROCK);
    }
  }

  void OnTriggerEnter(Collider iCollider) {
    if(mIsHitGround) {
      // 衝突したGameObjectからEnemyを取得
      EnemyController enemy = iCollider.GetComponent<EnemyController>();
      // Enemyがアタッチされていないなら制御しない
      if(enemy == null) {
        return;
      }

      Damage(enemy);
    }
  }
  #endregion
  #region オーバーライドメソッド
  /// <summary>
  /// The projectile starts with its collider off and unlaunched, so nothing triggers until it
  /// lands.
  /// </summary>
  protected override void Awake() {
    base.Awake();

    mIsShoot = false;
    collider.enabled = false;
    mIsHitGround = false;
  }
  #endregion
}
