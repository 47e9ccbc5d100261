/*
 * Drives a team detail screen: for one team name it fills bindable properties with the team's
 * league-table entry, its matches, its squad and an optional alert banner. Each of the three
 * section loaders first shows cached JSON unless updating is true, then, when the network is
 * available, fetches fresh JSON, reloads the same properties and rewrites the cache through
 * PCLCreateFile. The cache file has the same shape that the offline branch parses. LoadData must
 * run before the match loaders, since it stores the championship in the campeonato field that they
 * read. Loaders and parsers wrap their work in try/catch and only write the stack trace to debug
 * output, so a failure leaves earlier property values in place.
 */
using EnglishFootball.Core.Model;
using EnglishFootball.Data;
using MvvmCross;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PCLStorage;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics;
using System.ComponentModel;
using System.Net.Http;
namespace EnglishFootball.Core.ViewModel
{
    /// <summary>
    /// Asks MvvmCross linker preservation to keep every member, so bound properties are not
    /// stripped even though no code here reads them.
    /// </summary>
    [MvvmCross.PreserveAttribute(AllMembers = true)]
    public class DetalhesViewModel : MvxViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Championship key set by LoadData and read by both match loaders; "primeiraDivisao"
        /// selects the first-division cache file names, and any other value selects the
        /// second-division ones.
        /// </summary>
        private string campeonato;
        private string _nomeTime;
        private ObservableCollection<Time> _classificacao;
        private Time _detalhes;
        private ObservableCollection<Jogo> _jogos;
        private ObservableCollection<Jogo> _jogosTime;
        private ObservableCollection<Jogador> _elenco;
        private string _txtRodada;
        /// <summary>
        /// Busy flags, one per section. Each loader raises its flag at the start and lowers it both
        /// on success and in its catch, so a parse error still clears the indicator. Both match
        /// loaders share the jogos flag.
        /// </summary>
        private bool _isWorkingDetalhes;
        private bool _isWorkingJogos;
        private bool _isWorkingElenco;
        /// <summary>
        /// Per-section update stamps as dd/MM and HH:mm strings, taken from the cached file's
        /// atualizacao or from DateTime.Now after an online fetch.
        /// </summary>
        private string _diaAtualDetalhes;
        private string _diaAtualJogos;
        private string _diaAtualElenco;
        private string _horaAtualDetalhes;
        private string _horaAtualJogos;
        private string _horaAtualElenco;
        //VisibilityMensagemTime
        private bool _visibilityMensagemTime;
        //MensagemTime
        private string _mensagemTime;
        //LinkTime
        private string _linkTime;     
        //CorMensagemTime
        private string _corMensagemTime;
        //CorFundoMensagemTime
        private string _corBackgroundMensagemTime;
        /// <summary>
        /// Separate instance used only to read the stored championship setting.
        /// </summary>
        private MainViewModel _MainViewModel = new MainViewModel();


        public event PropertyChangedEventHandler PropertyChanged;

        public DetalhesViewModel()
        {
        }

        /// <summary>
        /// Reads network state and the championship setting once, then starts the three section
        /// loaders without awaiting them. They run side by side, and this task completes as soon as
        /// they are started. The match section always opens with upcoming games, and updating is
        /// false, so cached data shows first.
        /// </summary>
        public async Task LoadData(string nomeTime)
        {
            bool isOnline = Util.NetWorkAvailable();

            // Must finish before the loaders start, because BuscaJogosProximosAsync reads the
            // campeonato field rather than taking it as a parameter.
            campeonato = await _MainViewModel.BuscaCampeonatoSettingAsync();



            DetalhesTimeAsync(campeonato, false, isOnline, nomeTime);
            BuscaJogosProximosAsync(false, isOnline, nomeTime);
            BuscaElencoTimeAsync(false, isOnline, nomeTime);
        }

