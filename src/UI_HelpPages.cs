/*
 * Sets up every help page, giving each its array index as page number.
 */
using UnityEngine;

public class UI_HelpPages : MonoBehaviour 
{
	public UI_HelpPage[] Pages = null;
	
	
	public void SetUp()
	{
		for(int i = 0; i < Pages.Length; ++i){
			Pages[i].SetUp(i);
		}
	}
}
