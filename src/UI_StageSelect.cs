/*
 * Fills one stage tile from a Stage. SetUp loads the route map image and the category background
 * and passes the stage to the ELEZ_ButtonAction. An unlocked stage is shown in white with the
 * difficulty animations, a new marker, the enemy icon when any wave holds enemy ID 4, and the Hard
 * button only once Easy and Normal are cleared; a locked stage is grayed and its difficulty
 * buttons are hidden. One medal per difficulty is then shown from its clear rank, and a coroutine
 * finishes the button setup a frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ステージセレクトUI専用.
public class UI_StageSelect : MonoBehaviour
{
  // Reference
  //---------------------------------------------------------------------
  // @summary ロケーター背景
  public Transform Locator_BG;
  
  // @summary ステージ番号文字列
  public Transform StageTextLocator;
  
  // @summary ステージNEW
  public Transform NewLocator;
  
  // @summary ステージのMAPロケーター
  public Transform RouteLocator;
  
  
  // @summary ロックボタン
  public UIButton Lock;
  
  // @summary ステージID
  public UI_String StageNumber;
  
  
  // @summary イージーの達成度
  public UIButton[] MedalEasy;
  
  // @summary ノーマルの達成度
  public UIButton[] MedalNomal;
  
  // @summary ハードの達成度
  public UIButton[] MedalHard;
  
  
  // @summary イージーアクション
  public ELEZ_Button Easy;
  
  // @summary ノーマルアクション
  public ELEZ_Button Normal;
  
  // @summary ハードアクション
  public ELEZ_Button Hard;
  
  
  // @summary イージーアニメーション
  public Animation EasyAnim;
  
  // @summary ノーマルアニメーション
  public Animation NormalAnim;
  
  // @summary ハードアニメーション
  public Animation HardAnim;
  
  // @summary 対空砲艦情報アイコン
  public UIButton AntiAircraftArtillery;
  //---------------------------------------------------------------------
  
  // @summary マップイメージ
  private Transform mMapImage;

  public void SetUp( Stage iStage )
  {
    // マップイメージを生成
    string lMapImagePath  = string.Format( "RouteImages/UI_RouteImage_{0:000}", iStage.RouteID );
    // {0:000} pads the route ID to three digits: RouteID 7 loads RouteImages/UI_RouteImage_007.
    mMapImage             = UI_Manager.CreateUI<Transform>( this.RouteLocator, lMapImagePath );
    

    // BGを生成
    string lBGPath        = string.Format( "UI_RouteSelectBG_{0}", Stages.GetCurrentCategory() );
    
    var lTransform        = UI_Manager.CreateUI<Transform>( Locator_BG, lBGPath );
    // Raised 40 units above the locator.
    lTransform.localPosition = Vector3.up * 40f;
    
    var lButton           = lTransform.GetComponent<UIButton>();
    
    var lButtonSetup      = this.GetComponent<ELEZ_ButtonAction>();
    lButtonSetup.SetParameter( iStage );
    
    
    // 対空砲艦情報が有効でない場合は非表示にする
    AntiAircraftArtillery.Hide( true );
    
    
    // Only this branch can show the enemy icon, so a locked stage keeps it hidden.
    if ( iStage.IsUnlocked() || GameDebug.IsUnlockAll() )
    {
      this.Lock.Hide( true );
      lButton.SetColor( Color.white );

      mMapImage.GetComponent<Renderer>().material.color = Color.white;
      
      if ( iStage.IsNew() )
      {
        UI_Manager.CreateUI<Transform>( NewLocator, "UI_New" );
      }
      
      
      this.EasyAnim.Play();
      this.NormalAnim.Play();

      // 登場エネミーの中に対空砲艦がいるかどうか
      
      bool lIsExistAntiAircraftArtillery    = false;
      
      // The scan stops at the first match: the inner break leaves the enemy loop, and the flag
      // check leaves the wave loop.
      foreach ( var lPlacementWave in iStage.Placements )
      {
        var lWave   = Waves.GetWave( lPlacementWave.WaveID );
        
        foreach ( var lPlacementEnemy in lWave.PlacementEnemys )
        {
          if ( lPlacementEnemy.EnemyID == 4 )
          {
            lIsExistAntiAircraftArtillery   = true;
            
            break;
          }
        }
        
        if ( lIsExistAntiAircraftArtillery == true )
        {
          break;
        }
      }
      
      // @note [対空砲艦情報] ステージIDから敵キャラ構成を取得して、構成内に対空砲艦がいれば表示するように変更
      this.AntiAircraftArtillery.Hide( !lIsExistAntiAircraftArtillery );
      
      
      // ハードフラグを探査
      if (    Stages.GetStage( iStage.ID, Stages.EASY ).IsClear()
           && Stages.GetStage( iStage.ID, Stages.NORMAL ).IsClear() )
      {
        // Hard opens only when both easier difficulties of this stage ID are cleared.
        var lUIButtonSpriteColor   = Hard.GetComponent<UI_Color>();
        lUIButtonSpriteColor.SetColor( Color.white );
        
        HardAnim.Play();
        
        Hard.GetComponent<UIButton>().enabled = true;
      }
      else
      {
        var lUIButtonSpriteColor   = Hard.GetComponent<UI_Color>();
        // Color.white * 0.3 also scales alpha to 0.3, so alpha is set back to 1, keeping the
        // button opaque but darkened to (0.3, 0.3, 0.3, 1).
        var lColor                 = Color.white * 0.3f;
        lColor.a     = 1.0f;
        lUIButtonSpriteColor.SetColor( lColor );
        
        // Disabling the UIButton component blocks presses on Hard while it stays visible.
        Hard.GetComponent<UIButton>().enabled = false;
      }
    }
    else
    {
      Easy.SetHide( true );
      Normal.SetHide( true );
      Hard.SetHide( true );
      
      this.Lock.Hide( false );
      lButton.SetColor( Color.gray );

      mMapImage.GetComponent<Renderer>().material.color = Color.gray;
    }
    
    
    
    this.StageNumber.SetString( iStage.ID.ToString() );
    
    
    // メダルの表示非表示初期化
    for ( int i = 0; i < this.MedalEasy.Length; i++ )
    {
      // All three medal arrays are indexed up to MedalEasy.Length, so the Normal and Hard arrays
      // need at least as many entries.
      this.MedalEasy[ i ].Hide( true );
      this.MedalNomal[ i ].Hide( true );
      this.MedalHard[ i ].Hide( true );
    }
    
    
    int lRank = 0;
    
    // Easy
    lRank = Stages.GetStage( iStage.ID, Stages.EASY ).GetClearRank();

    // Rank 0 shows no medal; rank r shows entry r − 1, so rank 3 shows the third medal, and a rank
    // must not exceed the array length.
    if ( lRank > 0 )
    {
      this.MedalEasy[ lRank - 1 ].Hide( false );
    }
    
    // Normal
    lRank = Stages.GetStage( iStage.ID, Stages.NORMAL ).GetClearRank();
    
    if ( lRank > 0 )
    {
      this.MedalNomal[ lRank - 1 ].Hide( false );
    }
    
    // Hard
    lRank = Stages.GetStage( iStage.ID, Stages.HARD ).GetClearRank();
    
    if ( lRank > 0 )
    {
      this.MedalHard[ lRank - 1 ].Hide( false );
    }
    
    // SelectStageのSetupを次のフレームで呼びたかったので、コルーチン処理に変更
    StartCoroutine( SetUpButton() );
  }

  private IEnumerator SetUpButton()
  {
    yield return null;

    gameObject.name   = "UI_StageSelect";
    
    GetComponent<ELEZ_ButtonGroup>().Setup();

    // The difficulty buttons are set up after the group, a frame after SetUp, including those
    // hidden for a locked stage.
    Easy.Setup();
    Normal.Setup();
    Hard.Setup();
  }
}
