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
    [Register("englishfootball.droid.views.fragments.JogosFragment")]
    [Android.Runtime.Preserve(AllMembers = true)]
    public class JogosFragment : MvxFragment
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

            var view = this.BindingInflate(Resource.Layout.fragment_jogos_layout, null);

            if (view != null)
            {
                SetEvents(view);
            }

            return view;
        }

        /// <summary>
        /// Wires game taps, the matchday buttons and pull-to-refresh. A missing view stops the
        /// wiring at that point, and the exception is swallowed.
        /// </summary>
        private void SetEvents(View view)
        {
            try
            {
                var listView = view.FindViewById<ListView>(Resource.Id.list);
                listView.ItemClick += JogosListView_ItemClick;

                var btnRodadaAnterior = view.FindViewById<Button>(Resource.Id.btnRodadaAnterior);
                btnRodadaAnterior.Click += BtnRodadaAnterior_Click;

                var btnRodadaProxima = view.FindViewById<Button>(Resource.Id.btnRodadaProxima);
                btnRodadaProxima.Click += BtnRodadaProxima_Click;

                swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefresh);
                if (swipeRefresh != null)
                {
                    swipeRefresh.SetColorSchemeColors(Color.ParseColor("#012169"));
                    swipeRefresh.Refresh += SwipeRefresh_Refresh;
                }
            }
            catch (Exception) { }
        }

        private void BtnRodadaAnterior_Click(object sender, EventArgs e)
        {
            UtilDroid.SetAnalyticsEvents("Home", "RodadaAnterior", this.Context);
            // There is no matchday before the first.
            if (_MainViewModel.IdRodada > 1)
                BuscaRodada(_MainViewModel.IdRodada - 1);
        }

        private void BtnRodadaProxima_Click(object sender, EventArgs e)
        {
            UtilDroid.SetAnalyticsEvents("Home", "RodadaProxima", this.Context);
            BuscaRodada(_MainViewModel.IdRodada + 1);
        }

        /// <summary>
        /// Loads the given matchday of the selected league. Offline it reads that matchday's cached
        /// file; a matchday never fetched leaves the list as it was.
        /// </summary>
        private async void BuscaRodada(int rodada)
        {
            try
            {
                var campeonatoSetting = await _MainViewModel.BuscaCampeonatoSettingAsync();
                var online = Util.NetWorkAvailable();
                await _MainViewModel.BuscaJogosAsync(campeonatoSetting, rodada, true, online);

                if (!online)
                    Toast.MakeText(Android.App.Application.Context, "No internet connection!", ToastLength.Short).Show();
            }
            catch (Exception)
            {
                Toast.MakeText(Android.App.Application.Context, "Error loading matches...", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Execução do evento de atualização (arrastar para atualizar) da tela.
        /// Busca de novo a rodada mostrada, ou a rodada atual quando nenhuma foi carregada.
        /// </summary>
        private async void SwipeRefresh_Refresh(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Home", "AtualizarJogos", this.Context);

                var campeonatoSetting = await _MainViewModel.BuscaCampeonatoSettingAsync();
                var online = Util.NetWorkAvailable();
                if (_MainViewModel.IdRodada > 0)
                    await _MainViewModel.BuscaJogosAsync(campeonatoSetting, _MainViewModel.IdRodada, true, online);
                else
                    _MainViewModel.CarregaJogosAsync(campeonatoSetting, null, online);

                swipeRefresh.Refreshing = false;
                if (online)
                    Toast.MakeText(Android.App.Application.Context, "Updated matches!", ToastLength.Short).Show();
                else
                    Toast.MakeText(Android.App.Application.Context, "No internet connection!", ToastLength.Short).Show();
            }
            catch (Exception)
            {
                swipeRefresh.Refreshing = false;
                Toast.MakeText(Android.App.Application.Context, "Error updating matches...", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Ao clicar em um jogo, abre a tela do jogo com a classificação atual para o comparativo.
        /// </summary>
        private void JogosListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                var jogoSelecionado = _MainViewModel.Jogos[e.Position];
                var intent = new Intent(this.Context, typeof(JogoActivity));
                intent.PutExtra("ObjClassificacao", JsonConvert.SerializeObject(_MainViewModel.Classificacao));
                intent.PutExtra("ObjJogo", JsonConvert.SerializeObject(jogoSelecionado));
                // JogoActivity reads the back rule from the game's own Pn, which is false for a
                // listed game; the extra keeps the convention of the other screens.
                intent.PutExtra("Pn", "false");
                this.StartActivity(intent);
            }
            catch (Exception) { }
        }
    }
}
