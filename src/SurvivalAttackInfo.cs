/*
 * Holds one attack template with its use counters, a follow-up flag and delay, and a group start
 * index that defaults to -1.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class SurvivalAttackInfo {
	public attack_spline attack_template;
	public int used_cnt;
	public bool use_next_attack;
	public float next_attack_delay;
	public int group_attack_start_ix = -1;
	public int was_used;

	public SurvivalAttackInfo() {
	}
}
