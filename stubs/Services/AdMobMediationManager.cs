// Stand-in for the ad service: an interstitial is printed and closed at once.
using System;

public class AdMobMediationManager
{
    public static AdMobMediationManager Instance = new AdMobMediationManager();

    public bool isPlayInterstitial;

    public void ShowInterstitial(Action onClosed)
    {
        Console.WriteLine("Interstitial ad shown");
        onClosed();
    }
}
