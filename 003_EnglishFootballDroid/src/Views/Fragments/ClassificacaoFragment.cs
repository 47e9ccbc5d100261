/*
 * Shows the league table bound to MainViewModel and wires two interactions once the view is
 * inflated. OnCreateView inflates the bound layout and passes it to SetEvents, which hooks the
 * list's item click and the pull-to-refresh gesture. Refresh asks the view model for the chosen
 * championship setting, reloads the table and reports the outcome in a toast. An item click opens
 * TimeActivity for the tapped row's team.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Fragment = AndroidX.Fragment.App.Fragment;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Droid.Support.V4;
using EnglishFootball.Core.ViewModel;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EnglishFootball.Core;
using Android.Widget;
using Android.Graphics;
using AndroidX.SwipeRefreshLayout.Widget;

namespace EnglishFootball.Droid.Views.Fragments
{
    [MvxFragmentPresentation(ViewModelType = typeof(MainViewModel))]
    [Register("englishfootball.droid.views.fragments.ClassificacaoFragment")]
    [Android.Runtime.Preserve(AllMembers = true)]
    public class ClassificacaoFragment : MvxFragment
    {
        private SwipeRefreshLayout swipeRefresh;

        /// <summary>
        /// Casts the MvvmCross ViewModel to MainViewModel, so it throws InvalidCastException if a
        /// view model of another type is attached.
        /// </summary>
        public MainViewModel _MainViewModel
        {
            get { return (MainViewModel)this.ViewModel; }
            set { this.ViewModel = value; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.fragment_classificacao_layout, null);

            if (view != null)
            {
                SetEvents(view);
            }

            return view;
        }

        private void SetEvents(View view)
        {
            // Both hookups share one try, so if the list lookup fails, the exception is swallowed
            // before the swipe handler is attached.
            try
            {
                var listView = view.FindViewById<ListView>(Resource.Id.list);
                listView.ItemClick += ClassificacaoListView_ItemClick;

                swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefresh);
                if (swipeRefresh != null)
                {
                    swipeRefresh.SetColorSchemeColors(Color.ParseColor("#012169"));
                    swipeRefresh.Refresh += SwipeRefresh_Refresh;
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Execução do evento de atualização (arrastar para atualizar) da tela.
        /// Busca conforme o campeonato selecionado as informações da classificação.
        /// </summary>        
        private async void SwipeRefresh_Refresh(object sender, System.EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Home", "AtualizarClassificacao", this.Context);

                var campeonatoSetting = await _MainViewModel.BuscaCampeonatoSettingAsync();
                // Network state is read once, before the fetch, and passed to it; the same
                // snapshot picks the toast, so an offline refresh still stops the spinner and
                // reports no connection.
                var online = Util.NetWorkAvailable();
                await _MainViewModel.BuscaClassificacaoAsync(campeonatoSetting, true, online);

                // The spinner is cleared by hand on both paths, including the catch below, or it
                // would keep spinning.
                swipeRefresh.Refreshing = false;
                if (online)
                    Toast.MakeText(Android.App.Application.Context, "Updated classification!", ToastLength.Short).Show();
                else
                    Toast.MakeText(Android.App.Application.Context, "No internet connection!", ToastLength.Short).Show();
            }
            catch (Exception)
            {
                swipeRefresh.Refreshing = false;
                Toast.MakeText(Android.App.Application.Context, "Error updating classification...", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Ao clicar em um item da listview, abre a tela do time clicado.
        /// </summary>
        private void ClassificacaoListView_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // e.Position indexes straight into Classificacao, so list rows must match that
                // collection's order; an out-of-range position throws and the catch ignores the
                // tap.
                var timeSelecionado = _MainViewModel.Classificacao[e.Position];
                var intent = new Android.Content.Intent(this.Context, typeof(TimeActivity));
                intent.PutExtra("TimeItem", timeSelecionado.N);
                // TimeActivity treats "false" as an ordinary launch, so its back and up buttons
                // return here instead of starting MainView.
                intent.PutExtra("Pn", "false");
                this.StartActivity(intent);
            }
            catch (Exception) { }
        }
    }
}
