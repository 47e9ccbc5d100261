/*
 * Shows and saves the favorite-team notification preferences. OnCreate builds the screen and calls
 * SetEvents. SetEvents first lets Settings fill in the team name, the shield and the three
 * switches, either from a team passed in the intent (which is saved at once) or from the saved
 * file. Only after that does it attach the click and switch handlers. Each switch change reads the
 * team back from the screen and passes it, with all three switch states, to AtualizaSettings,
 * which writes the file through UtilDroid and registers push notifications. The alertaGeral field
 * carries the last loaded general-alert value from loading to the handlers.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.AppCompat.Widget;
using EnglishFootball.Core.Model;
using EnglishFootball.Core.ViewModel;
using Firebase.Analytics;
using MvvmCross.Base;
using MvvmCross.Platforms.Android.Views.Base;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PCLStorage;

namespace EnglishFootball.Droid.Views
{
    /// <summary>
    /// Because the activity handles rotation and screen-size changes itself, it is not recreated.
    /// Settings therefore does not run again, and a team passed in the intent is not saved a second
    /// time on rotation.
    /// </summary>
    [Activity(Label = "Settings", Theme = "@style/AppTheme", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SettingsActivity : MvvmCross.Droid.Support.V7.AppCompat.MvxAppCompatActivity
    {
        #region Declarations

        /// <summary>
        /// General-alert value from the last load. It starts as true, and Settings keeps that when
        /// no saved file exists. The goal and my-team handler uses it to put the general switch
        /// back when it refuses a change.
        /// </summary>
        bool alertaGeral = true;
        /// <summary>
        /// Obtained in OnCreate and used by SetEventAnalytics to log events.
        /// </summary>
        FirebaseAnalytics firebaseAnalytics;
        /// <summary>
        /// Team deserialized from the intent's "TimeItem" extra, or null when the extra is missing
        /// or empty. Settings picks its path from this.
        /// </summary>
        Time time;

        /// <summary>
        /// Typed view of the MvvmCross ViewModel. AtualizaSettings assigns a new MainViewModel here
        /// on every save before using it.
        /// </summary>
        public MainViewModel _MainViewModel
        {
            get { return (MainViewModel)ViewModel; }
            set { ViewModel = value; }
        }

        #endregion Declarations

        #region Eventos de Activity

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Set before base.OnCreate so that the window draws the system bar backgrounds itself
            // from the start.
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            base.OnCreate(savedInstanceState);

            // Create your application here
            SetContentView(Resource.Layout.ConfiguracoesLayout);

            firebaseAnalytics = FirebaseAnalytics.GetInstance(this);

            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            // Shows the up arrow, whose tap arrives in OnOptionsItemSelected as
            // Android.Resource.Id.Home.
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            // Not awaited, so OnCreate returns while loading goes on, and the handlers are
            // attached only after Settings finishes.
            SetEvents();
        }

        private async Task SetEvents()
        {
            try
            {
                // Loading runs before any handler is attached, so the Checked assignments in
                // Settings and CarregaSettings raise no handler and trigger no save.
                await Settings();

                var cdvMeuTime = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cdvMeuTime);
                cdvMeuTime.Click += CdvMeuTime_Click;

                var swtAlertaGol = FindViewById<Switch>(Resource.Id.swtAlertaGol);
                var swtAlertaGeralMeuTime = FindViewById<Switch>(Resource.Id.swtAlertaGeralMeuTime);
                var swtAlertaGeral = FindViewById<Switch>(Resource.Id.swtAlertaGeral);

                // Both team-specific switches share one handler, which blocks them while no team
                // is chosen. The general switch has its own handler with no such check.
                swtAlertaGol.CheckedChange += SwtAlertaGolGeralMeuTime_CheckedChange;
                swtAlertaGeralMeuTime.CheckedChange += SwtAlertaGolGeralMeuTime_CheckedChange;
                swtAlertaGeral.CheckedChange += SwtAlertaGeral_CheckedChange;

                var cdvDalteto = FindViewById<AndroidX.CardView.Widget.CardView>(Resource.Id.cdvDalteto);
                cdvDalteto.Click += CdvDalteto_Click;
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Two paths. If a team arrived in the intent, it is shown and saved at once, keeping the
        /// stored alert values. Otherwise the saved file, or no team when there is none, is only
        /// displayed.
        /// </summary>
        private async Task Settings()
        {
            try
            {
                var utilDroid = new UtilDroid();
                var timeItem = Intent.GetStringExtra("TimeItem");

                if (!string.IsNullOrEmpty(timeItem))
                    time = JsonConvert.DeserializeObject<Time>(timeItem);
                else
                    time = null;

                if (time != null)
                {
                    string nomeTime = time.N;
                    string escudoTime = time.Escudo;

                    // Resolves the drawable id by reflection, using the shield name as a
                    // Resource.Drawable field name. A name with no matching field makes GetField
                    // return null, the call throws, and the catch shows the error toast.
                    int idImage = (int)typeof(Resource.Drawable).GetField(escudoTime).GetValue(null);
                    ImageView imvEscudo = FindViewById<ImageView>(Resource.Id.imvEscudo);
                    imvEscudo.SetImageResource(idImage);
                    // The shield name is stored as a tag keyed by the view's id, which is
                    // Resource.Id.imvEscudo. The switch handlers read it back with that key and
                    // save it.
                    imvEscudo.SetTag(imvEscudo.Id, escudoTime);

                    TextView tvwNomeTime = FindViewById<TextView>(Resource.Id.tvwNomeTime);
                    tvwNomeTime.Text = nomeTime;

                    var swtAlertaGol = FindViewById<Switch>(Resource.Id.swtAlertaGol);
                    var swtAlertaGeralMeuTime = FindViewById<Switch>(Resource.Id.swtAlertaGeralMeuTime);
                    var swtAlertaGeral = FindViewById<Switch>(Resource.Id.swtAlertaGeral);

                    // Defaults used when no saved file exists: both team alerts on and no previous
                    // team.
                    bool alertaGol = true;
                    bool alertaGeralMeuTime = true;
                    string timeAnterior = string.Empty;

                    if (await utilDroid.ExisteArquivoTimeFavorito())
                    {
                        var resultArquivo = await utilDroid.BuscaArquivoTimeFavorito();
                        if (!string.IsNullOrEmpty(resultArquivo))
                        {
                            JObject parsedJson = JObject.Parse(resultArquivo);

                            // A missing key or a non-boolean value throws here and reaches the
                            // catch below.
                            timeAnterior = parsedJson["timeFavorito"].ToString();
                            alertaGeral = (bool)parsedJson["alertaGeral"];
                            alertaGol = (bool)parsedJson["alertaGol"];
                            alertaGeralMeuTime = (bool)parsedJson["alertaGeralMeuTime"];
                        }
                    }

                    // Team alerts are forced on only when moving from a saved "None" to a real
                    // team; otherwise the stored values stay. For example, a saved "None" with
                    // alertaGol false plus a new team gives on, while a saved real team with
                    // alertaGol false stays off.
                    swtAlertaGol.Checked = !string.IsNullOrEmpty(timeAnterior) && timeAnterior.Equals("None") && !time.N.Equals("None") ? true : alertaGol;
                    swtAlertaGeralMeuTime.Checked = !string.IsNullOrEmpty(timeAnterior) && timeAnterior.Equals("None") && !time.N.Equals("None") ? true : alertaGeralMeuTime;
                    swtAlertaGeral.Checked = alertaGeral;

                    // Saves at once with the values just shown on the switches, since no handler
                    // is attached yet to do it.
                    await AtualizaSettings(nomeTime, escudoTime, swtAlertaGol.Checked, swtAlertaGeralMeuTime.Checked, swtAlertaGeral.Checked);
                }
                else
                {
                    if (await utilDroid.ExisteArquivoTimeFavorito())
                    {
                        var resultArquivo = await utilDroid.BuscaArquivoTimeFavorito();
                        if (!string.IsNullOrEmpty(resultArquivo))
                        {
                            CarregaSettings(resultArquivo);
                        }
                    }
                    else
                    {
                        // No saved file yet: shown as no team with general alerts on, as the
                        // first-run dialog's "Not now" saves it, so the switches can save.
                        CarregaSettings("{'timeFavorito':'None','escudoTime':'_blankescudo','alertaGol':false,'alertaGeralMeuTime':false,'alertaGeral':true}");
                    }
                }
            }
            catch (Exception ex)
            {
                Toast.MakeText(Application.Context, "Error loading favorite team!", ToastLength.Short).Show();
            }
        }

        private void CarregaSettings(string resultArquivo)
        {
            try
            {
                // Json.NET also accepts the single-quoted fallback string that Settings passes in.
                JObject parsedJson = JObject.Parse(resultArquivo);

                string nomeTime = parsedJson["timeFavorito"].ToString();
                string escudoTime = parsedJson["escudoTime"].ToString();
                bool alertaGol = (bool)parsedJson["alertaGol"];
                bool alertaGeralMeuTime = (bool)parsedJson["alertaGeralMeuTime"];
                // Updates the shared field so that the goal and my-team handler restores this
                // general value.
                alertaGeral = (bool)parsedJson["alertaGeral"];

                // Same reflection lookup as in Settings. An unknown name throws, and the views
                // after this point are left as they are.
                int idImage = (int)typeof(Resource.Drawable).GetField(escudoTime).GetValue(null);
                ImageView imvEscudo = FindViewById<ImageView>(Resource.Id.imvEscudo);
                imvEscudo.SetImageResource(idImage);
                imvEscudo.SetTag(imvEscudo.Id, escudoTime);

                TextView tvwNomeTime = FindViewById<TextView>(Resource.Id.tvwNomeTime);
                tvwNomeTime.Text = nomeTime;

                var swtAlertaGol = FindViewById<Switch>(Resource.Id.swtAlertaGol);
                swtAlertaGol.Checked = alertaGol;

                var swtAlertaGeralMeuTime = FindViewById<Switch>(Resource.Id.swtAlertaGeralMeuTime);
                swtAlertaGeralMeuTime.Checked = alertaGeralMeuTime;

                var swtAlertaGeral = FindViewById<Switch>(Resource.Id.swtAlertaGeral);
                swtAlertaGeral.Checked = alertaGeral;
            }
            catch (Exception ex)
            {

            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The up arrow closes the screen, and every item still goes on to the base handling.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
            }

            return base.OnOptionsItemSelected(item);
        }

        #endregion Eventos de Activity

        #region Eventos

        /// <summary>
        /// Handles both team-specific switches. The team name and the shield are read back from the
        /// views rather than from the time field. The saved file therefore matches what is on
        /// screen, including after a load from the file.
        /// </summary>
        private async void SwtAlertaGolGeralMeuTime_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                string nomeTime = FindViewById<TextView>(Resource.Id.tvwNomeTime).Text;
                ImageView imvEscudo = FindViewById<ImageView>(Resource.Id.imvEscudo);
                string escudoTime = imvEscudo.GetTag(Resource.Id.imvEscudo).ToString();

                var swtAlertaGol = FindViewById<Switch>(Resource.Id.swtAlertaGol);
                var swtAlertaGeralMeuTime = FindViewById<Switch>(Resource.Id.swtAlertaGeralMeuTime);
                var swtAlertaGeral = FindViewById<Switch>(Resource.Id.swtAlertaGeral);

                // With no team chosen, turning on either team alert is undone: both go off, the
                // general switch gets the loaded value back, and this call saves nothing. Each
                // assignment that actually changes a switch raises CheckedChange again, so those
                // nested handler runs can save the reset state.
                if (nomeTime.Equals("None"))
                {
                    if (swtAlertaGol.Checked || swtAlertaGeralMeuTime.Checked)
                    {
                        swtAlertaGol.Checked = false;
                        swtAlertaGeralMeuTime.Checked = false;
                        swtAlertaGeral.Checked = alertaGeral;

                        Toast.MakeText(Application.Context, "Select your favorite team first!", ToastLength.Short).Show();
                        return;
                    }
                }

                await AtualizaSettings(nomeTime, escudoTime, swtAlertaGol.Checked, swtAlertaGeralMeuTime.Checked, swtAlertaGeral.Checked);
            }
            catch (Exception ex)
            {
                Toast.MakeText(Application.Context, "Error updating preferences! Please try again...", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Saves on every general-alert change, with or without a team, sending all three current
        /// switch states.
        /// </summary>
        private async void SwtAlertaGeral_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                string nomeTime = FindViewById<TextView>(Resource.Id.tvwNomeTime).Text;
                ImageView imvEscudo = FindViewById<ImageView>(Resource.Id.imvEscudo);
                string escudoTime = imvEscudo.GetTag(Resource.Id.imvEscudo).ToString();

                var swtAlertaGol = FindViewById<Switch>(Resource.Id.swtAlertaGol);
                var swtAlertaGeralMeuTime = FindViewById<Switch>(Resource.Id.swtAlertaGeralMeuTime);
                var swtAlertaGeral = FindViewById<Switch>(Resource.Id.swtAlertaGeral);

                await AtualizaSettings(nomeTime, escudoTime, swtAlertaGol.Checked, swtAlertaGeralMeuTime.Checked, swtAlertaGeral.Checked);
            }
            catch (Exception ex)
            {
                Toast.MakeText(Application.Context, "Error updating preferences! Please try again...", ToastLength.Short).Show();
            }
        }

        #endregion Eventos

        #region Métodos

        async Task AtualizaSettings(string nomeTime, string escudoTime, bool alertaGol, bool alertaGeralMeuTime, bool alertaGeral)
        {
            try
            {
                // A fresh MainViewModel for each save replaces the activity's ViewModel; here only
                // its championship setting is read.
                _MainViewModel = new MainViewModel();
                string campeonato = await _MainViewModel.BuscaCampeonatoSettingAsync();

                // The progress bar appears only after the championship lookup, so that wait shows
                // no indicator.
                ProgressBar pbSettings = FindViewById<ProgressBar>(Resource.Id.pbSettings);
                pbSettings.Visibility = ViewStates.Visible;

                var utilDroid = new UtilDroid();
                // The championship is saved alongside the team, the shield and the three alert
                // flags.
                bool sucesso = await utilDroid.GravaArquivoTimeFavorito(campeonato, nomeTime, escudoTime, alertaGol, alertaGeralMeuTime, alertaGeral, true);
                if (sucesso)
                {
                    // Runs only after a successful write; a failed write shows the error toast and
                    // skips it.
                    RegisterWithFCM();

                    // Keeps the progress bar visible one more second before the success toast and
                    // the hiding below.
                    await Task.Delay(1000);
                    Toast.MakeText(Application.Context, "Updated preferences!", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(Application.Context, "Error updating preferences! Please try again...", ToastLength.Short).Show();
                }

                pbSettings.Visibility = ViewStates.Invisible;
            }
            catch (Exception ex)
            {
                // Looked up again because the local from the try block is out of scope here.
                FindViewById<ProgressBar>(Resource.Id.pbSettings).Visibility = ViewStates.Invisible;
                Toast.MakeText(Application.Context, "Error updating preferences! Please try again...", ToastLength.Short).Show();
            }
        }

        private void RegisterWithFCM()
        {
            var context = ApplicationContext;

            // A new service object is created only to call its registration method with the
            // application context.
            MyFirebaseIIDService mfiids = new MyFirebaseIIDService();
            mfiids.RegisterPushNotification(context);
        }

        #endregion Métodos

        #region Click

        private void CdvMeuTime_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(this, typeof(ListaTimesActivity));
                StartActivity(intent);
                // Finishing leaves no settings screen behind the team list. Coming back therefore
                // creates a new instance, which runs Settings again.
                Finish();
            }
            catch (Exception ex)
            {

            }
        }

        private void CdvDalteto_Click(object sender, EventArgs e)
        {
            try
            {
                // The analytics event is logged before the browser is opened.
                SetEventAnalytics("Dalteto");

                var uri = Android.Net.Uri.Parse("http://www.dalteto.com");
                var intent = new Intent(Intent.ActionView, uri);

                this.StartActivity(intent);
            }
            catch (Exception ex)
            {

            }
        }

        #endregion

        /// <summary>
        /// Logs a select-content event with item id "Settings" and the given action as the item
        /// name. Any failure while logging is ignored.
        /// </summary>
        private void SetEventAnalytics(string actionEvent)
        {
            try
            {
                Bundle bundle = new Bundle();
                bundle.PutString(FirebaseAnalytics.Param.ItemId, "Settings");
                bundle.PutString(FirebaseAnalytics.Param.ItemName, actionEvent);

                firebaseAnalytics.LogEvent(FirebaseAnalytics.Event.SelectContent, bundle);
            }
            catch (Exception ex)
            {

            }
        }

        #region Monitoramento_Activity

        protected override void OnResume()
        {
            // Logs the screen view before base.OnResume, on every return to the screen.
            UtilDroid.SetAnalyticsEvents("Default", "Configuracoes", this, null);

            base.OnResume();
            // Start, restart, resume and new-intent events are raised after the base call. Pause,
            // stop and destroy are raised before it, so subscribers see the activity still intact
            // on the way down.
            ResumeCalled.Raise(this);
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            RestartCalled.Raise(this);
        }

        protected override void OnDestroy()
        {
            DestroyCalled.Raise(this);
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

        /// <summary>
        /// Lifecycle events for MvvmCross listeners; the overrides above raise the ones they cover.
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

        #endregion Monitoramento_Activity
    }
}