        /// <summary>
        /// Loads the team's league-table entry. With updating false, the cached table is shown
        /// first; then, if online, the downloaded table replaces it and is cached. With updating
        /// true and isOnline false, nothing loads and only the busy flag toggles.
        /// </summary>
        public async Task DetalhesTimeAsync(string campeonato, bool updating, bool isOnline, string nomeTime)
        {
            try
            {
                IsWorkingDetalhes = true;




                var classificacaoDataService = new ClassificacaoDataService();

                DateTime Atualizacao;
                string classificacaoString = string.Empty;
                JArray arrayClassificacao = null;

                if (!updating)
                {
                    classificacaoString = await classificacaoDataService.BuscaClassificacaoOfflineAsync(campeonato);

                    if (!string.IsNullOrEmpty(classificacaoString))
                    {
                        var responseClassificacao = JObject.Parse(classificacaoString);

                        arrayClassificacao = (JArray)responseClassificacao["time"];
                        // The stamp comes from the cache file, so the screen shows when that data
                        // was saved rather than when it was read.
                        Atualizacao = (DateTime)responseClassificacao["atualizacao"];

                        CarregaDetalhes(arrayClassificacao, Atualizacao, nomeTime);
                    }
                }

                if (isOnline)
                {
                    classificacaoString = await classificacaoDataService.BuscaClassificacaoOnlineAsync(campeonato);

                    if (!string.IsNullOrEmpty(classificacaoString))
                    {
                        var responseClassificacao = JObject.Parse(classificacaoString);

                        arrayClassificacao = (JArray)responseClassificacao["time"];
                        // Freshly downloaded data is stamped with the device's current time.
                        Atualizacao = DateTime.Now;

                        CarregaDetalhes(arrayClassificacao, Atualizacao, nomeTime);

                        // Cache file names follow the championship, so the two leagues never
                        // overwrite each other's table.
                        if (campeonato.Equals("primeiraDivisao"))
                        {
                            PCLCreateFile("classificacaoPrimeiraDivisao", "time", arrayClassificacao);
                        }
                        else
                        {
                            PCLCreateFile("classificacaoSegundaDivisao", "time", arrayClassificacao);
                        }
                    }
                }

                IsWorkingDetalhes = false;
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
                IsWorkingDetalhes = false;
            }
        }

        /// <summary>
        /// Publishes the whole table and the chosen team's entry from one standings array.
        /// </summary>
        public void CarregaDetalhes(JArray arrayClassificacao, DateTime atualizacao, string nomeTime)
        {
            try
            {
                // Day as dd/MM and time as HH:mm in 24-hour form, both from the same stamp.
                DiaAtualDetalhes = string.Format("{0:dd/MM}", atualizacao);
                HoraAtualDetalhes = string.Format("{0:HH:mm}", atualizacao);

                // Replaces the table wholesale on every call, so the online pass simply supersedes
                // the cached one.
                Classificacao = JsonConvert.DeserializeObject<ObservableCollection<Time>>(arrayClassificacao.ToString());

                // Exact, case-sensitive comparison of N with the name as passed in. When nothing
                // matches, timeFiltrado is null and the next line throws into the catch, leaving
                // NomeTime and Detalhes at their previous values although Classificacao was
                // already replaced.
                var timeFiltrado = arrayClassificacao.Where(t => (string)t["N"] == nomeTime).FirstOrDefault()?.ToObject<Time>();

                NomeTime = timeFiltrado.N;
                if (!string.IsNullOrEmpty(timeFiltrado.N))
                {
                    Util.RemoveAcento(timeFiltrado.N);
                }

                // Position label from C; for example, a C of 3 gives "3º colocado".
                timeFiltrado.NC = timeFiltrado.C.ToString() + "º colocado";
                // The crest key comes from the name passed in, not the feed's N, with accents
                // removed.
                timeFiltrado.Escudo = Util.RemoveAcento(nomeTime);

                // Appends once to a copy deserialized apart from Classificacao, so the table handed
                // on keeps the feed's value. For example, "67" becomes "67%".
                timeFiltrado.AP += "%";


                Detalhes = timeFiltrado;
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
            }
        }

