using UnityEngine;

/// <summary>
/// A survival attack template; SurvivalAttackInfo refers to it and sorts by its object's name.
/// </summary>
[System.Serializable]
public class attack_spline : MonoBehaviour
{
}
