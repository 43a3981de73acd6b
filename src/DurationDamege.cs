/*
 * A damage-over-time record for one animal that counts its remaining seconds down as GetDamage is
 * called.
 */
using UnityEngine;

public class DurationDamege
{
	private AnimalController mAnimal;

	private float mDamage;

	// 残り秒
	private float mRemainingSeconds;

	public DurationDamege( AnimalController iAnimal, float iDamage, float iSeconds )
	{
		mAnimal = iAnimal;
		mDamage = iDamage;
		mRemainingSeconds = iSeconds;
	}

	public AnimalController GetAnimal()
	{
		return mAnimal;
	}

	public bool IsFinish()
	{
		return mRemainingSeconds <= 0.0f;
	}

	/// <summary>
	/// Returns the full damage on each call, not scaled by the step. Example: 1 second with steps
	/// of 0.4 returns damage three times (1.0, 0.6 and 0.2 left), then 0.
	/// </summary>
	public float GetDamage( float iDeltaTime )
	{
		if(IsFinish() )
		{
			return 0.0f;
		}

		mRemainingSeconds -= iDeltaTime;

		return mDamage;
	}
}
