/*
 * Splits the singleton's Stage list into per-difficulty lookups keyed by stage ID, and holds the
 * player's current stage, difficulty and category plus the furthest stage reached. Initialize
 * builds the maps that GetStage, GetStages and AddLatestID read. AddLatestID moves the furthest
 * stage forward, flags the stage it opens as new and, at set IDs, flags a route category as new.
 * IsUnlocked derives category access from the furthest ID alone.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stages : EL_XMLImportSingleton<Stages> 
{
		//--------------
		// 定数
		//--------------
		public const int EASY = 1;
		public const int NORMAL = 2;
		public const int HARD = 3;

		protected override void Initialize()
		{
				// The instance's List array becomes the shared static source for every map built
				// below.
				sStages = List;

				sStageMap_Easy = new Dictionary<int, Stage>();
				sStageMap_Nomal = new Dictionary<int, Stage>();
				sStageMap_Hard = new Dictionary<int, Stage>();

				foreach (var stage in sStages)
				{
						switch (stage.Difficulty)
						{
								case EASY:
										// Add throws on a repeated ID within one difficulty. The
										// same ID may appear once per difficulty, since each
										// difficulty has its own map.
										sStageMap_Easy.Add(stage.GetID(), stage);
										break;
								case NORMAL:
										sStageMap_Nomal.Add(stage.GetID(), stage);
										break;
								case HARD:
										sStageMap_Hard.Add(stage.GetID(), stage);
										break;
						}

						// A stage whose Difficulty is not 1–3 goes into no map but still raises
						// the maximum. With an empty list the maximum stays 0.
						sMaxStageID = Mathf.Max(stage.GetID(), sMaxStageID);
				}

				// The four categories start as not new. GetIsNewCategory and IsNewCategory throw
				// for a category missing from this map, such as NONE, until SetIsNewCategory adds
				// it.
				sIsNewCategoryMap = new Dictionary<ROUTE_CATEGORY, bool>();
				sIsNewCategoryMap.Add(ROUTE_CATEGORY.JUNGLE, false);
				sIsNewCategoryMap.Add(ROUTE_CATEGORY.WOODS, false);
				sIsNewCategoryMap.Add(ROUTE_CATEGORY.SAVANNA, false);
				sIsNewCategoryMap.Add(ROUTE_CATEGORY.LAKE, false);
		}

		public static int GetMaxStageID()
		{
				return sMaxStageID;
		}

		public static void SetCurrentID(int iID)
		{
				sCurrentID = iID;
		}

		public static int GetCurrentID()
		{
				return sCurrentID;
		}

		public static void SetLatestID(int iID)
		{
				// Clamped to 1..sMaxStageID. For example, with a maximum of 40, setting 42 stores
				// 40.
				sLatestID = Mathf.Clamp(iID, 1, sMaxStageID);
		}

		public static int GetLatestID()
		{
				return sLatestID;
		}

		public static int AddLatestID(int iValue)
		{
				// Progress is judged only on the NORMAL list. Nothing advances until the furthest
				// stage is cleared there, and the method then returns 0; a furthest ID with no stage
				// there (past the last one) counts as not cleared.
				Stage lLatestStage = GetStage(GetLatestID(), NORMAL);
				if (lLatestStage == null || lLatestStage.IsClear() == false)
						return 0;

				int lPreValue = GetLatestID();
				SetLatestID(lPreValue + iValue);
				// This is the real step after clamping. With latest 39 and maximum 40,
				// AddLatestID(3) stores 40 and gives 1.
				int lIncreased = GetLatestID() - lPreValue;

				// Only a one-stage step flags the opened stage. A larger step returns the
				// difference with no flags. If no NORMAL stage has the new ID, 0 is returned, but
				// the latest ID has already moved.
				if (lIncreased == 1)
				{
						Stage lOpenStage = GetStage(GetLatestID(), NORMAL);
						if (lOpenStage != null)
						{
								lOpenStage.SetNew(true);
								
								if (lOpenStage.ID == 0)
									SetIsNewCategory(ROUTE_CATEGORY.WOODS, true);
								// 11, 21 and 31 are the first IDs past the thresholds that
								// IsUnlocked uses for SAVANNA, LAKE and JUNGLE.
								if (lOpenStage.ID == 11)
									SetIsNewCategory(ROUTE_CATEGORY.SAVANNA, true);
								if (lOpenStage.ID == 21)
									SetIsNewCategory(ROUTE_CATEGORY.LAKE, true);
								if (lOpenStage.ID == 31)
									SetIsNewCategory(ROUTE_CATEGORY.JUNGLE, true);
						}
						else
						{
								return 0;
						}
				}

				return GetLatestID() - lPreValue;
		}

		public static Vector3 GetCameraAngle_Menu(ROUTE_CATEGORY iCategory)
		{
				// Every category, and the default, returns the zero vector.
				switch (iCategory)
				{
						case ROUTE_CATEGORY.WOODS:
								return Vector3.zero;
						case ROUTE_CATEGORY.SAVANNA:
								return Vector3.zero;
						case ROUTE_CATEGORY.LAKE:
								return Vector3.zero;
						case ROUTE_CATEGORY.JUNGLE:
								return Vector3.zero;
						default:
								return Vector3.zero;
				}
		}   

		public static void SetCurrentDifficulty(int iDifficulty)
		{
				sCurrentDifficulty = iDifficulty;
		}

		public static Stage GetCurrentStage()
		{
				// Difficulty defaults to NORMAL unless SetCurrentDifficulty was called.
				return GetStage(sCurrentID, sCurrentDifficulty);
		}

		public static Stage GetStage(int iID, int iDifficulty)
		{
				Dictionary<int, Stage> lMap = null;

				switch (iDifficulty)
				{
						case EASY: lMap = sStageMap_Easy; break;
						case NORMAL: lMap = sStageMap_Nomal; break;
						case HARD: lMap = sStageMap_Hard; break;
				}

				// An unknown difficulty or ID yields null rather than throwing.
				if(lMap != null && lMap.ContainsKey(iID) == true)
						return lMap[iID];

				return null;
		}

		public static Dictionary<int, Stage> GetStages(int iDifficulty)
		{
				// Returns the maps themselves, so changes made by a caller affect later GetStage
				// lookups.
				switch (iDifficulty)
				{
						case EASY: 
								return sStageMap_Easy;
						case NORMAL: 
								return sStageMap_Nomal;
						case HARD: 
								return sStageMap_Hard;
						default: 
								return null;
				}
		}

		public static ROUTE_CATEGORY GetCurrentCategory()
		{
				return sCurrentCategory;
		}

		public static void SetCurrentCategory(ROUTE_CATEGORY iCategory)
		{
				sCurrentCategory = iCategory;
		}

		public static void SetIsNewCategory(ROUTE_CATEGORY iCategory, bool iIs)
		{
				sIsNewCategoryMap[iCategory] = iIs;
		}

		public static bool GetIsNewCategory(ROUTE_CATEGORY iCategory)
		{
				return sIsNewCategoryMap[iCategory];
		}

		public static bool IsNewCategory(ROUTE_CATEGORY iCategory)
		{
				// The debug unlock-all switch makes every category report as new.
				return (sIsNewCategoryMap[iCategory] || GameDebug.IsUnlockAll());
		}

		public static bool IsUnlocked(ROUTE_CATEGORY iCategory)
		{
				// For example, latest ID 21 unlocks LAKE, SAVANNA and WOODS but not JUNGLE. NONE
				// is never unlocked.
				if (iCategory == ROUTE_CATEGORY.JUNGLE && GetLatestID() > 30) return true;
				if (iCategory == ROUTE_CATEGORY.LAKE && GetLatestID() > 20) return true;
				if (iCategory == ROUTE_CATEGORY.SAVANNA && GetLatestID() > 10) return true;
				if (iCategory == ROUTE_CATEGORY.WOODS && GetLatestID() > 0) return true;

				return false;
		}

		//--------------
		// 変数
		//--------------
		public Stage[] List;

		private static Stage[] sStages;
		private static int sCurrentID = 1;
		private static int sLatestID = 1;
		private static ROUTE_CATEGORY sCurrentCategory = ROUTE_CATEGORY.NONE;
		private static int sCurrentDifficulty = NORMAL;
		private static int sMaxStageID;

		private static Dictionary<int, Stage> sStageMap_Easy;
		private static Dictionary<int, Stage> sStageMap_Nomal;
		private static Dictionary<int, Stage> sStageMap_Hard;
		private static Dictionary<ROUTE_CATEGORY, bool> sIsNewCategoryMap;
}
