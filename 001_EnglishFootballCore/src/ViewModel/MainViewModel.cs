/*
 * Backs a football app screen with standings, round fixtures, top scorers, news and a home alert
 * banner, exposing each as a bindable property that raises PropertyChanged on every set. Most
 * loaders follow one path: show the locally cached JSON first with its stored timestamp, then, if
 * the network check passed, fetch fresh JSON, show it stamped with the current time and overwrite
 * the cache. Raw JSON arrays are deserialized into collections whose items are then edited in
 * place to fill display fields such as crest keys, local dates, shortened texts and visibility
 * flags. The league string primeiraDivisao selects first-league cache files, and any other value
 * maps to the second-league files. Failures are caught and swallowed, leaving earlier values on
 * screen and clearing the matching busy flag.
 */
using EnglishFootball.Core.Model;
using EnglishFootball.Core.Model.Enumerators;
using EnglishFootball.Data;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PCLStorage;
using System;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Plugin.Color;
using System.Collections.ObjectModel;

namespace EnglishFootball.Core.ViewModel
{
    /// <summary>
    /// Asks the linker to keep all members, as the view binds to these properties by name.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class MainViewModel : MvxViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Current standings; CarregaClassificacao replaces the whole collection, so bindings see
        /// one change per load rather than item-by-item updates.
        /// </summary>
        ObservableCollection<Time> _classificacao;
        public ObservableCollection<Time> Classificacao
        {
            get { return _classificacao; }
            set
            {
                _classificacao = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Classificacao"));
            }
        }
        /// <summary>
        /// Matches of the round shown; BuscaJogosAsync sets the collection first and normalizes its
        /// items afterwards.
        /// </summary>
        ObservableCollection<Jogo> _jogos;
        public ObservableCollection<Jogo> Jogos
        {
            get { return _jogos; }
            set
            {
                _jogos = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Jogos"));
            }
        }
        /// <summary>
        /// Top scorers; CarregaArtilheiros adds crest, photo and visibility fields to each item
        /// after deserialization.
        /// </summary>
        ObservableCollection<Jogador> _jogadores;
        public ObservableCollection<Jogador> Jogadores
        {
            get { return _jogadores; }
            set
            {
                _jogadores = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Jogadores"));
            }
        }
        /// <summary>
        /// News for the bound list; BuscaNoticiasOffline returns its own collection instead of
        /// setting this one.
        /// </summary>
        ObservableCollection<Noticia> _noticias;
        public ObservableCollection<Noticia> Noticias
        {
            get { return _noticias; }
            set
            {
                _noticias = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Noticias"));
            }
        }
        /// <summary>
        /// Label built from the round number, such as matchday 7 for round 7; it is set only when
        /// the round has at least one match.
        /// </summary>
        string _txtRodada;
        public string TxtRodada
        {
            get { return _txtRodada; }
            set
            {
                _txtRodada = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("TxtRodada"));
            }
        }
        /// <summary>
        /// Round number of the matches shown, taken from rodada in BuscaJogosAsync.
        /// </summary>
        int _idRodada;
        public int IdRodada
        {
            get { return _idRodada; }
            set
            {
                _idRodada = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IdRodada"));
            }
        }
        /// <summary>
        /// Day and month of the last standings update in dd/MM form; each section's Dia and Hora
        /// pair is set together from a single timestamp.
        /// </summary>
        string _diaAtualClassificacao;
        public string DiaAtualClassificacao
        {
            get { return _diaAtualClassificacao; }
            set
            {
                _diaAtualClassificacao = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DiaAtualClassificacao"));
            }
        }
        string _diaAtualJogos;
        public string DiaAtualJogos
        {
            get { return _diaAtualJogos; }
            set
            {
                _diaAtualJogos = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DiaAtualJogos"));
            }
        }
        string _diaAtualEstatisticas;
        public string DiaAtualEstatisticas
        {
            get { return _diaAtualEstatisticas; }
            set
            {
                _diaAtualEstatisticas = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DiaAtualEstatisticas"));
            }
        }
        string _diaAtualNoticias;
        public string DiaAtualNoticias
        {
            get { return _diaAtualNoticias; }
            set
            {
                _diaAtualNoticias = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("DiaAtualNoticias"));
            }
        }
        /// <summary>
        /// Hour and minute, on a 24-hour clock, of the last standings update, paired with
        /// DiaAtualClassificacao.
        /// </summary>
        string _horaAtualClassificacao;
        public string HoraAtualClassificacao
        {
            get { return _horaAtualClassificacao; }
            set
            {
                _horaAtualClassificacao = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HoraAtualClassificacao"));
            }
        }
        string _horaAtualJogos;
        public string HoraAtualJogos
        {
            get { return _horaAtualJogos; }
            set
            {
                _horaAtualJogos = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HoraAtualJogos"));
            }
        }
        string _horaAtualEstatisticas;
        public string HoraAtualEstatisticas
        {
            get { return _horaAtualEstatisticas; }
            set
            {
                _horaAtualEstatisticas = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HoraAtualEstatisticas"));
            }
        }
        string _horaAtualNoticias;
        public string HoraAtualNoticias
        {
            get { return _horaAtualNoticias; }
            set
            {
                _horaAtualNoticias = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("HoraAtualNoticias"));
            }
        }
        /// <summary>
        /// Busy flags drive progress indicators; each loader sets its own flag only when
        /// mostraProgressBar is true, but clears it in its catch regardless.
        /// </summary>
        bool _isWorkingClassificacao;
        public bool IsWorkingClassificacao
        {
            get { return _isWorkingClassificacao; }
            set
            {
                _isWorkingClassificacao = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsWorkingClassificacao"));
            }
        }
        bool _isWorkingJogos;
        public bool IsWorkingJogos
        {
            get { return _isWorkingJogos; }
            set
            {
                _isWorkingJogos = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsWorkingJogos"));
            }
        }
        bool _isWorkingEstatisticas;
        public bool IsWorkingEstatisticas
        {
            get { return _isWorkingEstatisticas; }
            set
            {
                _isWorkingEstatisticas = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsWorkingEstatisticas"));
            }
        }
        bool _isWorkingNoticias;
        public bool IsWorkingNoticias
        {
            get { return _isWorkingNoticias; }
            set
            {
                _isWorkingNoticias = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsWorkingNoticias"));
            }
        }
        /// <summary>
        /// The home alert banner fields below are filled together from the alertHome object of the
        /// alert JSON.
        /// </summary>
        bool _visibilityMensagemHome;
        public bool VisibilityMensagemHome
        {
            get { return _visibilityMensagemHome; }
            set
            {
                _visibilityMensagemHome = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("VisibilityMensagemHome"));
            }
        }
        string _mensagemHome;
        public string MensagemHome
        {
            get { return _mensagemHome; }
            set
            {
                _mensagemHome = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("MensagemHome"));
            }
        }
        string _linkHome;
        public string LinkHome
        {
            get { return _linkHome; }
            set
            {
                _linkHome = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("LinkHome"));
            }
        }
        /// <summary>
        /// Font and background colours are kept as the strings the alert JSON supplies, with no
        /// parsing here.
        /// </summary>
        string _corMensagemHome;
        public string CorMensagemHome
        {
            get { return _corMensagemHome; }
            set
            {
                _corMensagemHome = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CorMensagemHome"));
            }
        }
        string _corBackgroundMensagemHome;
        public string CorBackgroundMensagemHome
        {
            get { return _corBackgroundMensagemHome; }
            set
            {
                _corBackgroundMensagemHome = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CorBackgroundMensagemHome"));
            }
        }

        public MainViewModel() { }
        /// <summary>
        /// Starts LoadData without awaiting it, so construction returns before any data has
        /// arrived.
        /// </summary>
        public MainViewModel(bool inicial)
        {
            LoadData();
        }

        /// <summary>
        /// Reads the saved league choice and falls back to primeiraDivisao when the stored value is
        /// null or empty.
        /// </summary>
        public async Task<string> BuscaCampeonatoSettingAsync()
        {
            string campeonatoSetting = await new UtilDataService().GetCampeonatoSetting();
            if (!string.IsNullOrEmpty(campeonatoSetting))
                return campeonatoSetting;
            else
                return "primeiraDivisao";
        }

        /// <summary>
        /// Passes the league name straight to the data service and returns its result unchanged.
        /// </summary>
        public async Task<bool> AtualizaArquivoCampeonatoAsync(string campeonato)
        {
            return await new UtilDataService().AtualizaArquivoCampeonato(campeonato);
        }

        /// <summary>
        /// Checks the network once and gives the same result to all three loaders. They are started
        /// without being awaited, so they run side by side and this task ends without waiting for
        /// their data.
        /// </summary>
        public async Task LoadData()
        {
            bool isOnline = Util.NetWorkAvailable();

            string campeonatoSetting = await BuscaCampeonatoSettingAsync();

            BuscaClassificacaoAsync(campeonatoSetting, false, isOnline);
            CarregaJogosAsync(campeonatoSetting, null, isOnline);
            BuscaArtilheirosAsync(campeonatoSetting, false, isOnline);
        }

        /// <summary>
        /// Same as LoadData but for a given league, so the saved setting is neither read nor
        /// stored.
        /// </summary>
        public async Task LoadDataCampeonato(string campeonato)
        {
            bool isOnline = Util.NetWorkAvailable();

            BuscaClassificacaoAsync(campeonato, false, isOnline);
            CarregaJogosAsync(campeonato, null, isOnline);
            BuscaArtilheirosAsync(campeonato, false, isOnline);
        }

        /// <summary>
        /// Standings loader: updating true skips the cache read and shows only online data. Both
        /// branches parse an object holding a time array, and the cached copy also carries the
        /// atualizacao timestamp that PCLCreateFile writes.
        /// </summary>
        public async Task BuscaClassificacaoAsync(string campeonato, bool updating, bool isOnline, bool mostraProgressBar = true)
        {
            try
            {
                if (mostraProgressBar)
                {
                    IsWorkingClassificacao = true;
                }

                ClassificacaoDataService classificacaoDataService = new ClassificacaoDataService();

                DateTime firstDateTime;
                string stringResult = string.Empty;
                JArray arrayClassificacao = null;

                if( !updating )
                {
                    stringResult = await classificacaoDataService.BuscaClassificacaoOfflineAsync(campeonato);

                    if (!string.IsNullOrEmpty(stringResult))
                    {
                        var jObject = JObject.Parse(stringResult);
                        arrayClassificacao = (JArray)jObject["time"];
                        firstDateTime = (DateTime)jObject["atualizacao"];
                        CarregaClassificacao(arrayClassificacao, firstDateTime);
                    }
                }
                
                // Waits one second between the cached and online passes, so cached standings
                // appear before the online request starts; the pause also applies when offline or
                // updating.
                await Task.Delay(1000);

                if (isOnline)
                {
                    stringResult = await classificacaoDataService.BuscaClassificacaoOnlineAsync(campeonato);

                    if (!string.IsNullOrEmpty(stringResult))
                    {
                        var jObject = JObject.Parse(stringResult);
                        arrayClassificacao = (JArray)jObject["time"];
                        // Fresh data is stamped with the device's local time, not a server time.
                        firstDateTime = DateTime.Now;
                        CarregaClassificacao(arrayClassificacao, firstDateTime);

                        // Any league other than primeiraDivisao is cached under the second-league
                        // name; a null campeonato throws here and ends in the catch.
                        if (campeonato.Equals("primeiraDivisao"))
                        {
                            // Not awaited: PCLCreateFile is async void, so the write finishes
                            // later and its errors never reach this method.
                            PCLCreateFile("classificacaoPrimeiraDivisao", "time", arrayClassificacao);
                        }
                        else
                        {
                            PCLCreateFile("classificacaoSegundaDivisao", "time", arrayClassificacao);
                        }
                    }
                }

                if (mostraProgressBar)
                {
                    IsWorkingClassificacao = false;
                }
            }
            catch (Exception e)
            {
                // Cleared even when mostraProgressBar is false.
                IsWorkingClassificacao = false;
            }
        }

        /// <summary>
        /// Shows a standings array with its update time. A null array makes ToString throw inside
        /// the try, which keeps the old standings while the day and hour fields already hold the
        /// new time.
        /// </summary>
        public void CarregaClassificacao(JArray arrayClassificacao, DateTime atualizacao)
        {
            try
            {
                DiaAtualClassificacao = string.Format("{0:dd/MM}", atualizacao);
                HoraAtualClassificacao = string.Format("{0:HH:mm}", atualizacao);

                // Round-trips through a string so Newtonsoft maps the JSON fields onto Time
                // objects in a fresh collection.
                Classificacao = JsonConvert.DeserializeObject<ObservableCollection<Time>>(arrayClassificacao.ToString());
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Async void, so callers cannot await it or see its failures. The round comes from the
        /// rodadaAtual field of the league's config, first the cached one and then the online one,
        /// and each config triggers a BuscaJogosAsync call for that round.
        /// </summary>
        public async void CarregaJogosAsync(string campeonato, int? rodada, bool isOnline, bool mostraProgressBar = true)
        {
            try
            {
                if (mostraProgressBar)
                {
                    IsWorkingJogos = true;
                }

                JogosDataService jogosDataService = new JogosDataService();

                var stringResult = await jogosDataService.BuscaConfigOfflineAsync(campeonato);

                if (!string.IsNullOrEmpty(stringResult))
                {
                    var jObject = JObject.Parse(stringResult);
                    rodada = (int)jObject["rodadaAtual"];

                    // isOnline false makes BuscaJogosAsync read the cached round file, and
                    // updating false keeps it from touching IsWorkingJogos, which this method sets
                    // and clears.
                    await BuscaJogosAsync(campeonato, rodada, false, false, true);
                }

                if (isOnline)
                {
                    stringResult = await jogosDataService.BuscaConfigOnlineAsync(campeonato);

                    if (!string.IsNullOrEmpty(stringResult))
                    {
                        var jObject = JObject.Parse(stringResult);
                        // A missing rodadaAtual makes the int cast throw, so no online matches are
                        // loaded.
                        rodada = (int)jObject["rodadaAtual"];

                        await BuscaJogosAsync(campeonato, rodada, false, true, true);

                        if (campeonato.Equals("primeiraDivisao"))
                        {
                            // The config is cached as the raw response text, without the timestamp
                            // wrapper the other cache files get. BuscaJogosAsync catches its own
                            // errors, so the config is stored even when loading that round failed.
                            await PCLCreateFileFullContent("_configPrimeiraDivisao.json", stringResult);
                        }
                        else
                        {
                            await PCLCreateFileFullContent("_configSegundaDivisao.json", stringResult);
                        }
                    }
                }

                if (mostraProgressBar) { IsWorkingJogos = false; }
            }
            catch (Exception e)
            {
                IsWorkingJogos = false;
            }
        }

        #region MensagemAlerta

        /// <summary>
        /// Fetches the alert banner for the saved league, online only; a null or empty response
        /// leaves the banner fields as they are.
        /// </summary>
        public async Task BuscaDadosMensagemAlerta()
        {
            try
            {
                string campeonato = await BuscaCampeonatoSettingAsync();

                string stringResult = await new UtilDataService().BuscaMensagensAlertasOnlineAsync(campeonato);

                if (!string.IsNullOrEmpty(stringResult))
                {
                    var jObject = JObject.Parse(stringResult);
                    CarregaDadosMensagemAlerta(jObject);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Fields are set in order, so an exception partway leaves earlier ones updated and later
        /// ones unchanged; a missing alertHome changes nothing.
        /// </summary>
        private void CarregaDadosMensagemAlerta(JObject obj)
        {
            try
            {
                var mensagemHome = obj["alertHome"];
                if (mensagemHome != null)
                {
                    VisibilityMensagemHome = (bool)mensagemHome["visible"];
                    MensagemHome = (string)mensagemHome["mensagem"];
                    LinkHome = (string)mensagemHome["link"];
                    CorMensagemHome = (string)mensagemHome["corFonte"];
                    CorBackgroundMensagemHome = (string)mensagemHome["corBackground"];
                }
            }
            catch (Exception e)
            {

            }
        }

        #endregion

        #region Jogos

        /// <summary>
        /// Loads one round's matches from a single source chosen by isOnline, with no fallback to
        /// the cache when the online call fails. The busy flag is raised only when updating and
        /// mostraProgressBar are both true. A null or empty response makes JObject.Parse throw and
        /// lands in the catch.
        /// </summary>
        public async Task BuscaJogosAsync(string campeonato, int? rodada, bool updating, bool isOnline, bool mostraProgressBar = true)
        {
            try
            {
                if (updating && mostraProgressBar)
                {
                    IsWorkingJogos = true;
                }

                JogosDataService jogosDataService = new JogosDataService();

                DateTime firstDateTime;
                JArray arrayJogos = null;

                if (isOnline)
                {
                    var jObject = JObject.Parse(await jogosDataService.BuscaJogosOnlineAsync(campeonato, rodada));
                    arrayJogos = (JArray)jObject["jogos"];
                    // Online data is stamped with the local current time, while the offline branch
                    // uses the atualizacao stored with the cache.
                    firstDateTime = DateTime.Now;
                }
                else
                {

                    var jObject = JObject.Parse(await jogosDataService.BuscaJogosOfflineAsync(campeonato, rodada));
                    arrayJogos = (JArray)jObject["jogos"];
                    firstDateTime = (DateTime)jObject["atualizacao"];
                }

                DiaAtualJogos = string.Format("{0:dd/MM}", firstDateTime);
                HoraAtualJogos = string.Format("{0:HH:mm}", firstDateTime);
                // The collection is published before the loop below edits its items in place.
                Jogos = JsonConvert.DeserializeObject<ObservableCollection<Jogo>>(arrayJogos.ToString());

                if (Jogos != null && Jogos.Count > 0)
                {
                    for (int i = 0; i < Jogos.Count(); i++)
                    {
                        Jogo jogo = Jogos[i];

                        // Crest keys are derived before the names are replaced; in the other order
                        // a missing team would get the crest key Undefined instead of
                        // _blankEscudo.
                        jogo.Et1 = !string.IsNullOrEmpty(jogo.T1) ? jogo.T1 : "_blankEscudo";
                        jogo.Et2 = !string.IsNullOrEmpty(jogo.T2) ? jogo.T2 : "_blankEscudo";

                        jogo.T1 = !string.IsNullOrEmpty(jogo.T1) ? jogo.T1 : "Undefined";
                        jogo.T2 = !string.IsNullOrEmpty(jogo.T2) ? jogo.T2 : "Undefined";

                        DateTime? dt = null;
                        bool hasDate = false;

                        if (!string.IsNullOrEmpty(jogo.Dt))
                        {
                            // Dt is parsed with the device culture and converted to local time.
                            dt = Convert.ToDateTime(jogo.Dt).ToLocalTime();
                            hasDate = true;
                        }

                        // Both display fields default to Undefined and are overwritten only when a
                        // date exists.
                        jogo.Dj = "Undefined";
                        jogo.Hj = "Undefined";

                        if (hasDate)
                        {
                            // ddd gives the abbreviated weekday, followed by day and month.
                            jogo.Dj = string.Format("{0:ddd, dd/MM}", dt);

                            // The check runs on the raw Dt text, so a kick-off stored with 23:59
                            // shows the day but keeps the time as Undefined.
                            if (!jogo.Dt.Contains("23:59"))
                            {
                                jogo.Hj = string.Format("{0:HH:mm}", dt);
                            }
                        }

                        jogo.L = !string.IsNullOrEmpty(jogo.L) ? jogo.L : "Undefined";

                        // Only matches with no status in the data get one here. Example: a
                        // kick-off at 15:00 local checked at 19:30 is past 19:00, so it becomes
                        // Finalizado; checked at 18:00, it becomes Null.
                        if (!jogo.S.HasValue)
                        {
                            if (hasDate)
                            {
                                if (DateTime.Now > dt.Value.AddHours(4))
                                {
                                    jogo.S = (int)ValueFlag.Finalizado;
                                    // continue skips the Null assignment below, which would
                                    // otherwise overwrite Finalizado.
                                    continue;
                                }
                            }
                            jogo.S = (int)ValueFlag.Null;
                        }
                    }

                    // Runs only when at least one match was read. rodada.Value throws for a null
                    // round, and the catch handles that after the matches are already shown.
                    TxtRodada = "matchday " + rodada;
                    IdRodada = rodada.Value;

                    // The cache receives the raw array, not the normalized objects, so every read
                    // repeats the normalization. Example: round 7 of primeiraDivisao is stored as
                    // primeiradivisao_rodada_7.json.
                    if (isOnline)
                    {
                        if (campeonato.Equals("primeiraDivisao"))
                        {
                            PCLCreateFile("primeiradivisao_rodada_" + rodada, "jogos", arrayJogos);
                        }
                        else
                        {
                            PCLCreateFile("segundadivisao_rodada_" + rodada, "jogos", arrayJogos);
                        }
                    }
                }

                if (updating && mostraProgressBar) { IsWorkingJogos = false; }
            }
            catch (Exception e)
            {
                // Clears the flag even when this call never set it, as with the calls from
                // CarregaJogosAsync.
                IsWorkingJogos = false;
            }
        }

        #endregion

        #region Estatísticias

        /// <summary>
        /// Top-scorer loader with the same cache-then-online sequence as BuscaClassificacaoAsync,
        /// but without the one-second pause.
        /// </summary>
        public async Task BuscaArtilheirosAsync(string campeonato, bool updating, bool isOnline, bool mostraProgressBar = true)
        {
            try
            {
                if (mostraProgressBar)
                {
                    IsWorkingEstatisticas = true;
                }

                EstatisticasDataService estatisticasDataService = new EstatisticasDataService();

                DateTime firstDateTime;
                string stringResult = "";
                JArray arrayJogadores = null;

                if (!updating)
                {
                    stringResult = await estatisticasDataService.BuscaArtilheirosOfflineAsync(campeonato);

                    if (!string.IsNullOrEmpty(stringResult))
                    {
                        var jObject = JObject.Parse(stringResult);
                        arrayJogadores = (JArray)jObject["jogadores"];
                        firstDateTime = (DateTime)jObject["atualizacao"];
                        CarregaArtilheiros(arrayJogadores, firstDateTime);
                    }
                }

                if (isOnline)
                {
                    stringResult = await estatisticasDataService.BuscaArtilheirosOnlineAsync(campeonato);

                    if (!string.IsNullOrEmpty(stringResult))
                    {
                        var jObject = JObject.Parse(stringResult);
                        arrayJogadores = (JArray)jObject["jogadores"];
                        firstDateTime = DateTime.Now;

                        CarregaArtilheiros(arrayJogadores, firstDateTime);

                        if (campeonato.Equals("primeiraDivisao"))
                        {
                            PCLCreateFile("artilhariaPrimeiraDivisao", "jogadores", arrayJogadores);
                        }
                        else
                        {
                            PCLCreateFile("artilhariaSegundaDivisao", "jogadores", arrayJogadores);
                        }
                    }
                }

                if (mostraProgressBar)
                {
                    IsWorkingEstatisticas = false;
                }
            }
            catch (Exception e)
            {
                IsWorkingEstatisticas = false;
            }
        }

        /// <summary>
        /// Shows a scorer array with its update time and fills display fields on each Jogador; as
        /// in the other Carrega methods, errors are swallowed after the time fields are set.
        /// </summary>
        public void CarregaArtilheiros(JArray arrayJogadores, DateTime atualizacao)
        {
            try
            {
                DiaAtualEstatisticas = string.Format("{0:dd/MM}", atualizacao);
                HoraAtualEstatisticas = string.Format("{0:HH:mm}", atualizacao);

                Jogadores = JsonConvert.DeserializeObject<ObservableCollection<Jogador>>(arrayJogadores.ToString());

                for (int i = 0; i < Jogadores.Count(); i++)
                {
                    Jogador jogador = Jogadores[i];
                    // Accents are stripped from the team name to form the crest key, and a missing
                    // team uses _blankEscudo.
                    string timeFormatado =  !string.IsNullOrEmpty(jogador.T) ? Util.RemoveAcento(jogador.T) : "_blankEscudo";
                    jogador.EscudoTime = timeFormatado;
                    // The photo address joins a fixed storage prefix, the crest key as folder and
                    // NM as file name with .png, so a player without a team points into the
                    // _blankEscudo folder.
                    jogador.Foto = "https://storage.example/json/elenco/fotos/" + timeFormatado + "/" + jogador.NM + ".png";
                    jogador.TimeVisibility = !string.IsNullOrEmpty(jogador.T);
                    // Visibility values are the strings Visible and Collapsed; this list shows
                    // goals and hides both card columns.
                    jogador.GolVisibility = "Visible";
                    jogador.CartaoAmareloVisibility = "Collapsed";
                    jogador.CartaoVermelhoVisibility = "Collapsed";
                }
            }
            catch (Exception e)
            {

            }
        }

        #endregion

        #region Noticias
        /// <summary>
        /// Reads cached news for the league opposite the saved setting: primeiraDivisao gives
        /// segundaDivisao, and anything else gives primeiraDivisao. Returns an empty collection
        /// when no cache exists and null on any exception, such as a news item with a null T.
        /// </summary>
        public async Task<ObservableCollection<Noticia>> BuscaNoticiasOffline()
        {
            ObservableCollection<Noticia> noticias = new ObservableCollection<Noticia>();
            try
            {
                var campeonato = (await BuscaCampeonatoSettingAsync()).Equals("primeiraDivisao") ? "segundaDivisao" : "primeiraDivisao";

                var stringResult = await new NoticiasDataService().BuscaNoticiaOfflineAsync(campeonato);

                if (!string.IsNullOrEmpty(stringResult))
                {
                    var jObject = JObject.Parse(stringResult);
                    JArray arrayNoticias = (JArray)jObject["noticias"];

                    noticias = JsonConvert.DeserializeObject<ObservableCollection<Noticia>>(arrayNoticias.ToString());

                    for (int i = 0; i < noticias.Count(); i++)
                    {
                        Noticia noticia = noticias[i];

                        // Line breaks are removed before the length checks, so the limits count
                        // the flattened text.
                        string textoRefinado = noticia.T.Replace("\n", "");

                        // The result reads as abbreviated weekday, day without padding,
                        // abbreviated month, then 24-hour time.
                        noticia.D = string.Format("{0:ddd, d MMM, HH:mm}", Convert.ToDateTime(noticia.D).ToLocalTime());
                        noticia.ImageVisibility = true;

                        if (!string.IsNullOrEmpty(noticia.I))
                        {
                            // With an image the title space is shorter: texts over 50 characters
                            // become their first 45 plus ..., so a 60-character text ends at 48
                            // characters, while one of exactly 50 stays whole.
                            noticia.T = textoRefinado.Length > 50
                                  ? textoRefinado.Substring(0, 45) + "..."
                                  : textoRefinado;
                        }
                        else
                        {
                            noticia.ImageVisibility = false;

                            // Without an image up to 70 characters are kept; a 71-character text
                            // becomes its first 70 plus ..., 73 in all.
                            noticia.T = textoRefinado.Length <= 70
                                  ? textoRefinado
                                  : textoRefinado.Substring(0, 70) + "...";
                        }
                    }
                }

                return noticias;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// News loader with the same cache-then-online sequence as the standings and scorers,
        /// setting Noticias through CarregaNoticias.
        /// </summary>
        public async Task BuscaNoticiasAsync(string campeonato, bool updating, bool isOnline, bool mostraProgressBar = true)
        {
            try
            {
                if (mostraProgressBar)
                {
                    IsWorkingNoticias = true;
                }

                NoticiasDataService noticiasDataService = new NoticiasDataService();

                DateTime firstDateTime;
                string stringResult = "";
                JArray arrayNoticias = null;

                if (!updating)
                {
                    stringResult = await noticiasDataService.BuscaNoticiaOfflineAsync(campeonato);

                    if (!string.IsNullOrEmpty(stringResult))
                    {
                        var jObject = JObject.Parse(stringResult);
                        arrayNoticias = (JArray)jObject["noticias"];
                        firstDateTime = (DateTime)jObject["atualizacao"];
                        CarregaNoticias(arrayNoticias, firstDateTime);
                    }
                }

                if (isOnline)
                {
                    stringResult = await noticiasDataService.BuscaNoticiasOnlineAsync(campeonato);

                    if (!string.IsNullOrEmpty(stringResult))
                    {
                        var jObject = JObject.Parse(stringResult);
                        arrayNoticias = (JArray)jObject["noticias"];
                        firstDateTime = DateTime.Now;

                        CarregaNoticias(arrayNoticias, firstDateTime);

                        if (campeonato.Equals("primeiraDivisao"))
                        {
                            PCLCreateFile("noticiasPrimeiraDivisao", "noticias", arrayNoticias);
                        }
                        else
                        {
                            PCLCreateFile("noticiasSegundaDivisao", "noticias", arrayNoticias);
                        }
                    }
                }

                if (mostraProgressBar) { IsWorkingNoticias = false; }
            }
            catch (Exception e)
            {
                IsWorkingNoticias = false;
            }
        }

        /// <summary>
        /// Unlike BuscaNoticiasOffline, every item keeps ImageVisibility true and one limit
        /// applies: texts over 80 characters become their first 75 plus ..., so an 81-character
        /// text ends at 78 characters.
        /// </summary>
        public void CarregaNoticias(JArray arrayNoticias, DateTime atualizacao)
        {
            try
            {
                DiaAtualNoticias = string.Format("{0:dd/MM}", atualizacao);
                HoraAtualNoticias = string.Format("{0:HH:mm}", atualizacao);

                Noticias = JsonConvert.DeserializeObject<ObservableCollection<Noticia>>(arrayNoticias.ToString());

                for (int i = 0; i < Noticias.Count(); i++)
                {
                    Noticia noticia = Noticias[i];

                    string textoRefinado = noticia.T.Replace("\n", "");

                    noticia.D = string.Format("{0:ddd, d MMM, HH:mm}", Convert.ToDateTime(noticia.D).ToLocalTime());
                    noticia.ImageVisibility = true;

                    noticia.T = textoRefinado.Length > 80
                        ? textoRefinado.Substring(0, 75) + "..."
                        : textoRefinado;
                }
            }
            catch (Exception e)
            {

            }
        }

        #endregion

        /// <summary>
        /// Wraps an array in an object holding atualizacao, set to now, plus the array under
        /// arrayName, which is the shape the cached branches in this class parse. Async void, so
        /// callers cannot wait for the write or see it fail; the name gains .json and any existing
        /// file is replaced.
        /// </summary>
        public async void PCLCreateFile(string fileName, string arrayName, JArray arrayContent)
        {
            try
            {
                JObject jObject = new JObject();
                jObject.Add("atualizacao", DateTime.Now);
                jObject.Add(arrayName, arrayContent);

                // .Result blocks until the file is created, and then the write is awaited.
                await FileSystem.Current.LocalStorage.CreateFileAsync(fileName + ".json", CreationCollisionOption.ReplaceExisting).Result.WriteAllTextAsync(jObject.ToString());
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Writes content verbatim; unlike PCLCreateFile, the name must already include its
        /// extension, and the task can be awaited.
        /// </summary>
        public async Task PCLCreateFileFullContent(string fileName, string content)
        {
            try
            {
                await FileSystem.Current.LocalStorage.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting).Result.WriteAllTextAsync(content);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Every setter above raises this with the property name as a literal string, so renaming a
        /// property means changing its string too.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
