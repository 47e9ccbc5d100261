/*
 * Shows a fixed privacy-policy page in a web view under a toolbar with an Up button that closes
 * the screen. An analytics event is logged on each resume.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using MvvmCross.Droid.Support.V7.AppCompat;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace EnglishFootball.Droid.Views
{
    /// <summary>
    /// The privacy policy page, the same address SobreActivity's privacy card opens, shown in a web
    /// view.
    /// </summary>
    [Activity(Label = "Privacy policy", Theme = "@style/AppTheme", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class PoliticaPrivacidadeActivity : MvxAppCompatActivity
    {
        /// <summary>
        /// Loaded each time OnCreate runs; rotation does not run OnCreate again because the
        /// activity handles orientation and size changes itself.
        /// </summary>
        const string urlPoliticaPrivacidade = "https://dalteto.blob.core.windows.net/apps/politicadeprivacidade.html";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_politica_privacidade);

            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            try
            {
                var webView = FindViewById<WebView>(Resource.Id.webView);
                // With a WebViewClient, links tapped on the page load in this view instead of an
                // outside browser; JavaScript is left off here.
                webView.SetWebViewClient(new WebViewClient());
                webView.LoadUrl(urlPoliticaPrivacidade);
            }
            catch (Exception)
            {
                Toast.MakeText(Application.Context, "Error loading data!", ToastLength.Short).Show();
            }
        }

        protected override void OnResume()
        {
            UtilDroid.SetAnalyticsEvents("Default", "PoliticaPrivacidade", this, null);
            base.OnResume();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // Up closes the screen, but the call still falls through and returns the base
                // handler's result instead of true.
                Finish();
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
