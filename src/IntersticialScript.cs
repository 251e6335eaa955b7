using GoogleMobileAds.Api;
using UnityEngine;

public class IntersticialScript : MonoBehaviour
{
    private InterstitialAd interstitial;

    //Pide un anuncio intersticial para mostrarlo al acabar la partida.
    public void RequestRegularAdd()
    {
        // Each call makes a new ad, replacing the previous one.
        interstitial = new InterstitialAd("INTERSTITIAL_AD_UNIT_ID_PLACEHOLDER");
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    //Muestra el anuncio si ya se ha cargado.
    public void ShowAd()
    {
        // An ad not yet loaded is skipped, not kept.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }
}
