/*
 * Saves each survival attack's used count to PlayerPrefs at a checkpoint, one key per index plus a
 * count key.
 */
using System;
using UnityEngine;

[Serializable]
public class GameplaySurvival : MonoBehaviour
{
	public static GameplaySurvival s_instance;

	public SurvivalAttackInfo[] attacks;

	public override void Awake()
	{
		s_instance = this;
	}

	public virtual void OnSaveCheckPoint()
	{
		PlayerPrefs.SetInt("survival_attacks_cnt", attacks.Length);
		for (int i = 0; i < attacks.Length; i++)
			PlayerPrefs.SetInt("survival_attack_used_cnt" + i, attacks[i].used_cnt);
	}

	public static void OnClearCheckPoint()
	{
		// Reads the saved count, not attacks, so it needs no instance and deletes exactly the keys
		// the last save wrote.
		int cnt = PlayerPrefs.GetInt("survival_attacks_cnt", 0);
		for (int i = 0; i < cnt; i++)
			PlayerPrefs.DeleteKey("survival_attack_used_cnt" + i);
		PlayerPrefs.DeleteKey("survival_attacks_cnt");
	}
}
