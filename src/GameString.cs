/*
 * A localized string with an ID, which serves as its map key.
 */
using UnityEngine;

[System.Serializable]
public class GameString : Localize.String, EL_IDMapValue<string> {
	public string ID;
	public string GetID () {
		return ID;
	}
}
