/*
 * Pushes a tint to UIButton and SpriteText components, either on this object alone or on this
 * object and all its children, and can replace the whole color or only one channel. With IsUpdate
 * set, Update reapplies the inspector color every frame, so a color set through the other methods
 * is overwritten on the next frame. The channel setters read each component's current color and
 * change one field, leaving the others as they were.
 */
using UnityEngine;

public class UI_Color : MonoBehaviour
{
	public bool IsUpdate = false;
	public Color color = Color.white; // インスペクタで変更する

	/// <summary>
	/// Picks between children-included and self-only only in SetColor; SetRGB, SetAlpha and the
	/// single-channel setters always include children whatever this flag says.
	/// </summary>
	public bool RecursiveChildren = true;

	///------------------------------------------------------------------
	///     Update //更新処理
	///------------------------------------------------------------------
	void Update() 
	{
		if(enabled == false){ return;}
		if(IsUpdate == false){ return;}
		SetColor(color); //ここで実際に色をセット
	}
	

	/// <summary>
	/// Sets the full color, alpha included; in the self-only branch a missing UIButton or
	/// SpriteText on this object is skipped.
	/// </summary>
	public void SetColor(Color iColor)
	{
		//セットする
		if(RecursiveChildren){
			UIButton[] buttons = GetComponentsInChildren<UIButton>();
			foreach(UIButton button in buttons){
				button.SetColor(iColor);
			}
			
			SpriteText[] texts = GetComponentsInChildren<SpriteText>();
			foreach(SpriteText text in texts){
				text.SetColor(iColor);
			}
		}else{
			UIButton button = GetComponent<UIButton>();
			if(button != null){
				button.SetColor(iColor);
			}
			
			SpriteText text = GetComponent<SpriteText>();
			if(text != null){
				text.SetColor(iColor);
			}
		}
	}
	
	
	/// <summary>
	/// Replaces red, green and blue but keeps each target's own alpha: the shared copy takes that
	/// target's alpha just before each call, so a button at alpha 0.3 stays at 0.3.
	/// </summary>
	public void SetRGB(Color iColor)
	{
		Color rgb = iColor;

		UIButton[] buttons = GetComponentsInChildren<UIButton>();
		foreach(UIButton button in buttons){
			rgb.a = button.color.a;
			button.SetColor(rgb);
		}
		
		SpriteText[] texts = GetComponentsInChildren<SpriteText>();
		foreach(SpriteText text in texts){
			rgb.a = text.color.a;
			text.SetColor(rgb);
		}
	}
	
	/// <summary>
	/// Changes only alpha on every UIButton and SpriteText on this object and its children, keeping
	/// each one's own RGB; SetRed, SetGreen and SetBlue below do the same for one color channel.
	/// </summary>
	public void SetAlpha(float iAlpha)
	{
		UIButton[] buttons = GetComponentsInChildren<UIButton>();
		foreach(UIButton button in buttons){
			Color color = button.color;
			color.a = iAlpha; //透明度変更
			button.SetColor(color);
		}
		
		SpriteText[] texts = GetComponentsInChildren<SpriteText>();
		foreach(SpriteText text in texts){
			Color color = text.color;
			color.a = iAlpha; //透明度変更
			text.SetColor(color);
		}
	}
	
	public void SetRed(float iRed)
	{
		UIButton[] buttons = GetComponentsInChildren<UIButton>();
		foreach(UIButton button in buttons){
			Color color = button.color;
			color.r = iRed; //Red変更
			button.SetColor(color);
		}
		
		SpriteText[] texts = GetComponentsInChildren<SpriteText>();
		foreach(SpriteText text in texts){
			Color color = text.color;
			color.r = iRed; //Red変更
			text.SetColor(color);
		}
	}
	
	public void SetGreen(float iGreen)
	{
		UIButton[] buttons = GetComponentsInChildren<UIButton>();
		foreach(UIButton button in buttons){
			Color color = button.color;
			color.g = iGreen; //Green変更
			button.SetColor(color);
		}
		
		SpriteText[] texts = GetComponentsInChildren<SpriteText>();
		foreach(SpriteText text in texts){
			Color color = text.color;
			color.g = iGreen; //Green変更
			text.SetColor(color);
		}
	}
	
	public void SetBlue(float iBlue)
	{
		UIButton[] buttons = GetComponentsInChildren<UIButton>();
		foreach(UIButton button in buttons){
			Color color = button.color;
			color.b = iBlue; //Blue変更
			button.SetColor(color);
		}
		
		SpriteText[] texts = GetComponentsInChildren<SpriteText>();
		foreach(SpriteText text in texts){
			Color color = text.color;
			color.b = iBlue; //Blue変更
			text.SetColor(color);
		}
	}
}
