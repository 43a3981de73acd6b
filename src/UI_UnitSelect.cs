/*
 * Runs one selectable animal slot. SetUp rebuilds the slot's icon, lock overlay, cost text, apple
 * count and anti-aircraft marker from an Animal, and stores that Animal as the button group's
 * parameter. OnSelected later compares the selected Animal's ID with the stored one: on a match it
 * plays the child animation, otherwise it stops it and grays the color.
 */
using UnityEngine;

public class UI_UnitSelect : MonoBehaviour {
  void OnSelected( Animal iAnimal ) {
    // Returns without changing the display when either Animal is missing, which includes a slot
    // whose SetUp received null.
    if( iAnimal == null )    return;
    ELEZ_ButtonGroup lButtonGroup = GetComponent<ELEZ_ButtonGroup>();
    if( lButtonGroup == null )    return;
    Animal lAnimal = lButtonGroup.GetParameter<Animal>();
    if( lAnimal == null )    return;
    Animation lAnimation = this.GetComponentInChildren<Animation>();
    UI_Color lColor = this.GetComponentInChildren<UI_Color>();
    if( iAnimal.ID == lAnimal.ID )
    {
      lAnimation.Play();
    }
    else
    {
      lAnimation.Stop();
      lColor.color = Color.gray;
    }
  }
  
  public  UI_String  Cost;
  public  UI_String  AppleCount;
  public  UIButton   AntiAircraftIcon;
  /// <summary>
  /// Icon and lock objects spawned by the previous SetUp call; the next call destroys them so
  /// repeated calls don't stack copies.
  /// </summary>
  private GameObject mIcon;
  private GameObject mUILock;
  
  public void SetUp( Animal iAnimal )
  {
    if( mIcon != null )    Destroy( mIcon );
    if( mUILock != null )  Destroy( mUILock );
    
    UI_AnimalIcon_DragAndDrop lAnimalIcon = this.GetComponentInChildren<UI_AnimalIcon_DragAndDrop>();
      
    ELEZ_ButtonGroup lButtonGroup = GetComponent<ELEZ_ButtonGroup>();
    // The parameter is stored before the null check, so a null Animal clears the stored Animal and
    // leaves the slot without an icon or lock.
    lButtonGroup.SetParameter( iAnimal );
    
    if( iAnimal == null ) return;
    
    // The ID is padded to three digits, so ID 7 gives AnimalIcons/UI_AnimalIcon_S_007.
    string lIconPath = string.Format( "AnimalIcons/UI_AnimalIcon_S_{0:000}", iAnimal.ID );
    Transform lIcon = UI_Manager.CreateUI<Transform>( lAnimalIcon.transform, lIconPath );
    Vector3 lPos = lIcon.localPosition;
    lPos.z = -3f;
    lIcon.localPosition = lPos;
    lIcon.GetComponent<UIButton>().SetColor( iAnimal.IsUnlocked() ? Color.gray : Color.black );
    mIcon = lIcon.gameObject;
    
    Transform lUnitResource = iAnimal.GetUnitResource();
    // Only the search layer is read from the unit resource; it decides below whether the
    // anti-aircraft marker shows.
    Game.Layer lLayer = lUnitResource.GetComponent<AnimalController>().Layer_Search;
    lUnitResource = null;
    
    if( iAnimal.IsUnlocked() == false )
    {
      lAnimalIcon.GetComponent<UIButton>().IsDraggable = false;
      
      Transform lLock = null;
      
      // A positive ReleaseAppleCount picks the apple lock variant and shows the count; zero or
      // less uses the plain lock and blanks the count.
      if( iAnimal.ReleaseAppleCount > 0 )
      {
        AppleCount.SetString( iAnimal.ReleaseAppleCount.ToString() );
        lLock = UI_Manager.CreateUI<Transform>( lIcon, "UI_UnitSelect_Lock_Apple" );
      }
      else
      {
        AppleCount.SetString( string.Empty );
        lLock = UI_Manager.CreateUI<Transform>( lIcon, "UI_UnitSelect_Lock" );
      }
      // The lock is parented to the icon and offset 2 units along local negative z from it.
      lLock.localPosition =  Vector3.back * 2f;
      lLock.localRotation =  Quaternion.identity;
      mUILock = lLock.gameObject;
      Cost.SetString( string.Empty );
      
      AntiAircraftIcon.Hide( true );
    }
    else
    {
      AppleCount.SetString( string.Empty );
      
      lAnimalIcon.GetComponent<UIButton>().IsDraggable = true;
      // The cost shown is always that of level set 1.
      Cost.SetString( iAnimal.GetLevelSet(1).Cost.ToString() );
      
      if( lLayer == Game.Layer.SEARCH_SENSOR )
      {
        AntiAircraftIcon.Hide( false );
      }
      else
      {
        AntiAircraftIcon.Hide( true );
      }
    }
  }
}
