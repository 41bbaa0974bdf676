/*
 * Holds one platform's rendering feature switches and shadow map size. CopyFrom and IsEqual cover
 * the same settings, so a copy can later be compared to detect a change; neither touches
 * platform_type or disable_objects. OnGuiQualitySettings draws one toggle row per flag, stacking
 * the rows through the static s_gui_y_pos, which it resets first.
 */
using System;
using UnityEngine;

[System.Serializable]
public class QualityInfo
{
	public QualityPlatform platform_type = QualityPlatform.iPad1;
	
	public bool use_specular = true;
	public bool use_clouds = true;
	public bool use_street_refraction;
	public bool use_street_reflection = true;
	
	public bool use_thunder_lightning;
	public bool use_rain_splashes;
	public bool use_rain_falling;
	
	public bool use_fog;
	
	public bool use_dynamic_shadows;
	public int shadow_map_size = 1024;
	
	public GameObject[] disable_objects = null;
	
	public static int s_gui_row_height = 45;

	public static int s_gui_y_pos = 0;

	public virtual void ApplyQuality()
	{			
		// Deactivates each listed object together with its children; an empty array changes
		// nothing, and the array must not be null.
		for(int i = 0; i < disable_objects.Length; i++)
			disable_objects[i].SetActiveRecursively(false);
	}
	
	public virtual void CopyFrom(QualityInfo _quality_info)
	{
		use_specular = _quality_info.use_specular;		
		use_clouds = _quality_info.use_clouds;
		use_street_refraction = _quality_info.use_street_refraction;
		use_street_reflection = _quality_info.use_street_reflection;
		
		use_thunder_lightning = _quality_info.use_thunder_lightning;
		use_rain_splashes = _quality_info.use_rain_splashes;
		use_rain_falling = _quality_info.use_rain_falling;
		
		use_fog = _quality_info.use_fog;
		
		use_dynamic_shadows = _quality_info.use_dynamic_shadows;
		shadow_map_size = _quality_info.shadow_map_size;
		
	}
	
	public virtual bool IsEqual(QualityInfo _quality_info)
	{
		return (use_specular == _quality_info.use_specular && use_clouds == _quality_info.use_clouds && use_street_refraction == _quality_info.use_street_refraction 
		&& use_street_reflection == _quality_info.use_street_reflection && 
		use_thunder_lightning == _quality_info.use_thunder_lightning && use_rain_splashes == _quality_info.use_rain_splashes && 
		use_rain_falling == _quality_info.use_rain_falling && use_fog == _quality_info.use_fog && shadow_map_size == _quality_info.shadow_map_size
		&& use_dynamic_shadows == _quality_info.use_dynamic_shadows);
	}
	
	/// <summary>
	/// Draws a backing rectangle, a 50-wide toggle and a 250-wide label on the current row, moves
	/// s_gui_y_pos down one row, and returns the toggle's state. With a row height of 45, the third
	/// call draws at y 90.
	/// </summary>
	public virtual bool OnGuiQualityProperty(bool _property, string _property_name)
	{
		GUIMy.Rectangle(PlatformUtils.GuiRect(0, s_gui_y_pos, 50, s_gui_row_height));
		bool w_result = GUI.Toggle(PlatformUtils.GuiRect(0, s_gui_y_pos, 50, s_gui_row_height), _property, " ");
		GUI.Label(PlatformUtils.GuiRect(50, s_gui_y_pos, 250, s_gui_row_height), _property_name);
		s_gui_y_pos += QualityInfo.s_gui_row_height;		
		return w_result;
	}

	
	public virtual void OnGuiQualitySettings()
	{
			// Without this reset, each call would start below the rows drawn by the previous one.
			s_gui_y_pos = 0;
			
			use_specular = OnGuiQualityProperty(use_specular, "Specular");
			use_clouds = OnGuiQualityProperty(use_clouds, "Clouds");
			use_street_reflection = OnGuiQualityProperty(use_street_reflection, "Reflection");
			use_street_refraction = OnGuiQualityProperty(use_street_refraction, "Refraction");
			
			use_thunder_lightning = OnGuiQualityProperty(use_thunder_lightning, "Thunder Lightning");		
			use_rain_splashes = OnGuiQualityProperty(use_rain_splashes, "Rain splashes");		
			use_rain_falling = OnGuiQualityProperty(use_rain_falling, "Rain falling");		
			
			use_fog = OnGuiQualityProperty(use_fog, "Fog");
			
			// shadow_map_size gets no row here; only the boolean flags can be toggled.
			use_dynamic_shadows = OnGuiQualityProperty(use_dynamic_shadows, "Shadows");
	}
}
