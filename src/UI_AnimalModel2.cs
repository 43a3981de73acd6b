/*
 * Shows a level-1 animal model under UnitLocator and tracks the single copy in mModel, so the next
 * UpdateModel destroys only that copy before building a new one. Scale is chosen per animal ID,
 * with 90 as the default, and locked animals get MaterialAnimalLock on every mesh.
 */
using UnityEngine;

public class UI_AnimalModel2 : MonoBehaviour
{
	public Transform UnitLocator;
	public Transform UnitScaler;
	public Material  MaterialAnimalLock;

	private Animal mAnimal;
	private Transform mModel;

	public Animal GetAnimal()
	{
		return mAnimal;
	}

	public void UpdateModel(Animal iAnimal)
	{
		mAnimal = iAnimal;

		// If the new animal has no model, the old one is still destroyed and nothing replaces it.
		if (mModel != null) Destroy (mModel.gameObject);

		Transform Unit = iAnimal.GetModelResource(1);
		if (Unit == null) return;

		float scale = 80.0f;
		switch( mAnimal.ID ) {
		case 16:	scale = 100.0f;	break;
		case 10:	scale = 90.0f;	break;
		case 14:	scale = 150.0f;	break;
		case 5: 	scale = 120.0f;	break;
		case 7: 	scale = 100.0f;	break;
		case 12:	scale = 150.0f;	break;
		default:	scale = 90.0f;	break;
		}
		UnitScaler.localScale = new Vector3( scale, scale, 1.0f );
		
		mModel = (Transform) Transform.Instantiate( Unit );
		Unit = null;
		Vector3 scl = mModel.localScale;
		mModel.parent = UnitLocator;
		mModel.localPosition = Vector3.zero;
		mModel.localRotation = Quaternion.Euler(Vector3.up*200);
		mModel.localScale = scl;

		MeshRenderer[] meshRenders = mModel.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer renderer in meshRenders )
		{
			renderer.gameObject.layer = (int)Game.Layer.UI;
			renderer.sharedMaterial = iAnimal.IsUnlocked ()? renderer.material : MaterialAnimalLock;
		}
	}

	public void Clean()
	{
		// Unlike UpdateModel, this removes every descendant of the locator, not just mModel.
		Transform[] Transforms = UnitLocator.GetComponentsInChildren<Transform>();
		foreach (Transform iTransform in Transforms) {
			if (iTransform != UnitLocator) {
				Destroy(iTransform.gameObject);
			}
		}
	}
}
