using System;
using UnityEngine;

[Serializable]
public class GUIManager : MonoBehaviour
{
	public static GUIManager s_instance;

	public Camera gui_camera;

	public override void Awake()
	{
		s_instance = this;

		// The camera's world is the HUD space: 1024 units tall, centred on x = 384, y growing
		// downwards (turned half round the x axis, so it looks down -z at the quads at z = 0).
		gui_camera.orthographic = true;
		gui_camera.orthographicSize = 512;
		gui_camera.transform.position = new Vector3(384, 512, 10);
		gui_camera.transform.rotation = Quaternion.Euler(180, 0, 0);
	}
}
