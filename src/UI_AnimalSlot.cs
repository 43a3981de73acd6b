/*
 * Draws one battle-slot entry from the Animal stored as the parameter of the ELEZ_ButtonGroup on
 * the same object. SetUp rebuilds the background panel and icon and shows the level-1 cost and the
 * anti-aircraft marker. Clear empties the parameter and the children, and UpdateStatus darkens the
 * slot when the given cost is below the animal's. mIsDisabled is only stored and returned here.
 */
using UnityEngine;

public class UI_AnimalSlot : MonoBehaviour
{
	public UI_String Cost;
	public UIButton AntiAircraftIcon;
	
	private GameObject mIcon;
	private GameObject mPanel;
	private bool	   mIsDisabled;

	void Awake()
	{
		AntiAircraftIcon.Hide(true);
	}

	public void SetDisabled( bool iIsDisabled )
	{
		mIsDisabled = iIsDisabled;
	}
	public bool IsDisabled()
	{
		return mIsDisabled;
	}

	public void SetUp()
	{
		// The icon and background panel made by an earlier SetUp are removed.
		if (mIcon != null) {
			Destroy (mIcon);
		}
		if (mPanel != null) {
			Destroy (mPanel);
		}

		ELEZ_ButtonGroup Button = GetComponent<ELEZ_ButtonGroup>();
		Animal iAnimal = Button.GetParameter<Animal>();
		// An empty slot just loses its icon and panel.
		if (iAnimal == null) {
			return;
		}
		// The name is zero-padded to three digits, so battle icon ID 7 gives UI_UnitIconBG_007.
		string iconName = string.Format("UI_UnitIconBG_{0:000}", iAnimal.GetBattleIconID());
		ELEZ_Button AnimalPanel = UI_Manager.CreateUI<ELEZ_Button>(transform, iconName);
		AnimalPanel.transform.localPosition = Vector3.forward*-1.0f;
		AnimalPanel.Setup();
		mPanel = AnimalPanel.gameObject;

		iconName = string.Format("AnimalIcons/UI_AnimalIcon_L_{0:000}", iAnimal.ID);
		Transform AnimalIcon = UI_Manager.CreateUI<Transform>(transform, iconName);
		Vector3 pos = AnimalIcon.localPosition; pos.z = -2.0f;
		AnimalIcon.localPosition = pos;
		mIcon = AnimalIcon.gameObject;

		Cost.SetString( iAnimal.GetLevelSet(1).Cost.ToString() );
		
		Transform Unit = iAnimal.GetUnitResource();
		Game.Layer searchLayer = Unit.GetComponent<AnimalController>().Layer_Search;
		// The marker shows only when the unit prefab's search layer is SEARCH_SENSOR.
		AntiAircraftIcon.Hide(searchLayer != Game.Layer.SEARCH_SENSOR);
		Unit = null;
	}

	public void Clear()
	{
		ELEZ_ButtonGroup Button = GetComponent<ELEZ_ButtonGroup>();
		Button.SetParameter<Animal>(null);

		Transform[] Transforms = GetComponentsInChildren<Transform>();
		foreach (Transform iTransform in Transforms) {
			// Destroys every child; the out sound plays once for the clear.
			if (iTransform.GetComponent<UI_AnimalSlot>() != this) {
				Destroy (iTransform.gameObject );
			}
		}
		SoundManager.Play (SE.SLOT_OUT);

		Cost.SetString ("");
	}

	public void UpdateStatus( int iCost )
	{
		ELEZ_ButtonGroup Button = GetComponent<ELEZ_ButtonGroup>();
		Animal iAnimal = Button.GetParameter<Animal>();
		if (iAnimal != null) {
			if( mIcon != null ) {
				UIButton[] Buttons = GetComponentsInChildren<UIButton>();
				// Any cost below the level-1 cost gives half-gray: iCost 3 against cost 5 dims
				// every button, while 5 or more gives plain gray.
				Color color = (iCost < iAnimal.GetLevelSet(1).Cost)? Color.gray * 0.5f : Color.gray;
				foreach ( UIButton i in Buttons ) {
					i.SetColor( color );
				}
			}
		}
	}
}
