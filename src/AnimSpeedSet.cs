using System;
using UnityEngine;

[Serializable]
public class AnimSpeedSet : MonoBehaviour
{
	// list of animations that will be triggered
	public Animation[] animation_list;
	
	// animation playing speed
	public float anim_speed = 1.0f;

	private bool m_triggered = false;

	// Deactivate the whole root hierarchy of this object
	public virtual void Start () 
	{
		// Disables everything under the root, including this object, until something reactivates
		// it.
		transform.root.gameObject.SetActiveRecursively(false);
	}
	
	public virtual void RunEvents()
	{
		// Animations run once per component; later calls are ignored.
		if (m_triggered)
			return;
		
		m_triggered = true;
		
		// trigger the animations
		for (int i = 0; i < animation_list.Length; i++)
		{
			animation_list[i].Play();
			
			// Speed is applied to every state of the Animation after Play, not only the clip being
			// played.
			foreach (AnimationState state in animation_list[i])
			{
			        state.speed = anim_speed;
			}
		}
	}
}
