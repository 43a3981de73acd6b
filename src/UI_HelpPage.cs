/*
 * Fills a help page's description and text labels from localized strings keyed by page index and
 * label position.
 */
using UnityEngine;

public class UI_HelpPage : MonoBehaviour 
{
	public SpriteText Description = null;
	public SpriteText[] Texts = null;
	
	
	public void SetUp(int iHelpIndex)
	{
		string key = string.Format("Help_Description_{0:000}", iHelpIndex);
		Description.Text = GameStrings.GetString(key);
		
		for (int i = 0; i < Texts.Length; ++i){
			// Example: page 7, label 3 reads the key Help_Text_007_03.
			key = string.Format("Help_Text_{0:000}_{1:00}", iHelpIndex, i);
			Texts[i].Text = GameStrings.GetString(key);
		}
	}
}
