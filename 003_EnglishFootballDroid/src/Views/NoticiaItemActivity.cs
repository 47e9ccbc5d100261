using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using EnglishFootball.Core.Model;
using MvvmCross.Droid.Support.V7.AppCompat;
using Newtonsoft.Json;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace EnglishFootball.Droid.Views
{
    /// <summary>
    /// Shows one news item, from the list or from a push message, with its page in a web view.
    /// Rotation is handled in place, so the page is not loaded again.
    /// </summary>
    [Activity(Label = "News", Theme = "@style/AppTheme", Icon = "@drawable/ic_launcher", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class NoticiaItemActivity : MvxAppCompatActivity
    {
        Noticia noticia;

        /// <summary>
        /// The item arrives as JSON in the "NoticiaItem" extra; a missing or unreadable extra only
        /// shows a toast.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_noticia_item);

            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            try
            {
                var noticiaItem = Intent.GetStringExtra("NoticiaItem");
                noticia = string.IsNullOrEmpty(noticiaItem) ? null : JsonConvert.DeserializeObject<Noticia>(noticiaItem);

                if (noticia == null)
                {
                    Toast.MakeText(Application.Context, "Error loading data!", ToastLength.Short).Show();
                    return;
                }

                FindViewById<TextView>(Resource.Id.txtTituloNoticia).Text = noticia.T;

                // The web view client keeps links opening inside this screen instead of the
                // browser.
                var webView = FindViewById<WebView>(Resource.Id.webView);
                webView.Settings.JavaScriptEnabled = true;
                webView.SetWebViewClient(new WebViewClient());
                webView.LoadUrl(noticia.L);
            }
            catch (Exception)
            {
                Toast.MakeText(Application.Context, "Error loading data!", ToastLength.Short).Show();
            }

            if (!Core.Util.NetWorkAvailable())
                Toast.MakeText(Application.Context, "No internet connection!", ToastLength.Short).Show();
        }

        protected override void OnResume()
        {
            UtilDroid.SetAnalyticsEvents("Default", "Noticia", this);
            base.OnResume();
        }

        /// <summary>
        /// Same Pn rule as JogoActivity: an item from the list goes back normally; one opened from
        /// a notification (or unreadable) opens MainView, since no screen may be behind it.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                UtilDroid.SetAnalyticsEvents("Noticia", "VoltarApp", this);
                Voltar();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            UtilDroid.SetAnalyticsEvents("Noticia", "VoltarDevice", this);
            Voltar();
        }

        private void Voltar()
        {
            if ((noticia != null) && (noticia.Pn == false))
            {
                base.OnBackPressed();
            }
            else
            {
                Intent intent = new Intent(this, typeof(MainView));
                StartActivity(intent);
                this.Finish();
            }
        }
    }
}
