using UnityEngine;
using System;

[Serializable]
public class camera_movement : MonoBehaviour
{
	public static camera_movement	s_instance;
	public static Transform			s_camera_transform;
	public static Vector3			s_camera_pos;
	public static Vector3			s_prev_cam_pos;
	public static float				s_speed;
	public static bool				s_spline_cam;
	public static bool				s_spline_end_to_default;
	public static float				s_landscape_z_offset;

	public float		speed = 10.0f;
	public float		landscape_z_offset = 0.0f;
	public GameObject[]	triggers = new GameObject[0];

	public override void Awake()
	{
		s_instance = this;
		s_camera_transform = transform;
		s_camera_pos = transform.position;
		s_prev_cam_pos = s_camera_pos;
		s_speed = speed;
		// Spline triggers of the level turn these on; a new scene starts on the straight track.
		s_spline_cam = false;
		s_spline_end_to_default = false;
		s_landscape_z_offset = PlatformUtils.IsLandscape() ? landscape_z_offset : 0;
	}

	public virtual void UpdateInternal()
	{
		Vector3		pos = transform.position;
		s_prev_cam_pos = pos;
		// The player shifted the camera sideways at the end of last frame; the track itself stays
		// unshifted, so the shift is taken off before moving on.
		if(!s_spline_cam)
			pos.x -= player_controller.s_cam_rel_pos_x;
		pos.z += s_speed * Time.deltaTime;
		transform.position = pos;
	}

	public virtual void UpdateCameraPosition()
	{
		s_camera_pos = transform.position;
	}

	public virtual void SetDebugPos(float _pos)
	{
		Vector3		pos = transform.position;
		pos.z = player_controller.cam_start_position.z + _pos;
		transform.position = pos;
		// While paused the player pins the camera to s_prev_cam_pos.
		s_prev_cam_pos = pos;
		s_camera_pos = pos;
	}

	public virtual void SeekTriggers(bool _resolve)
	{
		float		cam_z = transform.position.z;
		foreach(GameObject trigger in triggers)
		{
			if(trigger && trigger.active && trigger.transform.position.z < cam_z)
			{
				if(_resolve)
					trigger.SendMessage("OnTriggerEnterMy");
				else
					trigger.SetActiveRecursively(false);
			}
		}
	}
}
