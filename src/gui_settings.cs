using System;
using UnityEngine;

/// <summary>
/// Player settings, kept in statics for the whole session and in PlayerPrefs across sessions. The
/// page itself is drawn by gui_pause_menu, which sits on the same object.
/// </summary>
[Serializable]
public class gui_settings : MonoBehaviour
{
	public Texture white_texture;

	public static gui_settings s_instance;
	public static int s_buttons_layout = (int)eButtonLayout.BL_MID;
	public static bool s_bomb_btn_visible = true;
	public static bool s_mouse_use_system = false;
	public static float s_mouse_sensitivity = 1f;
	public static float s_relative_sensitivity = 1f;
	public static float s_joypad_sensitivity = 1f;
	public static float s_keyboard_sensitivity = 1f;
	/// <summary>
	/// 0 low, 1 high; plane shadows show above 0.
	/// </summary>
	public static int s_graphic_quality = 1;
	public static float s_music_volume = 1f;
	public static float s_sound_volume = 1f;

	/// <summary>
	/// The touch steering types 0..3 of player_controller.s_controlls_type.
	/// </summary>
	private static string[] s_controlls_names = new string[] { "Touch", "Tilt", "Relative touch", "Joystick" };
	/// <summary>
	/// Indexed by eButtonLayout.
	/// </summary>
	private static string[] s_layout_names = new string[] { "Middle", "Left", "Left down", "Right", "Right down", "Landscape" };
	private static string[] s_off_on = new string[] { "Off", "On" };
	private static string[] s_quality_names = new string[] { "Low", "High" };

	private GUIMy m_gui_my;
	private gui_pause_menu m_pause_menu;
	private float m_row_y;
	private bool m_changed;

	public virtual void Awake()
	{
		s_instance = this;
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
		m_pause_menu = GetComponent(typeof(gui_pause_menu)) as gui_pause_menu;
		s_buttons_layout = PlayerPrefs.GetInt("buttons_layout", (int)(PlatformUtils.IsLandscape() ? eButtonLayout.BL_LANDSCAPE : eButtonLayout.BL_MID));
		s_bomb_btn_visible = PlayerPrefs.GetInt("bomb_btn_visible", 1) != 0;
		s_mouse_use_system = PlayerPrefs.GetInt("mouse_use_system", 0) != 0;
		s_mouse_sensitivity = PlayerPrefs.GetFloat("mouse_sensitivity", 1f);
		s_relative_sensitivity = PlayerPrefs.GetFloat("relative_sensitivity", 1f);
		s_joypad_sensitivity = PlayerPrefs.GetFloat("joypad_sensitivity", 1f);
		s_keyboard_sensitivity = PlayerPrefs.GetFloat("keyboard_sensitivity", 1f);
		s_graphic_quality = PlayerPrefs.GetInt("graphic_quality", 1);
		s_music_volume = PlayerPrefs.GetFloat("music_volume", 1f);
		s_sound_volume = PlayerPrefs.GetFloat("sound_volume", 1f);
		// Desktop players always start on keyboard steering (player_controller.Awake), so only
		// touch platforms restore the saved type.
		if (!PlatformUtils.IsStandalone())
			player_controller.SetControllsType(PlayerPrefs.GetInt("controlls_type", player_controller.s_controlls_type));
		ApplySoundVolume();
	}

	private void SaveSettings()
	{
		PlayerPrefs.SetInt("buttons_layout", s_buttons_layout);
		PlayerPrefs.SetInt("bomb_btn_visible", s_bomb_btn_visible ? 1 : 0);
		PlayerPrefs.SetInt("mouse_use_system", s_mouse_use_system ? 1 : 0);
		PlayerPrefs.SetFloat("mouse_sensitivity", s_mouse_sensitivity);
		PlayerPrefs.SetFloat("relative_sensitivity", s_relative_sensitivity);
		PlayerPrefs.SetFloat("joypad_sensitivity", s_joypad_sensitivity);
		PlayerPrefs.SetFloat("keyboard_sensitivity", s_keyboard_sensitivity);
		PlayerPrefs.SetInt("graphic_quality", s_graphic_quality);
		PlayerPrefs.SetFloat("music_volume", s_music_volume);
		PlayerPrefs.SetFloat("sound_volume", s_sound_volume);
		PlayerPrefs.SetInt("controlls_type", player_controller.s_controlls_type);
	}

	public static AudioSource GetMusic()
	{
		GameObject music_object = GameObject.Find("Music");
		return music_object ? music_object.audio : null;
	}

