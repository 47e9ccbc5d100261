/*
 * News tab of the main screen, bound to the shared MainViewModel whose Noticias list the layout
 * shows. OnCreateView inflates the bound layout and wires two handlers. Pull-to-refresh reads the
 * selected league's setting, checks the network once and asks the view model to fetch the news
 * again. A tap serializes the chosen item to JSON and opens NoticiaItemActivity with it.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using AndroidX.SwipeRefreshLayout.Widget;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EnglishFootball.Core;
using EnglishFootball.Core.ViewModel;
using Newtonsoft.Json;

namespace EnglishFootball.Droid.Views.Fragments
{
    [MvxFragmentPresentation(ViewModelType = typeof(MainViewModel))]
    [Register("englishfootball.droid.views.fragments.NoticiasFragment")]
    [Android.Runtime.Preserve(AllMembers = true)]
    public class NoticiasFragment : MvxFragment
    {
        /// <summary>
        /// Kept so the refresh handler can stop the spinner. It stays null when the layout has no
        /// SwipeRefreshLayout, and then the handler is never attached.
        /// </summary>
        private SwipeRefreshLayout swipeRefresh;

        public MainViewModel _MainViewModel
        {
            get { return (MainViewModel)this.ViewModel; }
            set { this.ViewModel = value; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.fragment_noticias_layout, null);

            if (view != null)
            {
                SetEvents(view);
            }

            return view;
        }

        private void SetEvents(View view)
        {
            try
            {
                var listView = view.FindViewById<ListView>(Resource.Id.list);
                // The list is wired first. If it is missing, this line throws, the catch swallows
                // it, and pull-to-refresh is left unwired too.
                listView.ItemClick += NoticiasListView_ItemClick;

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
        /// Busca conforme o campeonato selecionado as notícias.
        /// </summary>
        private async void SwipeRefresh_Refresh(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Home", "AtualizarNoticias", this.Context);

                var campeonatoSetting = await _MainViewModel.BuscaCampeonatoSettingAsync();
                // The network state is read once and passed along, so the toast below matches what
                // BuscaNoticiasAsync was given.
                var online = Util.NetWorkAvailable();
                await _MainViewModel.BuscaNoticiasAsync(campeonatoSetting, true, online);

                // Refreshing must be reset by hand on every path, here and in the catch, or the
                // spinner keeps turning.
                swipeRefresh.Refreshing = false;
                if (online)
                    Toast.MakeText(Android.App.Application.Context, "Updated news!", ToastLength.Short).Show();
                else
                    Toast.MakeText(Android.App.Application.Context, "No internet connection!", ToastLength.Short).Show();
            }
            catch (Exception)
            {
                swipeRefresh.Refreshing = false;
                Toast.MakeText(Android.App.Application.Context, "Error updating news...", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Ao clicar em uma notícia, abre a notícia na tela de leitura.
        /// </summary>
        private void NoticiasListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // e.Position indexes Noticias directly, so this holds only while the list is bound
                // to that collection in the same order. A bad position throws and the tap does
                // nothing.
                var noticiaSelecionada = _MainViewModel.Noticias[e.Position];
                var intent = new Intent(this.Context, typeof(NoticiaItemActivity));
                intent.PutExtra("NoticiaItem", JsonConvert.SerializeObject(noticiaSelecionada));
                this.StartActivity(intent);
            }
            catch (Exception) { }
        }
    }
}
