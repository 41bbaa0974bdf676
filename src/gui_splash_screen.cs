/*
 * Shows a list of splash images, each with its own background color and display time, then loads
 * the scene after the current one in build order. Awake starts a coroutine that sets the camera
 * color and advances the shared m_texture_ix after each wait. OnGUI draws the image at that index
 * on every GUI pass, in a landscape or portrait rectangle.
 */
using UnityEngine;
using System.Collections;
using System; 

[Serializable]
public class SplashTextureInfo
{
	public Texture splash_texture;
	public float show_time;
	public Color background_color;

	/// <summary>
	/// New entries start at five seconds on opaque black.
	/// </summary>
	public SplashTextureInfo()
	{
		show_time = 5.0f;
		background_color = new Color(0,0,0,1);
	}
}

[Serializable]
public class gui_splash_screen : MonoBehaviour
{
	public GUISkin mySkin;

	public SplashTextureInfo[] splash_textures ;

	private int m_texture_ix;


	public virtual void Awake()
	{
		StartCoroutine_Auto(ChangeTextureIxCR());
	}
	
	public virtual IEnumerator ChangeTextureIxCR()
	{
		for( ; ; )
		{
			Camera.main.backgroundColor = splash_textures[m_texture_ix].background_color;
		
			yield return new WaitForSeconds( splash_textures[m_texture_ix].show_time);
			
			// After the last entry the index is no longer advanced and the next scene is loaded
			// instead.
			if(m_texture_ix < splash_textures.Length-1)
				m_texture_ix++;
			else
				Application.LoadLevel( Application.loadedLevel+1);
		}
	}
	
	
	public virtual void OnGUI () 
	{
		GUI.skin = mySkin;
		
		GUI.Label(PlatformUtils.GuiRect(160, 240, 20, 20)," ");
		if(PlatformUtils.IsLandscape())
			GUI.DrawTexture( PlatformUtils.GuiRect(-96,0,512,480), splash_textures[m_texture_ix].splash_texture, ScaleMode.ScaleToFit, false);
		else
			GUI.DrawTexture( PlatformUtils.GuiRect(0,0,320,480), splash_textures[m_texture_ix].splash_texture, ScaleMode.ScaleToFit, false);
	}
};
