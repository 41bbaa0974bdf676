using System;
using UnityEngine;

/// <summary>
/// The scene's fog colour and distances stay as the scene sets them; the quality switches it.
/// </summary>
[Serializable]
public class RenderSettingsMy : MonoBehaviour
{
	public virtual void UpdateByQuality(QualityInfo _quality_info)
	{
		RenderSettings.fog = _quality_info.use_fog;
	}
}
