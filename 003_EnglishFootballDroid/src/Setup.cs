/*
 * Hands MvvmCross the Android setup whose app instance is the shared EnglishFootball.Core.App.
 */
using Android.Content;
using MvvmCross;
using MvvmCross.Platforms.Android.Core;

namespace EnglishFootball.Droid
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class Setup : MvxAndroidSetup<EnglishFootball.Core.App>
    {
        protected override MvvmCross.ViewModels.IMvxApplication CreateApp() => new EnglishFootball.Core.App();
    }
}