        // BuscaJogosProximosAsync
        public async Task BuscaJogosProximosAsync(bool updating, bool isOnline, string nomeTime)
        {
            // Loads the team's upcoming matches. Reads the campeonato field, so LoadData must have
            // set it. Shares IsWorkingJogos and JogosTime with BuscaJogosAnterioresAsync, so if
            // both run, whichever finishes last decides the list shown.
            try
            {

                IsWorkingJogos = true;



                var jogosDataService = new JogosDataService();

                DateTime Atualizacao;
                string rodadasString = string.Empty;
                JArray arrayRodadas = null;

                if (!updating)
                {
                    rodadasString = await jogosDataService.BuscaRodadasProximasOfflineAsync(campeonato);

                    if (!string.IsNullOrEmpty(rodadasString))
                    {
                        var responseRodadas = JObject.Parse(rodadasString);

                        arrayRodadas = (JArray)responseRodadas["rodadas"];
                        // As in the table loader, a cached payload shows its saved stamp, while
                        // the online pass below uses the current time.
                        Atualizacao = (DateTime)responseRodadas["atualizacao"];
                        CarregaJogos(arrayRodadas, Atualizacao, nomeTime, "upcoming");
                    }
                }

                if (isOnline)
                {
                    rodadasString = await jogosDataService.BuscaRodadasProximasOnlineAsync(campeonato);

                    if (!string.IsNullOrEmpty(rodadasString))
                    {
                        var responseRodadas = JObject.Parse(rodadasString);

                        arrayRodadas = (JArray)responseRodadas["rodadas"];
                        Atualizacao = DateTime.Now;
                        CarregaJogos(arrayRodadas, Atualizacao, nomeTime, "upcoming");

                        if (campeonato.Equals("primeiraDivisao"))
                        {
                            PCLCreateFile("rodadasProximasPrimeiraDivisao", "rodadas", arrayRodadas);
                        }
                        else
                        {
                            PCLCreateFile("rodadasProximasSegundaDivisao", "rodadas", arrayRodadas);
                        }
                    }
                }

                IsWorkingJogos = false;
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
                IsWorkingJogos = false;
            }
        }

        // BuscaJogosAnterioresAsync
        public async Task BuscaJogosAnterioresAsync(bool updating, bool isOnline, string nomeTime)
        {
            // Same cache-then-online flow over the previous-rounds feed, with its own cache file
            // names. It tags the result "previous" so CarregaJogos orders it newest matchday
            // first.
            try
            {
                IsWorkingJogos = true;

                var jogosDataService = new JogosDataService();

                DateTime Atualizacao;
                string rodadasString = string.Empty;
                JArray arrayRodadas = null;

                if (!updating)
                {
                    rodadasString = await jogosDataService.BuscaRodadasAnterioresOfflineAsync(campeonato);

                    if (!string.IsNullOrEmpty(rodadasString))
                    {
                        var responseRodadas = JObject.Parse(rodadasString);

                        arrayRodadas = (JArray)responseRodadas["rodadas"];
                        Atualizacao = (DateTime)responseRodadas["atualizacao"];
                        CarregaJogos(arrayRodadas, Atualizacao, nomeTime, "previous");
                    }
                }

                if (isOnline)
                {
                    rodadasString = await jogosDataService.BuscaRodadasAnterioresOnlineAsync(campeonato);

                    if (!string.IsNullOrEmpty(rodadasString))
                    {
                        var responseRodadas = JObject.Parse(rodadasString);

                        arrayRodadas = (JArray)responseRodadas["rodadas"];
                        Atualizacao = DateTime.Now;
                        CarregaJogos(arrayRodadas, Atualizacao, nomeTime, "previous");

                        if (campeonato.Equals("primeiraDivisao"))
                        {
                            PCLCreateFile("rodadasAnterioresPrimeiraDivisao", "rodadas", arrayRodadas);
                        }
                        else
                        {
                            PCLCreateFile("rodadasAnterioresSegundaDivisao", "rodadas", arrayRodadas);
                        }
                    }
                }
                IsWorkingJogos = false;
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
                IsWorkingJogos = false;
            }
        }

