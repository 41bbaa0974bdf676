using System;
using UnityEngine;

[Serializable]
public class AnimationGizmo : MonoBehaviour
{
    // Registered animation object
    public Transform child_obj;

    public virtual void Awake()
    {

    }

    // Draws the gizmo when the parent is not in selected mode
    public virtual void OnDrawGizmos()
    {
        // Unselected mode draws one gizmo at the object's own position.
        DrawGizmoInternal(Vector3.zero, false, null);
    }

    // Draws the gizmo when the parent is IS in selected mode
    public virtual void OnDrawGizmosSelected()
    {
        // Selected mode draws two gizmos, half a unit ahead and behind on the Z axis, instead of
        // the single centered one.
        DrawGizmoInternal(new Vector3(0.0f, 0.0f, 0.5f), true, null);
        DrawGizmoInternal(new Vector3(0.0f, 0.0f, -0.5f), true, null);
    }

    // Helper method to draw the gizmo icon for general and selected mode
    public virtual void DrawGizmoInternal(Vector3 _pos_offset, bool selected, GameObject trigger_obj)
    {
    }
}
