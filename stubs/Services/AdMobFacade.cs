// Stand-in for the AdMob ads plugin: no ads are served here, each call only logs.
using UnityEngine;

public class AdMobFacade
{
	public void InitAdMob()
	{
		Debug.Log("AdMobFacade.InitAdMob: no ads served here");
	}

	public void ShowAds()
	{
		Debug.Log("AdMobFacade.ShowAds: no ads served here");
	}

	public void HideAds()
	{
		Debug.Log("AdMobFacade.HideAds: no ads served here");
	}

	public void RequestFreshAd()
	{
		Debug.Log("AdMobFacade.RequestFreshAd: no ads served here");
	}
}
