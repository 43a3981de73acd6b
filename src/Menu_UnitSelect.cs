/*
 * Drives the pre-battle unit selection screen. On BringIn it puts the animals already in the
 * battle slots into the drag-and-drop slots, selects the first unit not placed in any slot, and
 * refreshes the name, model, gauges, description and slot locks. Button presses change the
 * selection, open the unit or slot purchase dialogs or the store, go back, or start the battle.
 * Busy flags block further presses until OnDismissFinish or the start coroutine clears them.
 * Starting copies the filled slots into the battle slots, packed from index 0, then requests the
 * battle scene once the start sound stops.
 */
using System.Collections;
using UnityEngine;

public class Menu_UnitSelect : ELEZ_Menu {
	#region Delegate
	#endregion

	#region Define
	#endregion

	#region Variable
	public Transform Anchor_TR;
	public UI_UnitSelects UIUnitSelects;
	public UI_AnimalModel UIAnimalModel;
	public Transform NameLocator;
	public UI_StatusGauges UIStatusGauges;
	public UIButton Start;
	public UI_String CurrentAppleCount;
	public Transform EffLocator;
	public SpriteText UnitDescription;
	public SpriteText UnitSelectInfo;
	public UI_AnimalSlot_DragAndDrop[] AnimalSlots;
	public UIButton[] SlotLocks;
	public UIButton[] AppleIcons;
	public UI_String[] AppleCounts;
	public GameObject[] Slot_LockTargets;
	public UIButton AntiAircraftArtillery;
	public Transform Locator_OwnNumber;

	/// <summary>
	/// BringIn only reassigns this when some unit is not in any slot; otherwise the earlier
	/// selection stays.
	/// </summary>
	private Animal mSelectedAnimal;
	private UI_UnitSelect mSelectedUIUnit;

	private Transform mUIName;

	/// <summary>
	/// True from the start of the release effect until the following Dialog_Common is dismissed.
	/// </summary>
	private bool mIsAnimalRelease;

	/// <summary>
	/// True while Process_BattleStart waits for the start sound, so further presses, including a
	/// second Start, are ignored.
	/// </summary>
	private bool mIsBttaleStart;

	/// <summary>
	/// Release values indexed by slot, filled in Awake. Locked slots show them next to the apple
	/// icons, and the slot purchase dialog gets the value for the next slot to unlock.
	/// </summary>
	private int[] mSlotReleaseValues;

	/// <summary>
	/// Set when the store menu opens; cleared on BringIn and when Menu_Store is dismissed.
	/// </summary>
	private bool mIsBootStorMenu;

	/// <summary>
	/// Destroyed and recreated on each BringIn, so repeated visits do not stack copies.
	/// </summary>
	private Transform mUIOwnNumber;

	/// <summary>
	/// Set when a purchase dialog is booted and cleared when that dialog is dismissed.
	/// </summary>
	private bool mIsPurchaseQuestion;
	#endregion

	#region Accessor
	#endregion

	#region Unity Event
	protected override void BringIn(GameObject iResumeObject) {
		base.BringIn(iResumeObject);

		mIsBttaleStart = false;
		UIUnitSelects.UpdateStatus();

		UnitSelectInfo.Text = GameStrings.GetString("UnitSelect_GuideInfometion");

		// 出撃枠に編成してあるアニマルを取得して選択肢にチェックを
		Animal[] aBattleAnimals = Animals.GetBattleSlots();
		// Battle slot i maps to AnimalSlots[i]. Each animal is matched to its selection button by
		// the Animal stored on that button's ELEZ_ButtonGroup.
		for (int i = 0; i < aBattleAnimals.Length; ++i) {
			if (aBattleAnimals[i] == null) {
				continue;
			}
			Animal aAnimal = aBattleAnimals[i];
			foreach (var aUnit in UIUnitSelects.UIUnitSelects) {
				var aButtonGroup = aUnit.GetComponent<ELEZ_ButtonGroup>();
				if (aAnimal == aButtonGroup.GetParameter<Animal>()) {
					AnimalSlots[i].OnDropIn(aUnit.GetComponent<UIButton>());
				}
			}
		}

		// 「出撃枠に編成してあるアニマル」から適当に選択状態にする
		foreach (var aUnit in UIUnitSelects.UIUnitSelects) {
			// Stays true only if no slot holds this unit's card. The first such unit becomes the
			// selection.
			bool aIsSelectedAnimal = true;
			foreach (var aSlot in AnimalSlots) {
				if (aUnit == aSlot.GetCurrentAnimal()) {
					aIsSelectedAnimal = false;
					break;
				}
			}
			// このアニマルは編成していない
			if (aIsSelectedAnimal) {
				var aButtonGroup = aUnit.GetComponent<ELEZ_ButtonGroup>();
				mSelectedAnimal = aButtonGroup.GetParameter<Animal>();
				mSelectedUIUnit = aUnit;
				break;
			}
		}

		UpdateStatus();
		// DontRequireReceiver lets children without an OnSelected handler be passed over silently.
		UIUnitSelects.BroadcastMessage("OnSelected", mSelectedAnimal, SendMessageOptions.DontRequireReceiver);

		if (mUIOwnNumber != null) {
			Destroy(mUIOwnNumber.gameObject);
		}

		if (Localize.GetLanguage() == Localize.Language.JAPANESE) {
			mUIOwnNumber = UI_Manager.CreateUI<Transform>(Locator_OwnNumber, "UI_OwnNumber");
		}

		mIsBootStorMenu = false;
	}

