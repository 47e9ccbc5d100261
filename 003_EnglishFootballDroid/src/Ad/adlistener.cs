using System;
using Android.Gms.Ads;

namespace EnglishFootball.Droid.Ad
{
    /// <summary>
    /// Raises AdLoaded when the ad it listens to has loaded.
    /// </summary>
    public class adlistener : AdListener
    {
        public event Action AdLoaded;

        public override void OnAdLoaded()
        {
            AdLoaded?.Invoke();
            base.OnAdLoaded();
        }
    }
}
