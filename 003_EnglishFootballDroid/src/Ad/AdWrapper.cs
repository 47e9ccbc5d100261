using Android.Content;
using Android.Gms.Ads;

namespace EnglishFootball.Droid.Ad
{
    /// <summary>
    /// Builds and requests the full-page ads that the screens show when they close.
    /// </summary>
    public static class AdWrapper
    {
        public static InterstitialAd ConstructFullPageAdd(Context context, string adUnitId)
        {
            var ad = new InterstitialAd(context);
            ad.AdUnitId = adUnitId;
            return ad;
        }

        /// <summary>
        /// Only requests the ad; the caller shows it once IsLoaded is true.
        /// </summary>
        public static InterstitialAd CustomBuild(InterstitialAd ad)
        {
            var adRequest = new AdRequest.Builder().Build();
            ad.LoadAd(adRequest);
            return ad;
        }
    }
}
