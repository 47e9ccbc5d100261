/*
 * Shows one team's details in three swipeable tabs and manages ads, a purchase check and a server
 * alert banner around them. OnCreate applies a theme, builds a DetalhesViewModel from the
 * "TimeItem" extra and shares it across the tabs. OnResume checks the purchase, which sets
 * comprouApp; that flag decides whether MostraInterstitial builds a full-page ad and whether the
 * banner loads or is hidden. A loaded interstitial is shown only in OnDestroy, and the "Pn" extra
 * decides whether back and up pop the stack or start MainView.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using MvvmCross.Droid.Support.V7.AppCompat;
using EnglishFootball.Core;
using EnglishFootball.Core.ViewModel;
using Android.Widget;
using Android.Views;
using Android.Gms.Ads;
using System.Collections.Generic;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using EnglishFootball.Droid.Adapters;
using EnglishFootball.Droid.Views.Fragments;
using FFImageLoading;
using Android.Content;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Platforms.Android.Views.Base;
using EnglishFootball.Droid.Ad;
using Firebase.Analytics;
using Plugin.CurrentActivity;
using Plugin.InAppBilling;
using AndroidX.AppCompat.App;
using Android.Graphics;
using Android.Net;
using EnglishFootball.Core.Model;

namespace EnglishFootball.Droid.Views
{
    [Activity(Theme = "@style/AppTheme", Icon = "@drawable/ic_launcher", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class TimeActivity : MvxAppCompatActivity, IMvxEventSourceActivity, IMvxDisposeSource
    {
        /// <summary>
        /// Reads and writes the base ViewModel as DetalhesViewModel; OnCreate assigns a new
        /// instance through the setter.
        /// </summary>
        public DetalhesViewModel _DetalhesViewModel
        {
            get { return (DetalhesViewModel)this.ViewModel; }
            set { this.ViewModel = value; }
        }

        private TabLayout tabLayout;
        private ViewPager _viewPager;
        private MvxViewPagerFragmentAdapter _adapter;
        /// <summary>
        /// Holds the "Pn" extra; only the exact string "false" gives normal back navigation, and
        /// any other value returns to MainView.
        /// </summary>
        private string isPushNotification = "false";
        /// <summary>
        /// True only after a successful billing query finds the ad-removal product; it starts
        /// false, so ads load until then.
        /// </summary>
        private bool comprouApp;

        /// <summary>
        /// Interstitial built by MostraInterstitial and shown, if it has loaded by then, in
        /// OnDestroy.
        /// </summary>
        private Android.Gms.Ads.InterstitialAd FinalAd;
        private FirebaseAnalytics firebaseAnalytics;

        /// <summary>
        /// Static reference to the most recently created TimeActivity, set in OnCreate and cleared
        /// in OnDestroy.
        /// </summary>
        public static Android.Content.Context GetContext;

        /// <summary>
        /// Raised by the lifecycle overrides below so MvvmCross listeners can follow this activity;
        /// each is invoked with ?. so none needs a subscriber.
        /// </summary>
        public event EventHandler DisposeCalled;
        public event EventHandler<MvxValueEventArgs<Bundle>> CreateWillBeCalled;
        public event EventHandler<MvxValueEventArgs<Bundle>> CreateCalled;
        public event EventHandler DestroyCalled;
        public event EventHandler<MvxValueEventArgs<Intent>> NewIntentCalled;
        public event EventHandler ResumeCalled;
        public event EventHandler PauseCalled;
        public event EventHandler StartCalled;
        public event EventHandler RestartCalled;
        public event EventHandler StopCalled;
        public event EventHandler<MvxValueEventArgs<Bundle>> SaveInstanceStateCalled;
        public event EventHandler<MvxValueEventArgs<MvxStartActivityForResultParameters>> StartActivityForResultCalled;
        public event EventHandler<MvxValueEventArgs<MvxActivityResultParameters>> ActivityResultCalled;

        /// <summary>
        /// Sets the theme before the base call, raises the MvvmCross lifecycle events
        /// around it, then builds three tabs that all share one DetalhesViewModel for the team
        /// named in the "TimeItem" extra.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            GetContext = this;
            var systemMode = GetContext.Resources.Configuration;
            // Only the night bits of UiMode are compared, so dark mode is detected with any UI
            // mode type.
            var isDarkMode = (systemMode.UiMode & Android.Content.Res.UiMode.NightMask) == Android.Content.Res.UiMode.NightYes;
            // Either theme is applied before base.OnCreate and SetContentView, so it takes effect
            // for the inflated layout.
            if (!isDarkMode)
            {
                GetContext.SetTheme(Resource.Style.AppThemeDarkAction);
            }
            else
            {
                GetContext.SetTheme(Resource.Style.AppThemeDark);
            }

            // CreateWillBeCalled fires before base.OnCreate and CreateCalled after it.
            this.CreateWillBeCalled?.Invoke(this, new MvvmCross.Base.MvxValueEventArgs<Bundle>(bundle));
            base.OnCreate(bundle);

            GetContext = this;
            CreateCalled?.Invoke(this, new MvvmCross.Base.MvxValueEventArgs<Bundle>(bundle));
            // Registers this activity as the current one with the CurrentActivity plugin.
            CrossCurrentActivity.Current.Activity = this;

            SetContentView(Resource.Layout.SelecaoTimeView);


            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            firebaseAnalytics = FirebaseAnalytics.GetInstance(this);
            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            var itemId = Intent.GetStringExtra("TimeItem");
            isPushNotification = Intent.GetStringExtra("Pn");

            var txttituloSelecaoView = FindViewById<TextView>(Resource.Id.txttituloSelecaoView);

            txttituloSelecaoView.Text = itemId;
            // The view model is created here and given the team name directly; the same instance
            // feeds all three tabs and the alert banner in GetMensagemAlert.
            _DetalhesViewModel = new DetalhesViewModel();
            _DetalhesViewModel.LoadData(itemId);
            this.Title = itemId;

            // Titles are empty, so the icons set by ChangeIcon are the only tab labels; list order
            // fixes positions 0, 1 and 2 as TimeDetalhesFragment, TimeJogosFragment and
            // TimeElencoFragment.
            List<MvxViewPagerFragmentAdapter.FragmentInfo> mList =
    new List<MvxViewPagerFragmentAdapter.FragmentInfo>
    {
            new MvxViewPagerFragmentAdapter.FragmentInfo { FragmentType = typeof (TimeDetalhesFragment), Title = "", ViewModel = _DetalhesViewModel },
            new MvxViewPagerFragmentAdapter.FragmentInfo { FragmentType = typeof (TimeJogosFragment), Title = "", ViewModel = _DetalhesViewModel },
            new MvxViewPagerFragmentAdapter.FragmentInfo { FragmentType = typeof (TimeElencoFragment), Title = "", ViewModel = _DetalhesViewModel }

    };

            _viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);
            _adapter = new MvxViewPagerFragmentAdapter(this, SupportFragmentManager, mList);
            _viewPager.Adapter = _adapter;

            tabLayout = FindViewById<TabLayout>(Resource.Id.tabs);
            tabLayout.SetupWithViewPager(_viewPager);
            // The handler is attached after SetupWithViewPager, so the initially selected tab
            // never passes through it; ChangeIcon(0) below covers that case.
            tabLayout.TabSelected += (sender, e) =>
            {
                var tab = e.Tab;
                ChangeIcon(tab.Position);
            };

            ChangeIcon(0);

            if (!Util.NetWorkAvailable())
                Toast.MakeText(Android.App.Application.Context, "No internet connection!", ToastLength.Short).Show();

        }

        /// <summary>
        /// Home is the toolbar's up arrow enabled in OnCreate; it mirrors OnBackPressed with its
        /// own analytics label and returns true to consume the click.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                UtilDroid.SetAnalyticsEvents("Time", "VoltarApp", this);
                if (isPushNotification.Equals("false"))
                {
                    // Calls base.OnBackPressed directly, not the override, so the device-back
                    // analytics event is not logged as well.
                    base.OnBackPressed();
                }
                else
                {
                    // When launched with a "Pn" other than "false", this starts MainView and
                    // finishes, so leaving the screen lands on the main view.
                    Intent intentMainView = new Intent(this, typeof(MainView));
                    this.StartActivity(intentMainView);
                    Finish();
                }
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            UtilDroid.SetAnalyticsEvents("Time", "VoltarDevice", this);
            if (isPushNotification.Equals("false"))
            {
                base.OnBackPressed();
            }
            else
            {
                Intent intentMainView = new Intent(this, typeof(MainView));
                this.StartActivity(intentMainView);
                Finish();
            }
        }

        /// <summary>
        /// Does nothing once comprouApp is true; otherwise builds the full-page ad through
        /// AdWrapper with the configured unit id, attaches a listener and hands it to CustomBuild,
        /// leaving it in FinalAd for OnDestroy.
        /// </summary>
        public void MostraInterstitial()
        {
            try
            {
                if (!comprouApp)
                {
                    var adUnitId = MyConstants.idBannerInterstitial;

                    FinalAd = AdWrapper.ConstructFullPageAdd(this, adUnitId);
                    var listener = new adlistener();
                    listener.AdLoaded += () =>
                    {
                    };
                    FinalAd.AdListener = listener;

                    AdWrapper.CustomBuild(FinalAd);
                }
            }
            catch (Exception) { }
        }

        #region "ACTIVITY EVENT"

        /// <summary>
        /// VerificaCompraApp and GetMensagemAlert are async void and not awaited: each runs to its
        /// first await, then base.OnResume and ResumeCalled follow while they finish later.
        /// </summary>
        protected override void OnResume()
        {
            UtilDroid.SetAnalyticsEvents("Default", "Time", this);
            VerificaCompraApp();
            GetMensagemAlert();
            base.OnResume();
            this.ResumeCalled?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnRestart()
        {
            // Applies the comprouApp from the last check; OnResume, which Android calls after a
            // restart, checks the purchase again and calls it once more.
            SetBannerAppodeal();
            base.OnRestart();
            this.RestartCalled?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnDestroy()
        {
            // The interstitial appears only as the team screen closes, never while it is open.
            if (FinalAd != null)
            {
                if (FinalAd.IsLoaded)
                    FinalAd.Show();
            }

            this.DestroyCalled?.Invoke(this, EventArgs.Empty);
            GetContext = null;
            base.OnDestroy();
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            this.NewIntentCalled?.Invoke(this, new MvvmCross.Base.MvxValueEventArgs<Intent>(intent));
        }

        protected override void OnPause()
        {
            // Pause, Stop and SaveInstanceState listeners run before the base call, while Start,
            // NewIntent and ActivityResult listeners run after it.
            this.PauseCalled?.Invoke(this, EventArgs.Empty);
            base.OnPause();
        }

        protected override void OnStart()
        {
            base.OnStart();

            this.StartCalled?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnStop()
        {
            this.StopCalled?.Invoke(this, EventArgs.Empty);
            base.OnStop();
        }

        public override void StartActivityForResult(Intent intent, int requestCode)
        {
            this.StartActivityForResultCalled?.Invoke(this,
                                                      new MvvmCross.Base.MvxValueEventArgs<MvvmCross.Platforms.Android.Views.Base.MvxStartActivityForResultParameters>(new MvvmCross.Platforms.Android.Views.Base.MvxStartActivityForResultParameters(intent, requestCode)));

            base.StartActivityForResult(intent, requestCode);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            this.ActivityResultCalled?.Invoke(this, new MvvmCross.Base.MvxValueEventArgs<MvxActivityResultParameters>(new MvxActivityResultParameters(requestCode, resultCode, data)));
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            this.SaveInstanceStateCalled?.Invoke(this, new MvvmCross.Base.MvxValueEventArgs<Bundle>(outState));
            base.OnSaveInstanceState(outState);
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
        }

        #endregion

        #region "FUNCTIONS IAP"
        /// <summary>
        /// Decides comprouApp and therefore which ads appear. With no billing plugin or no network,
        /// the banner is hidden, comprouApp keeps its value and no interstitial is built; a failed
        /// connection sets it false and loads both ads.
        /// </summary>
        async void VerificaCompraApp()
        {
            var billing = CrossInAppBilling.Current;

            try
            {
                var CONTENT = "remover_anuncios_englishfootball_parasempre";

                if (billing == null || !Util.NetWorkAvailable())
                {
                    RemoveMargin();
                }
                else
                {
                    //connect billing
                    var connected = await billing.ConnectAsync();
                    if (!connected)
                    {
                        //oops connection issue
                        comprouApp = false;
                        this.MostraInterstitial();
                        this.SetBannerAppodeal();
                        return;
                    }

                    var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);

                    // A null purchase list counts as not bought; e.g. purchases with ids "x" and
                    // CONTENT give true, so MostraInterstitial does nothing and SetBannerAppodeal
                    // hides the banner.
                    comprouApp = purchases?.Any(p => p.ProductId == CONTENT) ?? false;
                    this.MostraInterstitial();
                    this.SetBannerAppodeal();
                }
            }
            catch (Exception)
            {
                // An exception keeps the previous comprouApp and only sets the banner, with no
                // interstitial.
                this.SetBannerAppodeal();
            }
            finally
            {
                //disconnect to the billing service.
                if (billing != null)
                    await billing.DisconnectAsync();
            }
        }
        #endregion

        #region "CHANGE ICON TABS"
        /// <summary>
        /// Marks the tab at posicao by giving it the selected icon and the other two their normal
        /// ones, then logs that tab's analytics event; positions outside 0 to 2 change nothing, and
        /// a missing tab throws and stops the changes midway.
        /// </summary>
        void ChangeIcon(int posicao)
        {
            try
            {
                switch (posicao)
                {
                    case 0:
                        tabLayout.GetTabAt(0).SetIcon(Resource.Drawable.genesis_detalhes_selected);
                        tabLayout.GetTabAt(1).SetIcon(Resource.Drawable.soccer_ball_normal);
                        tabLayout.GetTabAt(2).SetIcon(Resource.Drawable.players_black);
                        UtilDroid.SetAnalyticsEvents("Time", "Detalhes", this);
                        break;
                    case 1:
                        tabLayout.GetTabAt(0).SetIcon(Resource.Drawable.genesis_detalhes);
                        tabLayout.GetTabAt(1).SetIcon(Resource.Drawable.soccer_ball_selected);
                        tabLayout.GetTabAt(2).SetIcon(Resource.Drawable.players_black);
                        UtilDroid.SetAnalyticsEvents("Time", "Jogos", this);
                        break;
                    case 2:
                        tabLayout.GetTabAt(0).SetIcon(Resource.Drawable.genesis_detalhes);
                        tabLayout.GetTabAt(1).SetIcon(Resource.Drawable.soccer_ball_normal);
                        tabLayout.GetTabAt(2).SetIcon(Resource.Drawable.players_black_selected);
                        UtilDroid.SetAnalyticsEvents("Time", "Elenco", this);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception) { }
        }
        #endregion

        #region "SHOW / HIDE ANÚNCIO BANNER"
        public void RemoveMargin()
        {
            try
            {
                var adView = FindViewById<AdView>(Resource.Id.adView);
                // Gone rather than Invisible, so the banner's space collapses too.
                adView.Visibility = ViewStates.Gone;
            }
            catch (Exception) { }
        }

        private void SetBannerAppodeal()
        {
            // Without the purchase the AdMob banner is loaded; with it the banner is hidden.
            if (!comprouApp)
                CarregaBannerAdmob();
            else
                RemoveMargin();
        }

        private void CarregaBannerAdmob()
        {
            try
            {
                AdView mAdView = FindViewById<AdView>(Resource.Id.adView);
                // A default request with no extra options; any failure to find the view or load
                // into it is swallowed.
                AdRequest adRequest = new AdRequest.Builder().Build();
                mAdView.LoadAd(adRequest);
            }
            catch (Exception) { }
        }
        #endregion

        #region "INFO MESSAGE ALERT"
        /// <summary>
        /// Fetches the server alert on each resume. The banner is shown only when it is flagged
        /// visible and has text. Invalid colour strings throw before it is shown, and the
        /// exception is swallowed.
        /// </summary>
        private async void GetMensagemAlert()
        {
            try
            {
                TextView txtMensagemAlerta = this.FindViewById<TextView>(Resource.Id.txtMensagemAlerta);
                LinearLayout llMensagemAlerta = this.FindViewById<LinearLayout>(Resource.Id.llMensagemAlerta);
                await _DetalhesViewModel.BuscaDadosMensagemAlerta();
                if (_DetalhesViewModel.VisibilityMensagemTime == true && !string.IsNullOrEmpty(_DetalhesViewModel.MensagemTime) && txtMensagemAlerta != null)
                {
                    llMensagemAlerta.SetBackgroundColor(Color.ParseColor(_DetalhesViewModel.CorBackgroundMensagemTime));
                    txtMensagemAlerta.SetTextColor(Color.ParseColor(_DetalhesViewModel.CorMensagemTime));
                    txtMensagemAlerta.Text = _DetalhesViewModel.MensagemTime;
                    llMensagemAlerta.Visibility = ViewStates.Visible;
                    // Removing before adding keeps exactly one click handler, although this runs
                    // on every resume.
                    txtMensagemAlerta.Click -= TxtMensagemAlerta_Click;
                    txtMensagemAlerta.Click += TxtMensagemAlerta_Click;
                }
            }
            catch (Exception) { }
        }

        private void TxtMensagemAlerta_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Time", "MensagemAlerta", this);
                // LinkTime is opened with ACTION_VIEW so the system picks the app, and any
                // exception from opening it is swallowed.
                this.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(_DetalhesViewModel.LinkTime)));
            }
            catch (Exception) { }
        }
        #endregion

        #region "EVENT INTERECIAL"
        public void OnInterstitialLoaded(bool isPrecache)
        {
        }

        public void OnInterstitialFailedToLoad()
        {
        }

        public void OnInterstitialShown()
        {
        }

        public void OnInterstitialClosed()
        {
        }

        public void OnInterstitialClicked()
        {
        }
        #endregion
    }
}
