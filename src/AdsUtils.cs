using System;
using UnityEngine;

// Helper class too hold and modify the game ad state...
[Serializable]
public class AdsUtils : MonoBehaviour 
{
	// Game boolean that hold the ad visibility state
	public static bool s_ad_visible = false;
	
	// Admob instance reference, to be used here and by other classes
	public static AdMobFacade s_ad_mob_facade = null;
	
	// Called by the Game script to initialize the ads, if they are enabled in globals.
	public static void InitAds()
	{
        
		// Ads switched off in globals means no facade is ever created, so every other call here
		// becomes a no-op.
		if (!globals.s_ads_enabled) 
		{
            
            return;
		    }

		if (Application.platform == RuntimePlatform.Android)
		{
 		    // Guard keeps repeated calls from building and initializing a second facade.
 		    if (s_ad_mob_facade == null)
			{
                s_ad_mob_facade = new AdMobFacade();
				s_ad_mob_facade.InitAdMob();
				}
			}
	    }
	
	// Called by game script to show ads
	public static void ShowAds()
	{
		// No ads defined, jsut return
		if (!globals.s_ads_enabled || s_ad_visible) 
		{
            return;
		  }
		
		// Android ads with native admob class
		if (Application.platform == RuntimePlatform.Android)
		{
			if (s_ad_mob_facade != null)
			{
				s_ad_mob_facade.ShowAds();
				// Flag is set only after the facade shows ads, so a call made before InitAds
				// leaves it false and a later call can still show them.
				s_ad_visible = true;
				}
			}
	}
	
	// Android only, rquest a new ad
	public static void RequestFreshAd()
	{
		// A fresh ad is requested only while the banner is showing.
		if (!globals.s_ads_enabled || !s_ad_visible) 
		{
            return;
		  }
		
		if (Application.platform == RuntimePlatform.Android)
		{
			if (s_ad_mob_facade != null)
					s_ad_mob_facade.RequestFreshAd();
		}
	}
	
	// Called by the game script to hide the ads
	public static void HideAds()
	{	
		// No ads defined, just return
		if (!globals.s_ads_enabled || !s_ad_visible) 
		{
            return;
		  }
		
		if (Application.platform == RuntimePlatform.Android)
		{
			if (s_ad_mob_facade != null)
			{
				s_ad_mob_facade.HideAds();
				// Clearing the flag lets the next ShowAds call go through again.
				s_ad_visible = false;
				}
			}
	}
}
