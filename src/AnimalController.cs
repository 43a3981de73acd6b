/*===============================================
 * Description:動物制御クラス
 =================================================*/
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// スピードアップ効果処理クラス
/// </summary>
public class SpeedUp
{
    /// <summary>
    /// 処理対象の動物
    /// </summary>
    private AnimalController mAnimal;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="iAnimal">処理対象の動物</param>
    public SpeedUp(AnimalController iAnimal)
    {
        // Stores the supporting animal, that is, the one giving the speed-up. The animal whose
        // attacks get faster is the controller that owns this SpeedUp in its mSpeedUps list.
        mAnimal = iAnimal;
    }

    /// <summary>
    /// 処理対象の動物取得
    /// </summary>
    /// <returns>処理対象の動物</returns>
    public AnimalController GetAnimal()
    {
        // Returns the supporter passed to the constructor, not the animal that receives the
        // speed-up.
        return mAnimal;
    }

    /// <summary>
    /// サポート終了判定用を取得
    /// </summary>
    /// <returns>サポート終了フラグ</returns>
    public bool IsFinish()
    {
        // AnimalController is a Unity object, so this comparison is also true once the supporter
        // has been destroyed. That is how a supporter that leaves the field ends its effect. The
        // receiver's Update then drops the entry through RemoveAll.
        if (mAnimal == null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// スピードアップ比率を取得
    /// </summary>
    /// <returns>比率</returns>
    public float GetRate()
    {
        if (IsFinish())
        {
            // A rate of 1.0 has no effect. GetInterval multiplies the base interval by this rate,
            // so 1.0 leaves the interval unchanged.
            return 1.0f;
        }
        // The rate is the supporter's SupportValue at the supporter's current level. A value below
        // 1 shortens the receiver's interval: 0.8 turns a 2.0 s interval into 1.6 s.
        return mAnimal.GetSupport();
    }
}

/// <summary>
/// 動物の制御クラス
/// </summary>
public class AnimalController : MonoBehaviour
{
    // 表すパラメーター

    /// <summary>
    /// 重力
    /// </summary>
    private const float GRAVITY = -20.0f;

    // 公開:属性

    /// <summary>
    /// アクションタイプ
    /// </summary>
    public ACTION_TYPE ActionType;

    /// <summary>
    /// 移動タイプ
    /// </summary>
    public MOVE_TYPE MoveType;

    /// <summary>
    /// どのくらいまで近づいたらターゲットにするか
    /// </summary>
    public float ApproachDistance;

    /// <summary>
    /// 移動速度
    /// </summary>
    public float ApproachSpeed;

    /// <summary>
    /// レイヤーマスク：検索
    /// </summary>
    public Game.Layer Layer_Search;

    // プライベート:コンポーネント関連

    /// <summary>
    /// キャラクターコントロール
    /// </summary>
    private CharacterController mCharacterController;

    /// <summary>
    /// アニメーション
    /// </summary>
    private Animation mAnimation;

    // プライベート

    /// <summary>
    /// 動物制御パラメータ
    /// </summary>
    private Animal mAnimal;

    /// <summary>
    /// 動物ステート管理
    /// </summary>
    private EL_FSM<ANIMAL_STATE, AnimalController> mFSM;
    
    /// <summary>
    /// ユニット制御
    /// </summary>
    private UnitBase mUnitBase;
    
    /// <summary>
    /// 移動速度格納
    /// </summary>    
    private Vector3 mVelocity;

    /// <summary>
    /// 攻撃間隔
    /// </summary>
    private float mAttackInterval;

    /// <summary>
    /// サポート攻撃速度
    /// </summary>
    private float mIntervalRate;
    
    /// <summary>
    /// レベル
    /// </summary>
    private int mLevel;

    /// <summary>
    /// モデルデータ
    /// </summary>
    private Transform mModelTransform;
    
    /// <summary>
    /// 演出用ロケーター
    /// </summary>
    private Transform mEffectLocator;

    /// <summary>
    /// 攻撃用ロケーター
    /// </summary>
    private Transform mAttackLocator;

    /// <summary>
    /// スピードアップ処理一覧
    /// </summary>
    private List<SpeedUp> mSpeedUps;

    /// <summary>
    /// 基準点位置
    /// </summary>
    private Transform mBasePoint;

    /// <summary>
    /// スピードアップサポートエフェクト格納用
    /// </summary>
    private Transform mSpeedupEffect;

    /// <summary>
    /// ターゲット取得
    /// </summary>
    /// <returns>制御していた敵</returns>
    public EnemyController GetTarget()
    {
        // The target comes from the UnitBase attack sensor. mUnitBase must already have been
        // stored by Setup before any state calls this.
        return mUnitBase.GetAttackSensor().GetTarget();
    }

    /// <summary>
    /// Animationの取得
    /// </summary>
    /// <returns>Animation取得</returns>
    public Animation GetAnimation()
    {
        return mAnimation;
    }

    /// <summary>
    /// 現在のステート取得
    /// </summary>
    /// <returns>ステート</returns>
    public ANIMAL_STATE GetState()
    {
        // This is the state last requested from the FSM. ChangeState compares against it to skip
        // repeated IDLE and ACTION_000 requests.
        return mFSM.GetRequestState();
    }

    /// <summary>
    /// 動物パラメーター取得
    /// </summary>
    /// <returns>動物パラメーター</returns>
    public Animal GetAnimal()
    {
        return mAnimal;
    }
    
    /// <summary>
    /// 攻撃間隔を取得する
    /// </summary>
    /// <returns>攻撃間隔</returns>
    public float GetCurrentInterval()
    {
        return mAttackInterval;
    }

    /// <summary>
    /// 演出用ロケーター取得
    /// </summary>
    /// <returns>演出用ロケーター</returns>
    public Transform GetEffectLocator()
    {
        return mEffectLocator;
    }

    /// <summary>
    /// 攻撃用ロケーター取得
    /// </summary>
    /// <returns>攻撃用ロケーター</returns>
    public Transform GetAttackLocator()
    {
        return mAttackLocator;
    }
	
    /// <summary>
    /// 攻撃力取得
    /// </summary>
    /// <returns>攻撃力</returns>
    public float GetPower()
    {
        // GetLevelSet clamps level-1 into the array. So level 0 reads the same entry as level 1,
        // and a level above the table reads the last entry. Every per-level getter below works
        // this way.
        return mAnimal.GetLevelSet(GetLevel()).Power;
    }

    /// <summary>
    /// 攻撃力減衰率取得
    /// </summary>
    /// <returns>攻撃力減衰率</returns>
    public float GetDecayRate()
    {
        return mAnimal.GetLevelSet(GetLevel()).DecayRate;
    }

    /// <summary>
    /// 攻撃間隔取得
    /// </summary>
    /// <returns>攻撃間隔</returns>
    public float GetInterval()
    {
        // The table interval is scaled by mIntervalRate, which Update recomputes each frame from
        // the active speed-ups. For example, Interval 2.0 at rate 0.5 gives 1.0 s between attacks.
        return mAnimal.GetLevelSet(GetLevel()).Interval * mIntervalRate;
    }

    /// <summary>
    /// 売却返金額の割合取得
    /// </summary>
    /// <returns>売却返金額の割合</returns>
    public float GetCostRate()
    {
        return mAnimal.GetLevelSet(GetLevel()).CostRate;
    }

    /// <summary>
    /// 攻撃範囲取得
    /// </summary>
    /// <returns>攻撃範囲</returns>
    public float GetAttackRange()
    {
        // Adds a fixed 0.5 margin to the table value, so AttackRange 3.0 yields 3.5. Attack_001
        // sizes its hit box from this value.
        return mAnimal.GetLevelSet(GetLevel()).AttackRange + 0.5f;
    }

    /// <summary>
    /// 索敵範囲取得
    /// </summary>
    /// <returns>索敵範囲</returns>
    public float GetSearchRange()
    {
        // Search range gets the same 0.5 margin as the attack range.
        return mAnimal.GetLevelSet(GetLevel()).SearchRange + 0.5f;
    }
	
    /// <summary>
    /// 攻撃タイミング生存時間取得
    /// </summary>
    /// <returns>攻撃タイミング生存時間</returns>
    public float GetDurationSeconds()
    {
        return mAnimal.GetLevelSet(GetLevel()).DurationSeconds;
    }

    /// <summary>
    /// スロー割合取得
    /// </summary>
    /// <returns>スロー割合</returns>
    public float GetSlowRate()
    {
        return mAnimal.GetLevelSet(GetLevel()).SlowRate;
    }

    /// <summary>
    /// スロー時間取得
    /// </summary>
    /// <returns>スロー時間</returns>
    public float GetSlowSeconds()
    {
        return mAnimal.GetLevelSet(GetLevel()).SlowSeconds;
    }

    /// <summary>
    /// サポート時の効果量取得
    /// </summary>
    /// <returns>サポート時の効果量</returns>
    public float GetSupport()
    {
        return mAnimal.GetLevelSet(GetLevel()).SupportValue;
    }

    /// <summary>
    /// ユニットの取得
    /// </summary>
    /// <returns>ユニット制御</returns>
    public UnitBase GetUnitBase()
    {
        return mUnitBase;
    }

    /// <summary>
    /// 基準位置の取得
    /// </summary>
    /// <returns>基準位置の位置</returns>
    public Transform GetBasePoint()
    {
        return mBasePoint;
    }

    /// <summary>
    /// 移動量の設定
    /// </summary>
    /// <param name="iVelocity">移動量</param>
    public void SetVelocity(Vector3 iVelocity)
    {
        mVelocity = iVelocity;
    }

    /// <summary>
    /// 攻撃間隔を設定する
    /// </summary>
    /// <param name="iInterval">攻撃時間の間隔</param>
    public void SetCurrentInterval(float iInterval)
    {
        mAttackInterval = iInterval;
    }

    /// <summary>
    /// 基準位置の設定
    /// </summary>
    /// <param name="iPoint">戻る位置</param>
    public void SetBasePoint(Transform iPoint)
    {
        mBasePoint = iPoint;
    }

    /// <summary>
    /// 配置時のエフェクトを発生させる
    /// </summary>
    public void CreateEffect_Deploy()
    {
        // The prefab is loaded from Resources on every call. The instance is parented to the
        // animal so it follows it, and it is destroyed after 3 seconds.
        Transform aEffect = Resources.Load("Effects/Animal_Deploy", typeof(Transform)) as Transform;
        
        // エフェクトの生成
        Transform aEffectInstance = SceneManager.Instantiate<Transform>(aEffect, 
            transform.position, transform.rotation);
        aEffectInstance.parent = transform;
        aEffectInstance.localPosition = Vector3.zero;

        // 参照を切る
        aEffect = null;
        
        // 削除
        Destroy(aEffectInstance.gameObject, 3.0f);
    }

    /// <summary>
    /// アップグレード時のエフェクトを発生させる
    /// </summary>
    public void CreateEffect_Upgrade()
    {
        // The effect is chosen by the current level as two digits, so level 2 loads
        // "Effects/Animal_Upgrade_02". Call this only after the level has been raised.
        string aResourceName = string.Format("Effects/Animal_Upgrade_{0:00}", mLevel);
        Transform aEffect = Resources.Load(aResourceName, typeof(Transform)) as Transform;
        
        // エフェクトの生成
        Transform aEffectInstance = SceneManager.Instantiate<Transform>(aEffect,
            transform.position, transform.rotation);
        aEffectInstance.parent = transform;
        aEffectInstance.localPosition = Vector3.zero;

        // 参照を切る
        aEffect = null;

        // 削除
        Destroy(aEffectInstance.gameObject, 3.0f);
    }

    /// <summary>
    /// 売却時のエフェクトを発生させる
    /// </summary>
    public void CreateEffect_Sell()
    {
        // Unlike the deploy and upgrade effects, this instance is not parented to the animal. It
        // stays where it was spawned and still runs its 3-second lifetime if the animal is
        // removed.
        Transform aEffect = Resources.Load("Effects/Animal_Sell", typeof(Transform)) as Transform;

        // エフェクトの生成
        Transform aEffectInstance = SceneManager.Instantiate<Transform>(aEffect,
            transform.position, transform.rotation);

        // 参照を切る
        aEffect = null;

        // 削除
        Destroy(aEffectInstance.gameObject, 3.0f);
    }

    /// <summary>
    /// レベル設定
    /// </summary>
    /// <param name="iLevel">レベル</param>
    public void SetLevel(int iLevel)
    {
        // Keeps the level within 0 to GetLevelMax(). This reads mAnimal, so Setup assigns mAnimal
        // before calling SetLevel(1).
        mLevel = Mathf.Clamp(iLevel, 0, mAnimal.GetLevelMax());
    }

    /// <summary>
    /// レベル取得
    /// </summary>
    /// <returns>レベル</returns>
    public int GetLevel()
    {
        return mLevel;
    }

    /// <summary>
    /// レベルを足す
    /// </summary>
    /// <param name="iLevel">レベル</param>
    /// <returns>レベルを足した量</returns>
    public int AddLevel(int iLevel)
    {
        // 追加方向
        bool aIsPlus = (iLevel >= 0);

        // レベル記録
        int aBefore = GetLevel();

        // レベルを足す
        SetLevel(aBefore + iLevel);

        // レベルが変動しているか
        int aResult = GetLevel() - aBefore;
        // Catches a sum that wrapped around int. For example, a huge positive iLevel can overflow
        // to a negative sum, which clamps to 0 and makes the change negative. In that case the
        // level is forced to the maximum. The mirror case for negative input forces 0.
        if (aIsPlus && aResult < 0)
        {
            SetLevel(mAnimal.GetLevelMax());
        }
        else if (!aIsPlus && aResult > 0)
        {
            SetLevel(0);
        }

        // Returns the real change after clamping. At level 3 of 3, AddLevel(1) returns 0, and
        // Upgrade treats that as already maxed.
        return GetLevel() - aBefore;		
    }
    
    /// <summary>
    /// スピードアップ追加
    /// </summary>
    /// <param name="iAnimal">スピードアップ対象の動物</param>
    public void AddSpeedUp(AnimalController iAnimal)
    {
		// ID 6 is the animal whose ACTION_000 is AnimalState_Support_006. Speed-ups offered to it
		// are ignored.
		if (mAnimal.ID == 6)
        {
            return;
        }

		// Each call adds a new entry, so the same supporter can be listed twice. Only the lowest
		// rate is applied, so duplicates do not stack.
		mSpeedUps.Add(new SpeedUp(iAnimal));
    }
    /// <summary>
    /// スピードアップサポート追加（ 強制処理有 ）
    /// </summary>
    /// <param name="iSpeed">スピードアップ量</param>
    private void SetSupport_SpeedUp(float iSpeed, bool iIsForce)
    {
        // When forced, the given rate replaces the current one. Otherwise the smaller of the two
        // is kept. Starting from 1.0, rates 0.8 and 0.6 end at 0.6, the fastest.
        if (iIsForce)
        {
            mIntervalRate = iSpeed;
        }
        else
        {
            mIntervalRate = Mathf.Min(mIntervalRate, iSpeed);
        }
    }

    /// <summary>
    /// モデルの切り替え
    /// </summary>
    /// <param name="iAnimal">切り替えモデルに対応したAnimalのクラス</param>
    /// <param name="iLevel">動物レベル</param>
    public void ChangeModel(Animal iAnimal, int iLevel)
    {
        // モデルがあったら削除する
        if (mModelTransform != null)
        {
            // The old model is removed before the new resource is even looked up.
            Destroy(mModelTransform.gameObject);
        }

        // モデルリソースの取得
        Transform aResource = iAnimal.GetModelResource(iLevel);

        // リソースが取得できない場合は何もしない
        if (aResource == null)
        {
            // With no resource, nothing is instantiated and the effect and attack locators keep
            // their previous values.
            return;
        }

        // モデルの生成
        mModelTransform = SceneManager.Instantiate<Transform>(aResource, 
            transform.position, transform.rotation);
        aResource = null;
        // Parenting the model and then resetting its local transform places it exactly on the
        // controller's origin, with identity rotation and unit scale, whatever the instantiate
        // position was.
        mModelTransform.parent = transform;
        mModelTransform.localPosition = Vector3.zero;
        mModelTransform.localRotation = Quaternion.identity;
        mModelTransform.localScale = Vector3.one;

        // モデルから必要なパーツを探して格納
        Transform[] aChildTransforms = mModelTransform.GetComponentsInChildren<Transform>();
        // GetComponentsInChildren includes the model root itself. If several nodes share a name,
        // the last one found is kept.
        foreach (Transform aChild in aChildTransforms)
        {
            if (aChild.name == "EffectLocate")
            {
                mEffectLocator = aChild;
            }
            // Only IDs 11, 13 and 2 assign an attack locator. For ID 2 it is the same
            // "EffectLocate" node as the effect locator. For any other ID, mAttackLocator is left
            // as it was.
            switch (iAnimal.ID)
            {
                case 11:
                    // マルヤマハゲワシの攻撃ロケータ
                    if (aChild.name == "Bone_Head_Mouth")
                    {
                        mAttackLocator = aChild;
                    }
                    break;
                case 13:
                    // ヒゲコーンの攻撃ロケータ
                    if (aChild.name == "Bone_Head")
                    {
                        mAttackLocator = aChild;
                    }
                    break;
                case 2:
                    // ヤロウコウモリの攻撃ロケータ
                    if (aChild.name == "EffectLocate")
                    {
                        mAttackLocator = aChild;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// ステート変更
    /// </summary>
    /// <param name="iState">切り替え先ステート</param>
    public virtual void ChangeState(ANIMAL_STATE iState)
    {
        // Before Setup there is no animal data and no FSM, so state requests are ignored.
        if (mAnimal == null)
        {
            return;
        }

        // 現在命令されていたステートの取得
        ANIMAL_STATE aState = GetState();

        // 両方待機はBreakする
        if (iState == ANIMAL_STATE.IDLE
            && aState == ANIMAL_STATE.IDLE)
        {
            // Requesting IDLE or ACTION_000 while that same state is already requested does
            // nothing. Other states, such as APPROACH, are passed to the FSM even when unchanged.
            return;
        }

        if (iState == ANIMAL_STATE.ACTION_000
            && aState == ANIMAL_STATE.ACTION_000)
        {
            return;
        }

        // ステートの変更
        mFSM.ChangeState(iState);
    }

    /// <summary>
    /// ステート追加
    /// </summary>
    /// <typeparam name="T_STATE">切り替え先ステートのクラス</typeparam>
    /// <param name="iState">設定ステートID</param>
    protected void AddAction<T_STATE>(ANIMAL_STATE iState)
        where T_STATE : EL_FSMState<ANIMAL_STATE, AnimalController>, new()
    {
        // A fresh instance of the state class is registered under the ID, so each machine built by
        // SetUpFSM gets its own state objects.
        mFSM.AddState(iState, new T_STATE());
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="iAnimal">動物の基本性能データ</param>
    /// <param name="iUnitBase">ユニットのデータ</param>
    public void Setup(Animal iAnimal, UnitBase iUnitBase)
    {
        // 情報の格納
        mAnimal = iAnimal;
        // Order matters here. mAnimal must be set before SetLevel reads GetLevelMax. The model
        // must exist before its Animation is fetched. The FSM must exist before ChangeState.
        SetLevel(1);
        // mUnitBase must be stored before the states run, because GetTarget reads it. Setting the
        // current interval to the full interval further down makes the first attack ready at once.
        mUnitBase = iUnitBase;

        // モデルの切り替え
        ChangeModel(GetAnimal(), GetLevel());


        // モデルからコンポーネントを取得
        mAnimation = mModelTransform.GetComponentInChildren<Animation>();


        // ステートマシン設定
        SetUpFSM(mAnimal, true);

        // 攻撃間隔設定
        SetCurrentInterval(GetInterval());

        // 開始時は待機させて置く
        ChangeState(ANIMAL_STATE.IDLE);
    }

    /// <summary>
    /// アップグレード
    /// </summary>
    /// <returns>レベルが上がったかどうか</returns>
    public bool Upgrade()
    {
        // At the top level, AddLevel returns 0, so Upgrade leaves everything untouched and returns
        // false.
        if (AddLevel(1) == 0)
        {
            return false;
        }

        // モデルの切り替え
        ChangeModel(GetAnimal(), GetLevel());


        // モデルからコンポーネントを取得
        mAnimation = mModelTransform.GetComponentInChildren<Animation>();


        // ステートマシン設定
        SetUpFSM(mAnimal, true);

        // 攻撃間隔設定
        SetCurrentInterval(GetInterval());

        // 開始時は待機させて置く
        ChangeState(ANIMAL_STATE.IDLE);

        // After a successful level-up, Upgrade repeats Setup's rebuild: a new model, its
        // Animation, a fresh FSM, an attack timer already at the new interval, and IDLE.
        return true;
    }

    /// <summary>
    /// ステート初期化
    /// </summary>
    /// <param name="iAnimal">設定する動物情報</param>
    /// <param name="iIsBattle">バトル中の初期化かどうか</param>
    private void SetUpFSM(Animal iAnimal, bool iIsBattle)
    {
        // 以前のステートを削除しておく
        if (mFSM != null)
        {
            // The previous machine is terminated, not just dropped, before a new one replaces it.
            mFSM.Terminate();
        }

        // ステートマシーン初期化
        mFSM = new EL_FSM<ANIMAL_STATE, AnimalController>();
        // The controller is registered as owner; states reach it through GetThis.
        mFSM.Initialize(this);

        // ビューモードの時はアイドリングだけ
        if (!iIsBattle)
        {
            // View mode registers only VIEW_MODE. Setup and Upgrade always pass true, so they
            // never take this path.
            AddAction<AnimalState_View>(ANIMAL_STATE.VIEW_MODE);
            return;
        }

        // Without animal data the machine is left with no battle states.
        if (iAnimal == null)
        {
            return;
        }

        // 共通ステート
        AddAction<AnimalState_Idle>(ANIMAL_STATE.IDLE);
        // The approach variant depends on this component's MoveType field, not on the animal data.
        if (MoveType == MOVE_TYPE.FLY)
        {
            AddAction<AnimalState_Approach_Fly>(ANIMAL_STATE.APPROACH);
        }
        else
        {
            AddAction<AnimalState_Approach>(ANIMAL_STATE.APPROACH);
        }

        // Each listed ID gets its own ACTION_000 class, and ID 6 gets the support state. Any
        // unlisted ID falls back to AnimalState_Attack_001.
        switch (iAnimal.ID)
        {
            case 1:
                AddAction<AnimalState_Attack_001>(ANIMAL_STATE.ACTION_000);
                break;
            case 2:
                AddAction<AnimalState_Attack_002>(ANIMAL_STATE.ACTION_000);
                break;
            case 3:
                AddAction<AnimalState_Attack_003>(ANIMAL_STATE.ACTION_000);
                break;
            case 4:
                AddAction<AnimalState_Attack_004>(ANIMAL_STATE.ACTION_000);
                break;
            case 5:
                AddAction<AnimalState_Attack_005>(ANIMAL_STATE.ACTION_000);
                break;
            case 6:
                AddAction<AnimalState_Support_006>(ANIMAL_STATE.ACTION_000);
                break;
            case 7:
                AddAction<AnimalState_Attack_007>(ANIMAL_STATE.ACTION_000);
                break;
            case 8:
                AddAction<AnimalState_Attack_008>(ANIMAL_STATE.ACTION_000);
                break;
            case 9:
                AddAction<AnimalState_Attack_009>(ANIMAL_STATE.ACTION_000);
                break;
            case 10:
                AddAction<AnimalState_Attack_010>(ANIMAL_STATE.ACTION_000);
                break;
            case 11:
                AddAction<AnimalState_Attack_011>(ANIMAL_STATE.ACTION_000);
                break;
            case 12:
                AddAction<AnimalState_Attack_012>(ANIMAL_STATE.ACTION_000);
                break;
            case 13:
                AddAction<AnimalState_Attack_013>(ANIMAL_STATE.ACTION_000);
                break;
            case 14:
                AddAction<AnimalState_Attack_014>(ANIMAL_STATE.ACTION_000);
                break;
            case 15:
                AddAction<AnimalState_Attack_015>(ANIMAL_STATE.ACTION_000);
                break;
            case 16:
                AddAction<AnimalState_Attack_016>(ANIMAL_STATE.ACTION_000);
                break;
            case 17:
                AddAction<AnimalState_Attack_017>(ANIMAL_STATE.ACTION_000);
                break;
            default:
                AddAction<AnimalState_Attack_001>(ANIMAL_STATE.ACTION_000);
                break;
        }
    }

    /// <summary>
    /// Start()の前に呼ばれる初期化(ここで使えるのは値の初期化だけ)
    /// </summary>
    protected virtual void Awake()
    {
        // Update calls Move on this without a null check, so a CharacterController must sit on the
        // same GameObject.
        mCharacterController = this.GetComponent<CharacterController>();
        mAnimation = null;
        mAnimal = null;
        mUnitBase = null;
        mFSM = null;
		// Starts at the neutral rate 1.0 until a speed-up lowers it.
		mIntervalRate = 1.0f;
        // The list is created here so it exists before the first AddSpeedUp or Update.
        mSpeedUps = new List<SpeedUp>();
    }

    /// <summary>
    /// 削除時に呼ばれる関数
    /// </summary>
    protected virtual void OnDestroy()
    {
        // The FSM is still null if the object is destroyed before Setup.
        if(mFSM != null)
        {
            mFSM.Terminate();
        }
        mAnimation = null;
        mFSM = null;
    }

    /// <summary>
    /// 動物更新
    /// </summary>
    protected virtual void Update()
    {
        // During scene change, pause, or outside battle, nothing here runs. States, attack timer,
        // gravity and movement all freeze.
        if (SceneManager.IsChangeScene())
        {
            return;
        }

        // ポーズ中での更新を抑制する
        if (BattleManager.IsPause())
        {
            return;
        }
        if (!BattleManager.IsBattle())
        {
            return;
        }
        // States run first, so a velocity they set through SetVelocity is applied by the Move call
        // below in the same frame.
        mFSM.Update();

        if (mAnimal == null)
        {
            return;
        }

        // 攻撃中は攻撃時間加算しない
        if (!mAnimation.IsPlaying("attack000"))
        {
            // Time is added only while "attack000" is not playing. Attack states reset the timer
            // to 0 when they start that clip, so the interval is measured from the end of the
            // attack motion.
            mAttackInterval += Time.deltaTime;
        }

        // 重力
        if (MoveType == MOVE_TYPE.WALK
            && !mCharacterController.isGrounded)
        {
            // A walking unit that is off the ground gains downward speed at 20 units per second
            // squared.
            mVelocity.y += GRAVITY * Time.deltaTime;
        }
        else if (MoveType == MOVE_TYPE.FLY)
        {
            // A flying unit that is attacking, or approaching a live target, is pushed up. The ray
            // starts 50 units above it and is 52 long, so it detects ground from 50 above down to
            // 2 below its position.
            if (GetState() == ANIMAL_STATE.ACTION_000
                || (GetTarget() != null
                && GetState() == ANIMAL_STATE.APPROACH))
            {
                const float RAY_DISTANCE = 50.0f;
                if (Physics.Raycast(transform.position + Vector3.up * RAY_DISTANCE,
                    Vector3.down,
                    RAY_DISTANCE + 2.0f,
                    Game.GetLayerMask(Game.Layer.GROUND)))
                {
                    // Each frame that ground is detected adds 80 units per second times deltaTime
                    // of upward speed.
                    mVelocity.y += 80.0f * Time.deltaTime;
                }
            }
        }

        // 物理更新
        mCharacterController.Move(mVelocity * Time.deltaTime);
        // Velocity keeps only 10% after each move. For example, a vertical speed of 10 becomes 1
        // and then 0.1, so a push fades within a few frames unless a state sets it again.
        mVelocity *= 0.1f;

        // スピードアップサポート
        if (mSpeedUps.Count > 0)
        {
            // エフェクトの生成
            if (mSpeedupEffect == null)
            {
                // The speed-up effect is created when the list first has entries and is kept while
                // any remain.
                Transform aEffect = Resources.Load("Effects/Animal_SpeedUp", typeof(Transform)) as Transform;

                // エフェクトの生成
                mSpeedupEffect = SceneManager.Instantiate<Transform>(aEffect,
                    transform.position, transform.rotation);
                mSpeedupEffect.parent = transform;
                mSpeedupEffect.localPosition = Vector3.zero;

                // 参照を切る
                aEffect = null;
            }

            // スピードアップ比率が最も高い処理を選択する
            // The rate is worked out anew each frame, so a departed supporter's rate no longer counts.
            SetSupport_SpeedUp(1.0f, true);
            foreach (var aSpeedUp in mSpeedUps)
            {
                // Finished entries return 1.0 from GetRate, so they cannot lower the rate before
                // they are removed.
                SetSupport_SpeedUp(aSpeedUp.GetRate(), false);
            }


            // スピードアップ処理が不要になったか判定
            mSpeedUps.RemoveAll(aSpeedUp => aSpeedUp.IsFinish());
        }
        else
        {
            // With no speed-ups the rate returns to the neutral 1.0.
            SetSupport_SpeedUp(1.0f, true);

            // エフェクトの削除
            if (mSpeedupEffect != null)
            {
                // Because mSpeedupEffect then compares equal to null, a new effect is made when
                // the next speed-up arrives.
                Destroy(mSpeedupEffect.gameObject);
            }
        }
    }
}
