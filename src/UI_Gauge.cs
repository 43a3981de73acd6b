/*
 * Shows a fraction as a horizontal bar by resizing the GaugeValue button and shifting it so its
 * left edge stays fixed. Awake records the full width and treats the bar as full at 1.0, so later
 * values scale that width.
 */
using UnityEngine;

public class UI_Gauge : MonoBehaviour 
{
	public UIButton GaugeValue = null;

	private float mWidth = 0.0f;

	private float mValue = 0.0f;



	///==================================================================
	///     Function //関数
	///==================================================================
	public void SetValue(float iValue)
	{
		// A value equal to the last one is ignored; since Awake starts at 1.0, SetValue(1.0)
		// before any other value leaves the authored size.
		if (iValue == mValue){
			return;
		}

		GaugeValue.transform.localPosition = GetPosition(iValue);
		GaugeValue.SetSize(mWidth * iValue, GaugeValue.height);

		mValue = iValue;
	}


	/// <summary>
	/// Right edge of the bar for a value: in the example below, -50 plus half of 100 gives 0.
	/// </summary>
	public Vector3 GetRight(float iValue)
	{
		Vector3 position = GetPosition(iValue);
		position.x += GetWidth(iValue) * 0.5f;
		
		return position;
	}


	Vector3 GetPosition()
	{
		return GetPosition(mValue);
	}

	/// <summary>
	/// The full bar sits at local x 0; shifting left by half the lost width keeps the left edge in
	/// place. Example: full width 200 and value 0.5 give width 100 and x -50, so the left edge
	/// stays at -100.
	/// </summary>
	Vector3 GetPosition(float iValue)
	{
		float width = GetWidth(iValue);
		float over = (mWidth - width) * 0.5f;

		Vector3 position = GaugeValue.transform.localPosition;
		position.x = -over;
		return position;
	}

	float GetWidth()
	{
		return GetWidth(mValue);
	}

	float GetWidth(float iValue)
	{
		return mWidth * iValue;
	}



	///==================================================================
	///     Main //メイン
	///==================================================================
	void Awake()
	{
		mWidth = GaugeValue.width;
		mValue = 1.0f;
	}
}
