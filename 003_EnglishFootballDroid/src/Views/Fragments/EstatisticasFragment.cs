/*
 * Shows top-scorer statistics bound to MainViewModel in an MvxListView whose rows come from a
 * nested adapter. OnCreateView inflates the bound layout, and SetEvents replaces the list's
 * adapter with CustomAdapter and hooks pull-to-refresh. CustomAdapter forces every row to the
 * view_estatisticas_layout_item template. Refresh re-reads the chosen championship setting,
 * reloads scorers through BuscaArtilheirosAsync and reports the result in a toast.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Fragment = AndroidX.Fragment.App.Fragment;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Platforms.Android.Binding.Views;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using EnglishFootball.Core;
using EnglishFootball.Core.ViewModel;
using Android.Widget;
using Android.Graphics;
using AndroidX.SwipeRefreshLayout.Widget;

namespace EnglishFootball.Droid.Views.Fragments
{
    [MvxFragmentPresentation(ViewModelType = typeof(MainViewModel))]
    [Register("englishfootball.droid.views.fragments.EstatisticasFragment")]
    [Android.Runtime.Preserve(AllMembers = true)]
    public class EstatisticasFragment : MvxFragment
    {
        private SwipeRefreshLayout swipeRefresh;

        public MainViewModel _MainViewModel
        {
            get { return (MainViewModel)this.ViewModel; }
            set { this.ViewModel = value; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.view_classificacao_layout, null);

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
                var listView = view.FindViewById<MvxListView>(Resource.Id.list);
                // The adapter is built on the fragment's binding context; an exception here is
                // swallowed and also leaves the swipe handler unattached.
                listView.Adapter = new CustomAdapter(Activity, (IMvxAndroidBindingContext)BindingContext);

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
        /// Busca conforme o campeonato selecionado as informações dos artilheiros.
        /// </summary>        
        private async void SwipeRefresh_Refresh(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Home", "AtualizarEstatistica", this.Context);

                var campeonatoSetting = await _MainViewModel.BuscaCampeonatoSettingAsync();
                // Connectivity is sampled once before the fetch; that value is passed to
                // BuscaArtilheirosAsync and also chooses between the two toasts.
                var online = Util.NetWorkAvailable();
                await _MainViewModel.BuscaArtilheirosAsync(campeonatoSetting, true, online);

                // Refreshing is reset on the success and catch paths alike, so the spinner stops
                // whatever the fetch does.
                swipeRefresh.Refreshing = false;
                if (online)
                    Toast.MakeText(Android.App.Application.Context, "Updated scorers!", ToastLength.Short).Show();
                else
                    Toast.MakeText(Android.App.Application.Context, "No internet connection!", ToastLength.Short).Show();
            }
            catch (Exception)
            {
                swipeRefresh.Refreshing = false;
                Toast.MakeText(Android.App.Application.Context, "Error updating scorers...", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Adapter that ignores the item template the list asks for and gives each position its own
        /// view type.
        /// </summary>
        public class CustomAdapter : MvxAdapter
        {
            private readonly Context _context;

            public CustomAdapter(Context context, IMvxAndroidBindingContext bindingContext)
                : base(context, bindingContext)
            {
                _context = context;
            }

            /// <summary>
            /// Returning the position as the type means ListView only offers a recycled row view
            /// back for the same position, e.g. row 3 never reuses row 0's view.
            /// </summary>
            public override int GetItemViewType(int position)
            {
                return position;
            }

            protected override View GetBindableView(View convertView, object dataContext, ViewGroup parent, int templateId)
            {
                // Overwrites the incoming templateId, so every item inflates
                // view_estatisticas_layout_item whatever template the list requested.
                templateId = Resource.Layout.view_estatisticas_layout_item;
                return base.GetBindableView(convertView, dataContext, parent, templateId);
            }
        }
    }
}
