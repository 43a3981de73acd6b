/*
 * Starts the game. Awake caps the frame rate, spawns the listed prefabs and makes sure a camera
 * controller and a menu camera locator exist and survive scene loads. Start then requests
 * FirstScene and removes this object.
 */
using UnityEngine;

public class GameInitializer : MonoBehaviour {

	// 初期シーン.
	public Game.Scene FirstScene;

	public GameObject[] Objects;

	// 初期化する.
	private void Awake () {
		Application.targetFrameRate = 60;
		foreach (GameObject obj in Objects) {
			if (obj == null) {
				continue;

			}
			GameObject instance = (GameObject)Instantiate(obj);
			// Restores the prefab's name, dropping the (Clone) suffix Unity adds to instances.
			instance.name = obj.name;
		}

		// カメラコントローラ.
		GameObject cameraObject = GameObject.FindWithTag ("CameraController");
		if (cameraObject == null) {
			Transform controller = (Transform)Resources.Load("Objects/CameraController", typeof(Transform));
			Instantiate(controller, Vector3.zero, Quaternion.identity);
			controller = null;
		}
		// Both an object found by tag and a newly created controller are kept alive here through
		// CameraController's instance.
		DontDestroyOnLoad (CameraController.GetInstance().gameObject);

		// メニュー用カメラロケータ.
		GameObject locatorObject = GameObject.FindWithTag ("CameraLocator_Menu");
		if (locatorObject == null) {
			Transform locator = (Transform)Resources.Load("Objects/CameraLocator_Menu", typeof(Transform));
			Transform locatorInstance = (Transform)Instantiate(locator, Vector3.zero, Quaternion.identity);
			locatorObject = locatorInstance.gameObject;
			locator = null;
		}
		DontDestroyOnLoad (locatorObject);
	}

	// 開始する.
	private void Start () {
		SceneManager.RequestScene (FirstScene, true);
		// Awake has already run by now, so the spawned objects exist before the scene request.
		Destroy (gameObject);
	}
}
