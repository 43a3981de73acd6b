/*
 * Pinch-zoom for the battle and book scenes. Two moving touches change an accumulated zoom offset,
 * which is clamped and eased onto ZoomNode's local z relative to its starting z. The zoom also
 * widens the flick sensor's scroll range, and an optional ground raycast pulls the target back
 * when the camera is too near the ground. Update divides by the maximum given through
 * SetZoomRange.
 */
using UnityEngine;

public class ZoomCamera : MonoBehaviour {
    public float Sensitivity;
    public Transform ZoomNode;
    public float  ZoomMin;
    public bool   UseGroundOffset;
    public float  MinDistanceToGround;
    public Transform MainCamera;
    public FlickSensor Sensor;
    private float mZoom;
    private float mOriginalZoom;
    private bool mIsZooming;
    private float mZoomMax;
    
    public void SetZoom( float iValue ) { mZoom = iValue; }
    public float GetZoom() { return mZoom; }
	public  void SetZoomRange( float iMin, float iMax ) { ZoomMin = iMin; mZoomMax = iMax; }
	
	void Update () {
    if( SceneManager.IsChangeScene() ) return;
    if( SceneManager.GetCurrentScene() != Game.Scene.BATTLE && SceneManager.GetCurrentScene() != Game.Scene.BOOK ) return;
    if( SceneManager.GetCurrentScene() == Game.Scene.BATTLE )
    {
      if( BattleManager.IsPause() ) return;
      if( BattleManager.IsBattle() == false ) return;
    }
    if( enabled == false )
      return;

		
		// Rate is 1 + zoom/max, clamped to 1..1.3; zoom 5 with max 10 gives 1.5, which clamps to
		// 1.3. A lower rate is eased in from the sensor's current value, while a higher one
		// applies at once.
		float lScrollRangeRate = Mathf.Clamp( 1f + mZoom / mZoomMax, 1f, 1.3f );
		if( lScrollRangeRate < Sensor.GetScrollRangeRate() )
		{
			lScrollRangeRate = Mathf.Lerp( Sensor.GetScrollRangeRate(), lScrollRangeRate, 30f * Time.deltaTime );
		}
		
		Sensor.SetScrollRangeRate( lScrollRangeRate );
		
    if( GetComponent<CameraController>().enabled == false ) return;
    
        //タッチイベント
        if (Input.touchCount == 2)
        {
            Touch touch0 = Input.GetTouch(0);
            Touch touch1 = Input.GetTouch(1);

            if (touch0.phase == TouchPhase.Moved && touch1.phase == TouchPhase.Moved)
            {
                Vector2 prev_vec = (touch0.position - touch0.deltaPosition) - (touch1.position - touch1.deltaPosition);
                Vector2 cur_vec = touch0.position - touch1.position;
                // The change in finger spacing, scaled by Sensitivity, is added, so spreading the
                // fingers raises mZoom.
                mZoom += (cur_vec.magnitude - prev_vec.magnitude) * Sensitivity;
                mIsZooming = true;
            }
        }
        float lAdjustZoom = 0f;
        if( UseGroundOffset )
        {
          Vector3 lRayDirection = MainCamera.TransformDirection(Vector3.forward);
          RaycastHit lRaycastHit;
          if( Physics.Raycast( MainCamera.position, lRayDirection, out lRaycastHit, float.PositiveInfinity, Game.GetLayerMask(Game.Layer.GROUND) ) )
          {
            // Only a hit closer than MinDistanceToGround gives a negative adjustment; a distance
            // of 3 with a minimum of 5 gives -2, and farther hits give 0.
            lAdjustZoom = Mathf.Min( lRaycastHit.distance - MinDistanceToGround, 0f );
          }
        }
		// The ground adjustment is added after clamping, so the final target can fall below
		// ZoomMin.
		mZoom = Mathf.Clamp( mZoom, ZoomMin, mZoomMax );
        Vector3 lPosition = Vector3.forward * ( mOriginalZoom+mZoom+ lAdjustZoom );
        ZoomNode.localPosition = Vector3.Lerp( ZoomNode.localPosition, lPosition, 3f * Time.deltaTime );
        
    if( mIsZooming )
    {
      // The flag is cleared before the message, so UpdateScroll is sent once per frame that had
      // pinch movement.
      mIsZooming = false;
      Sensor.SendMessage("UpdateScroll");
    }
	}
	
    void Awake()
    {
        // The starting z is captured once; every zoom offset is measured from it.
        mOriginalZoom = ZoomNode.localPosition.z;
        mZoom = 0.0f;
    }
}
