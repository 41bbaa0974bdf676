using System;
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class QualityManager : MonoBehaviour
{
	public QualityPlatform editor_platform = QualityPlatform.PC_Mac;
	public QualityInfo[] quality_list;
	
	private QualityInfo m_last_quality = new QualityInfo();
	
	
	bool m_editor_first_time_set = true;
	
	public void Awake()
	{
		ApplyQuality();
	}
	
	public virtual void ApplyQuality()
	{
		// An empty list leaves the scene as it is.
		if(quality_list.Length == 0)
			return;
		
		QualityPlatform w_platform = Application.isEditor ? editor_platform : QualityPlatform.PC_Mac;
		
		for(int i = 0; i < quality_list.Length; i++)
		{
			// Only the first entry for the platform (editor_platform in the editor, else PC_Mac) is
			// applied; the break skips later matches.
			// RenderSettingsMy on this object is optional.
			if(quality_list[i].platform_type == w_platform)
			{
				quality_list[i].ApplyQuality();
				RenderSettingsMy w_render = (RenderSettingsMy)gameObject.GetComponent(typeof(RenderSettingsMy));
				if(w_render)
				{		
					w_render.UpdateByQuality(quality_list[i]);
				}
				break;
			}
		}
	}
}