	public override void OnButtonPressed(ELEZ_ButtonAction iButton)
	{
		// Any one of these checks makes the press do nothing: tutorial lock, scene change, or any
		// busy flag.
		if (!TutorialManager.IsFinish() && TutorialManager.IsOperationDisabled()) {
			return;
		}

		if (SceneManager.IsChangeScene()) {
			return;
		}

		if (mIsAnimalRelease) {
			return;
		}

		if (mIsBttaleStart) {
			return;
		}

		if (mIsBootStorMenu) {
			return;
		}

		if (mIsPurchaseQuestion) {
			return;
		}

		var aButtonGroup = iButton.GetComponent<ELEZ_ButtonGroup>();

		if (aButtonGroup != null && aButtonGroup.name == "UI_UnitSelect") {
			Animal aAnimal = aButtonGroup.GetParameter<Animal>();

			// Pressing the already selected animal skips the refresh but still reaches the
			// purchase check below.
			if (aAnimal != null && aAnimal.ID != mSelectedAnimal.ID) {
				mSelectedAnimal = aAnimal;
				mSelectedUIUnit = aButtonGroup.GetComponent<UI_UnitSelect>();

				UpdateStatus();
				UIUnitSelects.BroadcastMessage("OnSelected", mSelectedAnimal, SendMessageOptions.DontRequireReceiver);
			}

			// Only locked animals with a positive apple price offer a purchase. Those priced 0
			// show the stage hint from UpdateStatus instead. IsBoot keeps the dialog from being
			// booted twice.
			if (!mSelectedAnimal.IsUnlocked() && mSelectedAnimal.ReleaseAppleCount > 0) {
				var aDialog = UI_Manager.GetMenu<Dialog_PurchaseUnitQuestion>("Dialog_PurchaseUnitQuestion", true);
				if (aDialog != null && !aDialog.IsBoot()) {
					mIsPurchaseQuestion = true;
					aDialog.SetUp(mSelectedAnimal);
					UI_Manager.BootMenu(gameObject, "Dialog_PurchaseUnitQuestion");
				}
			}
			return;
		} else if (iButton.name == "SlotLock") {				
			// 解放済みスロット数
			int aUnlockedSlotCount = Animals.GetUnlockedSlotCount();

			int aSlotReleaseValue = 0;
			// Example: with 1 slot unlocked the value is mSlotReleaseValues[1] = 20. With 3 or
			// more unlocked nothing is left to buy, and the press is ignored.
			if (aUnlockedSlotCount >= mSlotReleaseValues.Length) {
				// これ以上スロットは開放できない
				return;
			}
			if (aUnlockedSlotCount < 0) {
				// 何かのエラー
				return;
			}
			
			aSlotReleaseValue = mSlotReleaseValues[aUnlockedSlotCount];

			var aDialog = UI_Manager.GetMenu<Dialog_PurchaseSlotQuestion>("Dialog_PurchaseSlotQuestion", true);
			aDialog.SetUp(aSlotReleaseValue);
			if (aDialog != null && !aDialog.IsBoot()) {
				mIsPurchaseQuestion = true;
				UI_Manager.BootMenu(gameObject, "Dialog_PurchaseSlotQuestion");
			}
			return;
		} else if (iButton.name == "Start") {
			// Matches OnUpdateSlotStatus, which disables the Start button when no slot holds an
			// animal.
			if (GetSlotAnimalCount() <= 0) {
				// 出撃できない…
				return;
			}

			StartCoroutine("Process_BattleStart");
			return;
		} else if (iButton.name == "Store") {
			// ストアに移動
			mIsBootStorMenu = true;
			UI_Manager.BootMenu(gameObject, "Menu_Store");
			return;
		} else if (iButton.name == "Back") {
			// Unlike the other branches, Back falls through to base.OnButtonPressed.
			SceneManager.RequestScene(Game.Scene.STAGE_SELECT, false);
			SoundManager.Play(SE.BUTTON_NO);
		}

		base.OnButtonPressed(iButton);
	}

