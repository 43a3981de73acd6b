using UnityEngine;

/// <summary>
/// The crystal class.
/// </summary>
public class Crystal : MonoBehaviour
{
	/// <summary>
	/// Stores the navigation mesh agent.
	/// </summary>
	private NavMeshAgent mNavMeshAgent;

	/// <summary>
	/// Stores a enemy which controls this object.
	/// </summary>
	private EnemyController mEnemyController;

	/// <summary>
	/// Stores the target position.
	/// </summary>
	private Transform mTrace;

	/// <summary>
	/// Stores the slot position.
	/// </summary>
	private Transform mSlot;

	/// <summary>
	/// Stores a value indicating whether is in the nest.
	/// </summary>
	private bool mIsTakeIn;

	/// <summary>
	/// Stores a value indicating whether to slot.
	/// </summary>
	private bool mIsToSlot;

	/// <summary>
	/// The position of trace point.
	/// </summary>
	private Vector3 mTracePosition;

	/// <summary>
	/// Determines whether is stolen.
	/// </summary>
	/// <returns>A value indicating whether is stolen.</returns>
	public bool IsStole()
	{
		// A crystal counts as stolen only while its carrier is alive; a dead carrier frees it.
		return this.mEnemyController != null && !this.mEnemyController.IsDead();
	}

	/// <summary>
	/// Gets the thief.
	/// </summary>
	/// <returns>The thief.</returns>
	public EnemyController GetThief()
	{
		return this.mEnemyController;
	}

	/// <summary>
	/// Setup the specified slot.
	/// </summary>
	/// <param name="iSlot">The slot.</param>
	public void SetUp(Transform iSlot)
	{
		this.mSlot = iSlot;
		this.transform.position = this.mSlot.position;
	}

	/// <summary>
	/// To the slot.
	/// </summary>
	public void ToSlot()
	{
		if (this.mSlot == null)
		{
			return;
		}

		if (this.mIsToSlot)
		{
			return;
		}

		// The agent is re-enabled here because TakeOut turned it off.
		if (!this.mNavMeshAgent.enabled)
		{
			this.mNavMeshAgent.enabled = true;
		}

		NavMeshHit aNavMeshHit;
		if (this.mNavMeshAgent.FindClosestEdge(out aNavMeshHit))
		{
			// Force move.
			this.mNavMeshAgent.transform.position = aNavMeshHit.position;

			// Discover the route.
			this.mNavMeshAgent.SetDestination(this.mSlot.position);

			// If can to move, reset transform.
			if (this.mNavMeshAgent.hasPath)
			{
				// When a path exists, the crystal returns to its last traced position and the move
				// is marked started; otherwise it retries next frame.
				this.mNavMeshAgent.transform.position = this.mTracePosition;
				this.mIsToSlot = true;
			}
		}
	}

	/// <summary>
	/// Take out from the slot as the destination iTrace.
	/// </summary>
	/// <param name="iEnemy">The enemy controller.</param>
	/// <param name="iTrace">The trace position.</param>
	public void TakeOut(EnemyController iEnemy, Transform iTrace)
	{
		if (this.IsStole())
		{
			return;
		}

		// Only a crystal taken from its slot counts; one dropped by a dead carrier is counted already.
		if (this.mIsTakeIn)
		{
			BattleManager.AddStoleEnergy(1);
		}

		// Reel
		this.mIsTakeIn = false;
		this.mIsToSlot = false;

		// Disable nav mesh
		this.mNavMeshAgent.enabled = false;

		// Set target
		this.mEnemyController = iEnemy;
		this.mTrace = iTrace;
	}

	/// <summary>
	/// Take in to the slot.
	/// </summary>
	public void TakeIn()
	{
		if (this.IsStole())
		{
			return;
		}

		if (this.mIsTakeIn)
		{
			return;
		}

		// Reel
		this.mIsTakeIn = true;
		this.mIsToSlot = false;

		// Reset target
		this.mEnemyController = null;
		// Tracing the slot makes Update pull the crystal home.
		this.mTrace = this.mSlot;

		BattleManager.AddStoleEnergy(-1);
	}

	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="iCollider">I collider.</param>
	private void OnTriggerEnter(Collider iCollider)
	{
		if (this.IsStole())
		{
			return;
		}

		EnemyController aEnemyController = iCollider.transform.GetComponent<EnemyController>();

		if (aEnemyController != null)
		{
			// Enemies decide whether to take the crystal; it is only offered while not being
			// carried.
			aEnemyController.SendMessage("ContactCrystal", this);
		}
	}

	/// <summary>
	/// Raises the update event.
	/// </summary>
	private void Update()
	{
		if (this.mTrace == null)
		{
			this.ToSlot();
		}
		else
		{
			// Revise position.
			if (!this.mNavMeshAgent.enabled && Vector3.Distance(this.mTrace.position, this.transform.position) > 0.1f)
			{
				// Eases toward the target at 15 times delta time of the distance per frame,
				// snapping once within 0.1 or while the agent is on.
				this.transform.position = Vector3.Lerp(this.transform.position, mTrace.position, 15f * Time.deltaTime);
			}
			else
			{
				this.transform.position = this.mTrace.position;
			}

			this.mTracePosition = this.transform.position;
		}
	}

	/// <summary>
	/// Raises the awake event.
	/// </summary>
	private void Awake()
	{
		this.mNavMeshAgent = this.GetComponent<NavMeshAgent>();
		this.mEnemyController = null;
		this.mSlot = null;
		this.mTrace = null;
		this.mIsToSlot = false;
	}
}
