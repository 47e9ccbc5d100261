/*
 * Shows the about screen, a set of cards that each lead out of the app to an outside target.
 * OnCreate inflates the layout, gets the analytics instance, wires every card's click in SetEvents
 * and then sets up the toolbar with its up arrow. Each click handler logs an analytics event under
 * the "Sobre" category through UtilDroid and then starts an intent. The targets are the store page
 * with a web fallback, social profile pages, an email chooser for feedback, a store developer
 * listing, the privacy policy page and a website.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using Firebase.Analytics;
using Uri = Android.Net.Uri;

namespace EnglishFootball.Droid.Views
{
    /// <summary>
    /// Rotation and screen-size changes are handled by the activity itself, so the screen is not
    /// recreated and the card subscriptions stay in place.
    /// </summary>
    [Activity(Label = "About", Theme = "@style/AppTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SobreActivity : MvvmCross.Droid.Support.V7.AppCompat.MvxAppCompatActivity
    {
        #region Declarations

        FirebaseAnalytics firebaseAnalytics;

        #endregion Declarations

        #region Eventos_Activity

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Added before base.OnCreate so that the window draws its own system bar backgrounds.
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            base.OnCreate(savedInstanceState);

            // Create your application here
            SetContentView(Resource.Layout.SobreLayout);

            firebaseAnalytics = FirebaseAnalytics.GetInstance(this);

            // Card wiring needs only the inflated layout, so it can run before the toolbar is set
            // up.
            SetEvents();

            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
        }

        protected override void OnResume()
        {
            // Records the screen view each time the screen comes to the front, not only when it is
            // created.
            UtilDroid.SetAnalyticsEvents("Default", "Sobre", this, null);
            base.OnResume();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home) // Botão voltar.
            {
                Finish();
            }

            return base.OnOptionsItemSelected(item);
        }

        private void SetEvents()
        {
            var cdvRate = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cdvRate);
            // Each card gets exactly one handler. This must follow SetContentView, or FindViewById
            // returns null and the subscription throws.
            cdvRate.Click += CdvRate_Click;

            var cdvShare = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cdvShare);
            cdvShare.Click += CdvShare_Click;

            var cdvInstagram = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cdvInstagram);
            cdvInstagram.Click += CdvInstagram_Click;

            var cdvTwitter = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cdvTwitter);
            cdvTwitter.Click += CdvTwitter_Click;

            var cdvFacebook = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cdvFacebook);
            cdvFacebook.Click += CdvFacebook_Click;

            var cdvFeedback = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cdvFeedback);
            cdvFeedback.Click += CdvFeedback_Click;

            var cdvOutrosApps = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cdvOutrosApps);
            cdvOutrosApps.Click += CdvOutrosApps_Click;

            var cdvPoliticaPrivacidade = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cdvPoliticaPrivacidade);
            cdvPoliticaPrivacidade.Click += CdvPoliticaPrivacidade_Click;

            var cdvDalteto = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cdvDalteto);
            cdvDalteto.Click += CdvDalteto_Click;
        }

        #endregion Eventos_Activity

        #region Eventos_Click

        /// <summary>
        /// Opens the in-app privacy policy activity on top of this one, without finishing the about
        /// screen.
        /// </summary>
        private void LinkFonteNews_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(this, typeof(PoliticaPrivacidadeActivity));
                StartActivity(intent);
            }
            catch (Exception ex)
            {

            }
        }

        private void CdvRate_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Sobre", "Avaliar", this, null);
                // The market scheme hands the request to an installed store app for this package
                // name.
                StartActivity(new Intent(Intent.ActionView, Uri.Parse("market://details?id=" + PackageName)));
            }
            catch (ActivityNotFoundException ex)
            {
                // With no app to handle the market scheme, the same listing opens over https in a
                // browser. A failure in this fallback is not caught here.
                StartActivity(new Intent(Intent.ActionView, Uri.Parse("https://play.google.com/store/apps/details?id=" + PackageName)));
            }
        }

        private async void CdvShare_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Sobre", "CompartilharNULL", this, null);
            }
            catch (Exception ex)
            {

            }
        }

        private void CdvInstagram_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Sobre", "Instagram", this, null);

                var uri = Uri.Parse("https://instagram.com/sinngasoftware");
                var intent = new Intent(Intent.ActionView, uri);

                this.StartActivity(intent);
            }
            catch (Exception ex)
            {

            }
        }

        private void CdvTwitter_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Sobre", "Twitter", this, null);

                var uri = Uri.Parse("https://mobile.twitter.com/sinngasoftware");
                var intent = new Intent(Intent.ActionView, uri);

                this.StartActivity(intent);
            }
            catch (Exception ex)
            {

            }
        }

        private void CdvFacebook_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Sobre", "Facebook", this, null);

                var uri = Uri.Parse("https://m.facebook.com/sinngasoftware");
                var intent = new Intent(Intent.ActionView, uri);

                this.StartActivity(intent);
            }
            catch (Exception ex)
            {

            }
        }

        private void CdvFeedback_Click(object sender, EventArgs e)
        {
            try
            {
               UtilDroid.SetAnalyticsEvents("Sobre", "Feedback", this, null);

                // ActionSend carries the recipient list in ExtraEmail and a preset subject,
                // leaving the message body to the user.
                var intent = new Intent(Intent.ActionSend);
                // "text/plain" is the MIME type set on the intent, and it limits which apps the
                // chooser lists.
                intent.SetType("text/plain");
                intent.PutExtra(Intent.ExtraEmail, new string[] { "suporte@dalteto.com" });
                intent.PutExtra(Intent.ExtraSubject, "Feedback - EnglishFootball (Android)");

                // The chooser lets the user pick the sending app; its title is empty.
                StartActivity(Intent.CreateChooser(intent, ""));
            }
            catch (Exception ex)
            {

            }
        }

        private void CdvOutrosApps_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Sobre", "OutrosApps", this, null);

                var uri = Uri.Parse("https://play.google.com/store/apps/developer?id=Dalteto");
                var intent = new Intent(Intent.ActionView, uri);

                // Only ActivityNotFoundException is caught, so a device with nothing to open the
                // link ignores the tap, while other exceptions propagate.
                this.StartActivity(intent);
            }
            catch (ActivityNotFoundException ex)
            {

            }
        }

        private void CdvPoliticaPrivacidade_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Sobre", "PoliticaPrivacidade", this, null);

                var uri = Uri.Parse("https://dalteto.blob.core.windows.net/apps/politicadeprivacidade.html");
                var intent = new Intent(Intent.ActionView, uri);

                // As with the developer listing, only a missing handler for the link is caught.
                this.StartActivity(intent);
            }
            catch (ActivityNotFoundException ex)
            {

            }
        }

        private void CdvDalteto_Click(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as the other link cards: the analytics event first, then the
                // browser intent, with any failure ignored.
                UtilDroid.SetAnalyticsEvents("Sobre", "Dalteto", this, null);

                var uri = Uri.Parse("https://www.dalteto.com");
                var intent = new Intent(Intent.ActionView, uri);

                this.StartActivity(intent);
            }
            catch (Exception ex)
            {

            }
        }

        #endregion Eventos_Click
    }
}
