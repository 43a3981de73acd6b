/*
 * Shows one day's entry in the daily bonus list and drives the UI_DailyCrystal on the same object.
 * SetDailyBonus binds the data, hiding the whole entry when given null, and UpdateStatus compares
 * the bonus ID with the payable index to open the crystal or make it pulse.
 */
using UnityEngine;
using System.Collections;

public class UI_DailyBonus : ELEZ_ButtonGroup
{
	public GameObject Crystal = null;
	public GameObject Checked = null;
	
	private DailyBonus mBonus = null;
	
	
	public void SetDailyBonus(DailyBonus iBonus)
	{
		mBonus = iBonus;
		
		if(mBonus == null){
			gameObject.SetActiveRecursively(false);
			return;
		}
		gameObject.SetActiveRecursively(true);
		
		GetComponent<UI_DailyCrystal>().Setup();
		
		UpdateStatus(DailyBonuses.GetPayableBonusIndex(), true);
	}
	
	public void UpdateStatus(int iPayableIndex)
	{
		UpdateStatus(iPayableIndex, false);
	}
	
	public void UpdateStatus(int iPayableIndex, bool iIsAnimation)
	{
		if(mBonus == null){
			return;
		}
		
		// Example: with payable index 3, IDs 1 to 3 count as opened and show the check mark; ID 4
		// is next and pulses only when iIsAnimation is true.
		bool isOpened = mBonus.ID <= iPayableIndex;
		
		Checked.SetActiveRecursively(isOpened);
		UI_DailyCrystal crystal = GetComponent<UI_DailyCrystal>();
		
		if(isOpened) {
			crystal.Open();
		}else if(iIsAnimation && (mBonus.ID-1) == iPayableIndex) {
			Hashtable hash = iTween.Hash();
			hash.Add("scale", new Vector3(1.2f, 1.2f, 1.0f));
			hash.Add("time", 0.5f);
			hash.Add("easetype", iTween.EaseType.easeInSine);
			// Ping-pong looping repeats the half-second grow to 1.2 and back, with no end set
			// here.
			hash.Add("looptype", iTween.LoopType.pingPong);
			
			iTween.ScaleTo(crystal.Crystal, hash);
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		mBonus = null;
	}
}
