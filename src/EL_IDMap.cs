/*
 * A read-only map built once from an array of items that each report their own ID, with lookups
 * done by that ID.
 */
using System.Collections.Generic;

/*=========================================================================================
  ライブラリ：ID で引けるデータ
=========================================================================================*/
public interface EL_IDMapValue<K>
{
	K GetID();
}

/*=========================================================================================
  ライブラリ：ID からデータを引くマップ
=========================================================================================*/
public class EL_IDMap<K, V> where V : EL_IDMapValue<K>
{
	private Dictionary<K, V> mMap = new Dictionary<K, V>();

	// ID が重複していたら例外
	public EL_IDMap(V[] iValues)
	{
		foreach (V zValue in iValues)
		{
			// Dictionary.Add throws ArgumentException on a duplicate ID.
			mMap.Add(zValue.GetID(), zValue);
		}
	}

	// iInvalidID の ID を持つものは登録しない
	public EL_IDMap(V[] iValues, K iInvalidID)
	{
		foreach (V zValue in iValues)
		{
			// Example: with an invalid ID of 0, every entry with ID 0 is skipped, so several such
			// placeholders do not collide, but other duplicate IDs still throw.
			if (EqualityComparer<K>.Default.Equals(zValue.GetID(), iInvalidID)) continue;
			mMap.Add(zValue.GetID(), zValue);
		}
	}

	public bool ContainsKey(K iID)
	{
		return mMap.ContainsKey(iID);
	}

	public V this[K iID]
	{
		// An absent ID throws KeyNotFoundException, so check ContainsKey first when the ID may be
		// missing.
		get { return mMap[iID]; }
	}
}
