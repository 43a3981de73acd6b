/*
 * Base state for every scene in the SceneManager's state machine. Enter runs SceneInitialize and
 * then tells the manager the scene has started. The INTERRUPT_LOADING_START interrupt runs
 * SceneTerminate, destroys the scene root's children, and asks the manager to switch to the
 * requested scene. All coroutines run on the owning SceneManager object. Subclasses override
 * SceneInitialize, SceneTerminate and Interrupt. SetUpMenuBackground builds the shared book map
 * background.
 */
using UnityEngine;
using System.Collections;

/*=========================================================================================
  ベースクラス：シーン
=========================================================================================*/
public class Scene : EL_FSMState<Game.Scene, SceneManager>
{
	//=====================================================================================
	// データメンバ
	//=====================================================================================
	public const int INTERRUPT_FADE_OUT_START = 1;
	public const int INTERRUPT_FADE_OUT_FINISH = 2;
	public const int INTERRUPT_LOADING_START = 3;
	public const int INTERRUPT_LOADING_FINISH = 4;
	public const int INTERRUPT_FADE_IN_START = 5;
	public const int INTERRUPT_FADE_IN_FINISH = 6;



	//=====================================================================================
	// メンバ関数
	//=====================================================================================
	// 開始処理、
	// シーンを構築する、
	// 開始と同時にコールする
	protected virtual IEnumerator SceneInitialize()
	{
		yield return null;
	}

	// 終了処理、
	// シーンを破棄する前にコールする
	protected virtual IEnumerator SceneTerminate()
	{
		yield return null;
	}

	// 開始
	public sealed override void Enter()
	{
		GetThis().StartCoroutine(EnterProcess());
	}

	// 終了
	public sealed override void Exit()
	{
		// このオーバーライドを使わないでください。
		// SceneManager に裁定を行わせるとタイミングがずれて、破棄されるべき Transform が残ってしまう場合がある
	}

	// 開始処理プロセス
	public IEnumerator EnterProcess()
	{
		// 開始処理
		yield return GetThis().StartCoroutine(SceneInitialize());


		// 開始
		GetThis().SceneStart();
	}

	// 終了処理プロセス
	private IEnumerator ExitProcess()
	{
		// 終了処理
		yield return GetThis().StartCoroutine(SceneTerminate());

		// シーン破棄
		yield return GetThis().StartCoroutine(GetThis().DestroyScene(GetID()));

		// 終了
		GetThis().SceneTerminate();
	}

	// 割り込み
	public override int Interrupt(int iParameter)
	{
		// 読み込み開始で終了処理開始
		if (iParameter == INTERRUPT_LOADING_START)
		{
			GetThis().StartCoroutine(ExitProcess());
		}

		return 1;
	}

	// メニューバック
	public void SetUpMenuBackground()
	{
		// The map is parented under the current scene root, so DestroyScene removes it with the
		// rest of the scene.
		Transform aPrefab = Resources.Load("Maps/Map_Book", typeof(Transform)) as Transform;
		Transform aMap = SceneManager.Instantiate(aPrefab, Vector3.zero, Quaternion.identity);
		aPrefab = null;

		// オブジェクト
		MeshRenderer[] zMeshs = aMap.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer zMesh in zMeshs)
		{
			int aPrefixLength = "ground_".Length;
			// The length check keeps Substring from throwing on short names. "ground_01" and an
			// exact "ground" get a MeshCollider, a fully frozen Rigidbody and the GROUND layer;
			// "grass" does not.
			if (zMesh.name.Length >= aPrefixLength && zMesh.name.Substring(0, aPrefixLength) == "ground_")
			{
				zMesh.gameObject.AddComponent<MeshCollider>();
				Rigidbody aRigidbody = zMesh.gameObject.AddComponent<Rigidbody>();
				aRigidbody.constraints =
					RigidbodyConstraints.FreezePositionX |
					RigidbodyConstraints.FreezePositionY |
					RigidbodyConstraints.FreezePositionZ |
					RigidbodyConstraints.FreezeRotation;
				zMesh.gameObject.layer = (int)Game.Layer.GROUND;
			}
			else if (zMesh.name == "ground")
			{
				zMesh.gameObject.AddComponent<MeshCollider>();
				Rigidbody aRigidbody = zMesh.gameObject.AddComponent<Rigidbody>();
				aRigidbody.constraints =
					RigidbodyConstraints.FreezePositionX |
					RigidbodyConstraints.FreezePositionY |
					RigidbodyConstraints.FreezePositionZ |
					RigidbodyConstraints.FreezeRotation;
				zMesh.gameObject.layer = (int)Game.Layer.GROUND;
			}
		}



		// 本
		var aAnimals = Animals.GetAnimals();
		for (int i = 0; i < aAnimals.Length; ++i)
		{
			if (!aAnimals[i].IsUnlocked()) continue;

			// Only unlocked animals get a book object. An ID of 7 loads
			// "BookObjects/Book_Animal_007".
			string aName = string.Format("BookObjects/Book_Animal_{0:000}", aAnimals[i].ID);
			Transform zPrefab = Resources.Load(aName, typeof(Transform)) as Transform;
			Transform zObject = SceneManager.Instantiate(zPrefab, Vector3.zero, Quaternion.identity);
			zObject.GetComponent<Animal_Book>().Setup();
		}
	}

}
