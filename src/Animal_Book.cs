/*
 * Shows a display animal that loads its model by AnimalID and wanders around a home point. Setup
 * spawns the model, starts an idle or run clip, places the object at OriginalPosition and
 * OriginalRotation, and picks a first target. Update does nothing until Setup has produced a
 * model. It pulls ground animals down while airborne and, for moving types, walks toward the
 * target. At the target it waits, picking a new target at random. SetPause freezes or resumes
 * whichever clip is playing.
 */
using UnityEngine;

public class Animal_Book : MonoBehaviour {

	public int		AnimalID;
	public MOVE_TYPE MoveType;
	public float	MoveRange;
	public float	Speed;

	public Vector3	OriginalPosition;
	public Vector3	OriginalRotation;

	private bool	mIsPause;
#region MONOBEHAVIOUR METHODS

	private Transform		mModelTransform;
	private CharacterController mCharacterController;
	private Animation		mAnimation;

	private Vector3			mOriginalPosition;
	private Vector3			mMovePosition;

	private void	SetPause(bool iIs){
		mIsPause	= iIs;

		// Pausing sets the clip speed to 0, and resuming sets it back to 1.
		float speed	= mIsPause ? 0f : 1f;
		if (MoveType == MOVE_TYPE.NONE){
			mAnimation["idling000"].speed	= speed;
			// 固定なのでスルー
		}else{
			// 配置時にどちらでスタートしたか分からないので
			if (mAnimation.IsPlaying("run000")){
				mAnimation["run000"].speed	= speed;
			}else
			if (mAnimation.IsPlaying("idling000")){
				mAnimation["idling000"].speed	= speed;
			}
		}
	}

	public void	Setup(){
		Animal						animal	= Animals.GetAnimal(AnimalID);
		
		Transform					original= animal.GetModelResource(1);
		if (original == null){return;}
		
		mModelTransform						= SceneManager.Instantiate<Transform>(original, transform.position, transform.rotation);
		original							= null;
		mModelTransform.parent				= transform;
		mModelTransform.localPosition		= Vector3.zero;
		mModelTransform.localRotation		= Quaternion.identity;
		
		mAnimation							= mModelTransform.GetComponentInChildren<Animation>();
		
		// Flyers start in the run clip; other types start idle.
		string	clipName	= MoveType == MOVE_TYPE.FLY ? "run000" : "idling000";
		mAnimation.Play(clipName);
		transform.position			= OriginalPosition;
		transform.rotation			= Quaternion.Euler(OriginalRotation);

		mMovePosition				= GetNextPosition();
	}
	private Vector3 GetNextPosition(){
		return
			new Vector3(Random.Range(-MoveRange, MoveRange), 0, Random.Range(-MoveRange, MoveRange)) + OriginalPosition;
	}
	void	Update(){
		if (mIsPause){
			return;
		}

		if (mModelTransform == null){
			return;
		}

		//地表にいない時のみ確認
		if (MoveType != MOVE_TYPE.FLY && !mCharacterController.isGrounded){
			// はやっ！
			mCharacterController.Move(Vector3.down * 9.0f);
		}
		
		// 移動しないタイプはここまで
		if( MoveType == MOVE_TYPE.NONE)
			return;

		Vector3		pos		= transform.position;
		// Height is flattened to the target's, so arrival is judged on horizontal distance (within
		// 0.5).
		pos.y	= mMovePosition.y;

		if (Vector3.Distance(mMovePosition, pos) <= 0.5f){

			// Random.Range on ints excludes the maximum, so this draws 0 to 99 and succeeds with a
			// 1 in 100 chance per frame at the target.
			if (Random.Range(0, 100) < 1){
				// 1% で次の位置を取得
				mMovePosition = GetNextPosition();

				if (!mAnimation.IsPlaying("run000")){
					mAnimation.Play("run000");
				}

			}else{
				//なんかぬるぬるしない(待機フレームがないとき)もう一度再生すればいい
				if (MoveType != MOVE_TYPE.FLY && !mAnimation.IsPlaying("idling000")) {
					mAnimation.Play("idling000");
				}
			}

		}else{

			// 高度が同じなら見てもらう
			Vector3		look	= mMovePosition;
			look.y				= transform.position.y;
			transform.LookAt(look);

			// Moves at Speed units per second toward the target, including any height difference.
			mCharacterController.Move((mMovePosition - transform.position).normalized * Speed * Time.deltaTime);
		}

	}
	void Awake(){
		mIsPause			= false;
		mCharacterController= GetComponent<CharacterController>();

		mAnimation			= null;
	}

#endregion
}
