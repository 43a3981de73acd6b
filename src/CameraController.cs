using UnityEngine;
using System.Collections.Generic;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// The main camera
    /// </summary>
    public Transform MainCamera;

    /// <summary>
    /// The angle transform script.
    /// </summary>
    public Transform AngleTransform;

    /// <summary>
    /// The zoom transform.
    /// </summary>
    public Transform ZoomTransform;

    /// <summary>
    /// The flick sensor.
    /// </summary>
    public FlickSensor Flick;

    /// <summary>
    /// The zoom script.
    /// </summary>
    public ZoomCamera Zoom;

    /// <summary>
    /// The transform.
    /// </summary>
    private Transform mTransform;

    /// <summary>
    /// The default FO.
    /// </summary>
    private float mDefaultFOV;

    /// <summary>
    /// The previous FO.
    /// </summary>
    private float mPreviousFOV;

    /// <summary>
    /// The FO.
    /// </summary>
    private float mFOV;

    /// <summary>
    /// The seconds.
    /// </summary>
    private float mSeconds;

    /// <summary>
    /// The elapsed seconds.
    /// </summary>
    private float mElapsedSeconds;
    
    /// <summary>
    /// The binder.
    /// </summary>
    private Transform mBinder;

    /// <summary>
    /// The bind previous position.
    /// </summary>
    private Vector3 mBindPreviousPosition;

    /// <summary>
    /// The bind previous rotation.
    /// </summary>
    private Quaternion mBindPreviousRotation;

    /// <summary>
    /// The bind position.
    /// </summary>
    private Vector3 mBindPosition;

    /// <summary>
    /// The bind rotation.
    /// </summary>
    private Quaternion mBindRotation;

    /// <summary>
    /// The bind seconds.
    /// </summary>
    private float mBindSeconds;

    /// <summary>
    /// The bind elapsed seconds.
    /// </summary>
    private float mBindElapsedSeconds;

    /// <summary>
    /// The quake offset.
    /// </summary>
    private Vector3 mQuakeOffset;

    /// <summary>
    /// The quake parameter.
    /// </summary>
    private List<QuakeParameter> mQuakes;

    /// <summary>
    /// The center position.
    /// </summary>
    private Vector3 mCenterPosition;

    /// <summary>
    /// The shared camera controller.
    /// </summary>
    private static CameraController sInstance = null;
    
    /// <summary>
    /// Gets the camera controller.
    /// </summary>
    /// <returns>The camera controller object.</returns>
    public static CameraController GetInstance()
    {
		return CameraController.sInstance;
    }

    /// <summary>
    /// Gets the camera.
    /// </summary>
    /// <returns>The camera object.</returns>
    public Camera GetCamera()
    {
		// Uses the legacy camera shortcut on the main camera transform.
		return this.MainCamera.camera;
	}
    
    /// <summary>
    /// Sets the camera parameters to default.
    /// </summary>
    public void SetCameraParametersDefault()
    {
		this.SetCameraParametersDefault(0f);
	}
	
    /// <summary>
    /// Sets the camera parameters to default.
    /// </summary>
    /// <param name="iSeconds">Seconds.</param>
    public void SetCameraParametersDefault(float iSeconds)
    {
		this.SetCameraParameters(this.mDefaultFOV, iSeconds);
	}

    /// <summary>
    /// Sets the camera parameters.
    /// </summary>
    /// <param name="iFOV">F.</param>
    public void SetCameraParameters(float iFOV)
    {
		this.SetCameraParameters(iFOV, 0f);
	}

    /// <summary>
    /// Sets the camera parameters.
    /// </summary>
    /// <param name="iFOV">F.</param>
    /// <param name="iSeconds">Seconds.</param>
    public void SetCameraParameters(float iFOV, float iSeconds)
    {
		Camera aCamera = this.GetCamera();
		
		this.mPreviousFOV = aCamera.fov;
		this.mFOV = iFOV;
		// Duration is floored at a tiny positive value so a zero duration still applies the target
		// FOV on the next LateUpdate instead of dividing by zero.
		this.mSeconds = Mathf.Max(iSeconds, 0.0001f);
		this.mElapsedSeconds = 0f;
	}

    /// <summary>
    /// Sets the angle.
    /// </summary>
    /// <param name="iAngles">I angles.</param>
    public void SetAngle(Vector3 iAngles)
    {
		this.AngleTransform.localRotation = Quaternion.Euler(iAngles);
	}

    /// <summary>
    /// Sets the zoom.
    /// </summary>
    /// <param name="iZoom">I zoom.</param>
    /// <param name="iMin">I minimum.</param>
    /// <param name="iMax">I max.</param>
    /// <param name="iUseGroundOffset">If set to <c>true</c> i use ground offset.</param>
    public void SetZoom(float iZoom, float iMin, float iMax, bool iUseGroundOffset)
    {
		this.Zoom.UseGroundOffset = iUseGroundOffset;
		this.Zoom.SetZoomRange(iMin, iMax);
		this.Zoom.transform.localPosition = Vector3.forward * iZoom;
	}

    /// <summary>
    /// Sets the zoom force.
    /// </summary>
    /// <param name="iZoom">Z.</param>
    public void SetZoomForce(float iZoom)
    {
		this.ZoomTransform.localPosition = Vector3.forward * iZoom;
		this.Zoom.SetZoom(iZoom);
	}

    /// <summary>
    /// Bind the specified transform, iPosition, iRotation.
    /// </summary>
    /// <param name="iTransform">Transform.</param>
    /// <param name="iPosition">Position.</param>
    /// <param name="iRotation">Rotation.</param>
    public void Bind(Transform iTransform, Vector3 iPosition, Quaternion iRotation)
    {
		this.Bind(iTransform, iPosition, iRotation, 0f);
	}

    /// <summary>
    /// Bind the specified transform, iPosition, iRotation and iSeconds.
    /// </summary>
    /// <param name="iTransform">Transform.</param>
    /// <param name="iPosition">Position.</param>
    /// <param name="iRotation">Rotation.</param>
    /// <param name="iSeconds">Seconds.</param>
    public void Bind(Transform iTransform, Vector3 iPosition, Quaternion iRotation, float iSeconds)
    {
		// Create binder
		if (this.mBinder == null)
		{
			// Create
			this.mBinder = new GameObject().transform;
			
			// Set parameters
			this.mBinder.name = "CameraBinder";
		}
		
		// Set parameters
		this.mBinder.parent = iTransform;
		// The scale is reset so the binder inherits no size change from its new parent.
		this.mBinder.localScale = Vector3.one;

		// The binder's current local pose becomes the start of the blend toward the new target.
		this.mBindPreviousPosition = this.mBinder.localPosition;
		this.mBindPreviousRotation = this.mBinder.localRotation;
		this.mBindPosition = iPosition;
		this.mBindRotation = iRotation;

		// As with FOV, a zero duration is raised to a tiny value so the bind snaps on the next
		// frame.
		this.mBindSeconds = Mathf.Max(iSeconds, 0.0001f);
		this.mBindElapsedSeconds = 0f;
	}

    /// <summary>
    /// Sets the center position.
    /// </summary>
    /// <param name="iPosition">Position.</param>
    /// <param name="iIsUpdate">If set to <c>true</c> update.</param>
    private void SetCenterPosition(Vector3 iPosition, bool iIsUpdate)
    {
		this.mCenterPosition = iPosition;

		if (iIsUpdate)
		{
			this.transform.localPosition = this.mCenterPosition;
		}
	}

    /// <summary>
    /// Setting the specified aSetting.
    /// </summary>
    /// <param name="aSetting">A setting.</param>
    public void Setting(CameraSetting aSetting)
    {
		// Set range.
		this.Flick.SetScrollMin(new Vector2(-aSetting.MoveRangeMinX, -aSetting.MoveRangeMinZ));
		// Scroll limits are the negated setting values, since Update negates scroll again to get
		// camera position.
		this.Flick.SetScrollMax(new Vector2(-aSetting.MoveRangeMaxX, -aSetting.MoveRangeMaxZ));

		// Set start position.
		this.Flick.SetScroll(new Vector2(-aSetting.StartX, -aSetting.StartZ));
		// Only the height is set in the center; the start X and Z come from the scroll offset.
		this.SetCenterPosition(new Vector3(0, aSetting.StartY, 0), true);

		// Set zoom range.
		this.Zoom.SetZoomRange(0, aSetting.StartY);
	}

    /// <summary>
    /// Unbind this instance.
    /// </summary>
    public void Unbind()
    {
        if (this.mBinder != null)
        {
            Object.Destroy(this.mBinder.gameObject);
            this.mBinder = null;
        }
    }

    /// <summary>
    /// Quake the specified type, iForce and iSeconds.
    /// </summary>
    /// <param name="iType">The quake type.</param>
    /// <param name="iForce">The force.</param>
    /// <param name="iSeconds">The seconds.</param>
	
    public void Quake(QuakeType iType, float iForce, float iSeconds)
    {
		this.Quake(iType, iForce, iForce, iSeconds);
	}
	
    /// <summary>
    /// Quake the specified type, iX, iY and iSeconds.
    /// </summary>
    /// <param name="iType">The quake type.</param>
    /// <param name="iX">The x force.</param>
    /// <param name="iY">The y force.</param>
    /// <param name="iSeconds">The seconds.</param>
    public void Quake(QuakeType iType, float iX, float iY, float iSeconds)
    {
		this.Quake(iType, new Vector3(iX, iY), iSeconds);
	}

    /// <summary>
    /// Quake the specified type, iAmplitude and iSeconds.
    /// </summary>
    /// <param name="iType">The quake type.</param>
    /// <param name="iAmplitude">The amplitude.</param>
    /// <param name="iSeconds">The seconds.</param>
    public void Quake(QuakeType iType, Vector2 iAmplitude, float iSeconds)
    {
		this.Quake(iType, (Vector3)iAmplitude, iSeconds);
	}

    /// <summary>
    /// Quake the specified type, iAmplitude and iSeconds.
    /// </summary>
    /// <param name="iType">The quake type.</param>
    /// <param name="iAmplitude">The amplitude.</param>
    /// <param name="iSeconds">The seconds.</param>
    public void Quake(QuakeType iType, Vector3 iAmplitude, float iSeconds)
    {
        // Add new quake parameter
        this.mQuakes.Add(new QuakeParameter(iType, iAmplitude, iSeconds));
    }
    
    /// <summary>
    /// Raises the awake event.
    /// </summary>
	private void Awake()
	{
		// Store myself.
		CameraController.sInstance = this;

		// Store self transform
		this.mTransform = base.transform;
		
		// Zero clear the parameters.
		this.mDefaultFOV = 0f;
		this.mPreviousFOV = 0f;
		this.mFOV = 0f;
		this.mSeconds = 0f;
		this.mElapsedSeconds = 0f;
		this.mBinder = null;
		this.mBindPreviousPosition = Vector3.zero;
		this.mBindPreviousRotation = Quaternion.identity;
		this.mBindPosition = Vector3.zero;
		this.mBindRotation = Quaternion.identity;
		this.mBindSeconds = 0f;
		this.mBindElapsedSeconds = 0f;
		
		// Initialize quake's parameters.
		this.mQuakeOffset = Vector3.zero;
		this.mQuakes = new List<QuakeParameter>();

		// Reset the local parameters.
		this.MainCamera.localPosition = Vector3.zero;
		this.MainCamera.localRotation = Quaternion.identity;
        this.MainCamera.localScale = Vector3.one;
		this.mCenterPosition = this.mTransform.localPosition;
		
        // Store camera's default field of view.
        Camera aCamera = this.GetCamera();
        this.mDefaultFOV = aCamera.fov;
	}

	/// <summary>
	/// Raises the update event.
	/// </summary>
	private void Update()
	{
		if (!this.enabled)
		{
			return;
		}

		// When not in the binding yet.
		if (this.mBinder == null)
		{
			// Without a binder the camera follows scrolling only in battle or book scenes, and in
			// battle only while it runs unpaused.
			if( SceneManager.GetCurrentScene() != Game.Scene.BATTLE && SceneManager.GetCurrentScene() != Game.Scene.BOOK )
			{
				return;
			}
			if( SceneManager.GetCurrentScene() == Game.Scene.BATTLE )
			{
		        if (BattleManager.IsPause())
		        {
		            return;
		        }
		        if (!BattleManager.IsBattle())
		        {
		            return;
		        }
			}
			
			// Get flick parameter.
	        Vector2 aFlickParam = this.Flick.GetScroll();
	
			// Set the change in position of the center coordinates of the camera from the "gesture".
	        Vector3 aScrollOffset = Vector3.zero;
	        // Scroll is negated into position; X scroll drives world X and Y scroll drives world
	        // Z.
	        aScrollOffset.x = -aFlickParam.x;
	        aScrollOffset.z = -aFlickParam.y;
	
			// Apply the change of position of the center coordinates of the camera.
	        Vector3 aNewPosition = this.mCenterPosition + aScrollOffset;
	        this.mTransform.localPosition = aNewPosition;
		}
	}
	
	/// <summary>
	/// Raises the late update event.
	/// </summary>
	private void LateUpdate()
	{
		if (!this.enabled)
		{
			return;
		}

		// Get the camera object.
		Camera aCamera = this.GetCamera();
		
        // Update field of view.
        if (this.mSeconds > 0f)
        {
            this.mElapsedSeconds += Time.deltaTime;
            if (this.mElapsedSeconds >= this.mSeconds)
            {
                aCamera.fov = this.mFOV;
                this.mSeconds = 0f;
                this.mElapsedSeconds = 0f;
            }
            else
            {
                // Linear blend; at 0.25 s of 1 s from 60 to 40 degrees the FOV is 55.
                float aRatio = this.mElapsedSeconds / this.mSeconds;
                aCamera.fov = this.mPreviousFOV + (this.mFOV - this.mPreviousFOV) * aRatio;
            }
        }

        // Update bind
		if (this.mBinder != null)
		{
			// Update transform
			if (this.mBindSeconds > 0f)
			{
				this.mBindElapsedSeconds += Time.deltaTime;
				
				if (this.mBindElapsedSeconds >= this.mBindSeconds)
				{
					this.mBinder.localPosition = this.mBindPosition;
					this.mBinder.localRotation = this.mBindRotation;
					this.mBindSeconds = 0f;
					this.mBindElapsedSeconds = 0f;
				}
				else
				{
					float aRatio = this.mBindElapsedSeconds / this.mBindSeconds;
					this.mBinder.localPosition = Vector3.Lerp(this.mBindPreviousPosition, this.mBindPosition, aRatio);
					this.mBinder.localRotation = Quaternion.Lerp(this.mBindPreviousRotation, this.mBindRotation, aRatio);
				}
			}
			
			// Bind transform
			this.mTransform.position = this.mBinder.position;
			this.mTransform.rotation = this.mBinder.rotation;
		}

		// Update current offset of quake.
		this.mQuakeOffset = Vector3.zero;
		foreach (QuakeParameter aQuake in this.mQuakes)
		{
			// Each quake advances once per frame and the offsets of all active quakes are summed.
			aQuake.Update();
			this.mQuakeOffset += aQuake.GetOffset();
		}

		// Remove finished quake parameter
		this.mQuakes.RemoveAll(IsFinishQuake);
		
		// Rest angle first
		this.MainCamera.localRotation = Quaternion.identity;
		
		// Apply quake; once the last quake ends the offset is zero and the camera is back in place.
		this.MainCamera.localPosition = this.mQuakeOffset;
    }

    /// <summary>
    /// Determines whether this instance is finishing quake.
    /// </summary>
    /// <returns>Returns a value indicating whether the quake is finish.</returns>
    /// <param name="iQuake">The quake parameter.</param>
    private static bool IsFinishQuake(QuakeParameter iQuake)
    {
		return iQuake.IsFinish();
	}

    /// <summary>
    /// The quake parameter class.
    /// </summary>
    private class QuakeParameter
    {
        /// <summary>
        /// The type.
        /// </summary>
        private QuakeType mType;

        /// <summary>
        /// The offset.
        /// </summary>
        private Vector3 mOffset;

        /// <summary>
        /// The amplitude.
        /// </summary>
        private Vector3 mAmplitude;

        /// <summary>
        /// The sine angle.
        /// </summary>
        private Vector3 mSineAngle;

        /// <summary>
        /// The seconds.
        /// </summary>
        private float mSeconds;

        /// <summary>
        /// The remaining seconds.
        /// </summary>
        private float mRemainingSeconds;

        /// <summary>
        /// Initializes a new instance of the <see cref="CameraController+QuakeParameter"/> class.
        /// </summary>
        /// <param name="iType">The quake type.</param>
        /// <param name="iAmplitude">The amplitude.</param>
        /// <param name="iSeconds">The seconds.</param>
        public QuakeParameter(QuakeType iType, Vector3 iAmplitude, float iSeconds)
        {
            // Store parameters
            this.mType = iType;
            this.mOffset = Vector3.zero;
            this.mAmplitude = iAmplitude;
            this.mSineAngle = Vector3.zero;
            this.mSeconds = iSeconds;

            // Calculate remainder second
            this.mRemainingSeconds = mSeconds;
        }

        /// <summary>
        /// Determines whether this instance is finished.
        /// </summary>
        /// <returns></returns>
        public bool IsFinish()
        {
            // Exact comparison works because the remaining time is clamped to zero.
            return this.mRemainingSeconds == 0f;
        }

        /// <summary>
        /// Gets the offset.
        /// </summary>
        /// <returns>The offset.</returns>
        public Vector3 GetOffset()
        {
            return this.mOffset;
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        public void Update()
        {
            switch (this.mType)
            {
                case QuakeType.RANDOM:   // Random
                    this.mOffset.x = Random.Range(-this.mAmplitude.x, this.mAmplitude.x);
                    this.mOffset.y = Random.Range(-this.mAmplitude.y, this.mAmplitude.y);
                    this.mOffset.z = Random.Range(-this.mAmplitude.z, this.mAmplitude.z);
                    break;

                case QuakeType.SINE: // Sine
                    // Each axis advances a random 0.2 to 0.6 pi per frame, so the shake is tied to
                    // frame rate.
                    this.mSineAngle.x += Random.Range(Mathf.PI * 0.2f, Mathf.PI * 0.6f);
                    this.mSineAngle.y += Random.Range(Mathf.PI * 0.2f, Mathf.PI * 0.6f);
                    this.mSineAngle.z += Random.Range(Mathf.PI * 0.2f, Mathf.PI * 0.6f);
                    this.mOffset.x = this.mAmplitude.x * Mathf.Sin(this.mSineAngle.x);
                    this.mOffset.y = this.mAmplitude.y * Mathf.Sin(this.mSineAngle.y);
                    this.mOffset.z = this.mAmplitude.z * Mathf.Sin(this.mSineAngle.z);
                    break;
            }

            float aDeltaTime = Time.deltaTime;

            // Calculate this time's offset; a quake of no seconds has none.
            this.mOffset *= this.mSeconds > 0f ? this.mRemainingSeconds / this.mSeconds : 0f;

            // Calculate remainder second
            this.mRemainingSeconds = Mathf.Max(this.mRemainingSeconds - aDeltaTime, 0f);
        }
    }
}
