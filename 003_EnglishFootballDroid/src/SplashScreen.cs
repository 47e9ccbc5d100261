/*
 * Launcher splash activity that starts MvvmCross before the first real screen appears. The
 * constructor registers Setup so the framework knows how to build the app, and
 * MvxSplashScreenActivity then runs that setup. Because NoHistory is true, the splash is dropped
 * from the back stack once the next activity opens.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using MvvmCross;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android;
using EnglishFootball.Core;
using MvvmCross.Plugin.Color.Platforms.Android;
using PCLStorage;
using Newtonsoft.Json.Linq;
using Firebase.Analytics;
using EnglishFootball.Droid.Views;

namespace EnglishFootball.Droid
{
    [Activity(
         Label = "English Football"
         , MainLauncher = true
         , Icon = "@drawable/ic_launcher"
         , Theme = "@style/AppTheme.Splash"
         , NoHistory = true
         , ScreenOrientation = ScreenOrientation.Portrait)]
    [Android.Runtime.Preserve(AllMembers = true)]
    public class SplashScreen
        : MvxSplashScreenActivity
    {
        public SplashScreen()
            : base(0)
        {
            // Registration has to happen in the constructor, before the base activity starts the
            // framework setup that needs this Setup type.
            MvvmCross.Core.MvxSetup.RegisterSetupType<Setup>(GetType().Assembly);  
        }      
    }
}
