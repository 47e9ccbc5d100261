using System;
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

namespace EnglishFootball.Droid.Views.Fragments
{
    /// <summary>
    /// Team tab: the team's line in the table (Detalhes), on the DetalhesViewModel that
    /// TimeActivity shares among its tabs.
    /// </summary>
    [MvxFragmentPresentation(ViewModelType = typeof(DetalhesViewModel))]
    [Register("englishfootball.droid.views.fragments.TimeDetalhesFragment")]
    [Android.Runtime.Preserve(AllMembers = true)]
    public class TimeDetalhesFragment : MvxFragment
    {
        private SwipeRefreshLayout swipeRefresh;

        public DetalhesViewModel _DetalhesViewModel
        {
            get { return (DetalhesViewModel)this.ViewModel; }
            set { this.ViewModel = value; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.fragment_time_detalhes_layout, null);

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
        /// Busca online a classificação do campeonato selecionado e a linha do time.
        /// </summary>
        private async void SwipeRefresh_Refresh(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Time", "AtualizarDetalhes", this.Context);

                var campeonatoSetting = await new MainViewModel().BuscaCampeonatoSettingAsync();
                var online = Util.NetWorkAvailable();
                await _DetalhesViewModel.DetalhesTimeAsync(campeonatoSetting, true, online, BuscaNomeTime());

                swipeRefresh.Refreshing = false;
                if (online)
                    Toast.MakeText(Android.App.Application.Context, "Updated details!", ToastLength.Short).Show();
                else
                    Toast.MakeText(Android.App.Application.Context, "No internet connection!", ToastLength.Short).Show();
            }
            catch (Exception)
            {
                swipeRefresh.Refreshing = false;
                Toast.MakeText(Android.App.Application.Context, "Error updating details...", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// NomeTime is set once the team is found in the table; until then the name comes from the
        /// extra TimeActivity was opened with.
        /// </summary>
        private string BuscaNomeTime()
        {
            return !string.IsNullOrEmpty(_DetalhesViewModel.NomeTime) ? _DetalhesViewModel.NomeTime : Activity?.Intent?.GetStringExtra("TimeItem");
        }
    }
}
