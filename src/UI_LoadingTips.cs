/*
 * On load, shows a random tip only when the requested scene is the battle scene, and an empty
 * label otherwise.
 */
using UnityEngine;

public class UI_LoadingTips : MonoBehaviour 
{
	public int TipsCount = 0;
	public SpriteText Tips = null;
	
	void Awake()
	{
		if(SceneManager.GetRequestScene() == Game.Scene.BATTLE){
			// The integer Random.Range excludes its upper bound, so TipsCount 5 gives keys
			// Loading_Tips_000 to Loading_Tips_004.
			int index = Random.Range(0, TipsCount);
			string key = string.Format("Loading_Tips_{0:000}", index);
			Tips.Text = GameStrings.GetString(key);
		}else{
			Tips.Text = string.Empty;
		}
	}
}
