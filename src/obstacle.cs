/*
 * Holds a damage amount and a collision flag cleared in Start; its destroy and trigger handlers
 * are empty.
 */
using UnityEngine;
using System; 

[Serializable]
public class obstacle : MonoBehaviour
{
	public float take_health=50;
	bool collided;

	public virtual void Start ()
	{
		collided = false;
	}

	public virtual void OnDestroyMy ()
	{
	}
	
	public virtual void OnTriggerEnter( Collider other)
	{
	}
};
