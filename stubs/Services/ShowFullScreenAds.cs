// Stand-in for the full-screen ad service: every third call shows one ad, which is only counted.
public static class ShowFullScreenAds
{
    const int callsPerAd = 3;

    public static int calls;
    public static int adsShown;

    public static void ShowAdsOnCount()
    {
        calls++;
        if (calls % callsPerAd == 0)
            adsShown++;
    }
}
