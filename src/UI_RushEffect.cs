/*
 * Spawns short-lived burst effects: Create(int) queues a count, Update drains the queue by calling
 * Create() once per unit, and each call builds a child object carrying RushEnergy and a
 * UI_RushEffect visual. The visual flies in from the UIRush transform while its parent is thrown
 * sideways or upward and pulled back, and the whole object is destroyed after three seconds.
 */
using System;
using UnityEngine;

// イベントエフェクト付きスライダー
public class UI_RushEffect : MonoBehaviour
{
  // 終点のUITransformを設定する
  public Transform UIRush;

  private float mSeconds;
  private int mCount;

  // Method
  //---------------------------------------------------------------------
  // @summary 頭数を設定する
  // @param iCount 頭数
  public void Create( int iCount )
  {
    // Counts accumulate, so repeated calls before the next Update add up rather than replace each
    // other.
    mCount += iCount;
  }

  // @summary 生成
  public void Create()
  {
    // インジケーター生成
    var lGameObject = new GameObject( "Slider" );
    // 親子設定
    lGameObject.transform.parent = transform;
    // インジケーター位置初期化
    lGameObject.transform.localPosition = Vector3.zero;


    // 数値設定
    var lRushEnergy = lGameObject.AddComponent<RushEnergy>();
    lRushEnergy.AddCost( 1, 2.0f );
    
    
    // インジケーターUI生成
    var lUIRushEffect = UI_Manager.CreateUI<Transform>( lGameObject.transform, "UI_RushEffect" );
    
    // MoveFrom starts the visual at UIRush's point, expressed in the visual's own local space, and
    // eases it back to where it was created over 2 seconds.
    var lTweenParams = iTween.Hash
      (
        "position", lUIRushEffect.InverseTransformPoint( UIRush.position ),
        // 座標参照に親Transformを参照できるように変更
        "isLocal", true,
        "time", 2.0f,
        "easetype", iTween.EaseType.easeOutQuad
      );
    iTween.MoveFrom( lUIRushEffect.gameObject, lTweenParams );
    
    float lNumber = 0.0f;
    string lType = string.Empty;
    
    // Random.Range with int bounds excludes the maximum, so this picks 0 or 1 with equal odds: a
    // horizontal or a vertical throw.
    if ( UnityEngine.Random.Range( 0, 2 ) == 0 )
    {
      lNumber = UnityEngine.Random.Range( -350.0f, -500.0f );
      lType = "x";
    }
    else
    {
      lNumber = UnityEngine.Random.Range( 200.0f, 250.0f );  
      lType = "y";
    }
    
    float lTimer = lNumber > 0 ? 1 : 1;
    
    var lMoveAdd1Params = iTween.Hash
      (
        // みたま打上げ位置を変更できるように変更
        lType, lNumber,
        "time", lTimer,
        "easetype", iTween.EaseType.easeOutQuad
      );
    
    iTween.MoveAdd( lGameObject, lMoveAdd1Params );

    // The first MoveAdd lasts lTimer seconds, and this one starts after that delay, runs 2 -
    // lTimer seconds and moves by -lNumber, so the object is back at its start at 2 seconds,
    // before Destroy at 3.
    var lMoveAdd2Params = iTween.Hash
      (
        // みたま打上げ位置を変更できるように変更
        lType, -lNumber,
        "delay", lTimer,
        "time", 2 - lTimer,
        "easetype", iTween.EaseType.easeInQuad
      );

    iTween.MoveAdd( lGameObject, lMoveAdd2Params );

    Destroy( lGameObject, 3 );
  }

  void Update()
  {
    // Every queued unit is spawned within this single frame; a queue of 5 creates 5 effects at
    // once.
    while ( mCount > 0 )
    {
      if ( mSeconds >= 0.1f )
      {
        mSeconds = 0;
      }
      
      Create();
      
      mCount--;
      mSeconds += Time.deltaTime;
    }
  }
  //---------------------------------------------------------------------
}
