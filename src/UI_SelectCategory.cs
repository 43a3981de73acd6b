/*
 * Builds one category tile: SetUp instantiates the category's background button and shows it white
 * with the general text and an optional new marker when the category is unlocked, or gray with the
 * lock and a category-specific hint otherwise. It then defers the button group setup by one frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// @summary カテゴリ選択画面専用
public class UI_SelectCategory : MonoBehaviour
{
  // Reference
  //---------------------------------------------------------------------
  // @summary カテゴリ
  public ROUTE_CATEGORY Category;

  // @summary ロケーターBG
  public Transform Locator_BG;

  // @summary ロケーターNEW
  public Transform NewLocator;

  // @summary ロックボタン
  public UIButton Lock;

  // @summary 説明
  public SpriteText Information;
  //---------------------------------------------------------------------

  public void SetUp()
  {
    // BGを生成
    string lBGPath  = string.Format( "UI_CategorySelectBG_{0}", Category );
    
    var lTransform  = UI_Manager.CreateUI<Transform>( Locator_BG, lBGPath );
    var lButton     = lTransform.GetComponent<UIButton>();
    
    lButton.GetComponent<ELEZ_Button>().Setup();
    
    
    if      ( Stages.IsUnlocked( Category ) || GameDebug.IsUnlockAll() )
    {
      this.Lock.Hide( true );
      // Besides being hidden, the lock object and its children are deactivated.
      this.Lock.gameObject.SetActiveRecursively( false );
      
      var lBackground   = lButton.transform.Find( "Background" );
      lBackground.renderer.material.color    = Color.white;
      
      // 新しいカテゴリなら新着表示
      if ( Stages.IsNewCategory( Category ) )
      {
        UI_Manager.CreateUI<Transform>( this.NewLocator, "UI_New" );
      }
      
      this.Information.Text = GameStrings.GetString( "StageSelect_Information" );
    }
    else
    {
      // The hint key is built from the category: StageSelect_Information_ followed by the enum
      // value's name.
      this.Information.Text = GameStrings.GetString( string.Format( "StageSelect_Information_{0}", Category ) );
      
      this.Lock.Hide( false );
      
      var lBackground   = lButton.transform.Find( "Background" );
      lBackground.renderer.material.color    = Color.gray;
    }
    
    // SelectStageのSetupを次のフレームで呼びたかったので、コルーチン処理に変更
    StartCoroutine( SetUpButton() );
  }

  private IEnumerator SetUpButton()
  {
    yield return null;

    // The ELEZ_ButtonGroup must sit on this same GameObject.
    GetComponent<ELEZ_ButtonGroup>().Setup();
  }
}
