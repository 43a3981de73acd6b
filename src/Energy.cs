/*
 * Moves an energy particle. It rises at one unit per second for FloatingSeconds, hangs still for
 * half a second, then launches along an arc to 1.5 units above the crystal holder. On arrival it
 * stops its particles and is destroyed a second later.
 */
using UnityEngine;

public class Energy : MonoBehaviour
{
	public float FloatingSeconds;
	public float FirstSpeed;
	public Vector3 Gravity = Physics.gravity;
	private Vector3 mVelocity;
	private Vector3 mCrystalPosition;
	private float mSeconds;
	private bool mIsFloated = false;
	
	private void Update()
	{
		if( !mIsFloated )
		{
			// Example with FloatingSeconds 2: it rises while the timer is 2 or less, holds still
			// until 2.5, then launches.
			if( mSeconds <= FloatingSeconds )
			{
				transform.position = transform.position + Vector3.up*Time.deltaTime;
			}
			else if( mSeconds >= FloatingSeconds+0.5f )
			{
				mIsFloated = true;
			}
			
			if( mIsFloated )
			{
				Transform aCrystalHolder = BattleManager.GetMapManager().GetCrystalHolder();
				mCrystalPosition = aCrystalHolder.position+Vector3.up*1.5f;
				
				//斜方投射
				Vector3 aPositionOrigin = transform.position;
				Vector3 aPositionVector = mCrystalPosition-aPositionOrigin;
				aPositionVector.y = 0.0f;
				mVelocity = aPositionVector.normalized*FirstSpeed;
				float aSecond = aPositionVector.magnitude/FirstSpeed;
				// Same solve as the enemy knockback, with FirstSpeed as the horizontal speed: 8
				// units at FirstSpeed 4 gives t = 2.
				mVelocity.y = (mCrystalPosition.y-(aPositionOrigin.y+0.5f*Gravity.y*(aSecond*aSecond)))/aSecond;
			}
			
			mSeconds += Time.deltaTime;
			return;
		}
		
		// Arrival is within 1 unit. Position moves before velocity gains gravity each frame.
		if( Vector3.Distance(mCrystalPosition, transform.position) > 1.0f )
		{
			transform.position += mVelocity*Time.deltaTime;
			mVelocity += Gravity*Time.deltaTime;
		}
		else
		{
			GetComponentInChildren<ParticleSystem>().Stop();
			Destroy(gameObject, 1.0f);
		}
	}
	
	private void Awake()
	{
		mIsFloated = false;
	}
}
