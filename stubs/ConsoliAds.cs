// Stand-in for the ConsoliAds ad SDK: no ad is shown; each request is printed and the last is kept.
using System;

public class ConsoliAds
{
	public static readonly ConsoliAds Instance = new ConsoliAds();
	public bool initialized;
	public int lastInterstitial = -1;

	public void initialize(bool userConsent)
	{
		initialized = true;
		Console.WriteLine("ads initialised");
	}

	public void ShowInterstitial(int index)
	{
		lastInterstitial = index;
		Console.WriteLine("interstitial " + index + " shown");
	}
}
