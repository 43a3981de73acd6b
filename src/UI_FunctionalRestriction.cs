/*
 * Locks or unlocks a UI control and shows a restriction icon over it. Execute reacts only when the
 * passed ID equals RestrictionID, so one call can reach many objects and affect just the matching
 * ones. UpdateRestriction applies the stored state to any ELEZ_Button, UIButton and UI_AnimalSlot
 * on this object; it also runs on enable, and the icon is destroyed on disable.
 */
using UnityEngine;

public class UI_FunctionalRestriction : MonoBehaviour
{
	public int RestrictionID = 0;
	
	private bool mIsRestriction = false;
	private Transform mUIRestriction = null;
	
	public void Execute(bool iIsRestriction, int iRestrictionID)
	{
		if (iRestrictionID != RestrictionID){
			return;
		}

		mIsRestriction = iIsRestriction;

		UpdateRestriction();
	}

	void OnEnable()
	{
		UpdateRestriction (); // アクティブ状態になったときも更新をかける
	}

	void OnDisable()
	{
		if (mUIRestriction != null) // アクティブ状態じゃなくなったときも破棄
		{
			Destroy(mUIRestriction.gameObject);
		}
	}
	
	public void UpdateRestriction()
	{
		bool isEnable = !mIsRestriction;
		
		ELEZ_Button button = GetComponent<ELEZ_Button>();
		if(button != null){
			button.SetControl(isEnable);
		}
		
		UIButton uiButton = GetComponent<UIButton>();
		if(uiButton != null){
			uiButton.enabled = isEnable;
			
			// When this object's renderer is hidden the icon is removed, so it never sits over an
			// invisible button.
			if(!renderer.enabled){
				if(mUIRestriction != null){
					Destroy(mUIRestriction.gameObject);
				}
			}else if (isEnable == false && mIsRestriction == true && mUIRestriction == null){
				mUIRestriction = UI_Manager.CreateUI<Transform>(transform, "UI_RestrictionIcon");
				
				Vector3 localPosition = mUIRestriction.localPosition;
				localPosition.z -= 2; //操作不可アイコンは少し手前に持ってくる
				mUIRestriction.localPosition = localPosition;
			}
		}
		
		// Removing the icon here also covers objects without a UIButton, where the block above is
		// skipped.
		if(mIsRestriction == false){
			if(mUIRestriction != null){
				Destroy(mUIRestriction.gameObject);
			}
		}
		
		UI_AnimalSlot slot = GetComponent<UI_AnimalSlot>();
		if(slot != null){
			slot.SetDisabled(!isEnable);
		}
	}
}
