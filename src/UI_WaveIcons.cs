/*
 * Builds one scrolling enemy icon per wave placement of the current stage, then each frame slides
 * each icon by the time left until its wave starts. Once a wave's start time passes, its icon
 * plays a push animation and is destroyed when that clip ends. Update reads the arrays SetUp
 * fills, so SetUp must run before Update gets past the stage controller check.
 */
using UnityEngine;

public class UI_WaveIcons : MonoBehaviour {
  public UI_ScrollListItem UIWaveIcon;
  
  private PlacementWave[]    mPlacements;
  private UI_ScrollListItem[] mWaveIcons;
  private Animation[] mAnimations;
  /// <summary>
  /// Starts at zero and advances together with lWaveIndex, so on the first SetUp both index the
  /// same slot.
  /// </summary>
  private int mCurrentIndex;
  private StageController mStageController;
  
  public void SetUp()
  {
    Stage lStage = Stages.GetCurrentStage();
    
    mWaveIcons  = new UI_ScrollListItem[ lStage.Placements.Length ] ;
    mAnimations = new Animation[ lStage.Placements.Length ] ;
    mPlacements = lStage.Placements;
    for( int lWaveIndex = 0; lWaveIndex < mPlacements.Length; ++lWaveIndex )
    {
      UI_ScrollListItem lScrollListItem = (UI_ScrollListItem)Instantiate( UIWaveIcon );
      lScrollListItem.transform.parent = this.transform;
      lScrollListItem.transform.localPosition = Vector3.zero;
      lScrollListItem.OnScroll(Vector2.zero);
      mWaveIcons[ mCurrentIndex ] = lScrollListItem;
      
      Wave    lWave   = Waves.GetWave( mPlacements[lWaveIndex].WaveID );
      // Icon 002 is used when the wave contains any aircraft enemy, and icon 001 otherwise.
      string  lIconPath = string.Format( "EnemyIcons/UI_EnemyIcon_{0:000}", lWave.IsExistAirCraft() ? 2 : 1 );
      Transform lItem = UI_Manager.CreateUI<Transform>( lIconPath );
      lItem.parent = lScrollListItem.transform;
      lItem.localPosition = Vector3.zero;
      lItem.localRotation = Quaternion.identity;
      lItem.localScale    = Vector3.one;
      
      mAnimations[ mCurrentIndex ] = lItem.GetComponent<Animation>();
      mCurrentIndex++;
    }
    
    mStageController = BattleManager.GetStageController();
  }
  
  void Update()
  {
    if( mStageController == null )
    {
      mStageController = BattleManager.GetStageController();
      
      return;
    }
    
    float lElapsedSeconds = mStageController.GetSeconds();
    for( int lWaveIndex = 0; lWaveIndex < mWaveIcons.Length; ++lWaveIndex )
    {
      if( mWaveIcons[ lWaveIndex ] == null ) continue;
      
      // Seconds until this wave starts; the value is negative once the wave has begun.
      float lRestOfStart = mPlacements[lWaveIndex].Seconds - lElapsedSeconds;
      
      if( lRestOfStart <= 60f && lRestOfStart >= 0f )
      {
        // Offset is 60*(1 - rest/30): rest 60 gives -60, rest 30 gives 0, and rest 0 gives 60.
        // Icons further out keep the zero offset set in SetUp.
        mWaveIcons[ lWaveIndex ].OnScroll( Vector2.right * ( 60f * ( 1f - lRestOfStart / 30f ) ) );
      }
      else if( lRestOfStart < 0f )
      {
        mAnimations[ lWaveIndex ].Play("EnemyIconPush");

        // Destruction waits for the clip length so the push animation can finish; nulling both
        // entries makes later frames skip this wave through the null check above.
        Destroy( mWaveIcons[ lWaveIndex ].gameObject, mAnimations[ lWaveIndex ]["EnemyIconPush"].length );
        mAnimations[ lWaveIndex ] = null;
        mWaveIcons[ lWaveIndex ] = null;
        
        continue;
      }
    }
  }
}