	private IEnumerator Process_BattleStart() {
		mIsBttaleStart = true;
		CopyToBattleSlots();

		Sound aSE = SoundManager.Play(SE.PRESSED_START);

		// Waits one frame at a time until the Sound returned by Play tests false. Only then is the
		// battle scene requested.
		while (aSE) {
			yield return null;
		}

		SceneManager.RequestScene(Game.Scene.BATTLE, false);

		mIsBttaleStart = false;
	}
	#endregion

	#region Public

	/// <summary>
	/// Counts slots whose card carries a non-null Animal. Empty slots and cards without an animal
	/// add nothing.
	/// </summary>
	public int GetSlotAnimalCount() {
		int aResult = 0;
		for (int i = 0; i < AnimalSlots.Length; ++i) {
			var aAnimalCard = AnimalSlots[i].GetCurrentAnimal();
			if (aAnimalCard == null) {
				continue;
			}

			var aButtonGroup = aAnimalCard.GetComponent<ELEZ_ButtonGroup>();
			Animal aAnimal = aButtonGroup.GetParameter<Animal>();

			if (aAnimal != null) {
				++aResult;
			}
		}

		return aResult;
	}
	#endregion

	#region Private
	/// <summary>
	/// Refills the battle slots packed. Example: if only AnimalSlots[0] and [2] hold animals, they
	/// become battle slots 0 and 1.
	/// </summary>
	private void CopyToBattleSlots() {
		Animals.ClearBattleSlots();
		int j = 0;
		for (int i = 0; i < AnimalSlots.Length; ++i) {
			var aAnimalCard = AnimalSlots[i].GetCurrentAnimal();
			if (aAnimalCard == null) {
				continue;
			}

			var aButtonGroup = aAnimalCard.GetComponent<ELEZ_ButtonGroup>();
			Animal aAnimal = aButtonGroup.GetParameter<Animal>();

			if (aAnimal != null) {
				Animals.SetBattleSlot(j, aAnimal);
				++j;
			}
		}
	}

	private void OnUpdateSlotStatus() {
		Start.enabled = (GetSlotAnimalCount() > 0);
	}

	private void UpdateModel(Animal iAnimal) {
		UIAnimalModel.UpdateModel(iAnimal, 1);

		UpdateStatus(iAnimal);
	}

	private void UpdateStatus() {
		Vector3 aPosition = Vector3.zero;
		// The top-right anchor sits at half the base height, lowered by the ad view height unless
		// Game.IsReleaseAd() is true. Its x is kept as is.
		aPosition.y = UI_Manager.BASED_RESOLUTION.y * 0.5f - (Game.IsReleaseAd() == true ? 0f : UI_Manager.AD_VIEW_SIZE.y);
		aPosition.x = Anchor_TR.localPosition.x;
		
		Anchor_TR.localPosition	= aPosition;

		// UpdateModel calls UpdateStatus(Animal) again, so the name UI is destroyed and rebuilt
		// twice per refresh.
		UpdateStatus(mSelectedAnimal);
		UpdateModel(mSelectedAnimal);

		CurrentAppleCount.SetString(Gem.GetCount().ToString());

		string aDescription = mSelectedAnimal.Description;

		// Locked animals with a positive apple price show the gem release text; locked ones priced
		// 0 show the stage release text.
		if (!mSelectedAnimal.IsUnlocked()) {
			if(mSelectedAnimal.ReleaseAppleCount > 0) {
				aDescription = GameStrings.GetString("UnitSelect_UnitReleaseInfo_Gem", mSelectedAnimal.ReleaseAppleCount);
			}
			else {
				aDescription = GameStrings.GetString("UnitSelect_UnitReleaseInfo_Stage", mSelectedAnimal.ReleaseStage);
			}
		}

		UnitDescription.Text = aDescription;

		int aUnlockedSlotCount = Animals.GetUnlockedSlotCount();
		for (int i = 0; i < SlotLocks.Length; ++i) {
			// このスロットを開放済みか？
			bool aIsReleasedSlot = (i <= (aUnlockedSlotCount - 1));
			SlotLocks[i].Hide(aIsReleasedSlot);

			// スロットの開放がまだと、スロットが反応しないように、レイヤーを切り替える
			var aLayer = (aIsReleasedSlot == true ? (int)Game.Layer.UI_DROPTARGET : (int)Game.Layer.UI);
			Slot_LockTargets[i].layer = aLayer;

			// 未開放のスロットと開放の為に必要なりんごを表示
			string aValueString = (aIsReleasedSlot == true ? string.Empty : mSlotReleaseValues[i].ToString());
			AppleCounts[i].SetString(aValueString);
			AppleIcons[i].Hide(aIsReleasedSlot);
		}

		OnUpdateSlotStatus();
	}