        // CarregaJogos
        private void CarregaJogos(JArray arrayRodadas, DateTime atualizacao, string nomeTime, string tipoJogos)
        {
            // Builds the team's match list from an array of rounds. Each round is an object whose
            // first property is named by the matchday number and holds that round's games.
            try
            {
                var timejogosTemp = new ObservableCollection<Jogo>();

                DiaAtualJogos = string.Format("{0:dd/MM}", atualizacao);
                HoraAtualJogos = string.Format("{0:HH:mm}", atualizacao);

                for (int i = 0; i < arrayRodadas.Count; i++)
                {
                    // For a round {"12": [...]}, numRodada is "12", which later gives IdR 12 and
                    // NR "matchday 12". A non-numeric name makes Convert.ToInt32 throw into the
                    // catch, leaving JogosTime unchanged.
                    var numRodada = arrayRodadas[i].First.Value<JProperty>().Name;
                    var jogos = JsonConvert.DeserializeObject<ObservableCollection<Jogo>>(arrayRodadas[i].First.Value<JProperty>().Value.ToString());
                    for (int j = 0; j < jogos.Count; j++)
                    {
                        var jogo = jogos[j];
                        // Keeps only games where the team plays either side, compared exactly, so
                        // accents must match the feed.
                        if (jogo.T1 == nomeTime || jogo.T2 == nomeTime)
                        {
                            jogo.IdR = Convert.ToInt32(numRodada);
                            jogo.NR = "matchday " + numRodada;
                            // Crest keys for both sides, accent-free like Escudo in
                            // CarregaDetalhes.
                            jogo.Et1 = Util.RemoveAcento(jogo.T1);
                            jogo.Et2 = Util.RemoveAcento(jogo.T2);

                            // Dt is parsed and shifted to the device's local time. ddd gives the
                            // current culture's short weekday, so the text is that abbreviation
                            // followed by dd/MM. An empty Dt leaves both day and hour null.
                            jogo.Dj = !string.IsNullOrEmpty(jogo.Dt) ? string.Format("{0:ddd, dd/MM}", Convert.ToDateTime(jogo.Dt).ToLocalTime()) : null;
                            jogo.Hj = !string.IsNullOrEmpty(jogo.Dt) ? string.Format("{0:HH:mm}", Convert.ToDateTime(jogo.Dt).ToLocalTime()) : null;

                            // String values for a view visibility binding: shown only when L has
                            // text.
                            jogo.LVisibility = !string.IsNullOrEmpty(jogo.L) ? "Visible" : "Collapsed";

                            timejogosTemp.Add(jogo);
                        }
                    }
                }

                // Previous games are sorted by matchday in descending order, newest first;
                // upcoming games keep the feed's order.
                if (tipoJogos.Equals("previous"))
                {
                    JogosTime = new ObservableCollection<Jogo>(timejogosTemp.OrderByDescending((j) => j.IdR));
                }
                else
                {
                    JogosTime = timejogosTemp;
                }

                // The view reads this mode string to tell which list it holds.
                TxtRodada = tipoJogos;
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
            }
        }

        ////////////////// ELENCO/FOTOS
        // BuscaElencoTimeAsync
        public async Task BuscaElencoTimeAsync(bool updating, bool isOnline, string nomeTime)
        {
            // Loads the team's squad with the same cache-then-online flow, keyed by the
            // accent-free team name instead of the championship.
            try
            {
                IsWorkingElenco = true;

                var estatisticasDataService = new EstatisticasDataService();

                DateTime Atualizacao;
                JArray arrayElenco = null;

                if (!updating)
                {
                    // The stripped name is used as the lookup key and is passed on to
                    // CarregaElenco for photo paths.
                    nomeTime = Util.RemoveAcento(nomeTime);

                    var jogadoresString = await estatisticasDataService.BuscaElencoTimeOfflineAsync(nomeTime);

                    if (!string.IsNullOrEmpty(jogadoresString))
                    {
                        var responseJogadores = JObject.Parse(jogadoresString);

                        arrayElenco = (JArray)responseJogadores["jogador"];
                        Atualizacao = (DateTime)responseJogadores["atualizacao"];

                        CarregaElenco(arrayElenco, Atualizacao, nomeTime);
                    }
                }

                if (isOnline)
                {
                    nomeTime = Util.RemoveAcento(nomeTime);

                    var jogadoresString = await estatisticasDataService.BuscaElencoTimeOnlineAsync(nomeTime);

                    if (!string.IsNullOrEmpty(jogadoresString))
                    {
                        var responseJogadores = JObject.Parse(jogadoresString);

                        arrayElenco = (JArray)responseJogadores["jogador"];
                        Atualizacao = DateTime.Now;

                        CarregaElenco(arrayElenco, Atualizacao, nomeTime);
                        // The cache file is named after the stripped team name itself, one file
                        // per team, with players under "jogador".
                        PCLCreateFile(nomeTime, "jogador", arrayElenco);
                    }
                }

                IsWorkingElenco = false;
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
                IsWorkingElenco = false;
            }
        }

