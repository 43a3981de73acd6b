/*
 * A slow effect on one animal: Update multiplies the given speed by the rate while time remains
 * and counts the seconds down.
 */
using UnityEngine;

public class Slow
{
	private AnimalController mAnimal;

	// 倍
	private float mSlowRate;
	// 秒
	private float mSlowSeconds;

	public Slow( AnimalController iAnimal, float iSlowRate, float iSlowSeconds )
	{
		mAnimal			= iAnimal;
		mSlowRate		= iSlowRate;
		mSlowSeconds	= iSlowSeconds;
	}

	public AnimalController GetAnimal()
	{
		return mAnimal;
	}

	public bool IsFinish()
	{
		return mSlowSeconds <= 0.0f;
	}

	/// <summary>
	/// Example: rate 0.5 over 1 second turns speed 10 into 5 on each call until the time runs out,
	/// then passes 10 through unchanged.
	/// </summary>
	public float Update( float iSpeed, float iDeltaTime )
	{
		if(IsFinish())	return iSpeed;

		mSlowSeconds -= iDeltaTime;

		// 速度を減らす
		return iSpeed * mSlowRate;
	}
}
