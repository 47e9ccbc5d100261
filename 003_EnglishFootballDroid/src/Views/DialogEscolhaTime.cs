/*
 * Dialog where the user picks a favorite team from the participating teams. Tapping a row only
 * remembers the team. "Pronto" saves it to settings.json with every alert on, registers for push,
 * then closes. "Agora não" saves a no-team placeholder with only general alerts and closes. Saving
 * and push registration go through UtilDroid and MyFirebaseIIDService.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using EnglishFootball.Core;
using EnglishFootball.Core.Model;
using EnglishFootball.Droid.Adapters;
using Firebase.Messaging;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace EnglishFootball.Droid.Views
{
    class DialogEscolhaTime : DialogFragment
    {
        /// <summary>
        /// The same list instance backs the adapter, so a row position indexes the team it shows.
        /// </summary>
        List<Time> listTimes;
        /// <summary>
        /// Stays null until a row is tapped; BtnPronto_Click checks it to decide between saving and
        /// warning.
        /// </summary>
        Time time;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = inflater.Inflate(Resource.Layout.DialogEscolhaTime, container, false);

            SetEvents(view);
            CarregaTimes(view);

            return view;
        }

        private void SetEvents(View view)
        {
            try
            {
                TextView btnAgoraNao = view.FindViewById<TextView>(Resource.Id.btnAgoraNao);
                btnAgoraNao.Click += BtnAgoraNao_Click;

                LinearLayout btnPronto = view.FindViewById<LinearLayout>(Resource.Id.btnPronto);
                btnPronto.Click += BtnPronto_Click;
            }
            catch (Exception ex) { }
        }

        private async void BtnAgoraNao_Click(object sender, EventArgs e)
        {
            try
            {
                var util = new UtilDroid();
                // Saves the placeholder: first division, "None", "_blankescudo", with only
                // alertaGeral and the popup flag true. The dialog closes even if saving fails.
                var retorno = await util.GravaArquivoTimeFavorito("primeiraDivisao", "None", "_blankescudo", false, false, true, true);
                if (retorno)
                    RegisterWithFCM();
                Dismiss();
            }
            catch (Exception ex) { }
        }

        private async void BtnPronto_Click(object sender, EventArgs e)
        {
            try
            {
                var util = new UtilDroid();
                if (time != null)
                {
                    // Any championship other than "primeiraDivisao" is saved as "segundaDivisao".
                    string campeonato = Core.Util.BuscaCampeonato(time.Escudo) == "primeiraDivisao" ? "primeiraDivisao" : "segundaDivisao";
                    var retorno = await util.GravaArquivoTimeFavorito(campeonato, time.N, time.Escudo, true, true, true, true);
                    if (retorno)
                    {
                        RegisterWithFCM();
                        Toast.MakeText(Android.App.Application.Context, "Updated data!", ToastLength.Short).Show();
                        Dismiss();
                    }
                    else
                    {
                        // A failed save keeps the dialog open, so the pick can be saved again.
                        Toast.MakeText(Android.App.Application.Context, "Error updating data! Please try again...", ToastLength.Short).Show();
                    }
                }
                else
                {
                    // With no row tapped, a warning appears and the dialog stays open for a
                    // choice.
                    Android.App.AlertDialog.Builder dialog = new AlertDialog.Builder(Activity);
                    dialog.SetTitle("Oops!");
                    dialog.SetMessage("Looks like you didn't pick your favorite team. Please check. :)");
                    dialog.SetNeutralButton("OK", HandlerNothingButton);
                    dialog.Create().Show();
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// The OK button needs a handler; this one does nothing, so tapping it just closes the
        /// alert.
        /// </summary>
        private void HandlerNothingButton(object sender, DialogClickEventArgs e) { }

        /// <summary>
        /// Called only after a successful save, with this fragment's context.
        /// </summary>
        private void RegisterWithFCM()
        {
            Context context = this.Context;
            MyFirebaseIIDService service = new MyFirebaseIIDService();
            service.RegisterPushNotification(context);
        }

        void CarregaTimes(View view)
        {
            try
            {
                listTimes = ListaTimes.TimesParticipantes();
                ListView listViewTimes = view.FindViewById<ListView>(Resource.Id.listView);
                listViewTimes.ItemClick += OnListItemClick;
                listViewTimes.Adapter = new CustomListAdapter(Activity, listTimes);
            }
            catch (Exception ex) { }
        }

        private void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Tapping a row only records the team; nothing is saved until "Pronto" is pressed.
            time = listTimes[e.Position];
        }
    }
}
