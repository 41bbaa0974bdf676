/*
 * Runs the end-of-game screen: a slideshow of full-screen images that cross-fade every few
 * seconds, with Android purchase and menu buttons and, in landscape, two clickable device
 * pictures. Awake reads saved preferences, swaps in alternate textures, restarts the music and
 * starts the slideshow coroutine when there is more than one image. ChangeTextureIxCR moves
 * m_texture_ix forward and ramps m_fade_in from 1 to 0, and OnGUI blends the previous and current
 * images by that value. Button presses and a successful purchase only set load flags, which a
 * later OnGUI pass acts on.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class gui_victory_finished_game_level : MonoBehaviour
{
	public GUISkin 	mySkin;
	public Texture[] screen_textures;
	public Texture	ipad_texture;
	public Texture	ipad_texture_selected;
	public Texture	iphone_texture;
	public Texture	iphone_texture_selected;

	/// <summary>
	/// When true and credits are in the main menu, the slideshow skips index 0, and leaving does
	/// not flag game over.
	/// </summary>
	public static bool s_from_main_menu = false;

	private int m_texture_ix = 0;
	/// <summary>
	/// Stays -1 until the first slide change, so OnGUI draws only the current image with no fade
	/// layer.
	/// </summary>
	private int m_prev_texture_ix = -1;
	private bool m_load_main_menu = false;
	private bool m_load_next_level = false;
	/// <summary>
	/// Alpha of the outgoing image during a cross-fade, running from 1 down to 0.
	/// </summary>
	private float m_fade_in = 1;
	private GUIMy m_gui_my;
	/// <summary>
	/// Also true for standalone full-screen runs; when false in landscape, Awake calls
	/// m_gui_my.InitFocus(1).
	/// </summary>
	private bool m_rate_this_app_done = false;
	private bool m_was_shown = false;
	/// <summary>
	/// Each store link opens at most once per scene load.
	/// </summary>
	private bool m_mac_iphone_link_clicked = false;
	private bool m_mac_ipad_link_clicked = false;
	/// <summary>
	/// Hides the buy button once true; read in Awake and set after a successful purchase.
	/// </summary>
	private bool m_full_version_bought = false;


	public virtual void Awake()
	{
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
		
		// WaitForSeconds in the slideshow runs on scaled time, so a timeScale of 0 left from
		// gameplay would freeze it.
		Time.timeScale = 1;

		float music_volume = 1.0f;
		if (PlayerPrefs.HasKey("music_volume")) music_volume = PlayerPrefs.GetFloat("music_volume");

		if (PlayerPrefs.HasKey("rate_this_app_done") || 
			(PlatformUtils.IsStandalone() && Screen.fullScreen))
			m_rate_this_app_done = true;

		if (PlayerPrefs.HasKey("finished_game_was_shown"))
			m_was_shown = true;

		// A texture is replaced only when LoadGUITexture returns one under the same name; unused
		// assets are then released.
		if(globals.s_chinese_version || PlatformUtils.IsLandscape())
		{
			for(int ii = 0; ii < screen_textures.Length ; ii++)
			{
				Texture texture = GUIMy.LoadGUITexture(screen_textures[ii].name);
				if(texture) screen_textures[ii] = texture;
			}
			Resources.UnloadUnusedAssets();
		}
		
		GameObject music_go = GameObject.Find("Music");
		AudioSource au = music_go? music_go.audio :null;
		if(au)
		{
			au.ignoreListenerVolume  =  true;
			au.volume  = au.volume*music_volume;
			// Min and max distances of 20000 keep the listener well inside the full-volume range,
			// and ignoreListenerVolume exempts the music from the global listener volume.
			au.minDistance  =  20000;
			au.maxDistance  =  20000;
			au.Play();
		}

		// With a single image no coroutine runs, so m_prev_texture_ix stays -1 and no fade is ever
		// drawn.
		if(screen_textures.Length > 1)
		{
			if(globals.s_credits_in_mainmenu && s_from_main_menu)
				m_texture_ix ++;
			StartCoroutine_Auto(ChangeTextureIxCR());
		}

		GUIMy.ShowCursor();

		if( PlatformUtils.IsLandscape())
		{
			PlatformUtils.SetWideGui(true);
			if(!m_rate_this_app_done)
				m_gui_my.InitFocus(1);
		}
		else
		{
			if( globals.s_ads_enabled)
			{
				AdsUtils.ShowAds();
				AdsUtils.RequestFreshAd();
			}
		}
		InputMy.ClearState();
		
		m_full_version_bought = BillingSystem.IsBought(BillingSystem.BIT_UNLOCK_FULL_GAME);
	}
	
	public virtual IEnumerator ChangeTextureIxCR()
	{
		for( ; ; )
		{
			yield return new WaitForSeconds( 4.2f);
			
			m_prev_texture_ix = m_texture_ix;
			m_texture_ix = m_texture_ix + 1;
			// Wrapping goes to 1 in the menu credits case, so with 4 images the order is 1, 2, 3,
			// 1.
			if(m_texture_ix >= screen_textures.Length)
				m_texture_ix = (globals.s_credits_in_mainmenu && s_from_main_menu) ? 1: 0;
			m_fade_in = 1.0f;
			// Falling by twice the frame time, the cross-fade lasts about half a second.
			while( m_fade_in > 0)
			{
				m_fade_in -= Time.deltaTime*2.0f;
				yield return 0;
			}
			// Clamps the last step, which can overshoot below zero.
			m_fade_in = 0;
		}
	}

	public virtual void Update()
	{
		InputMy.UpdateState();
	}
	
	public virtual void OnGUI () 
	{
		GUI.skin = mySkin;
		GUI.Label(PlatformUtils.GuiRect(160, 240, 20, 20)," ");

		// The outgoing image is drawn at alpha m_fade_in, then GUI.color becomes 1-m_fade_in for
		// the incoming one; halfway both are at 0.5.
		if( m_prev_texture_ix != -1)
		{
			GUI.color = new Color( 1,1,1, m_fade_in);
			
			if( PlatformUtils.IsLandscape())
			{
				GUIMy.Rectangle( PlatformUtils.GuiRectWide(-4,-3,854+6, 480+6));
				
				GUI.DrawTexture( PlatformUtils.GuiRectWide(0,0,854,480), screen_textures[m_prev_texture_ix], ScaleMode.StretchToFill, false);
				// Only slides 0 and 1 carry the device pictures.
				if( m_prev_texture_ix < 2)
				{
					DrawiPadiPhoneTextures();
				}
			}
			else
			{
				// Slides 0 and 1 stretch with imageAspect 0, so the texture's own aspect is used;
				// later slides crop to 768/1024 = 0.75.
				GUI.DrawTexture( PlatformUtils.GuiRectFull(globals.s_ads_enabled), screen_textures[m_prev_texture_ix], 
						m_prev_texture_ix <= 1? ScaleMode.StretchToFill: ScaleMode.ScaleAndCrop, false,
						m_prev_texture_ix <= 1? 0 : 768.0f/1024.0f);
			}
			
			GUI.color = new Color( 1,1,1, 1-m_fade_in);
		}
		if( PlatformUtils.IsLandscape())
		{
			GUIMy.Rectangle( PlatformUtils.GuiRectWide(-4,-3,854+6, 480+6));
			GUI.DrawTexture( PlatformUtils.GuiRectWide(0,0,854,480), screen_textures[m_texture_ix], ScaleMode.StretchToFill, false);
			
			if( m_texture_ix < 2)
			{
				// A fade from slide 0 always lands on slide 1, which also shows the pictures, so
				// they are drawn fully opaque instead of fading in.
				if( m_prev_texture_ix == 0)
				{
					GUI.color = new Color( 1,1,1, 1.0f);
				}
				DrawiPadiPhoneTextures();
			}
		}
		else
		{
			GUI.DrawTexture( PlatformUtils.GuiRectFull(globals.s_ads_enabled), screen_textures[m_texture_ix], 
						m_texture_ix <= 1? ScaleMode.StretchToFill: ScaleMode.ScaleAndCrop, false,
					    m_texture_ix <= 1? 0 : 768.0f/1024.0f);
		}

		// Resets the tint so buttons and cursor are drawn opaque.
		GUI.color = new Color( 1,1,1, 1.0f);
			
		// Once a load flag is set, buttons and the cursor are no longer drawn.
		if( m_load_main_menu)
		{
			AdsUtils.HideAds();
			if(!s_from_main_menu)
				gui_main_menu.s_game_over = true;
			globals.LoadLevelMy( globals.s_mainmenu_level_ix, false);
		}
		else if( m_load_next_level)
		{
			globals.LoadCheckpointAndLevel();
		}
		else
		{
			if( PlatformUtils.IsAndroid())
			{
				// The buy button shows only on Android and only until the full version is owned.
				if( !m_full_version_bought)
				if( m_gui_my.Button(!PlatformUtils.IsLandscape()?
									PlatformUtils.GuiRectFullY( 10,405, 300, 40):
									PlatformUtils.GuiRect( -40,405, 400, 40), "Buy Full Version", "button_small"))
				{	
					BillingSystem.Billing( BillingSystem.BIT_UNLOCK_FULL_GAME);
				}
				
				if( m_gui_my.Button(!PlatformUtils.IsLandscape()?
									PlatformUtils.GuiRectFullY( 10, 440, 300, 40):
									PlatformUtils.GuiRect( -40, 440, 400, 40), "Return to Main Menu", "button_small"))
				{	
					m_load_main_menu = true;
				}
			
			}
			// While a purchase is pending, BillingSystem draws its own GUI on each pass.
			if( BillingSystem.IsWaiting())
				BillingSystem.OnGuiBilling();
			if(BillingSystem.IsFinished())
			{
				// On success for the full-game item, the item is saved, the buy button hidden and
				// a scene change queued: the menu if opened from there, otherwise the checkpoint
				// level. Any finished result is then cleared so it is handled only once.
				if(BillingResultType.BRT_SUCCESS == BillingSystem.s_result &&  BillingSystem.BIT_UNLOCK_FULL_GAME == BillingSystem.s_item_id)
				{
					BillingSystem.SaveItemAndAddCoins(BillingSystem.BIT_UNLOCK_FULL_GAME);
					m_full_version_bought = true;
					if( s_from_main_menu)
						m_load_main_menu = true;	// go to main menu
					else
						m_load_next_level = true;	// go to next level
				}
				BillingSystem.ClearBilling();
			}
			GUIMy.RenderCursor();
		}
	}

	/// <summary>
	/// Draws two tilted device pictures and opens a store page when one is clicked. Rotations go
	/// through GUI.matrix, so each hit test converts the mouse with ScreenToGUIPoint while that
	/// picture's rotation is active, and old_matrix is restored after every use. The iphone_texture
	/// picture wins when both are hovered. Nothing is drawn unless all four textures are assigned.
	/// </summary>
	public virtual 	void DrawiPadiPhoneTextures()
	{
		if(ipad_texture && ipad_texture_selected && iphone_texture && iphone_texture_selected)
		{
			bool mouse_over_iphone = false;
			bool mouse_over_ipad = false;
			
			Matrix4x4 old_matrix = GUI.matrix;
			Rect pad_rect = PlatformUtils.GuiRectWide( 864 - ipad_texture.width*0.5f, 485 - ipad_texture.height*0.5f, 10, 10);
			
			// Rotates 10 degrees about the centre of the picture, which pad_rect's origin marks.
			GUIUtility.RotateAroundPivot( 10, new Vector2(pad_rect.x, pad_rect.y));
			
			Rect ipad_rect = PlatformUtils.GuiRectWide( 864 - ipad_texture.width , 485  - ipad_texture.height, ipad_texture.width, ipad_texture.height);
			Vector2 mouse_pos = GUIUtility.ScreenToGUIPoint(Event.current.mousePosition);
			if(ipad_rect.Contains(mouse_pos))
				mouse_over_ipad = true;
			
			GUI.matrix = old_matrix;
			
			Rect phone_rect = PlatformUtils.GuiRectWide( 750-iphone_texture.width*0.5f, 495 - iphone_texture.height*0.5f, 10, 10);
			GUIUtility.RotateAroundPivot(-20, new Vector2(phone_rect.x, phone_rect.y));
			
			
			Rect iphone_rect = PlatformUtils.GuiRectWide( 750-iphone_texture.width, 495 - iphone_texture.height, iphone_texture.width, iphone_texture.height);
			
			mouse_pos = GUIUtility.ScreenToGUIPoint(Event.current.mousePosition);
			if(iphone_rect.Contains(mouse_pos))
			{
				mouse_over_iphone = true;
				mouse_over_ipad = false;
			}
			GUI.matrix = old_matrix;
			
			GUIUtility.RotateAroundPivot( 10, new Vector2(pad_rect.x, pad_rect.y));
			GUI.DrawTexture(ipad_rect, mouse_over_ipad? ipad_texture_selected: ipad_texture);
			GUI.matrix = old_matrix;
			
			GUIUtility.RotateAroundPivot(-20, new Vector2(phone_rect.x, phone_rect.y));
			GUI.DrawTexture(iphone_rect, mouse_over_iphone? iphone_texture_selected: iphone_texture);
			GUI.matrix = old_matrix;
			
			// While slide 2 fades in over slide 1 the pictures are still drawn, but clicks on them
			// are ignored.
			if( Input.GetMouseButtonUp(0) && m_texture_ix != 2)
			{
				if( mouse_over_iphone && !m_mac_iphone_link_clicked)
				{
					m_mac_iphone_link_clicked = true;
					Application.OpenURL( "http://itunes.apple.com/us/app/airattack/id381460099?mt=8");
				}
				else if( mouse_over_ipad && !m_mac_ipad_link_clicked)
				{
					m_mac_ipad_link_clicked = true;
					Application.OpenURL( "http://itunes.apple.com/us/app/airattack-hd/id383659024?mt=8");
				}
			}
		}
	}
	
	/// <summary>
	/// Records in PlayerPrefs that rating was done, which Awake reads on later loads, then opens
	/// the Android market page for the build variant that the globals flags select.
	/// </summary>
	public virtual void RateThisApp()
	{
		m_rate_this_app_done = true;		// save it to PlayerPrefers, bcause we want to rate it only once
		PlayerPrefs.SetInt("rate_this_app_done", 1);

		if( globals.s_demo)
			Application.OpenURL( "market://details?id=com.TalroRen.AirAttackHDLite");
		else if( globals.s_android_part_2)
			Application.OpenURL( "market://details?id=com.TalroRen.AirAttackHDPart2");
		else
			Application.OpenURL( "market://details?id=com.TalroRen.AirAttackHD");
	}
};
