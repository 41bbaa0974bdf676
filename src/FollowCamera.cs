using UnityEngine;

[System.Serializable]
public class FollowCamera : MonoBehaviour {
	// These are the distances from the camera start position of the subject's
	// start, zoom end and final position
	public float follow_camera_start_dist_x;
	/// <summary>
	/// Start offsets from the camera start position, measured in the same units as
	/// follow_camera_start_dist.
	/// </summary>
	public float follow_camera_start_dist_y;
	public float follow_camera_start_dist = 200;

	/// <summary>
	/// Distance held while following, between the start and end values.
	/// </summary>
	public float follow_camera_dist = 150;

	public float follow_camera_end_dist_x;
	public float follow_camera_end_dist_y;
	public float follow_camera_end_dist = 200;

	// Final pause before camera lets go
	public float follow_camera_stay_time = 10;

	// How long the camera takes to line up with the final view
	public float follow_lerp_time = 4;

	// Camera movement offsets
	public Vector3 wide_start_offset = Vector3.zero;
	/// <summary>
	/// Both offsets default to zero, so the camera moves without offset unless set in the
	/// inspector.
	/// </summary>
	public Vector3 wide_end_offset = Vector3.zero;
}