        // CarregaElenco
        private void CarregaElenco(JArray arrayElenco, DateTime atualizacao, string nomeTime)
        {
            // Publishes the squad and gives each player a photo address.
            try
            {
                DiaAtualElenco = string.Format("{0:dd/MM}", atualizacao);
                HoraAtualElenco = string.Format("{0:HH:mm}", atualizacao);

                // Replaces the squad wholesale; the loop below then edits the items already placed
                // in the bound collection.
                Elenco = JsonConvert.DeserializeObject<ObservableCollection<Jogador>>(arrayElenco.ToString());

                for (int j = 0; j < Elenco.Count; j++)
                {
                    var jogador = Elenco[j];
                    // The photo path uses the stripped team name as its folder and the player's
                    // NM, taken as is, as the file name with .png.
                    jogador.Foto = "https://fotos-storage.example/json/elenco/fotos/" + nomeTime + "/" + jogador.NM + ".png";
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
            }
        }

        //CreateFile
        public async void PCLCreateFile(string fileName, string arrayName, JArray arrayContent)
        {
            // Wraps the array with an atualizacao key set to now, the same shape the offline
            // branches parse, and replaces any earlier file of that name. Being async void, it
            // cannot be awaited, so the write finishes after the screen has already updated, and
            // failures are only logged.
            try
            {
                var jObject = new JObject();
                jObject.Add("atualizacao", DateTime.Now);
                jObject.Add(arrayName, arrayContent);

                await FileSystem.Current.LocalStorage.CreateFileAsync(fileName + ".json", CreationCollisionOption.ReplaceExisting).Result.WriteAllTextAsync(jObject.ToString());
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
            }
        }

        // BuscaDadosMensagemAlerta
        public async Task BuscaDadosMensagemAlerta()
        {
            // Fetches the alert banner online only, with no cache. It reads the championship
            // setting itself rather than the campeonato field, so it does not depend on LoadData
            // having run.
            try
            {
                var campeonatoSetting = await _MainViewModel.BuscaCampeonatoSettingAsync();

                var dataService = new UtilDataService();

                var dadosString = await dataService.BuscaMensagensAlertasOnlineAsync(campeonatoSetting);

                if (!string.IsNullOrEmpty(dadosString))
                {
                    var dados = JObject.Parse(dadosString);

                    CarregaDadosMensagemAlerta(dados);
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
            }
        }

        // CarregaDadosMensagemAlerta
        private void CarregaDadosMensagemAlerta(JObject obj)
        {
            try
            {
                // When the payload has no alertTime object, every banner property keeps its
                // previous value.
                var alertTime = obj["alertTime"];
                
                if (alertTime != null)
                {
                    // Only visible is a boolean. The message, link and both colours pass to the
                    // view as plain strings, unchecked here.
                    VisibilityMensagemTime = (bool)alertTime["visible"];
                    MensagemTime = (string)alertTime["mensagem"];
                    LinkTime = (string)alertTime["link"];

                    CorMensagemTime = (string)alertTime["corFonte"];
                    CorBackgroundMensagemTime = (string)alertTime["corBackground"];
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.StackTrace);
            }
        }

        #region Propriedades

        /// <summary>
        /// Every property here stores its field and raises this class's PropertyChanged with its
        /// own name on each set, even when the value is unchanged; the properties below follow the
        /// same pattern.
        /// </summary>
        public string NomeTime
        {
            get { return _nomeTime; }
            set { _nomeTime = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(NomeTime))); }
        }

