/*
 * Handles touch input for placing, inspecting, upgrading and selling animal units on the battle
 * map. This object acts as a marker carrying a preview model and an attack-range guide. In Update,
 * a Began touch on a UI slot starts deploy mode, and a Began touch on a placed animal opens the
 * operation menu there. A Moved touch drags the marker over free unit bases, and an Ended touch
 * either opens the menu in deploy mode or cancels. Deploy, Upgrade and Sell are public actions
 * that spend or refund battle cost. Terminate resets the selection, hides the marker, and
 * re-enables the camera controller.
 */
using UnityEngine;

public class AnimalTransporter : MonoBehaviour {

	private Animal			mAnimal;
	private Transform		mAnimalModel;
	private UnitBase		mSelectedBase;
	/// <summary>
	/// Set only by the drag branch of Update, and cleared when a drag lands on the ground layer or
	/// by Terminate.
	/// </summary>
	private Grid			mSelectedGrid;
	private Transform		mAttackArea;

	private Menu_BattleOperation	mOperationMenu;

	/// <summary>
	/// While true, Began touches on slots or placed animals are ignored; only Terminate clears it.
	/// </summary>
	private bool	mIsOperating;
	/// <summary>
	/// True from picking a slot until a successful Deploy or a Terminate; it decides how an Ended
	/// touch is handled.
	/// </summary>
	private bool	mIsDeployMode;
	private int		mDeployCount;
	private int		mUpgradeCount;
	private AnimalController mDeployedAnimal;

	/// <summary>
	/// World point the operation menu is pinned to; UpdateMenuPosition projects it to screen each
	/// frame.
	/// </summary>
	private Vector3	mMenuPosition;

	public int	GetDeployCount(){
		return mDeployCount;
	}

	public int	GetUpgradeCount(){
		return mUpgradeCount;
	}

	public AnimalController GetDeployedAnimal(){
		return mDeployedAnimal;
	}

	private void	SetAnimal(Animal iAnimal){
		UpdateAnimalModel(iAnimal);
		DrowAttackAreaGuide(iAnimal, 1);
		
		BattleManager.GetMapManager().SetVisibleGrids(true);
	}

	/// <summary>
	/// Returns null, with no cost spent, if no base is selected, the base is occupied, the cost is
	/// short, or the animal has no unit resource. Example: cost 100 against a level cost of 120
	/// returns null. On success it swaps the preview for the real unit, registers the unit on the
	/// base, and snaps it to its base point. It then deducts the cost, leaves deploy mode, and
	/// counts the deployment.
	/// </summary>
	public AnimalController	Deploy(Animal iAnimal, int iLevel){
		if (mSelectedBase == null) {
			return null;
		}

		if (mSelectedBase.IsDeployed()){
			return null;
		}

		BattleManager.GetCost();
		if (BattleManager.GetCost() < iAnimal.GetLevelSet(iLevel).Cost){
			return null;
		}

		Transform	original	= iAnimal.GetUnitResource();
		if (original == null){
			return null;
		}

		if (mAnimalModel != null){
			Object.Destroy(mAnimalModel.gameObject);
		}

		var	unitTransform			= SceneManager.Instantiate<Transform>(original,
																		transform.position, transform.rotation);
		original				= null;
		AnimalController	ac	= unitTransform.GetComponent<AnimalController>();

		ac.Setup(iAnimal, mSelectedBase);
		mSelectedBase.Deploy(ac);

		// The unit is first instantiated at the marker's transform, then moved to the base point
		// the controller reports after Setup.
		unitTransform.position	= ac.GetBasePoint().position;

		BattleManager.AddCost(-iAnimal.GetLevelSet(iLevel).Cost);

		ac.CreateEffect_Deploy();
		SoundManager.Play(SE.UNIT_DEPLOY);

		mIsDeployMode	= false;
		mDeployCount++;
		mDeployedAnimal	= ac;
		return ac;
	}

