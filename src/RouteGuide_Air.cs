/*
 * Drives a particle-emitting NavMeshAgent back and forth along an air route, from the object
 * tagged "Start_Air" to the one tagged "Goal_Air". Place looks up both points and starts
 * PlaceCoroutine. The coroutine hides the particles, moves the agent to the start, waits for its
 * path, and then shows the particles. Goal either starts another run or destroys the object once
 * mCurrentRoopCount passes mRoopCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*=========================================================================================
  クラス：ルートガイド_空
=========================================================================================*/
public class RouteGuide_Air : MonoBehaviour 
{
	//=====================================================================================
	// データメンバ
	//=====================================================================================
	private ParticleSystem mParticleSystem;
	private NavMeshAgent mNavMeshAgent;
	private Transform mStartPoint;
	private Transform mGoalPoint;
	private int mRoopCount;
	private int mCurrentRoopCount;



	//=====================================================================================
	// メンバ関数
	//=====================================================================================
	// ルートガイド配置
	public void Place ()
	{
		mStartPoint = GameObject.FindWithTag("Start_Air").transform;
		mGoalPoint = GameObject.FindWithTag("Goal_Air").transform;
		StartCoroutine(PlaceCoroutine(mStartPoint.position, mGoalPoint.position));
	}

	/// <summary>
	/// Emission and the agent are switched off before the move so the jump to the start is not
	/// drawn. The agent is re-enabled only after the move, so it starts from the new position.
	/// </summary>
	private IEnumerator PlaceCoroutine(Vector3 iPosition, Vector3 iDestination)
	{
		yield return null;
		mParticleSystem = GetComponentInChildren<ParticleSystem>();
		mParticleSystem.enableEmission = false;
		mNavMeshAgent.enabled = false;
		yield return new WaitForSeconds(1.5f);

		mNavMeshAgent.transform.position = iPosition;
		transform.LookAt(iDestination);
		mNavMeshAgent.enabled = true;
		mNavMeshAgent.SetDestination(iDestination);

		// Particles start only after the path has been computed and one more frame has passed.
		while (mNavMeshAgent.pathPending)
		{
			yield return null;
		}
		yield return null;
		++mCurrentRoopCount;
		mParticleSystem.enableEmission = true;
		mParticleSystem.Play();
	}

	// ゴールしたときのコールバック、ナビメッシュエージェントのメッセージ
	private void Goal()
	{
		// mCurrentRoopCount rises once per run, starting at 1. With mRoopCount 10, Goal restarts
		// after runs 1 to 10 and destroys the object after run 11.
		if (mCurrentRoopCount <= mRoopCount)
		{
			mParticleSystem.Stop();
			StartCoroutine(PlaceCoroutine(mStartPoint.position, mGoalPoint.position));
		}
		else
		{
			Destroy(gameObject);
		}
	}

	// 初期化
	private void Awake()
	{
		mNavMeshAgent				= GetComponent<NavMeshAgent>();
		mStartPoint					= null;
		mGoalPoint					= null;
		mRoopCount					= 10;
		mCurrentRoopCount			= 0;
		mParticleSystem				= null;
	}

	private void Start()
	{
		mParticleSystem = GetComponentInChildren<ParticleSystem>();
		mParticleSystem.enableEmission = false;
	}
}
