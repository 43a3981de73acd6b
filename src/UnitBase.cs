/*
 * Manages one deployment spot. Deploy replaces the attack sensor with one sized from the unit's
 * search range and layer, and gives the unit a base point. For flying units the base point is a
 * named child of a spawned perch model; for other units it is this transform. IsDeployed reports
 * whether a unit is held, and Redeploy destroys the held unit and perch objects.
 */
using UnityEngine;

public class UnitBase : MonoBehaviour {
  
  private AnimalController mAnimalController;
  private AttackSensor mAttackSensor;
  private Transform    mPerch;

  public bool IsDeployed()
  {
    return ( mAnimalController != null );
  }
  
  public AttackSensor GetAttackSensor()
  {
    return mAttackSensor;
  }

  public bool Deploy( AnimalController iUnit )
  {
    // Any earlier sensor is destroyed, so only one sensor stays under this base.
    if( mAttackSensor != null ) Destroy( mAttackSensor.gameObject );
    
    GameObject lGameObject = new GameObject("AttackSensor");
    lGameObject.transform.parent = transform;
    lGameObject.transform.localPosition = Vector3.zero;
    lGameObject.transform.localRotation = Quaternion.identity;
    mAttackSensor = lGameObject.AddComponent<AttackSensor>();
    mAttackSensor.SetUp( iUnit, iUnit.GetSearchRange(), (int)iUnit.Layer_Search );
    
    if( iUnit.MoveType == MOVE_TYPE.FLY )
    {
      if( mPerch != null )   Destroy( mPerch.gameObject );
      
      Animal    lAnimal = iUnit.GetAnimal();
      string    lPrefabName = string.Empty;
      
      // The prefab is chosen by animal ID and must stay paired with the locator name in the second
      // switch: 13 uses Base_Perch with Partner002Locate, and 16 uses Base_Rock with
      // partner014Locate.
      switch( lAnimal.ID )
      {
      case 13: lPrefabName = "Base_Perch"; break;
      case 16: lPrefabName = "Base_Rock";  break;
      default: break;
      }
      
      Transform lPerchPrefab = Resources.Load( "AnimalModels/" + lPrefabName, typeof(Transform) ) as Transform;
      mPerch = SceneManager.Instantiate<Transform>( lPerchPrefab, transform.position, transform.rotation );
      lPerchPrefab = null;
      
      Transform[] lTransforms = mPerch.GetComponentsInChildren<Transform>();
      
      string lPointName = string.Empty;
      
      switch( lAnimal.ID )
      {
      case 13: lPointName = "Partner002Locate"; break;
      case 16: lPointName = "partner014Locate";  break;
      default: break;
      }
      // The first child whose name matches exactly, case included, becomes the base point; if none
      // matches, SetBasePoint is not called.
      foreach( Transform lTransform in lTransforms )
      {
        if( lTransform.name == lPointName )
        {
          iUnit.SetBasePoint( lTransform );
          break;
        }
      }
    }
    else
    {
      iUnit.SetBasePoint( this.transform );
    }
    
    // Assigned last, so IsDeployed becomes true only after the sensor and base point are in place.
    mAnimalController  = iUnit;
    return true;
  }
  
  public bool Redeploy()
  {
    if( mAnimalController != null )
    {
      Destroy( mAnimalController.gameObject );
    }
    
    if( mPerch != null )
    {
      Destroy( mPerch.gameObject );
    }
    return true;
  }
}
