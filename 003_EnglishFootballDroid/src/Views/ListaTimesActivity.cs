/*
 * Lists the participating teams and, when one is tapped, passes it as JSON to SettingsActivity and
 * closes itself. The up button also returns to SettingsActivity, but without a team.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using MvvmCross.Droid.Support.V7.AppCompat;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using EnglishFootball.Core.Model;
using EnglishFootball.Droid.Adapters;
using Toolbar = AndroidX.AppCompat.Widget.Toolbar;

namespace EnglishFootball.Droid.Views
{
    [Activity(Label = "My team", Theme = "@style/AppTheme", ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
    public class ListaTimesActivity : MvxAppCompatActivity
    {
        List<Time> listTimes;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Set before base.OnCreate and kept for the whole life of the window.
            this.Window.AddFlags(Android.Views.WindowManagerFlags.KeepScreenOn);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_lista_times);

            var toolbar = FindViewById<Toolbar>(Resource.Id.toobar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            CarregaTimes();
        }

        void CarregaTimes()
        {
            try
            {
                // The same list instance is given to the adapter and indexed on click, so tapped
                // positions match the list order.
                listTimes = ListaTimes.TimesParticipantes();

                var listview = FindViewById<ListView>(Resource.Id.lstTimes);
                listview.ItemClick += OnListItemClick;
                listview.Adapter = new CustomListAdapter(this, listTimes);
            }
            catch (Exception ex)
            {
                // A failure leaves the list empty and only shows a toast.
                Toast.MakeText(Application.Context, "Error loading data!", ToastLength.Short).Show();
            }
        }

        void OnListItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var selectedTeam = listTimes[e.Position];

            Intent intent = new Intent(this, typeof(SettingsActivity));
            // The team goes across as a JSON string under the "TimeItem" extra, which
            // SettingsActivity must deserialize.
            intent.PutExtra("TimeItem", JsonConvert.SerializeObject(selectedTeam));
            StartActivity(intent);
            // Finishing here means back from SettingsActivity does not return to this list.
            this.Finish();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                // A new SettingsActivity is started without the "TimeItem" extra, so no team
                // choice is passed.
                Intent intent = new Intent(this, typeof(SettingsActivity));
                this.StartActivity(intent);
                this.Finish();
            }

            // The base handler is still called after Home is handled, and its result is returned
            // for every item.
            return base.OnOptionsItemSelected(item);
        }
    }
}