	public bool	Upgrade(AnimalController iAnimalController){
		Animal		animal	= iAnimalController.GetAnimal();
		UnitBase	unitBase= iAnimalController.GetUnitBase();
		int			currentLevel= iAnimalController.GetLevel();

		// Affordability is checked against the next level's cost before the controller is asked to
		// upgrade.
		if (BattleManager.GetCost() < animal.GetLevelSet(currentLevel + 1).Cost){
			return false;
		}

		if (iAnimalController.Upgrade()){
			// The cost deducted is for the level read after Upgrade. The base is deployed again
			// with the same controller, and the guide is redrawn for that level.
			int	replaceLevel	= iAnimalController.GetLevel();
			unitBase.Deploy(iAnimalController);
			BattleManager.AddCost(-animal.GetLevelSet(replaceLevel).Cost);

			DrowAttackAreaGuide(animal, replaceLevel);

			iAnimalController.CreateEffect_Upgrade();
			SoundManager.Play(SE.UNIT_UPGRADE);
			mUpgradeCount++;

			return true;
		}

		return false;
	}

	public bool Sell(AnimalController iAnimalController){
		Animal		animal	= iAnimalController.GetAnimal();
		UnitBase	unitBase= iAnimalController.GetUnitBase();

		// 売却値
		float	sellRate	= 0.5f;
		BattleManager.AddCost((int)(animal.GetLevelSet(iAnimalController.GetLevel()).Cost * sellRate));

		unitBase.Redeploy();

		iAnimalController.CreateEffect_Sell();

		return true;
	}
	
	/// <summary>
	/// Replaces any existing guide with the prefab for the given level, e.g. level 1 loads
	/// "Maps/Guide_AttackArea_001". The guide is parented to this marker, so it moves with drags.
	/// Its x and z scale are SearchRange * 2 + 1, so a range of 2 gives 5: two on each side plus
	/// the centre.
	/// </summary>
	public void DrowAttackAreaGuide(Animal iAnimal, int iLevel){
		if (mAttackArea != null){
			Destroy(mAttackArea.gameObject);
		}

		string		path	= string.Format("Maps/Guide_AttackArea_{0:000}", iLevel);
		Transform	guide	= Resources.Load(path, typeof(Transform)) as Transform;
		mAttackArea = Instantiate(guide) as Transform;
		guide	= null;
		mAttackArea.parent	= transform;
		mAttackArea.localPosition	= Vector3.zero;
		mAttackArea.localRotation	= Quaternion.identity;

		Animal.Level	level	= iAnimal.GetLevelSet(iLevel);
		// サイズ調整
		Vector3			scale	= Vector3.one;
		scale.x	= level.SearchRange * 2.0f+1.0f;
		scale.z	= level.SearchRange * 2.0f+1.0f;
		mAttackArea.localScale	= scale;
	}

	/// <summary>
	/// Same sizing as the Animal overload, but the guide stays unparented and is placed in world
	/// space on the controller's unit base.
	/// </summary>
	public void DrowAttackAreaGuide(AnimalController iAnimalController, int iLevel){
		if (mAttackArea != null){
			Destroy(mAttackArea.gameObject);
		}

		string		path	= string.Format("Maps/Guide_AttackArea_{0:000}", iLevel);
		Transform	guide	= Resources.Load(path, typeof(Transform)) as Transform;
		mAttackArea = Instantiate(guide) as Transform;
		guide	= null;
		mAttackArea.position	= iAnimalController.GetUnitBase().transform.position;

		Animal.Level	level	= iAnimalController.GetAnimal().GetLevelSet(iLevel);
		// サイズ調整
		Vector3			scale	= Vector3.one;
		scale.x	= level.SearchRange * 2.0f+1.0f;
		scale.z	= level.SearchRange * 2.0f+1.0f;
		mAttackArea.localScale	= scale;
	}

	private void	UpdateAnimalModel(Animal iAnimal){

		mAnimal	= iAnimal;

		if (mAnimalModel != null){
			Destroy(mAnimalModel.gameObject);
		}

		// LODをとりあえず最下層で固定
		Transform	original	= mAnimal.GetModelResource(1);
		mAnimalModel	= Instantiate(original) as Transform;
		original	= null;
		mAnimalModel.parent	= transform;
		mAnimalModel.localPosition	= Vector3.zero;
		mAnimalModel.localRotation	= Quaternion.identity;
	}

