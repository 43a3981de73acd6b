/*
 * Holds ID-keyed encyclopedia entries with localized name and description. PictureBooks builds a
 * static lookup from its imported List in Initialize.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PictureBook : EL_IDMapValue<int> {
	#region Variable
	public int ID;
	public Localize.String Name;
	public Localize.String Description;
	#endregion

	#region Override
	public int GetID() {
		return ID;
	}
	#endregion
}

public class PictureBooks : EL_XMLImportSingleton<PictureBooks> {
	#region Variable
	public PictureBook[] List;
	#endregion

	#region Variable_Outer
	private static Dictionary<int, PictureBook> sPictureBookMap;
	#endregion

	#region Accessor
	#endregion

	#region Static
	public static string GetDescription(int iAnimalID) {
		// Returns null for unknown IDs. The map exists only after Initialize has run.
		if(sPictureBookMap.ContainsKey(iAnimalID)) {
			return sPictureBookMap[iAnimalID].Description;
		}

		return null;
	}
	#endregion

	#region Override
	protected override void Initialize() {
		sPictureBookMap = new Dictionary<int, PictureBook>();
		foreach (var aValue in List) {
			// Dictionary.Add throws ArgumentException if two entries share an ID.
			sPictureBookMap.Add(aValue.GetID(), aValue);
		}
	}
	#endregion
}
