using UnityEngine;
using System.Collections;

[System.Serializable] 
public class ProjectorColor : MonoBehaviour 
{
	public Color dest_color = Color.black;
	public float lerp_time = 1.0f;
	public bool auto_deactivate = false;
	
	Material m_material_copy;

	public IEnumerator ProjectorLerpColor()
	{
		// Without a Projector the coroutine ends at once and the object is never deactivated.
		Projector projector = (Projector)gameObject.GetComponent(typeof(Projector));
		if(!projector)
			yield break;
		
		float w_lerp_timer = lerp_time;
		Color start_color = projector.material.color;
		
		// Edits go to a copy, so the shared material keeps its colour. The copy is made once and
		// reused by later fades.
		if(projector.material != m_material_copy)
			projector.material = m_material_copy = new Material(projector.material);
		
		while(w_lerp_timer > 0)
		{
			// The ratio falls from 1 to 0, so the colour runs from start to dest; with lerp_time 2
			// and 0.5 left, it is 25% start.
			projector.material.color = Color.Lerp(dest_color, start_color, w_lerp_timer/lerp_time);
			w_lerp_timer -= Time.deltaTime;
			yield return null;
		}
		
		if(auto_deactivate)
			gameObject.active = false;
	}
}
