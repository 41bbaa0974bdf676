using UnityEngine;
using System.Collections.Generic;

public static class EnemyManager
{
	// Enemy scripts add themselves; each gets "UpdateInternal" once a frame after the player moved.
	public static List<MonoBehaviour>	s_enemies = new List<MonoBehaviour>();

	public static void UpdateInternalAll()
	{
		s_enemies.RemoveAll(e => !e);
		foreach(MonoBehaviour e in s_enemies.ToArray())
			e.SendMessage("UpdateInternal");
	}
}
