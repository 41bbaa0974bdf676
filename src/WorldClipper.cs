using System;
using UnityEngine;

/// <summary>
/// Travels with the main camera at a fixed offset from it.
/// </summary>
[Serializable]
public class WorldClipper : MonoBehaviour
{
	public static WorldClipper s_instance;

	public Vector3 camera_offset;

	public override void Awake()
	{
		s_instance = this;
	}

	/// <summary>
	/// The player has put the camera at its start or check point: the clipper goes there at once.
	/// </summary>
	public virtual void OnPlayerInitialized()
	{
		LateUpdate();
	}

	public virtual void LateUpdate()
	{
		transform.position = camera_movement.s_camera_transform.position + camera_offset;
	}
}
