/*
 * Shows a 3D preview of an animal. UpdateModel clears the UnitLocator's children, instantiates the
 * model for the given level under it, and sets scale and flick rotation according to the scene.
 * Clean clears the children again and turns rotation off. mAnimal keeps the last animal passed in.
 */
using UnityEngine;

public class UI_AnimalModel : MonoBehaviour
{
	public Transform UnitLocator;
	public Transform UnitScaler;
	public Material  MaterialAnimalLock;
	public EL_FlickRotation FlickRotation;

	private Animal mAnimal;

	void Awake()
	{
		if (FlickRotation != null) FlickRotation.enabled = false;
	}

	public Animal GetAnimal()
	{
		return mAnimal;
	}

	public void UpdateModel(Animal iAnimal, int iLevel)
	{
		mAnimal = iAnimal;
		
		Transform[] Transforms = UnitLocator.GetComponentsInChildren<Transform>();
		foreach (Transform iTransform in Transforms) {
			// GetComponentsInChildren includes the locator itself, so it is skipped and only its
			// descendants are destroyed.
			if (iTransform != UnitLocator) {
				Destroy(iTransform.gameObject);
			}
		}

		Transform Unit = iAnimal.GetModelResource(iLevel);
		if (Unit == null) return;

		float scale = 0.0f;
		if(SceneManager.GetCurrentScene() == Game.Scene.BOOK) {
			scale = 150.0f;
			FlickRotation.transform.localRotation = Quaternion.identity;
			FlickRotation.enabled = true;
		}
		else {
			// Outside the book scene, ID 1 gets 90 and every other ID gets 120.
			scale = iAnimal.ID == 1?90.0f:120.0f;
			if (FlickRotation != null) FlickRotation.enabled = false;
		}
		UnitScaler.localScale = new Vector3( scale, scale, 1.0f );
		
		Transform copyUnit = (Transform) Transform.Instantiate( Unit );
		Unit = null;
		// The prefab's local scale is saved before reparenting and put back afterward, so the copy
		// keeps it under the locator.
		Vector3 scl = copyUnit.localScale;
		copyUnit.parent = UnitLocator;
		copyUnit.localPosition = Vector3.zero;
		copyUnit.localRotation = Quaternion.Euler(Vector3.up*200);
		copyUnit.localScale = scl;

		MeshRenderer[] meshRenders = copyUnit.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer renderer in meshRenders )
		{
			// Every mesh goes on the UI layer for the preview.
			renderer.gameObject.layer = (int)Game.Layer.UI;
			// Unlocked animals keep their material; locked ones get MaterialAnimalLock on every
			// mesh.
			renderer.sharedMaterial = iAnimal.IsUnlocked ()? renderer.material : MaterialAnimalLock;
		}
	}

	public void Clean()
	{
		Transform[] Transforms = UnitLocator.GetComponentsInChildren<Transform>();
		foreach (Transform iTransform in Transforms) {
			if (iTransform != UnitLocator) {
				Destroy(iTransform.gameObject);
			}
		}

		if (FlickRotation != null) FlickRotation.enabled = false;
	}
}