	/// <summary>
	/// Destroys the preview and guide, clears the selection, and hides the grids. Ends both
	/// operating and deploy mode so a new selection can start.
	/// </summary>
	public void Terminate(){
		if (mAnimalModel != null){
			Destroy(mAnimalModel.gameObject);
		}

		if (mAttackArea != null){
			Destroy(mAttackArea.gameObject);
		}

		mAnimal			= null;
		mAnimalModel	= null;
		mSelectedBase	= null;
		mSelectedGrid	= null;

		BattleManager.GetMapManager().SetVisibleGrids(false);

		// 非表示移動
		transform.position  = 300 * Vector3.up;

		// カメラコントローラーのカメラ操作の切り替え
		GameObject go = GameObject.FindGameObjectWithTag("CameraController");
		CameraController cc = go.GetComponent<CameraController>();
		cc.enabled = true;

		mIsOperating	= false;
		mIsDeployMode	= false;
	}

	#region MONOBEHAVIOUR METHODS

		/// <summary>
		/// Returns early during scene changes, outside battle, while the debug menu is open, while
		/// the camera controller carries an iTween, or while the tutorial disables operation. Only
		/// after these checks is the touch read.
		/// </summary>
		private void	Update(){

			// シーン変更中はだめー
			if (SceneManager.IsChangeScene()){
				return;
			}

			if (!BattleManager.IsBattle())
				return;

			//インフォ表示中
			if (GameDebug.IsDebugMenu())
				return;

			//演出中はだめー
			if ((null != GameObject.FindWithTag("CameraController") &&
			    null != GameObject.FindWithTag("CameraController").GetComponent<iTween>()))
				return;

			// チュートリアル
			if (TutorialManager.GetInstance() != null && !TutorialManager.IsFinish() && TutorialManager.IsOperationDisabled()){
				return;
			}

			EL_InputManager.Touch	touch	= default(EL_InputManager.Touch);
			if (EL_InputManager.GetTouch(out touch)){

				if (!mIsOperating){
					// Touches inside the UI region are tested against slots; touches elsewhere are
					// tested against placed animals.
					if (UI_Manager.IsBetweenUI(touch.position)){
						// 部隊選択
						if (touch.phase == TouchPhase.Began){
							Camera			cam	= UIManager.instance.rayCamera;
							Ray				ray = cam.ScreenPointToRay(touch.position);
							RaycastHit		hit;
							// The hit collider is expected to sit under the slot, so the slot
							// component is looked up on the hit's parent.
							if (Physics.Raycast(ray, out hit, float.PositiveInfinity, Game.GetLayerMask(Game.Layer.UI))){
								UI_AnimalSlot	slot	= hit.transform.parent.GetComponent<UI_AnimalSlot>();
								if (slot != null && !slot.IsDisabled()){
									mIsOperating	= true;
									var		group	= slot.GetComponent<ELEZ_ButtonGroup>();
									var		action	= group.GetComponent<ELEZ_ButtonAction>();
									Animal	animal	= action.GetParameter<Animal>();
                                    SetAnimal(animal);

									mIsDeployMode	= true;
								}
							}
						}

					}else{
						// 既配置部隊選択
						if (touch.phase == TouchPhase.Began){
							Ray				ray = Camera.main.ScreenPointToRay(touch.position);
							RaycastHit		hit;
							// Picking a placed animal opens the non-deploy menu at it. The return
							// afterwards keeps the close check below from shutting that menu on
							// the same touch.
							if (Physics.Raycast(ray, out hit, float.PositiveInfinity, Game.GetLayerMask(Game.Layer.ANIMAL))){
								mIsOperating	= true;
								AnimalController	ac	= hit.transform.GetComponent<AnimalController>();
								
								// メニュー位置設定
								mMenuPosition	= ac.transform.position;

								// 選択グリッド設定
								mSelectedBase	= ac.GetUnitBase();

								// 操作メニュー移動
								transform.position = mSelectedBase.transform.position;

								// 操作メニュー表示
								mOperationMenu = UI_Manager.GetMenu<Menu_BattleOperation>("Menu_BattleOperation", true);
								UpdateMenuPosition();
								mOperationMenu.SetDeployMode(false);
								if (!mOperationMenu.IsBoot())
									UI_Manager.BootMenu(this.gameObject, "Menu_BattleOperation");

								mOperationMenu.UpdateStatus(ac);
								DrowAttackAreaGuide(ac, ac.GetLevel());
								return;
							}
						}
					}
				}
				// 操作メニュー開閉
				if (!UI_Manager.IsBetweenUI(touch.position) && touch.phase == TouchPhase.Began){

					if (mOperationMenu != null){
						if( mOperationMenu.IsBoot() )
							mOperationMenu.Terminate();
					}
				}

				// No dragging while the operation menu is open.
				if (touch.phase == TouchPhase.Moved){
					// 操作メニュー表示中は出来ない
					if (mOperationMenu != null && mOperationMenu.IsBoot()){
						return;
					}

					// 取得
					Ray				ray = Camera.main.ScreenPointToRay(touch.position + Vector2.up * 80);
					RaycastHit		hit;
					if (Physics.Raycast(ray, out hit, float.PositiveInfinity, Game.GetLayerMask(Game.Layer.UNIT_BASE))){
						// 移動
						mSelectedGrid	= hit.transform.GetComponent<Grid>();
						mSelectedBase	= mSelectedGrid.GetUnitBase();
						// An occupied base still becomes mSelectedBase, but the marker stays put;
						// the Ended branch then cancels deploy mode.
						if (!mSelectedBase.IsDeployed()){
							transform.position	= mSelectedGrid.transform.position;
							transform.rotation	= mSelectedGrid.transform.rotation;
						}
					}else
					if (Physics.Raycast(ray, out hit, float.PositiveInfinity, Game.GetLayerMask(Game.Layer.GROUND))){
						// ありえんかな？一応
						mSelectedGrid	= null;
						mSelectedBase	= null;
						transform.position	= hit.point;
					}
				}else
				if (touch.phase == TouchPhase.Ended){

					// Releasing with no base selected cancels deploy mode.
					if (mIsDeployMode && mSelectedBase == null) {
						Terminate();
						return;
					}

					// 操作メニュー内かつ配置できない場所へのタッチ禁止
					if (UI_Manager.IsBetweenUI(touch.position)){
						mOperationMenu = UI_Manager.GetMenu<Menu_BattleOperation>("Menu_BattleOperation", false);
						if (mIsDeployMode && mSelectedBase == null && mOperationMenu != null && !mOperationMenu.IsBoot()) {
							Terminate();
							return;
						}
					}

					// Releasing over an occupied base cancels deploy mode, or closes an open menu
					// that is in deploy mode.
					if (mSelectedBase != null && mSelectedBase.IsDeployed()){
						if (mIsDeployMode){
							mIsDeployMode = false;
							Terminate();
						}else
						if (mOperationMenu != null && mOperationMenu.IsBoot() && mOperationMenu.IsDeployMode()){
							mOperationMenu.Terminate();
							Terminate();
						}
					}else
					if( mIsDeployMode ){
						mOperationMenu = UI_Manager.GetMenu<Menu_BattleOperation>("Menu_BattleOperation", true);
						
						mMenuPosition	= mSelectedBase.transform.position;
						UpdateMenuPosition();

						// 配置
						mOperationMenu.SetDeployMode(true);
						if (!mOperationMenu.IsBoot()){
							UI_Manager.BootMenu(this.gameObject, "Menu_BattleOperation");
						}

						// ステータス設定
						mOperationMenu.UpdateStatus(mAnimal);
					}

				}

			}
		}

