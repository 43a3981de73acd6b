using UnityEngine;

public class CameraQuake : MonoBehaviour
{
	/// <summary>
	/// The type.
	/// </summary>
	public QuakeType Type;

	/// <summary>
	/// The amplitude.
	/// </summary>
	public Vector2 Amplitude;
	
	/// <summary>
	/// The seconds.
	/// </summary>
	public float Seconds;

	/// <summary>
	/// The delay.
	/// </summary>
	public float Delay;

	/// <summary>
	/// The elapsed seconds.
	/// </summary>
	private float mElapsedSeconds;

    /// <summary>
    /// Raises the awake event.
    /// </summary>
    private void Awake()
    {
		this.mElapsedSeconds = 0f;
	}
	
	/// <summary>
	/// Raises the update event.
	/// </summary>
	private void Update()
	{
		// The quake is requested once after the delay and then the component disables itself; with
		// no camera it is skipped.
		if (this.mElapsedSeconds >= this.Delay)
		{
			CameraController aCamera = CameraController.GetInstance();
			
			if (aCamera != null)
			{
				aCamera.Quake(this.Type, this.Amplitude, this.Seconds);
			}

			this.enabled = false;
		}

		this.mElapsedSeconds += Time.deltaTime;
	}
}
