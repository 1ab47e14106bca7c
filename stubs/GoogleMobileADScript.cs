// Stand-in for the ad script: it shows no ads, it only keeps what it was asked to show.
using UnityEngine;

public class GoogleMobileADScript : MonoBehaviour {

	Banner banner = new Banner();
	public int interstitials;
	
	public Banner GetBanner()
	{
		return banner;
	}
	
	public void ShowInterstitial()
	{
		interstitials++;
	}
}

public class Banner {

	public bool shown = true;
	
	public void Show()
	{
		shown = true;
	}
	
	public void Hide()
	{
		shown = false;
	}
}
