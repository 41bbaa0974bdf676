using UnityEngine;
using System.Collections.Generic;

public static class BulletsManager
{
	// Every weapons joins in its Awake; destroyed ones are dropped here.
	public static List<weapons>	s_weapons = new List<weapons>();

	public static void UpdateInternalAll()
	{
		s_weapons.RemoveAll(w => !w);
		foreach(weapons w in s_weapons.ToArray())
			w.UpdateInternal();
	}
}
