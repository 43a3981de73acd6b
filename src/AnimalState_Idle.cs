/*
 * Plays the idle motion on entry. Each Update it leaves once a target exists, going to APPROACH or
 * to ACTION_000 depending on ActionType. A SUPPORT animal goes to ACTION_000 even without a
 * target.
 */
using UnityEngine;

/*
 * 動物のState
 * Idle状態
 */
public class AnimalState_Idle : EL_FSMState< ANIMAL_STATE, AnimalController >
{
	private const string MOTION_NAME = "idling000";
	
	private AnimalController mThis;
	
	public AnimalState_Idle ()
	{
	}

	#region implemented abstract members of EL_FSMState

	public override void Enter ()
	{
		// mThis is set only here, so Update depends on Enter having run first.
		mThis = GetThis();
		
		mThis.GetAnimation().CrossFade( MOTION_NAME );
	}
	
	public override void Update ()
	{
		if( mThis.GetTarget() != null )
		{
			if( mThis.ActionType == ACTION_TYPE.APPROACH )
			{
				mThis.ChangeState( ANIMAL_STATE.APPROACH );
			}
			else
			{
				mThis.ChangeState( ANIMAL_STATE.ACTION_000 );
			}
				
		}
		
		// This check runs after the target branch, so a SUPPORT animal with a target calls
		// ChangeState twice, both times with ACTION_000.
		if( mThis.ActionType == ACTION_TYPE.SUPPORT )
		{
			mThis.ChangeState( ANIMAL_STATE.ACTION_000 );
		}
	}

	#endregion
}