		/// <summary>
		/// Runs after Update so the menu follows its world point whenever the camera has moved.
		/// </summary>
		private void LateUpdate(){
			if (mIsOperating && mOperationMenu != null){
				UpdateMenuPosition();
			}
		}

		/// <summary>
		/// When the operation menu finishes dismissing, the whole selection is reset.
		/// </summary>
		private void	OnDismissFinish(ELEZ_Menu iMenu){
			if (iMenu.name == "Menu_BattleOperation"){
				Terminate();
			}
		}

		/// <summary>
		/// Maps the pinned world point from viewport space (0 to 1) to menu-local units centred on
		/// the screen. For example, viewport x 0.75 with a base width of 1280 gives local x 320,
		/// and viewport 0.5 gives 0. Only x and y are changed.
		/// </summary>
		private void UpdateMenuPosition() {
			Vector3	pos	= Camera.main.WorldToViewportPoint(mMenuPosition);
			Vector3 local	= mOperationMenu.transform.localPosition;
			local.x	= (pos.x - 0.5f) * UI_Manager.BASED_RESOLUTION.x;
			local.y	= (pos.y - 0.5f) * UI_Manager.BASED_RESOLUTION.y;
			mOperationMenu.transform.localPosition	= local;
						
		}

	#endregion

}
