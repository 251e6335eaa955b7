// Stand-in for the Google Mobile Ads Unity plug-in, not the plug-in: no ad network is reached; an
// interstitial loads at once, and each one shown is counted so that the host can tell it.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        public static int shown;
        bool loaded;

        /// <summary>
        /// Ignores adUnitId, which the plug-in uses.
        /// </summary>
        public InterstitialAd(string adUnitId) { }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Show() => shown++;
    }
}
