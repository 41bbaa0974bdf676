/*
 * Orders SurvivalAttackInfo objects by their attack template's game object name with string
 * CompareTo, for non-generic IComparer sorts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SurvivalAttackNameComparer : IComparer {

	public SurvivalAttackNameComparer() {
	}

	public virtual int Compare(object trA, object trB) {
		return (trA as SurvivalAttackInfo).attack_template.gameObject.name.CompareTo(
			(trB as SurvivalAttackInfo).attack_template.gameObject.name);
	}
}