	/// <summary>
	/// A carrier that switches the game's music off (BillingSystem.IsMusicEnabled) mutes it.
	/// </summary>
	public static float GetMusicVolume()
	{
		return BillingSystem.IsMusicEnabled() ? s_music_volume : 0f;
	}

	/// <summary>
	/// Sound effects follow the listener volume; the music ignores it and takes its own volume.
	/// </summary>
	public static void ApplySoundVolume()
	{
		AudioListener.volume = s_sound_volume;
		AudioSource music = GetMusic();
		if (music)
		{
			music.ignoreListenerVolume = true;
			music.volume = GetMusicVolume();
		}
	}

	public virtual void SetMusicVolume(float _volume)
	{
		AudioSource music = GetMusic();
		if (music)
			music.volume = _volume;
	}

	/// <summary>
	/// One row per setting: its name on the left, the control on the right. Changes apply and save
	/// at once; the listener volume is applied when the game resumes.
	/// </summary>
	public virtual void GUIPlayerSettings()
	{
		GUI.Box(PlatformUtils.GuiRect(0, 0, 320, 480), string.Empty, new GUIStyle("box_2_dark"));
		globals.ShadowText(PlatformUtils.GuiRect(0, 0, 320, 40), "Settings", new Color(1f, 1f, 1f, 1f));
		m_row_y = 42;
		m_changed = false;
		m_gui_my.BeginKeys();
		if (PlatformUtils.IsStandalone())
		{
			s_mouse_use_system = Switch("System cursor", s_mouse_use_system ? 1 : 0, s_off_on, 2) == 1;
			s_mouse_sensitivity = Slider("Mouse speed", s_mouse_sensitivity, 0.25f, 2f);
			s_keyboard_sensitivity = Slider("Keyboard speed", s_keyboard_sensitivity, 0.25f, 2f);
		}
		else
		{
			player_controller.SetControllsType(Switch("Controls", player_controller.s_controlls_type, s_controlls_names, 4));
			s_relative_sensitivity = Slider("Touch speed", s_relative_sensitivity, 0.25f, 2f);
			s_joypad_sensitivity = Slider("Joystick speed", s_joypad_sensitivity, 0.25f, 2f);
		}
		s_buttons_layout = Switch("Buttons", s_buttons_layout, s_layout_names, PlatformUtils.IsLandscape() ? 6 : 5);
		s_bomb_btn_visible = Switch("Bomb button", s_bomb_btn_visible ? 1 : 0, s_off_on, 2) == 1;
		s_graphic_quality = Switch("Graphics", s_graphic_quality, s_quality_names, 2);
		if (!BillingSystem.IsMusicVolumeControlledByCarrier())
			s_music_volume = Slider("Music", s_music_volume, 0f, 1f);
		s_sound_volume = Slider("Sound", s_sound_volume, 0f, 1f);
		if (m_changed)
		{
			player_controller.s_instance.RecalcAllSpecialWeaponTextures((eButtonLayout)s_buttons_layout);
			SetMusicVolume(GetMusicVolume());
			SaveSettings();
		}
		if (m_gui_my.ButtonCancel(PlatformUtils.GuiRect(100, 430, 120, 40), "Back"))
		{
			SaveSettings();
			m_pause_menu.OnLeaveSettings();
		}
		else
			m_gui_my.EndKeys();
	}

	/// <summary>
	/// A button showing the current choice; a click steps to the next of _count choices.
	/// </summary>
	private int Switch(string _label, int _value, string[] _names, int _count)
	{
		globals.ShadowTextSmall(PlatformUtils.GuiRect(10, m_row_y, 140, 34), _label, new Color(1f, 1f, 1f, 1f), eTextAlign.TA_LEFT);
		if (m_gui_my.Button(PlatformUtils.GuiRect(150, m_row_y, 160, 34), _names[_value], "button_small"))
		{
			_value = (_value + 1) % _count;
			m_changed = true;
		}
		m_row_y += 38;
		return _value;
	}

	private float Slider(string _label, float _value, float _min, float _max)
	{
		globals.ShadowTextSmall(PlatformUtils.GuiRect(10, m_row_y, 140, 34), _label, new Color(1f, 1f, 1f, 1f), eTextAlign.TA_LEFT);
		float value = GUI.HorizontalSlider(PlatformUtils.GuiRect(150, m_row_y + 7, 160, 20), _value, _min, _max);
		if (value != _value)
			m_changed = true;
		m_row_y += 38;
		return value;
	}
}
