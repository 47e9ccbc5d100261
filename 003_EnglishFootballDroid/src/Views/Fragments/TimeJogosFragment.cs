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
    /// <summary>
    /// Team tab: the team's games (JogosTime), upcoming or previous as the switch says, on the
    /// DetalhesViewModel that TimeActivity shares among its tabs.
    /// </summary>
    [MvxFragmentPresentation(ViewModelType = typeof(DetalhesViewModel))]
    [Register("englishfootball.droid.views.fragments.TimeJogosFragment")]
    [Android.Runtime.Preserve(AllMembers = true)]
    public class TimeJogosFragment : MvxFragment
    {
        private SwipeRefreshLayout swipeRefresh;
        private Switch swtJogosAnteriores;

        public DetalhesViewModel _DetalhesViewModel
        {
            get { return (DetalhesViewModel)this.ViewModel; }
            set { this.ViewModel = value; }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            var view = this.BindingInflate(Resource.Layout.fragment_time_jogos_layout, null);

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
                listView.ItemClick += JogosTimeListView_ItemClick;

                swtJogosAnteriores = view.FindViewById<Switch>(Resource.Id.swtJogosAnteriores);
                swtJogosAnteriores.CheckedChange += SwtJogosAnteriores_CheckedChange;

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
        /// On shows the previous games, off the upcoming ones, each cache first and then online.
        /// </summary>
        private async void SwtJogosAnteriores_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Time", swtJogosAnteriores.Checked ? "JogosAnteriores" : "JogosProximos", this.Context);
                await BuscaJogos(false);
            }
            catch (Exception)
            {
                Toast.MakeText(Android.App.Application.Context, "Error loading games...", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Execução do evento de atualização (arrastar para atualizar) da tela.
        /// Busca online os jogos do time da lista escolhida no switch.
        /// </summary>
        private async void SwipeRefresh_Refresh(object sender, EventArgs e)
        {
            try
            {
                UtilDroid.SetAnalyticsEvents("Time", "AtualizarJogos", this.Context);

                var online = await BuscaJogos(true);

                swipeRefresh.Refreshing = false;
                if (online)
                    Toast.MakeText(Android.App.Application.Context, "Updated games!", ToastLength.Short).Show();
                else
                    Toast.MakeText(Android.App.Application.Context, "No internet connection!", ToastLength.Short).Show();
            }
            catch (Exception)
            {
                swipeRefresh.Refreshing = false;
                Toast.MakeText(Android.App.Application.Context, "Error updating games...", ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Loads the list the switch selects and returns whether the network was available.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> BuscaJogos(bool updating)
        {
            var online = Util.NetWorkAvailable();
            var nomeTime = BuscaNomeTime();

            if (swtJogosAnteriores != null && swtJogosAnteriores.Checked)
                await _DetalhesViewModel.BuscaJogosAnterioresAsync(updating, online, nomeTime);
            else
                await _DetalhesViewModel.BuscaJogosProximosAsync(updating, online, nomeTime);

            return online;
        }

        /// <summary>
        /// Ao clicar em um jogo, abre a tela do jogo com a classificação carregada para o time.
        /// </summary>
        private void JogosTimeListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                var jogoSelecionado = _DetalhesViewModel.JogosTime[e.Position];
                var intent = new Intent(this.Context, typeof(JogoActivity));
                intent.PutExtra("ObjClassificacao", JsonConvert.SerializeObject(_DetalhesViewModel.Classificacao));
                intent.PutExtra("ObjJogo", JsonConvert.SerializeObject(jogoSelecionado));
                intent.PutExtra("Pn", "false");
                this.StartActivity(intent);
            }
            catch (Exception) { }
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
