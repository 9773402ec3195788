/*
 * Defines the item row type and a table over those rows. Rows parse their comma-separated
 * coordinate and sound strings on demand. The table can look rows up by order, build a map of shop
 * keys to id_b values, and create the IAP object on startup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ItemInfo
{
	public int id;
	public int speed;
	public int weight;
	public int spin_quality;
	public int type;
	public string gold;
	public string model_id;
	public string sound;
	public string coordinates;
	public string id_b;
	public string animation;
	public int order;
	public string pic;

	public float[] GetCoordinates ()
	{
		// Always returns three values. Missing fields stay 0, so "1.5,2" gives [1.5, 2, 0]. More
		// than three fields throws IndexOutOfRangeException.
		float[] result = new float[3];
		var s = coordinates.Split (',');
		for (int i = 0; i < s.Length; i++) {
			result [i] = float.Parse (s [i], System.Globalization.CultureInfo.InvariantCulture);
		}
		return result;
	}

	public string[] GetSound ()
	{
		return sound.Split (',');
	}
}

[Serializable]
public class ItemTable : TableAsset<int, ItemInfo>
{
	/// <summary>
	/// Returns the first row whose order equals _sort, or null if none matches.
	/// </summary>
	public ItemInfo GetItemBySort (int _sort)
	{
		for (int i = 0; i < elements.Count; i++) {
			if (elements [i].order == _sort) {
				return elements [i];
			}
		}
		return null;
	}

	public Dictionary<string, string> GetShopItem ()
	{
		// Rows with an empty id_b are skipped, and keys take the form "shop" plus id, so id 7
		// becomes "shop7". Two rows with the same id make ToDictionary throw.
		return elements.Where (p => !string.IsNullOrEmpty (p.id_b)).ToDictionary (p => ("shop" + p.id), q => q.id_b);
	}

	public override void Init ()
	{
		// Creates the IAP object only if none exists, and keeps it alive across scene loads.
		if (IAPDemo1.Instance != null)
			return;
		GameObject iapObject = new GameObject ("UnityIAP");
		GameObject.DontDestroyOnLoad (iapObject);
		IAPDemo1.IsExample = Application.loadedLevelName == "IAP";
		IAPDemo1 iap = iapObject.AddComponent<IAPDemo1> ();
		iap.Init ();
	}
}
