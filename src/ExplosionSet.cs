/*
 * Pairs an explosion set type with its air explosion, as an inspector entry.
 */
using System;
using UnityEngine;

[Serializable]
public class ExplosionSet
{
	public eExplosionSetType type = eExplosionSetType.EXPLOSION_SET_NONE;
	public explosion explosion_air;
}
