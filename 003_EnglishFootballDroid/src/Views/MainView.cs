/*
 * Runs the app's main screen: a pager of four tab fragments bound to one MainViewModel, with a
 * toolbar menu that switches the league. OnCreate picks the theme, raises the MvvmCross lifecycle
 * events, builds the pager and tabs, then starts loading the saved league, its data and news, and
 * the first-run team dialog without waiting for them. Each OnResume rechecks the in-app purchase,
 * which sets comprouApp; the banner and interstitial code read that flag, and it is false until a
 * check proves a purchase. The interstitial requested during a resume is shown from OnDestroy, and
 * the league alert panel is refreshed on resume and after each league switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using EnglishFootball.Core;
using EnglishFootball.Core.ViewModel;
using EnglishFootball.Droid.Ad;
using EnglishFootball.Droid.Adapters;
using EnglishFootball.Droid.Views.Fragments;
using Firebase.Analytics;
using Google.Android.Material.Tabs;
using MvvmCross.Base;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platforms.Android.Views.Base;
using Newtonsoft.Json.Linq;
using Plugin.CurrentActivity;
using Plugin.InAppBilling;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace EnglishFootball.Droid.Views
{
    /// <summary>
    /// The view of the start view model. MvvmCross creates the MainViewModel, and all four tabs
    /// share it. Orientation and screen-size changes are handled in place, so rotating does not
    /// reload the league.
    /// </summary>
    [Activity(Label = "English Football", Theme = "@style/AppTheme", Icon = "@drawable/ic_launcher", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class MainView : MvxAppCompatActivity<MainViewModel>, IMvxEventSourceActivity, IMvxDisposeSource
    {
        /// <summary>
        /// Reads and writes the MvvmCross ViewModel property, so setting it replaces the view model
        /// the activity holds.
        /// </summary>
        public MainViewModel _MainViewModel
        {
            get { return this.ViewModel; }
            set { this.ViewModel = value; }
        }

        private TabLayout tabLayout;
        private ViewPager _viewPager;
        private MvxViewPagerFragmentAdapter _adapter;
        /// <summary>
        /// Stays false (ads shown) until VerificaCompraApp finds the remove-ads product in the
        /// purchase list.
        /// </summary>
        private bool comprouApp;

        /// <summary>
        /// Replaced with a new request each time MostraInterstitial runs, so only the most recent
        /// ad can be shown in OnDestroy.
        /// </summary>
        private Android.Gms.Ads.InterstitialAd FinalAd;
        private FirebaseAnalytics firebaseAnalytics;

        /// <summary>
        /// Static, so other classes can reach the activity through it; it is set in OnCreate and
        /// cleared in OnDestroy, so readers get null once this screen is destroyed.
        /// </summary>
        public static Android.Content.Context GetContext;

        /// <summary>
        /// These events make up IMvxEventSourceActivity; the lifecycle overrides below raise the
        /// ones that match them.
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
        /// Themes as TimeActivity does, builds the four tabs on the view model MvvmCross gave this
        /// view, then loads the saved league and offers the team dialog on a first run.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            GetContext = this;
            // The night bits of UiMode are masked out and compared with NightYes, so a night mode
            // of "undefined" counts as light.
            var isDarkMode = (GetContext.Resources.Configuration.UiMode & Android.Content.Res.UiMode.NightMask) == Android.Content.Res.UiMode.NightYes;
            // The theme is set before base.OnCreate and SetContentView because views inflated
            // before SetTheme keep the earlier theme.
            if (!isDarkMode)
            {
                GetContext.SetTheme(Resource.Style.AppThemeDarkAction);
            }
            else
            {
                GetContext.SetTheme(Resource.Style.AppThemeDark);
            }

            // Raised before base.OnCreate so that MvvmCross listeners run ahead of the base
            // activity's own creation.
            this.CreateWillBeCalled?.Invoke(this, new MvvmCross.Base.MvxValueEventArgs<Bundle>(bundle));
            base.OnCreate(bundle);

            GetContext = this;
            CreateCalled?.Invoke(this, new MvvmCross.Base.MvxValueEventArgs<Bundle>(bundle));
            // Plugins that ask for the current activity, such as the billing client used in
            // VerificaCompraApp, get this screen.
            CrossCurrentActivity.Current.Activity = this;

            SetContentView(Resource.Layout.activity_main);

            // Lets the window paint the system bar backgrounds with the theme's colours.
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            firebaseAnalytics = FirebaseAnalytics.GetInstance(this);
            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            // Tab order must match the positions named in the TabSelected analytics below.
            List<MvxViewPagerFragmentAdapter.FragmentInfo> mList = new List<MvxViewPagerFragmentAdapter.FragmentInfo>
            {
                new MvxViewPagerFragmentAdapter.FragmentInfo { FragmentType = typeof(JogosFragment), Title = "Matches", ViewModel = _MainViewModel },
                new MvxViewPagerFragmentAdapter.FragmentInfo { FragmentType = typeof(ClassificacaoFragment), Title = "Standings", ViewModel = _MainViewModel },
                new MvxViewPagerFragmentAdapter.FragmentInfo { FragmentType = typeof(EstatisticasFragment), Title = "Scorers", ViewModel = _MainViewModel },
                new MvxViewPagerFragmentAdapter.FragmentInfo { FragmentType = typeof(NoticiasFragment), Title = "News", ViewModel = _MainViewModel }
            };

            _viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);
            // The adapter uses SupportFragmentManager, so the tab fragments live in the support
            // fragment stack.
            _adapter = new MvxViewPagerFragmentAdapter(this, SupportFragmentManager, mList);
            _viewPager.Adapter = _adapter;

            tabLayout = FindViewById<TabLayout>(Resource.Id.tabs);
            tabLayout.SetupWithViewPager(_viewPager);
            tabLayout.TabSelected += (sender, e) =>
            {
                // The array index is the tab position, so tab 2 logs "Estatisticas"; any position
                // outside 0 to 3 is skipped instead of throwing.
                string[] nomesTabs = { "Jogos", "Classificacao", "Estatisticas", "Noticias" };
                if (e.Tab.Position >= 0 && e.Tab.Position < nomesTabs.Length)
                    UtilDroid.SetAnalyticsEvents("Home", nomesTabs[e.Tab.Position], this);
            };

            // Both calls are async void: each runs up to its first await and returns, so OnCreate
            // goes on, neither waits for the other, and each catches its own errors.
            CarregaDados();
            VerificaEscolhaTime();

            if (!Util.NetWorkAvailable())
                Toast.MakeText(Android.App.Application.Context, "No internet connection!", ToastLength.Short).Show();
        }

        /// <summary>
        /// LoadData reads the saved league itself but leaves news out, so news is loaded here for
        /// the same league. The banner is loaded in OnResume.
        /// </summary>
        private async void CarregaDados()
        {
            try
            {
                // The league is read first because the title and the news request both need it.
                var campeonato = await _MainViewModel.BuscaCampeonatoSettingAsync();
                SetTituloCampeonato(campeonato);

                // Connectivity is sampled before LoadData, and the news call gets that earlier
                // value.
                var online = Util.NetWorkAvailable();
                await _MainViewModel.LoadData();
                await _MainViewModel.BuscaNoticiasAsync(campeonato, false, online);
            }
            catch (Exception)
            {
                // One toast covers all three steps; once one throws, the later steps are skipped,
                // so a failed LoadData leaves the title set but no news fetched.
                Toast.MakeText(Android.App.Application.Context, "Error loading data!", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// The toolbar title names the league the tabs show.
        /// </summary>
        private void SetTituloCampeonato(string campeonato)
        {
            // Any value other than "primeiraDivisao", null included, gives the second-division
            // name.
            this.Title = campeonato == "primeiraDivisao" ? MyConstants.namePrimeiraDivisao : MyConstants.nameSegundaDivisao;
        }

        /// <summary>
        /// Offers the favourite-team dialog until a settings file records that it was shown. The
        /// dialog itself writes that mark on "Done" and "Not now".
        /// </summary>
        private async void VerificaEscolhaTime()
        {
            try
            {
                var utilDroid = new UtilDroid();
                // Starts false, so the dialog is offered when the file is missing, empty, or has
                // no "mostrouPopupEscolhaTime" key.
                bool mostrouPopupEscolhaTime = false;

                if (await utilDroid.ExisteArquivoTimeFavorito())
                {
                    var resultArquivo = await utilDroid.BuscaArquivoTimeFavorito();
                    if (!string.IsNullOrEmpty(resultArquivo))
                    {
                        // The indexer gives null for a missing key; a file that does not parse
                        // throws into the empty catch, and then no dialog is shown.
                        var mostrou = JObject.Parse(resultArquivo)["mostrouPopupEscolhaTime"];
                        mostrouPopupEscolhaTime = mostrou != null && (bool)mostrou;
                    }
                }

                if (!mostrouPopupEscolhaTime)
                {
                    UtilDroid.SetAnalyticsEvents("Home", "PopupEscolhaTime", this);
                    var dialog = new DialogEscolhaTime();
                    // The dialog goes through the platform FragmentManager, not the
                    // SupportFragmentManager the tabs use.
                    dialog.Show(FragmentManager, "DialogEscolhaTime");
                }
            }
            catch (Exception) { }
        }

        #region "MENU"

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            MenuInflater.Inflate(Resource.Menu.menu_main, menu);
            // The menu labels come from the same constants as the toolbar title, so the two always
            // show matching league names.
            menu.FindItem(Resource.Id.menu_primeiraDivisao)?.SetTitle(MyConstants.namePrimeiraDivisao);
            menu.FindItem(Resource.Id.menu_segundaDivisao)?.SetTitle(MyConstants.nameSegundaDivisao);
            return base.OnCreateOptionsMenu(menu);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Handled items return true to consume the tap; unknown ids go to the base class.
            switch (item.ItemId)
            {
                case Resource.Id.menu_primeiraDivisao:
                    TrocaCampeonato("primeiraDivisao");
                    return true;
                case Resource.Id.menu_segundaDivisao:
                    TrocaCampeonato("segundaDivisao");
                    return true;
                case Resource.Id.menu_configuracoes:
                    UtilDroid.SetAnalyticsEvents("Home", "Configuracoes", this);
                    StartActivity(new Intent(this, typeof(SettingsActivity)));
                    return true;
                case Resource.Id.menu_sobre:
                    UtilDroid.SetAnalyticsEvents("Home", "Sobre", this);
                    StartActivity(new Intent(this, typeof(SobreActivity)));
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        /// <summary>
        /// Saves the league in settings.json, then reloads every tab and the banner for it. The
        /// save fails when there is no settings file yet (no team chosen), and then nothing
        /// changes.
        /// </summary>
        private async void TrocaCampeonato(string campeonato)
        {
            try
            {
                // The event is logged before the save, so it records every attempt, including ones
                // that fail.
                UtilDroid.SetAnalyticsEvents("Home", campeonato, this);

                // Only a successful save reloads; a false result leaves the title, tabs and news
                // on the previous league.
                if (await _MainViewModel.AtualizaArquivoCampeonatoAsync(campeonato))
                {
                    SetTituloCampeonato(campeonato);
                    var online = Util.NetWorkAvailable();
                    await _MainViewModel.LoadDataCampeonato(campeonato);
                    // GetMensagemAlert is not awaited, so the alert fetch runs alongside the news
                    // request below.
                    GetMensagemAlert();
                    await _MainViewModel.BuscaNoticiasAsync(campeonato, false, online);

                    if (!online)
                        Toast.MakeText(Android.App.Application.Context, "No internet connection!", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Android.App.Application.Context, "Choose your favorite team in Settings first!", ToastLength.Short).Show();
                }
            }
            catch (Exception)
            {
                Toast.MakeText(Android.App.Application.Context, "Error changing league...", ToastLength.Short).Show();
            }
        }

        #endregion

        /// <summary>
        /// Does nothing after a purchase. The ad is only requested here and shown in OnDestroy if
        /// it has loaded by then.
        /// </summary>
        public void MostraInterstitial()
        {
            try
            {
                // After a purchase no ad is built, so FinalAd keeps whatever an earlier call left
                // in it.
                if (!comprouApp)
                {
                    FinalAd = AdWrapper.ConstructFullPageAdd(this, MyConstants.idBannerInterstitial);
                    var listener = new adlistener();
                    listener.AdLoaded += () => { };
                    FinalAd.AdListener = listener;
                    AdWrapper.CustomBuild(FinalAd);
                }
            }
            catch (Exception) { }
        }

        #region "ACTIVITY EVENT"

        protected override void OnResume()
        {
            // VerificaCompraApp and GetMensagemAlert are async void and run on after OnResume
            // returns, so the banner and alert update some time after the screen appears.
            UtilDroid.SetAnalyticsEvents("Default", "Home", this);
            VerificaCompraApp();
            GetMensagemAlert();
            base.OnResume();
            this.ResumeCalled?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnRestart()
        {
            // Uses comprouApp from the last check; Android then calls OnStart and OnResume, where
            // VerificaCompraApp may load the banner again.
            SetBannerAppodeal();
            base.OnRestart();
            this.RestartCalled?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnDestroy()
        {
            // The full-page ad appears as the screen goes away, but only if its request finished
            // loading in time.
            if (FinalAd != null && FinalAd.IsLoaded)
                FinalAd.Show();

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

        protected override void OnSaveInstanceState(Bundle outState)
        {
            this.SaveInstanceStateCalled?.Invoke(this, new MvvmCross.Base.MvxValueEventArgs<Bundle>(outState));
            base.OnSaveInstanceState(outState);
        }

        #endregion

        #region "FUNCTIONS IAP"
        /// <summary>
        /// Same check as TimeActivity: offline or without billing the banner is hidden; a failed
        /// connection counts as not bought, so ads load.
        /// </summary>
        async void VerificaCompraApp()
        {
            var billing = CrossInAppBilling.Current;

            try
            {
                // Offline or without billing, the banner is hidden, no interstitial is requested
                // and comprouApp keeps its last value.
                if (billing == null || !Util.NetWorkAvailable())
                {
                    RemoveMargin();
                }
                else
                {
                    // A failed connection counts as not bought, so both ad kinds are requested.
                    var connected = await billing.ConnectAsync();
                    if (!connected)
                    {
                        comprouApp = false;
                        this.MostraInterstitial();
                        this.SetBannerAppodeal();
                        return;
                    }

                    var purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
                    // True only if some purchase has the remove-ads product id; a null list gives
                    // false. For example, one purchase with that id sets true, so
                    // MostraInterstitial does nothing and the banner is hidden.
                    comprouApp = purchases?.Any(p => p.ProductId == MyConstants.productIdRemoveAnuncioParaSempre) ?? false;
                    this.MostraInterstitial();
                    this.SetBannerAppodeal();
                }
            }
            catch (Exception)
            {
                // After an exception the banner follows the last stored comprouApp, and no
                // interstitial is requested.
                this.SetBannerAppodeal();
            }
            finally
            {
                // Runs on every path, including the early return after a failed connection.
                if (billing != null)
                    await billing.DisconnectAsync();
            }
        }
        #endregion

        #region "SHOW / HIDE ANÚNCIO BANNER"
        public void RemoveMargin()
        {
            try
            {
                var adView = FindViewById<AdView>(Resource.Id.adView);
                // Gone, unlike Invisible, also frees the banner's layout space.
                adView.Visibility = ViewStates.Gone;
            }
            catch (Exception) { }
        }

        private void SetBannerAppodeal()
        {
            if (!comprouApp)
                CarregaBannerAdmob();
            else
                RemoveMargin();
        }

        private void CarregaBannerAdmob()
        {
            try
            {
                // Only a request is made; Visibility is not reset, so a banner hidden by
                // RemoveMargin stays hidden.
                AdView mAdView = FindViewById<AdView>(Resource.Id.adView);
                AdRequest adRequest = new AdRequest.Builder().Build();
                mAdView.LoadAd(adRequest);
            }
            catch (Exception) { }
        }
        #endregion

        #region "INFO MESSAGE ALERT"
        /// <summary>
        /// Fetches the league's home alert on each resume and after a league switch. Unlike the
        /// other screens it also hides the banner when the alert is off, since the league can
        /// change under it. Invalid colour strings throw, and the exception is swallowed.
        /// </summary>
        private async void GetMensagemAlert()
        {
            try
            {
                // The views are looked up before the await; both may be null if the layout lacks
                // them.
                TextView txtMensagemAlerta = this.FindViewById<TextView>(Resource.Id.txtMensagemAlerta);
                LinearLayout llMensagemAlerta = this.FindViewById<LinearLayout>(Resource.Id.llMensagemAlerta);
                await _MainViewModel.BuscaDadosMensagemAlerta();
                // The panel shows only when the flag is true (a null flag counts as off), the text
                // is non-empty and the text view exists.
                if (_MainViewModel.VisibilityMensagemHome == true && !string.IsNullOrEmpty(_MainViewModel.MensagemHome) && txtMensagemAlerta != null)
                {
                    // If either colour string fails to parse, the remaining steps are skipped and
                    // the panel keeps its previous look and visibility.
                    llMensagemAlerta.SetBackgroundColor(Color.ParseColor(_MainViewModel.CorBackgroundMensagemHome));
                    txtMensagemAlerta.SetTextColor(Color.ParseColor(_MainViewModel.CorMensagemHome));
                    txtMensagemAlerta.Text = _MainViewModel.MensagemHome;
                    llMensagemAlerta.Visibility = ViewStates.Visible;
                    // This method runs on every resume, so removing the handler first keeps
                    // exactly one; otherwise a single tap would open the link once for each
                    // earlier call.
                    txtMensagemAlerta.Click -= TxtMensagemAlerta_Click;
                    txtMensagemAlerta.Click += TxtMensagemAlerta_Click;
                }
                else if (llMensagemAlerta != null)
                {
                    llMensagemAlerta.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception) { }
        }

        private void TxtMensagemAlerta_Click(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Home", "MensagemAlerta", this);
                // LinkHome is read at tap time, so the latest fetched link is used; a link no app
                // can open throws into the empty catch.
                this.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(_MainViewModel.LinkHome)));
            }
            catch (Exception) { }
        }
        #endregion
    }
}
