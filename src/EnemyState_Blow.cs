/*
 * Knockback state. It turns off the enemy's NavMeshAgent, flies the enemy along a ballistic arc to
 * its knockback point, and on landing requests APPROACH; Exit puts it on that point and calls
 * Place.
 */
using UnityEngine;

public class EnemyState_Blow : EL_FSMState<ENEMY_STATE,EnemyController>
{
	EnemyController mThis;
	private Vector3 mVelocity;
	private float mSeconds;
	private Vector3 mDirection;
	private Vector3 mLandingPosition;
	private bool mIsLanded;

	public override void Enter()
	{
		mIsLanded = false;
		
		mThis = GetThis();
		mThis.GetNavMeshAgent().enabled = false;
		
		mLandingPosition = mThis.GetNockbackPoint();
		
		//斜方投射
		Vector3 aPositionOrigin = mThis.transform.position;
		Vector3 aGravity = Physics.gravity;
		Vector3 aPositionVector = mLandingPosition-aPositionOrigin;
		aPositionVector.y = 0.0f;
		mVelocity = aPositionVector.normalized*10.0f;
		float aSecond = aPositionVector.magnitude/10.0f;
		// This solves y0 + vy·t + ½g·t² = target y. Example: 20 units away at equal height gives t
		// = 2 and, with gravity -9.81, vy = 9.81.
		mVelocity.y = (mLandingPosition.y-(aPositionOrigin.y+0.5f*aGravity.y*(aSecond*aSecond)))/aSecond;
	}
	
	public override void Update()
    {
		if( mIsLanded )
		{
			return;
		}
		
		mVelocity += Physics.gravity*Time.deltaTime;
		
		// Landing happens within 1.5 units, then the enemy snaps to the exact point.
		if( Vector3.Distance(mLandingPosition, mThis.transform.position) > 1.5f )
		{
			mThis.transform.position += mVelocity*Time.deltaTime;
		}
		else
		{	
			mIsLanded = true;
			mThis.transform.position = mThis.GetNockbackPoint();
			mThis.ChangeState(ENEMY_STATE.APPROACH);
		}
	}
	
	public override void Exit()
	{
		base.Exit();
		mThis.transform.position = mThis.GetNockbackPoint();
		mThis.Place();
	}
}
