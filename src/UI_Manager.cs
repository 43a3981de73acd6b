/*
 * Static access point for the UI root: it loads UI prefabs from Resources, keeps a name-keyed map
 * of menus, boots dialogs and menus, and scales the UI for the screen aspect ratio. Initialize
 * sets the root transform and fills the map from menus already under the root, and the other
 * methods read these statics, so it must have run first. GetMenu creates a menu from the prefab of
 * that name on first request, and the Boot methods refuse one already booted. ResolutionAdjustment
 * stretches the root horizontally and passes the stretch to every UI_IBase component, as CreateUI
 * does for each new instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Manager : EL_Singleton<UI_Manager>
{
	/// <summary>
	/// Button IDs handed to ELEZ_Dialog.Setup to choose which buttons a dialog shows.
	/// </summary>
	public const int DIALOG_CANCEL = 0;
	public const int DIALOG_OK = 1;
	public const int DIALOG_YES = 2;
	public const int DIALOG_NO = 3;
	public const int DIALOG_RESTORE = 4;


	public string LoadingUIName = "UI_Loading";

	public string CommonDialogName = "Dialog_Common";
	public string QuitDialogName = "Dialog_Quit";
	public string PurchaseDialogName = "Dialog_Purchase";
	public string QuitDialogMessageID = "System_QuitMessage";
	
	/// <summary>
	/// The EN folder is used only for English, and only when the caller asks for a localized
	/// prefab.
	/// </summary>
	private const string UI_RESOURCE_PATH_FORMAT = "UIs/{0}";
	private const string UI_RESOURCE_PATH_FORMAT_EN = "UIs/EN/{0}";

	/// <summary>
	/// Layout size the UI is authored for; screen points and the aspect correction are measured
	/// against its 800 by 480 ratio.
	/// </summary>
	public static readonly Vector2 BASED_RESOLUTION = new Vector2(800, 480);

	public static readonly Vector2 AD_VIEW_SIZE = new Vector2(480, 72);
	
	private static Transform sTransform = null;
	private static Camera sUICamera = null;
	
	/// <summary>
	/// Menu name to instance; a null value marks a name that was asked for but not created, or
	/// whose creation failed.
	/// </summary>
	private static Dictionary<string, ELEZ_Menu> sMenuMap = null;

	private static GameObject sLoadingUI = null;

	/// <summary>
	/// Off until SetQuitDialogEnable turns it on; while off, both BootQuitDialog overloads return
	/// false.
	/// </summary>
	private static bool sIsQuitDialogEnable = false;
	
	public static bool IsBootPurchaseDialog()
	{
		// Passing false means checking never creates the dialog.
		ELEZ_Dialog dialog = GetMenu<ELEZ_Dialog>(GetInstance().PurchaseDialogName, false);
		return (dialog != null && dialog.IsBoot());
	}

	/// <summary>
	/// Returns false without showing anything when the prefab is missing, the dialog is already up,
	/// or Setup rejects the message.
	/// </summary>
	public static bool BootPurchaseDialog(GameObject iResumeObject, string iMessage)
	{
		ELEZ_Dialog dialog = GetMenu<ELEZ_Dialog>(GetInstance().PurchaseDialogName, true);
		if (dialog == null) return false;
		if(dialog.IsBoot()) return false;
		if (!dialog.Setup(iMessage, DIALOG_OK)) return false;
		dialog.Boot(iResumeObject);
		return true;
	}

	public static void SetQuitDialogEnable(bool iIs)
	{
		sIsQuitDialogEnable = iIs;
	}

	public static bool IsQuitDialogEnable()
	{
		return sIsQuitDialogEnable;
	}

	/// <summary>
	/// Uses the booted, enabled menu with the smallest world z as the object to resume after the
	/// quit dialog, and returns false when no menu is booted and enabled.
	/// </summary>
	public static bool BootQuitDialog()
	{
		ELEZ_Menu most_front_menu = null;
		
		foreach(ELEZ_Menu menu in sMenuMap.Values){
			if (menu == null){ continue; }
			if (!menu.IsBoot()){ continue; }
			if (!menu.IsEnable()){ continue; }
			
			if (most_front_menu != null){
				// A menu further along z than the current pick is skipped, so the pick ends with
				// the lowest z.
				if(menu.transform.position.z > most_front_menu.transform.position.z){ continue; }
			}
			
			most_front_menu = menu;
		}
		if (most_front_menu == null){ return false; }
		
		return BootQuitDialog(most_front_menu.gameObject);
	}

	public static bool BootQuitDialog(GameObject iResumeObject)
	{
		if (!sIsQuitDialogEnable) return false;
		string message = GameStrings.GetString(GetInstance().QuitDialogMessageID);
		ELEZ_Dialog dialog = GetMenu<ELEZ_Dialog>(GetInstance().QuitDialogName, true);
		if (dialog == null) return false;
		if (!dialog.Setup(message, DIALOG_YES, DIALOG_NO)) return false;
		dialog.Boot(iResumeObject);
		return true;
	}

	public static bool BootCommonDialogOK(GameObject iResumeObject, string iMessage)
	{
		return BootCommonDialog(iResumeObject, iMessage, DIALOG_OK);
	}
	
	public static bool BootCommonDialogYesNo(GameObject iResumeObject, string iMessage)
	{
		return BootCommonDialog(iResumeObject, iMessage, DIALOG_YES, DIALOG_NO);
	}
	
	/// <summary>
	/// Shows the common dialog with the given button IDs, for example DIALOG_YES and DIALOG_NO for
	/// a yes/no prompt; only one can be up at a time, since a booted one makes this return false.
	/// </summary>
	public static bool BootCommonDialog(GameObject iResumeObject, string iMessage, params int[] iButtons)
	{
		ELEZ_Dialog dialog = GetMenu<ELEZ_Dialog>(GetInstance().CommonDialogName, true);
		if(dialog == null){ return false; }
		if(dialog.IsBoot()){ return false; }
		if(!dialog.Setup(iMessage, iButtons)){ return false; }
		dialog.Boot(iResumeObject);
		return true;
	}
	
	public static bool IsBootCommonDialog()
	{
		ELEZ_Dialog dialog = GetMenu<ELEZ_Dialog>(GetInstance().CommonDialogName, false);
		return (dialog != null && dialog.IsBoot());
	}
	
	public static bool BootMenu(GameObject iResumeObject, string iName)
	{
		ELEZ_Menu menu = GetMenu<ELEZ_Menu>(iName, true);
		if(menu == null){ return false; }
		if(menu.IsBoot()){ return false; }
		
		menu.Boot(iResumeObject);
		return true;
	}

	/// <summary>
	/// The child is started through the parent menu's BootChild rather than booted on its own.
	/// </summary>
	public static bool BootChildMenu(ELEZ_Menu iMenu, string iName)
	{
		ELEZ_Menu child_menu = GetMenu<ELEZ_Menu>(iName, true);
		if(child_menu == null){ return false; }
		if(child_menu.IsBoot()){ return false; }
		
		iMenu.BootChild(child_menu);

		return true;
	}
	
	/// <summary>
	/// Destroys and forgets every menu not currently booted; booted menus and null entries stay in
	/// the map.
	/// </summary>
	public static void DestroyMenus()
	{
		// 使われているものは残す
		string[] removes = new string[sMenuMap.Count];
		// Keys are gathered first and removed after the loop, because changing a Dictionary while
		// enumerating it throws.
		int count = 0;
		foreach(KeyValuePair<string, ELEZ_Menu> item in sMenuMap){
			if(item.Value == null){ continue; }
			if(item.Value.IsBoot()){ continue; }
			
			if(item.Value != null){
				Destroy (item.Value.gameObject);
			}
			removes[count] = item.Key;
			++count;
		}
		
		// Dictionaryから外す
		for(int i = 0; i < count; ++i){
			sMenuMap.Remove(removes[i]);
		}
	}
	
	public static void UpdateStatusAll()
	{
		foreach(ELEZ_Menu menu in sMenuMap.Values){
			if(menu == null){ continue; }
			
			// DontRequireReceiver lets menus without an UpdateStatus method ignore the broadcast
			// without an error.
			menu.gameObject.SendMessage("UpdateStatus", null, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// True when a ray from the UI ray camera through the screen point hits anything on the UI
	/// layer, so the point is over UI.
	/// </summary>
	public static bool IsBetweenUI(Vector2 iPosition)
	{
		Camera camera = UIManager.instance.rayCamera;
		Ray ray = camera.ScreenPointToRay(iPosition);
		
		LayerMask mask = Game.GetLayerMask(Game.Layer.UI);

		return Physics.Raycast(ray, Mathf.Infinity, mask);
	}
	
	/// <summary>
	/// Maps a screen pixel to a position centered on the screen in 800 by 480 units. Example: on a
	/// 1600 by 960 screen, (1200, 480) becomes (400, 0), then (0.25, 0), then (200, 0).
	/// </summary>
	public static Vector2 ConvertToGame(Vector2 iRealPoint)
	{
		Vector2 converted = iRealPoint;
		converted.x -= (Screen.width * 0.5f);
		converted.y -= (Screen.height * 0.5f);
		converted.x /= Screen.width;
		converted.y /= Screen.height;
		converted.x *= BASED_RESOLUTION.x;
		converted.y *= BASED_RESOLUTION.y;

		return converted;
	}
	
	/// <summary>
	/// An unknown name gets a null entry even when not creating; with iIsCreate the prefab of that
	/// name is loaded, and a failed load leaves the entry null so the next call tries again. The
	/// result is null if the stored menu is not a T_TYPE.
	/// </summary>
	public static T_TYPE GetMenu<T_TYPE>(string iName, bool iIsCreate) where T_TYPE : ELEZ_Menu
	{
		if(sMenuMap.ContainsKey(iName) == false){
			sMenuMap.Add(iName, null);
		}

		// コントロールがあれば返す
		ELEZ_Menu client = sMenuMap[iName];
		if(client == null && iIsCreate)
		{
			client = CreateUI<T_TYPE>(iName);
			sMenuMap[iName] = client;
		}
		
		return client as T_TYPE;
	}
	
	public static void StartLoadingUI()
	{
		if(sLoadingUI != null){ return; }
		
		// Only one loading UI exists at a time; a second call while it is shown does nothing.
		sLoadingUI = CreateUI<Transform>(GetInstance().LoadingUIName).gameObject;
	}
	
	public static void FinishLoadingUI()
	{
		if(sLoadingUI == null){ return; }
		
		Destroy (sLoadingUI.gameObject);
		sLoadingUI = null;
	}
	
	// 解像度なぜか変わる対策
	public static void ResolutionAdjustment()
	{
		Vector3 scale = Vector3.one;
		// Screen aspect divided by the 800:480 aspect. Example: 1280 by 720 gives 1.778 / 1.667,
		// about 1.067, stretching the root 6.7 percent wide; a 4:3 screen gives 0.8.
		scale.x = ((float)Screen.width / (float)Screen.height) / (BASED_RESOLUTION.x / BASED_RESOLUTION.y);
		sTransform.localScale = scale;

		// Runs after the root scale is set, because CallResolutionAdjustments reads the new x
		// scale from the root.
		CallResolutionAdjustments(sTransform);	
	}
	
	public static T_TYPE CreateUI<T_TYPE>(string iName) where T_TYPE : Component
	{
		return CreateUI<T_TYPE>(iName, false);
	}
		
		/// <summary>
		/// Parents the new UI to the UI root.
		/// </summary>
		public static T_TYPE CreateUI<T_TYPE>(string iName, bool iLocalizeTarget) where T_TYPE : Component
		{
			return CreateUI<T_TYPE>(sTransform, iName, iLocalizeTarget);
		}
		
	public static T_TYPE CreateUI<T_TYPE>(Transform iParent, string iName) where T_TYPE : Component
	{
		return CreateUI<T_TYPE>(iParent, iName, false);
	}
	
	public static T_TYPE CreateUI<T_TYPE>(Transform iParent, string iName, bool iLocalizeTarget) where T_TYPE : Component
	{
		Transform resource = GetResource<Transform>(iName, iLocalizeTarget);
		if(resource == null){
			Debug.LogError(string.Format("CreateUI is not found. [{0}]", iName));
			return null;
		}
		
		// Instantiate adds "(Clone)" to the name, so the name is reset to the prefab's.
		Transform transform = (Transform)GameObject.Instantiate(resource);
		transform.name = resource.name;
		
		// Setting parent keeps the world transform, so the prefab's local position, rotation and
		// scale are copied back to place it relative to the new parent as authored.
		transform.parent = iParent;
		transform.localPosition = resource.localPosition;
		transform.localRotation = resource.localRotation;
		transform.localScale = resource.localScale;
		
		CallResolutionAdjustments(transform);
		
		// Null when the prefab is missing (after logging) or when its root has no T_TYPE
		// component.
		return transform.GetComponent<T_TYPE>();
	}
	
	static void CallResolutionAdjustments(Transform iTransform)
	{
		// The root's x stretch from ResolutionAdjustment, passed to each UI_IBase component on the
		// given object and its children.
		float scaleX = sTransform.localScale.x;
		Component[] components = iTransform.GetComponentsInChildren<Component>();
		foreach(Component component in components){
			UI_IBase item = component as UI_IBase;
			if(item != null){
				item.OnResolutionAdjustment(scaleX);
			}
		}
	}
	
	protected override void Initialize ()
	{
		sTransform = transform;
		sUICamera = null;
		
		// メニュー初期化
		sMenuMap = new Dictionary<string, ELEZ_Menu>();
		// Menus already under the root are keyed by object name, so GetMenu finds them without
		// loading a prefab.
		ELEZ_Menu[] menus = transform.GetComponentsInChildren<ELEZ_Menu>();
		foreach(ELEZ_Menu menu in menus){
			sMenuMap[menu.name] = menu;
		}

		sLoadingUI = null;
		sIsQuitDialogEnable = false;
	}
	
	void Start()
	{
		// Orthographic transparency sorting orders transparent UI by depth along the view axis
		// instead of by distance to the camera position.
		sUICamera = UIManager.instance.uiCameras[0].camera;
		sUICamera.transparencySortMode = TransparencySortMode.Orthographic;

		// 解像度調整とかなぜか変わっているときがあるので対策打っておく
		ResolutionAdjustment();
	}
	
	static T_TYPE GetResource<T_TYPE>(string iName, bool iLocalizeTarget) where T_TYPE : Component
	{
		return (T_TYPE)Resources.Load(GetResourcePath(iName, iLocalizeTarget), typeof(T_TYPE));
	}
	
	static string GetResourcePath(string iName, bool iLocalizeTarget)
	{
		// A language other than Japanese or English falls through to the base path, the same as a
		// non-localized prefab.
		if(iLocalizeTarget)
		{
			switch(Localize.GetLanguage())
			{
			case Localize.Language.JAPANESE:
				return string.Format(UI_RESOURCE_PATH_FORMAT, iName);

			case Localize.Language.ENGLISH:
				return string.Format(UI_RESOURCE_PATH_FORMAT_EN, iName);
			}
		}

		return string.Format(UI_RESOURCE_PATH_FORMAT, iName);
	}
}
