/*
 * Hides an item behind a crystal and reveals it once. Setup sets every renderer under ItemLocator
 * to alpha 0 and clears the opened flag; Open grows and fades out the crystal while fading the
 * item in, each over one second, and does nothing again until Setup runs.
 */
using UnityEngine;
using System.Collections;

public class UI_DailyCrystal : MonoBehaviour 
{
	public GameObject Crystal = null;
	public GameObject ItemLocator = null;
	
	private bool mIsOpened = false;
	
	
	public void Setup()
	{
		mIsOpened = false;
		
		// Renderer.material gives each renderer its own material instance, so the alpha change
		// does not touch the shared asset.
		foreach (Renderer renderer in ItemLocator.GetComponentsInChildren<Renderer>()){
			Color color = renderer.material.color;
			color.a = 0.0f;
			renderer.material.color = color;
		}
	}
	
	public void Open()
	{
		if (mIsOpened){
			return;
		}
		
		if (Crystal != null){
			Hashtable hash = iTween.Hash();
			hash.Add("scale", Vector3.one * 1.2f);
			hash.Add("time", 1.0f);
			hash.Add("easetype", iTween.EaseType.linear);
			iTween.ScaleTo(Crystal, hash);
			
			hash = iTween.Hash();
			hash.Add("alpha", 0.0f);
			hash.Add("time", 1.0f);
			hash.Add("easetype", iTween.EaseType.linear);
			iTween.FadeTo(Crystal, hash);
		}
		
		Hashtable properties = iTween.Hash();
		properties.Add("alpha", 1.0f);
		properties.Add("time", 1.0f);
		properties.Add("easetype", iTween.EaseType.linear);
		iTween.FadeTo(ItemLocator, properties);
		
		mIsOpened = true;
	}

	void Awake() 
	{
		Setup();
	}
}