        //// Classificacao
        public ObservableCollection<Time> Classificacao
        {
            get { return _classificacao; }
            set { _classificacao = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Classificacao))); }
        }

        //// Detalhes
        public Time Detalhes
        {
            get { return _detalhes; }
            set { _detalhes = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Detalhes))); }
        }

        //// Jogos
        public ObservableCollection<Jogo> Jogos
        {
            get { return _jogos; }
            set { _jogos = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Jogos))); }
        }

        //// Jogos time
        public ObservableCollection<Jogo> JogosTime
        {
            get { return _jogosTime; }
            // Set as a new collection on every load, so bindings see a whole-list change rather
            // than item-level updates.
            set { _jogosTime = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(JogosTime))); }
        }

        //// Elenco
        public ObservableCollection<Jogador> Elenco
        {
            get { return _elenco; }
            set { _elenco = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Elenco))); }
        }

        //// TxtRodada
        public string TxtRodada
        {
            get { return _txtRodada; }
            set { _txtRodada = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TxtRodada))); }
        }

        //// IsWorkingDetalhes
        public bool IsWorkingDetalhes
        {
            get { return _isWorkingDetalhes; }
            // Bound busy indicator for the table section, toggled only by DetalhesTimeAsync.
            set { _isWorkingDetalhes = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsWorkingDetalhes))); }
        }

        //// IsWorkingJogos
        public bool IsWorkingJogos
        {
            get { return _isWorkingJogos; }
            // Shared by both match loaders, so it can drop to false while the other loader is
            // still running.
            set { _isWorkingJogos = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsWorkingJogos))); }
        }

        //// IsWorkingElenco
        public bool IsWorkingElenco
        {
            get { return _isWorkingElenco; }
            set { _isWorkingElenco = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsWorkingElenco))); }
        }

        //// DiaAtualDetalhes
        public string DiaAtualDetalhes
        {
            get { return _diaAtualDetalhes; }
            set { _diaAtualDetalhes = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DiaAtualDetalhes))); }
        }

        //// DiaAtualJogos
        public string DiaAtualJogos
        {
            get { return _diaAtualJogos; }
            set { _diaAtualJogos = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DiaAtualJogos))); }
        }

        //// DiaAtualElenco
        public string DiaAtualElenco
        {
            get { return _diaAtualElenco; }
            set { _diaAtualElenco = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DiaAtualElenco))); }
        }

        //// HoraAtualDetalhes
        public string HoraAtualDetalhes
        {
            get { return _horaAtualDetalhes; }
            set { _horaAtualDetalhes = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HoraAtualDetalhes))); }
        }

        //// HoraAtualJogos
        public string HoraAtualJogos
        {
            get { return _horaAtualJogos; }
            set { _horaAtualJogos = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HoraAtualJogos))); }
        }

        //// HoraAtualElenco
        public string HoraAtualElenco
        {
            get { return _horaAtualElenco; }
            set { _horaAtualElenco = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HoraAtualElenco))); }
        }

        //// VisibilityMensagemTime
        public bool VisibilityMensagemTime
        {
            get { return _visibilityMensagemTime; }
            // Set straight from the alert's visible field, and false until an alert arrives.
            set { _visibilityMensagemTime = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(VisibilityMensagemTime))); }
        }

        //// MensagemTime
        public string MensagemTime
        {
            get { return _mensagemTime; }
            set { _mensagemTime = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MensagemTime))); }
        }

        //// LinkTime
        public string LinkTime
        {
            get { return _linkTime; }
            set { _linkTime = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LinkTime))); }
        }

        //// CorMensagemTime
        public string CorMensagemTime
        {
            get { return _corMensagemTime; }
            set { _corMensagemTime = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CorMensagemTime))); }
        }

        //// CorFundoMensagemTime
        public string CorBackgroundMensagemTime
        {
            get { return _corBackgroundMensagemTime; }
            set { _corBackgroundMensagemTime = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CorBackgroundMensagemTime))); }
        }

        #endregion

    }
}
