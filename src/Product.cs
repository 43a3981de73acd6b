/*
 * Serializable product entry keyed by its string ID, with type, count and consumable flag.
 */
using System;
using UnityEngine;

[Serializable]
public class Product : EL_IDMapValue<string> {
	#region Variable
	public string ID;
	public Localize.String Name;
	public ProductType Type;
	public int Count;
	public Localize.String Description;
	public bool IsConsumable;
	#endregion

	#region Override
	public string GetID() {
		return ID;
	}
	#endregion
}
