/*
 * Displays one match's details in three swiped tabs (comparison, events, lineup), all bound to one
 * JogoViewModel, and handles refreshing, sharing and ads around them. OnCreate reads the match and
 * the standings as JSON intent extras and loads them into the view model before the pager is
 * built. Each resume checks in-app billing to set comprouApp, which decides whether a banner ad is
 * loaded or hidden and whether an interstitial is prepared; a loaded interstitial is shown when
 * the activity is destroyed. Each lifecycle override also raises the matching MvvmCross event for
 * listeners.
 */
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Firebase.Analytics;
using MvvmCross.Base;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android.Views.Base;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Google.Android.Material.Tabs;
using EnglishFootball.Core.Model;
using EnglishFootball.Core.Model.Enumerators;
using EnglishFootball.Core.ViewModel;
using EnglishFootball.Droid.Ad;
using EnglishFootball.Droid.Adapters;
using EnglishFootball.Droid.Views.Fragments;
using PCLStorage;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;
using ViewPager = AndroidX.ViewPager.Widget.ViewPager;

namespace EnglishFootball.Droid.Views
{
    /// <summary>
    /// Because screen size and orientation changes are declared here, rotating the device does not
    /// recreate the activity, so OnCreate and the intent parsing do not run again.
    /// </summary>
    [Activity(Label = "English Football", Theme = "@style/AppTheme", Icon = "@drawable/ic_launcher", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class JogoActivity : MvxAppCompatActivity, IMvxEventSourceActivity, IMvxDisposeSource
    {
        Google.Android.Material.Tabs.TabLayout tabLayout;
        ViewPager _viewPager;
        MvxViewPagerFragmentAdapter _adapter;
        /// <summary>
        /// Starts false and is set only by VerificaCompraApp; both MostraInterstitial and
        /// SetBannerAppodeal read it to decide whether ads appear.
        /// </summary>
        bool comprouApp = false;
        ObservableCollection<Time> classificacao;
        Jogo jogo;
        /// <summary>
        /// Replaced by a new ad on each MostraInterstitial call, so only the most recent one can be
        /// shown in OnDestroy.
        /// </summary>
        Android.Gms.Ads.InterstitialAd FinalAd;
        FirebaseAnalytics firebaseAnalytics;

        protected Android.Gms.Ads.InterstitialAd mInterstitialAd;

        public JogoViewModel _JogoViewModel
        {
            get => (JogoViewModel)ViewModel;
            set => ViewModel = value;
        }

        MainViewModel _MainViewModel;
        /// <summary>
        /// Static reference to the live activity, set before and after base.OnCreate and cleared to
        /// null in OnDestroy.
        /// </summary>
        public static Context GetContext;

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

        protected override void OnCreate(Bundle bundle)
        {
            GetContext = this;
            var uimodeFlags = GetContext.Resources.Configuration.UiMode;
            // Only the night bits are compared, so any UI mode type (normal, car, television) in
            // night mode reads as night.
            var isNight = (uimodeFlags & Android.Content.Res.UiMode.NightMask) == Android.Content.Res.UiMode.NightYes;

            // Either theme is set before base.OnCreate, so it applies to the views inflated by
            // SetContentView.
            if (!isNight)
            {
                GetContext.SetTheme(Resource.Style.AppThemeDarkAction);
            }
            else
            {
                GetContext.SetTheme(Resource.Style.AppThemeDark);
            }

            // Raised before base.OnCreate and CreateCalled after it, so listeners see both sides
            // of the base creation step.
            CreateWillBeCalled.Raise(this, bundle);
            base.OnCreate(bundle);

            GetContext = this;

            CreateCalled.Raise(this, bundle);

            // Registers this activity as the current one for plugins that need an activity, such
            // as the share and billing plugins used below.
            CrossCurrentActivity.Current.Activity = this;

            SetContentView(Resource.Layout.activity_jogo);

            // Keeps the display awake while the match screen is shown, for example while a live
            // score is being followed.
            this.Window.AddFlags(Android.Views.WindowManagerFlags.KeepScreenOn);

            firebaseAnalytics = FirebaseAnalytics.GetInstance(this);

            var toolbar = FindViewById<Toolbar>(Resource.Id.toobar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            var objClassificacao = Intent.GetStringExtra("ObjClassificacao");
            // A missing or empty extra leaves classificacao null rather than throwing; the view
            // model receives that null as is.
            classificacao = string.IsNullOrEmpty(objClassificacao)
                ? default
                : JsonConvert.DeserializeObject<ObservableCollection<Time>>(objClassificacao);

            var objJogo = Intent.GetStringExtra("ObjJogo");
            jogo = string.IsNullOrEmpty(objJogo)
                ? default
                : JsonConvert.DeserializeObject<Jogo>(objJogo);

            // Only warns the user: execution continues and LoadData is called with a null match.
            if (jogo == null)
            {
                Toast.MakeText(Application.Context, "Error loading data!", ToastLength.Short).Show();
            }

            _JogoViewModel = new JogoViewModel();

            _JogoViewModel.LoadData(classificacao, jogo);

            // All three tabs share the same view model instance, so data loaded or refreshed once
            // is seen by every tab.
            List<MvxViewPagerFragmentAdapter.FragmentInfo> fragments = new List<MvxViewPagerFragmentAdapter.FragmentInfo>
            {
                new MvxViewPagerFragmentAdapter.FragmentInfo
                {
                    FragmentType = typeof(JogoComparativoFragment),
                    Title = "Comparative",
                    ViewModel = _JogoViewModel,
                },
                new MvxViewPagerFragmentAdapter.FragmentInfo
                {
                    FragmentType = typeof(JogoEventosFragment),
                    Title = "Events",
                    ViewModel = _JogoViewModel,
                },
                new MvxViewPagerFragmentAdapter.FragmentInfo
                {
                    FragmentType = typeof(JogoEscalacaoFragment),
                    Title = "Lineup",
                    ViewModel = _JogoViewModel,
                },
            };

            _viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);
            _adapter = new MvxViewPagerFragmentAdapter(this, SupportFragmentManager, fragments);
            _viewPager.Adapter = _adapter;

            tabLayout = FindViewById<TabLayout>(Resource.Id.tabs);
            // Links the tab strip to the pager so that selecting a tab and swiping stay in step.
            tabLayout.SetupWithViewPager(_viewPager);

            // The screen is still built when offline; only a short warning is shown.
            if (!Core.Util.NetWorkAvailable())
            {
                Toast.MakeText(Application.Context, "No internet connection!", ToastLength.Short).Show();
            }
        }

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu_jogo, menu);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.menu_atualizar:
                    // AtualizaDados and ShareResult return tasks that are not awaited, so the
                    // handler returns true at once while they run; each catches its own errors.
                    AtualizaDados();
                    UtilDroid.SetAnalyticsEvents("Jogo", "Atualizar", this);
                    return true;
                case Resource.Id.menu_compartilhar:
                    ShareResult();
                    UtilDroid.SetAnalyticsEvents("Jogo", "Compartilhar", this);
                    return true;
                case Android.Resource.Id.Home:
                    UtilDroid.SetAnalyticsEvents("Jogo", "VoltarApp", this);
                    // Back navigation is normal only when a match was loaded and its Pn flag is
                    // false; otherwise MainView is started and this activity finished, so the user
                    // lands on the main screen instead of whatever was below.
                    if ((jogo != null) && (jogo.Pn == false))
                    {
                        base.OnBackPressed();
                    }
                    else
                    {
                        Intent intent = new Intent(this, typeof(MainView));
                        StartActivity(intent);
                        this.Finish();
                    }
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        public override void OnBackPressed()
        {
            UtilDroid.SetAnalyticsEvents("Jogo", "VoltarDevice", this);
            // Uses the same rule as the toolbar Home button, so the device back key and the up
            // arrow lead to the same place.
            if ((jogo != null) && (jogo.Pn == false))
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

        public void MostraInterstitial()
        {
            try
            {
                // When the purchase is known, no ad is built; FinalAd keeps any earlier value.
                if (!comprouApp)
                {
                    string id = Core.MyConstants.idBannerInterstitial;
                    FinalAd = AdWrapper.ConstructFullPageAdd(this, id);
                    adlistener listener = new adlistener();
                    // The loaded handler does nothing; the ad is shown later, only from OnDestroy
                    // if IsLoaded is then true.
                    listener.AdLoaded += () => { };

                    FinalAd.AdListener = listener;
                    AdWrapper.CustomBuild(FinalAd);
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        protected override void OnResume()
        {
            UtilDroid.SetAnalyticsEvents("Default", "Jogo", this);
            // Both calls are async void: each runs up to its first await before base.OnResume, and
            // the rest continues afterwards.
            VerificaCompraApp();
            GetMensagemAlert();
            base.OnResume();
            ResumeCalled.Raise(this);
        }

        protected override void OnRestart()
        {
            // Uses the comprouApp value from the last purchase check, before OnResume runs a new
            // one.
            SetBannerAppodeal();
            base.OnRestart();

            RestartCalled.Raise(this);
        }

        protected override void OnDestroy()
        {
            // An interstitial that finished loading during the visit is shown as the activity goes
            // away.
            if (FinalAd != null && FinalAd.IsLoaded)
            {
                FinalAd.Show();
            }

            DestroyCalled.Raise(this);
            // Cleared before base.OnDestroy, so code reading GetContext after this point gets
            // null.
            GetContext = null;
            base.OnDestroy();
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            NewIntentCalled.Raise(this, intent);
        }

        protected override void OnPause()
        {
            PauseCalled.Raise(this);
            base.OnPause();
        }

        protected override void OnStart()
        {
            base.OnStart();

            StartCalled.Raise(this);
        }

        protected override void OnStop()
        {
            StopCalled.Raise(this);
            base.OnStop();
        }

        public override void StartActivityForResult(Intent intent, int requestCode)
        {
            StartActivityForResultCalled.Raise(this, new MvvmCross.Platforms.Android.Views.Base.MvxStartActivityForResultParameters(intent, requestCode));
            base.StartActivityForResult(intent, requestCode);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            ActivityResultCalled.Raise(this, new MvxActivityResultParameters(requestCode, resultCode, data));
        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            SaveInstanceStateCalled.Raise(this, outState);
            base.OnSaveInstanceState(outState);
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            base.OnRestoreInstanceState(savedInstanceState);
        }

        /// <summary>
        /// Runs on every resume; the click handler is removed before it is attached, so repeated
        /// resumes do not stack it.
        /// </summary>
        async void GetMensagemAlert()
        {
            try
            {
                var txtMensagemAlerta = FindViewById<TextView>(Resource.Id.txt_MensagemAlerta);
                var llMensagemAlerta = FindViewById<LinearLayout>(Resource.Id.ll_MensagemAlerta);

                await _JogoViewModel.BuscaDadosMensagemAlerta();

                // All three conditions must hold; otherwise the banner keeps whatever visibility
                // it already had.
                if (_JogoViewModel.VisibilityMensagemJogo && !string.IsNullOrEmpty(_JogoViewModel.MensagemJogo) && txtMensagemAlerta != null)
                {
                    // ParseColor throws on a bad color string. The catch then skips the line
                    // below that shows the banner.
                    llMensagemAlerta.SetBackgroundColor(Android.Graphics.Color.ParseColor(_JogoViewModel.CorBackgroundMensagemJogo));
                    txtMensagemAlerta.SetTextColor(Android.Graphics.Color.ParseColor(_JogoViewModel.CorMensagemJogo));
                    txtMensagemAlerta.Text = _JogoViewModel.MensagemJogo;
                    llMensagemAlerta.Visibility = Android.Views.ViewStates.Visible;

                    // Removing first makes the attach idempotent, so one click opens the link once
                    // even after many resumes.
                    txtMensagemAlerta.Click -= TxtMensagemAlerta_Click;
                    txtMensagemAlerta.Click += TxtMensagemAlerta_Click;
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        private void TxtMensagemAlerta_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Jogo", "MensagemAlerta", this);
                // Opens LinkJogo with a view intent; an unparsable link or no app to handle it is
                // caught and ignored.
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(_JogoViewModel.LinkJogo)));
            }
            catch (Exception ex)
            {
            }
        }

        async Task ShareResult()
        {
            try
            {
                // Builds one share text according to the match status; a status that matches none
                // of the branches shares an empty text.
                if (_JogoViewModel != null)
                {
                    var title = "EnglishFootball";
                    var message = string.Empty;
                    var timeCasa = _JogoViewModel.Jogo.T1;
                    var timeFora = _JogoViewModel.Jogo.T2;
                    var golCasa = _JogoViewModel.Jogo.Gt1;
                    var golFora = _JogoViewModel.Jogo.Gt2;
                    var minuto = _JogoViewModel.Jogo.M;
                    // Adds "(+)" after the minute when the A field is non-empty.
                    var extratime = !string.IsNullOrEmpty(_JogoViewModel.Jogo.A) ? "(+)" : string.Empty;
                    // Builds one tag from both teams joined by x, for example home tag "AAA" and
                    // away tag "BBB" give "#AAAxBBB".
                    var tags = $"#{Core.Util.BuscaHashtagTime(timeCasa)}x{Core.Util.BuscaHashtagTime(timeFora)}";

                    // A null status is treated the same as NotStarted.
                    if (_JogoViewModel.Jogo.S == null || _JogoViewModel.Jogo.S == (int)StatusJogo.NotStarted)
                    {
                        // Date and time come from the activity's own jogo field and are converted
                        // to local time; the day is printed as day/month with the weekday name.
                        var dataHora = !string.IsNullOrEmpty(jogo.Dt) ? $"on {string.Format("{0:dd/MM (dddd)}", Convert.ToDateTime(jogo.Dt).ToLocalTime())}" : string.Empty;
                        // A Dt string containing "23:59" gives no time part, so the text names
                        // only the day.
                        var hora = !string.IsNullOrEmpty(jogo.Dt) && !jogo.Dt.Contains("23:59") ? $" at {string.Format("{0:HH:mm}", Convert.ToDateTime(jogo.Dt).ToLocalTime())}" : string.Empty;
                        // Empty when the match has no location, so with no date either the "more
                        // details" branch below is taken.
                        var local = !string.IsNullOrEmpty(_JogoViewModel.Jogo.L) ? $", at {_JogoViewModel.Jogo.L}" : string.Empty;

                        if (!string.IsNullOrEmpty(dataHora) || !string.IsNullOrEmpty(local))
                        {
                            message = $"Coming soon, {timeCasa} x {timeFora}! The game will be {dataHora}{hora}{local}! (Through https://apps.example/android) #EnglishFootball {tags}";
                        }
                        else
                        {
                            message = $"Coming soon, {timeCasa} x {timeFora}! More details on date and location coming soon! (Through https://apps.example/android) #EnglishFootball {tags}";

                        }
                    }
                    else if (_JogoViewModel.Jogo.S == (int)StatusJogo.FirstHalf)
                    {
                        // For status FirstHalf with home 2, away 1 and minute 30, the text reads
                        // "T1 2 x 1 T2! 1st time | 30'".
                        message = $"Match in progress! {timeCasa} {golCasa} x {golFora} {timeFora}! 1st time | {minuto}' {extratime} (Through https://apps.example/android) #EnglishFootball {tags}";
                    }
                    else if (_JogoViewModel.Jogo.S == (int)StatusJogo.SecondHalf)
                    {
                        message = $"Match in progress! {timeCasa} {golCasa} x {golFora} {timeFora}! 2nd half | {minuto}' {extratime} (Through https://apps.example/android) #EnglishFootball {tags}";
                    }
                    else if (_JogoViewModel.Jogo.S == (int)StatusJogo.Break)
                    {
                        message = $"Match break! {timeCasa} {golCasa} x {golFora} {timeFora}! (Through https://apps.example/android) #EnglishFootball {tags}";
                    }
                    else if (_JogoViewModel.Jogo.S == (int)StatusJogo.Finalized)
                    {
                        message = $"Match finalized! {timeCasa} {golCasa} x {golFora} {timeFora}! (Through https://apps.example/android) #EnglishFootball {tags}";
                    }

                    // The share sheet is shown even when no branch above set a message.
                    await CrossShare.Current.Share(new ShareMessage
                    {
                        Title = title,
                        Text = message
                    });
                }
            }
            catch (Exception ex)
            {
            }
        }

        async Task AtualizaDados()
        {
            try
            {
                var online = Core.Util.NetWorkAvailable();

                // A new MainViewModel is created on each refresh only to read the selected
                // championship setting; it is not the _MainViewModel field.
                MainViewModel _MainViewModel = new MainViewModel();
                var campeonato = await _MainViewModel.BuscaCampeonatoSettingAsync();

                // The refresh is attempted with the online flag even when offline; the warning
                // toast comes only after it returns.
                await _JogoViewModel.AtualizaDadosAsync(campeonato, online, jogo);

                if (!online)
                {
                    Toast.MakeText(Application.Context, "No internet connection!", ToastLength.Short).Show();
                }
            }
            catch (Exception ex)
            {
                // Any failure from the settings lookup or the refresh ends here with a short
                // toast.
                Toast.MakeText(Application.Context, "Error al actualizar datos...", ToastLength.Short).Show();
            }
        }

        async void VerificaCompraApp()
        {
            var connected = false;
            const string productId = "remover_anuncios_englishfootball_parasempre";

            var billing = CrossInAppBilling.Current;
            try
            {
                // With no billing service or no network, the banner is hidden and comprouApp keeps
                // its previous value, so no interstitial is prepared on this resume.
                if (billing != null && Core.Util.NetWorkAvailable())
                {
                    connected = await billing.ConnectAsync(true);
                    // A failed connection is treated as not purchased, so both ad types are
                    // requested.
                    if (!connected)
                    {
                        comprouApp = false;
                        MostraInterstitial();
                        SetBannerAppodeal();
                    }
                    else
                    {
                        var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
                        // True only if a returned purchase has this product id; a null purchase
                        // list counts as not purchased, because null == true is false.
                        comprouApp = purchases?.Any(p => p.ProductId == productId) == true;
                        MostraInterstitial();
                        SetBannerAppodeal();
                    }
                }
                else
                {
                    RemoveMargin();
                }
            }
            catch (Exception ex)
            {
                // On any billing error the banner decision falls back to the current comprouApp
                // value.
                SetBannerAppodeal();
            }
            finally
            {
                // Disconnect runs whenever the billing object exists, whether or not ConnectAsync
                // succeeded.
                if (billing != null)
                {
                    await billing.DisconnectAsync();
                }
            }
        }

        public void RemoveMargin()
        {
            try
            {
                var adView = FindViewById<AdView>(Resource.Id.adView);
                // Gone also removes the view's space from the layout, not just its drawing; a
                // missing adView throws and is caught.
                adView.Visibility = Android.Views.ViewStates.Gone;
            }
            catch (Exception ex)
            {
                
            }
        }

        void SetBannerAppodeal()
        {
            // The single place that chooses between loading the banner and hiding it.
            if (!comprouApp)
            {
                CarregaBannerAdmob();
            }
            else
            {
                RemoveMargin();
            }
        }

        void CarregaBannerAdmob()
        {
            try
            {
                var adView = FindViewById<AdView>(Resource.Id.adView);
                // Each call sends a new, default ad request, so every restart or resume that
                // reaches here reloads the banner.
                var adRequest = new AdRequest.Builder().Build();

                adView.LoadAd(adRequest);
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// These interstitial callbacks have empty bodies and take no action.
        /// </summary>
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
    }
}
