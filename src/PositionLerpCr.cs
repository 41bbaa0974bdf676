/*
 * Moves animated_object over anim_length seconds, either to this object's position or back to
 * where it stood at Start. Each call resets the shared anim_time and restarts the coroutine by
 * name, so a new move begins from wherever the last one stopped.
 */
using UnityEngine;
using System.Collections;

[System.Serializable] 
public class PositionLerpCr : MonoBehaviour
{
	public Transform animated_object;
	public float anim_length = 1.0f;
	Vector3 start_pos = Vector3.zero;
	Vector3 default_start_pos = Vector3.zero;
	Vector3 end_pos = Vector3.zero;
	
	float anim_time;

	public void Start()	
	{
		default_start_pos = animated_object.position;
		anim_time = 0;
	}

	public void StartMovement()
	{
		anim_time = 0;
		start_pos = animated_object.position;
		end_pos = transform.position;		
		StopCoroutine ("LerpPosition");
		StartCoroutine ("LerpPosition");
	}

	public void InvertMovement()
	{
		anim_time = 0;
		end_pos = default_start_pos;
		start_pos = animated_object.position;
		StopCoroutine ("LerpPosition");
		StartCoroutine ("LerpPosition");
	}

	public IEnumerator LerpPosition ()
	{
		while (anim_time < anim_length)
		{
			animated_object.position = Vector3.Lerp (start_pos, end_pos, anim_time/anim_length);
			anim_time += Time.deltaTime;
			yield return null;
		}
		// Snaps to the exact end, since the loop exits before the lerp fraction reaches 1.
		animated_object.position = end_pos;
	}


}