	private void UpdateStatus(Animal iAnimal) {
		// ユニット名
		if (mUIName != null) {
			GameObject.Destroy(mUIName.gameObject);
		}

		// Locked animals load the name prefab for ID 999. The {0:000} format pads to three digits,
		// e.g. ID 7 gives UI_AnimalName_007.
		int aID = ((iAnimal.IsUnlocked() == true) ? iAnimal.ID : 999);

		string aName = string.Format("AnimalNames/UI_AnimalName_{0:000}", aID);
		mUIName = UI_Manager.CreateUI<Transform>(NameLocator, aName, true);

		// 対空砲持ってるか？
		{
			var aAnimalPrefab = iAnimal.GetUnitResource();
			var aSearchLayer = aAnimalPrefab.GetComponent<AnimalController>().Layer_Search;
			// The anti-aircraft icon shows only when the prefab's AnimalController searches on
			// SEARCH_SENSOR.
			AntiAircraftArtillery.Hide(!(aSearchLayer == Game.Layer.SEARCH_SENSOR));
			aAnimalPrefab = null;
		}

		// ステータス
		UIStatusGauges.UpdateStatus(iAnimal);

		// 現在スコア
		CurrentAppleCount.SetString(Gem.GetCount().ToString());
	}

	/// <summary>
	/// Shows the release effect, which is destroyed after 2 seconds. It waits for that destruction
	/// plus 1 more second, then opens the OK dialog whose dismissal clears mIsAnimalRelease.
	/// </summary>
	private IEnumerator ProductionAnimalRelease() {
		mIsAnimalRelease = true;

		Transform aUIAnimalRelease = UI_Manager.CreateUI<Transform>(EffLocator, "UI_AnimalRelease");

		Destroy(aUIAnimalRelease.gameObject, 2f);

		SoundManager.Play(BGM.NEW_ANIMAL);

		while (aUIAnimalRelease != null) {
			yield return null;
		}

		// ちょっと待機
		yield return new WaitForSeconds(1f);

		UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("PurchaseUnit_PurchaseFinish", mSelectedAnimal.Name));
	}

	/// <summary>
	/// Plays the fanfare, polls every frame until no BGM is playing, then switches to the menu BGM.
	/// </summary>
	private IEnumerator ProductionAnimalRelease_BGM() {
		// ファンファーレ
		SoundManager.Play(BGM.NEW_ANIMAL);
		while (SoundManager.IsPlayingBGM()) {
			yield return null;
		}

		SoundManager.Play(BGM.MENU);
	}
	#endregion

	#region Callback
	protected override void OnDismissFinish(ELEZ_Menu iMenu) {
		base.OnDismissFinish(iMenu);

		if (iMenu.name == "Dialog_PurchaseUnitQuestion") {
			mIsPurchaseQuestion = false;

			// Refreshes whether or not the purchase went through. Clearing the new flag before the
			// effect keeps it from running again on a later dismissal.
			mSelectedUIUnit.SetUp(mSelectedAnimal);
			UpdateStatus();

			if (mSelectedAnimal.IsNew() && EffLocator != null) {
				// IsNewフラグをOFFり、解放演出を行う
				mSelectedAnimal.SetNew(false);

				StartCoroutine(ProductionAnimalRelease());
			}
		}
		else if(iMenu.name == "Dialog_PurchaseSlotQuestion") {
			mIsPurchaseQuestion = false;

			var aDialog = iMenu.GetComponent<Dialog_PurchaseSlotQuestion>();
			// The status is refreshed only after a successful slot purchase, so the newly unlocked
			// slot opens.
			if(aDialog.IsSucceeded()) {
				UI_Manager.BootCommonDialogOK(gameObject, GameStrings.GetString("SlotExtension_Succeeded"));
				UpdateStatus();
			}
		}
		else if (iMenu.name == "Dialog_Common") {
			if (mIsAnimalRelease) {
				mIsAnimalRelease = false;
			}
		}
		else if (mIsBootStorMenu && iMenu.name == "Menu_Store") {
			mIsBootStorMenu = false;
		}
	}
	#endregion

	#region Override
	public override void Terminate() {
		base.Terminate();
	}
	#endregion

	#region MonoBehaviour
	protected override void Awake() {
		base.Awake();

		// Three values, one for each slot index that UpdateStatus and the SlotLock branch read.
		mSlotReleaseValues = new int[3];
		mSlotReleaseValues[0] = 10;
		mSlotReleaseValues[1] = 20;
		mSlotReleaseValues[2] = 30;
	}
	#endregion
}
