/*
 * Loads and holds everything a single match screen shows: the match itself, a side-by-side
 * comparison of the two teams from the standings, the event timeline, the two lineups and an
 * optional alert banner. LoadData starts the four loaders. AtualizaDadosAsync reruns them one
 * after another and fetches fresh standings first. The event and lineup loaders fetch JSON text
 * through data services, parse it with Newtonsoft.Json and flatten it into two-column rows, first
 * team on the T1 side and second team on the T2 side. Every property setter raises this class's
 * PropertyChanged event so bound views redraw, and each section keeps its own busy flag, error
 * message and refresh day/time.
 */
using EnglishFootball.Core.Model;
using EnglishFootball.Data;
using MvvmCross;
using MvvmCross.ViewModels;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace EnglishFootball.Core.ViewModel
{
    /// <summary>
    /// Asks the platform linker to keep every member, since the bound properties are reached only
    /// through data binding.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class JogoViewModel : MvxViewModel, INotifyPropertyChanged
    {
        #region fields   
        /// <summary>
        /// Backing fields for the bound properties below; each is written only through its property
        /// so that a change notification is raised.
        /// </summary>
        private Jogo _jogo;
        private Comparativo _comparativo;
        private ObservableCollection<Evento> _eventos;
        private Lineups _escalacaoLocal;
        private Lineups _escalacaoVisitante;
        /// <summary>
        /// Rows pairing the first team's player with the second team's player at the same position
        /// in their lists, built by EscalacaoJogoAsync.
        /// </summary>
        private ObservableCollection<EscalacaoJogador> _titulares;
        private ObservableCollection<EscalacaoJogador> _reservas;
        /// <summary>
        /// Error text and its visibility flag per section; the flags start hidden and are reset to
        /// hidden at the start of each load.
        /// </summary>
        private string _msgErroEventos;
        private bool _msgErroEventosVisibility = false;
        private string _msgErroEscalacao;
        private bool _msgErroEscalacaoVisibility = false;
        private bool _escalacaoVisibility;
        private bool _esquemaTaticoVisibility;
        private bool _isWorkingDetalhes;
        private bool _isWorkingEventos;
        private bool _isWorkingEscalacao;
        /// <summary>
        /// Day ("dd/MM") and time ("HH:mm") of the last successful refresh for each of the three
        /// sections, taken from the device clock.
        /// </summary>
        private string _diaAtualDetalhes;
        private string _diaAtualEventos;
        private string _diaAtualEscalacao;
        private string _horaAtualDetalhes;
        private string _horaAtualEventos;
        private string _horaAtualEscalacao;
        /// <summary>
        /// Alert banner state filled from the "alertJogo" object by CarregaDadosMensagemAlerta.
        /// </summary>
        private bool _visibilityMensagemJogo;
        private string _mensagemJogo;
        private string _linkJogo;
        private string _corMensagemJogo;
        private string _corBackgroundMensagemJogo;
        #endregion

        #region fields externals
        /// <summary>
        /// Used here only to read the selected championship setting, which is passed to the data
        /// services to pick the right remote files.
        /// </summary>
        MainViewModel _MainViewModel = new MainViewModel();
        #endregion

        #region events
        /// <summary>
        /// Raised by every property setter and by explicit calls after bulk updates.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region constructors
        public JogoViewModel() 
        {

        }
        #endregion

        #region metodos

        /// <summary>
        /// Reads connectivity and the championship setting, then starts the four section loaders
        /// without awaiting them. DetalhesJogoAsync and ComparacaoTimesAsync contain no await, so
        /// they finish before the next call starts; this sets Jogo before EventosJogoAsync writes
        /// into it. The event and lineup loaders each continue on their own once their network call
        /// returns.
        /// </summary>
        public async Task LoadData(ObservableCollection<Time> classificacao, Jogo jogo)
        {
            Boolean isOnline = Util.NetWorkAvailable();
            string campeonato = await _MainViewModel.BuscaCampeonatoSettingAsync();
            DetalhesJogoAsync(isOnline, jogo);
            ComparacaoTimesAsync(false, isOnline, classificacao, jogo);
            EventosJogoAsync(campeonato, false, isOnline, jogo);
            EscalacaoJogoAsync(campeonato, false, isOnline, jogo);
        }
        public async Task DetalhesJogoAsync(bool isOnline, Jogo jogo)
        {
            try
            {
                IsWorkingDetalhes = true;

                // Status is derived from the match date and the S, M and A values through
                // Util.BuscaStatusJogo.
                jogo.Status = Util.BuscaStatusJogo(jogo.Dt, jogo.S, jogo.M, jogo.A);

                if (jogo != null)
                {
                    // Assigning through the property raises the Jogo notification.
                    this.Jogo = jogo;
                }
                else
                {
                    this.Jogo = null;
                }

                IsWorkingDetalhes = false;

            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Rebuilds the comparison panel from the standings list. The teams are matched by name:
        /// standings entry N against the match's T1 and T2, taking the first match if a name
        /// repeats. Fields are copied unchanged except the two AP values; the updating and isOnline
        /// flags are not read.
        /// </summary>
        public async Task ComparacaoTimesAsync(bool updating, bool isOnline, ObservableCollection<Time> classificacao, Jogo jogo)
        {
            try
            {
                // A new, empty object replaces the old one first, so if either team is missing
                // from the standings the panel shows an empty comparison rather than stale data.
                Comparativo = new Comparativo();

                Time Comp1 = classificacao.FirstOrDefault(x => x.N == jogo.T1);
                Time Comp2 = classificacao.FirstOrDefault(x => x.N == jogo.T2);

                if (Comp1 != null && Comp2 != null) 
                {
                    Comparativo.GT1 = Comp1.G;
                    Comparativo.CT1 = Comp1.C;
                    Comparativo.NCT1 = Comp1.NC;
                    Comparativo.CorT1 = Comp1.Cor;
                    Comparativo.NT1 = Comp1.N;
                    // The shield field gets the team name, same as the name field.
                    Comparativo.EscudoT1 = Comp1.N;
                    Comparativo.PT1 = Comp1.P;
                    Comparativo.JT1 = Comp1.J;
                    Comparativo.VT1 = Comp1.V;
                    Comparativo.ET1 = Comp1.E;
                    Comparativo.DT1 = Comp1.D;
                    Comparativo.GPT1 = Comp1.GP;
                    Comparativo.GCT1 = Comp1.GC;
                    Comparativo.SGT1 = Comp1.SG;
                    // The percentage sign is appended to the raw value, e.g. AP 67 becomes "67%".
                    Comparativo.APT1 = Comp1.AP + "%";

                    Comparativo.GT2 = Comp2.G;
                    Comparativo.CT2 = Comp2.C;
                    Comparativo.NCT2 = Comp2.NC;
                    Comparativo.CorT2 = Comp2.Cor;
                    Comparativo.NT2 = Comp2.N;
                    Comparativo.EscudoT2 = Comp2.N;
                    Comparativo.PT2 = Comp2.P;
                    Comparativo.JT2 = Comp2.J;
                    Comparativo.VT2 = Comp2.V;
                    Comparativo.ET2 = Comp2.E;
                    Comparativo.DT2 = Comp2.D;
                    Comparativo.GPT2 = Comp2.GP;
                    Comparativo.GCT2 = Comp2.GC;
                    Comparativo.SGT2 = Comp2.SG;
                    Comparativo.APT2 = Comp2.AP + "%";

                    // The Detalhes timestamp is refreshed here, and only when both teams were
                    // found.
                    DiaAtualDetalhes = $"{DateTime.Now:dd/MM}";
                    HoraAtualDetalhes = $"{DateTime.Now:HH:mm}";

                    // Notify
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Comparativo)));
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Fetches the remote match file named by Util.BuscaNomeArquivo(jogo) and parses its "jogo"
        /// object. The score, S, M, A and status are copied into the current Jogo property, not
        /// into the jogo argument, so Jogo must already be set. The "eventos" array is then turned
        /// into display rows. An empty response or an empty event list shows "No event for this
        /// match"; any exception shows "Error loading match events".
        /// </summary>
        public async Task EventosJogoAsync(string campeonato, bool updating, bool isOnline, Jogo jogo)
        {
            try
            {
                IsWorkingEventos = true;
                MsgErroEventosVisibility = false;

                string nomeArquivo = Util.BuscaNomeArquivo(jogo);

                string jogoDetalhesString = await new JogoDetalhesDataService().BuscaJogoOnlineAsync(campeonato, nomeArquivo);

                if (!string.IsNullOrEmpty(jogoDetalhesString)) 
                {
                    // Only the "jogo" child is read. If it is absent, neither the match nor the
                    // events or message change, and only the busy flag is cleared.
                    JObject jogoLocal = (JObject)JObject.Parse(jogoDetalhesString)["jogo"];

                    if (jogoLocal != null) 
                    {
                        Jogo jogoLocalModel = Newtonsoft.Json.JsonConvert.DeserializeObject<Jogo>(jogoLocal.ToString());

                        // Individual fields are copied into the existing object instead of
                        // replacing it, so views bound to Jogo keep the same instance; the
                        // explicit notification below tells them to reread it.
                        Jogo.Gt1 = jogoLocalModel.Gt1;
                        Jogo.Gt2 = jogoLocalModel.Gt2;
                        Jogo.S = jogoLocalModel.S;
                        Jogo.M = jogoLocalModel.M;
                        Jogo.A = jogoLocalModel.A;
                        // Status is recomputed from the fetched Dt, S, M and A rather than the
                        // local ones.
                        Jogo.Status = Util.BuscaStatusJogo(jogoLocalModel.Dt, jogoLocalModel.S, jogoLocalModel.M, jogoLocalModel.A);

                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Jogo)));

                        JArray eventoLocal = (JArray)jogoLocal["eventos"];

                        if (eventoLocal != null && eventoLocal.Count > 0)
                        {
                            // A fresh collection replaces any previous list, so a refresh does not
                            // append duplicates.
                            Eventos = new ObservableCollection<Evento>();

                            ObservableCollection<Evento> eventosLocalModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ObservableCollection<Evento>>(eventoLocal.ToString());

                            // Each source event becomes one row with only its own side filled and
                            // the other side left empty, so rows keep source order and show on one
                            // side or the other.
                            for (int i = 0; i < eventosLocalModel.Count; i++)
                            {
                                Evento evento = new Evento();

                                var eventoItemLocal = eventosLocalModel[i];
                                // Events with NT equal to "lt" fill the T1 columns; every other NT
                                // value fills the T2 columns.
                                if (eventoItemLocal.NT.Equals("lt"))
                                {
                                    // For TE "s" the main icon is the "sup" image and a second
                                    // "sdown" icon is shown; for any other TE the icon comes from
                                    // TE itself and the second icon is empty.
                                    evento.EventoT1 = !eventoItemLocal.TE.Equals("s") ? Util.BuscaImagemEvento(eventoItemLocal.TE) : Util.BuscaImagemEvento("sup");
                                    evento.EventoAssistenteT1 = !eventoItemLocal.TE.Equals("s") ? string.Empty : Util.BuscaImagemEvento("sdown");

                                    // Added minutes appear in brackets only when MA is present.
                                    // For EJ 2, ME 45 and MA 3 the line reads "2º T | 45 min
                                    // (3+)". With MA null it reads "2º T | 45 min ", keeping the
                                    // trailing space.
                                    var minAcrescimo = eventoItemLocal.MA != null ? "(" + eventoItemLocal.MA + "+)" : string.Empty;

                                    evento.MomentoEventoT1 = eventoItemLocal.EJ + "º T | " + eventoItemLocal.ME + " min " + minAcrescimo;
                                    evento.NomeJogadorT1 = eventoItemLocal.NJ;

                                    // TE "pp" always gets the fixed text "penal fallado", whatever
                                    // NA holds.
                                    if (eventoItemLocal.TE.Equals("pp"))
                                    {
                                        evento.NomeAssistenteT1 = "penal fallado";
                                    }
                                    else
                                    {
                                        // For events other than "s" with a non-empty NA, the text
                                        // is "Asistencia: " followed by the name. For "s", NA is
                                        // shown as is, and an empty NA stays empty.
                                        evento.NomeAssistenteT1 = !eventoItemLocal.TE.Equals("s") && !string.IsNullOrEmpty(eventoItemLocal.NA) ? "Asistencia: " + eventoItemLocal.NA : eventoItemLocal.NA;
                                    }
                                    // The assistant line shows only when the text built above is
                                    // non-empty, e.g. true for "pp" and false for a non-"s" event
                                    // with no NA.
                                    evento.EventoAssistenteVisibilityT1 = !string.IsNullOrEmpty(evento.NomeAssistenteT1);
                                }
                                else
                                {
                                    // Same rules as the T1 branch, written to the T2 columns.
                                    evento.EventoT2 = !eventoItemLocal.TE.Equals("s") ? Util.BuscaImagemEvento(eventoItemLocal.TE) : Util.BuscaImagemEvento("sup");
                                    evento.EventoAssistenteT2 = !eventoItemLocal.TE.Equals("s") ? string.Empty : Util.BuscaImagemEvento("sdown");

                                    var minAcrescimo = eventoItemLocal.MA != null ? "(" + eventoItemLocal.MA + "+)" : string.Empty;

                                    evento.MomentoEventoT2 = eventoItemLocal.EJ + "º T | " + eventoItemLocal.ME + " min " + minAcrescimo;
                                    evento.NomeJogadorT2 = eventoItemLocal.NJ;

                                    if (eventoItemLocal.TE.Equals("pp"))
                                    {
                                        evento.NomeAssistenteT2 = "penal fallado";
                                    }
                                    else
                                    {
                                        evento.NomeAssistenteT2 = !eventoItemLocal.TE.Equals("s") && !string.IsNullOrEmpty(eventoItemLocal.NA) ? "Asistencia: " + eventoItemLocal.NA : eventoItemLocal.NA;
                                    }
                                    evento.EventoAssistenteVisibilityT2 = !string.IsNullOrEmpty(evento.NomeAssistenteT2);
                                }

                                // Adding to the ObservableCollection also raises collection-change
                                // events for views already bound to it.
                                Eventos.Add(evento);
                            }

                            // The events timestamp moves only when at least one event was loaded.
                            DiaAtualEventos = $"{DateTime.Now:dd/MM}";
                            HoraAtualEventos = $"{DateTime.Now:HH:mm}";

                            //NOTIFY
                            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DiaAtualEventos)));
                            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HoraAtualEventos)));
                            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Eventos)));
                        }
                        else
                        {
                            MsgErroEventos = "No event for this match";
                            MsgErroEventosVisibility = true;
                        }
                    }
                }
                else 
                {
                    // With no match file, status is derived from the date alone, with S, M and A
                    // passed as null.
                    Jogo.Status = Util.BuscaStatusJogo(Jogo.Dt, null, null, null);
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Jogo)));

                    MsgErroEventos = "No event for this match";
                    MsgErroEventosVisibility = true;
                }

                // Reached on every non-throwing path, including the case where "jogo" was missing.
                IsWorkingEventos = false;
            }
            catch (Exception ex)
            {
                // Any exception, from the network call, parsing or a null field such as NT or TE,
                // ends here. It clears the busy flag and shows the generic error in place of the
                // event list.
                IsWorkingEventos = false;
                MsgErroEventos = "Error loading match events";
                MsgErroEventosVisibility = true;
            }
        }

        /// <summary>
        /// Fetches the remote lineup file for the match and builds the starting and substitute
        /// rows. The section is first made visible; each path that finds no usable data hides it
        /// and shows "Lineup unavailable", while an exception shows "Error loading match lineup".
        /// The updating and isOnline flags are not read.
        /// </summary>
        public async Task EscalacaoJogoAsync(string campeonato, bool updating, bool isOnline, Jogo jogo)
        {
            try
            {
                IsWorkingEscalacao = true;
                MsgErroEscalacaoVisibility = false;
                // Both the lineup and the formation views start visible and are switched off only
                // by the checks below.
                EscalacaoVisibility = true;
                EsquemaTaticoVisibility = true;

                string nomeArquivo = Util.BuscaNomeArquivo(jogo);

                string jogoDetalhesString = await new JogoDetalhesDataService().BuscaEscalacaoJogoOnlineAsync(campeonato, nomeArquivo);

                if (!string.IsNullOrEmpty(jogoDetalhesString))
                {
                    // Only the "lineups" array is read; its first element is taken as the first
                    // team and its second as the second team.
                    JArray jogoLineups = (JArray)JObject.Parse(jogoDetalhesString)["lineups"];

                    if (jogoLineups != null && jogoLineups.Count > 0)
                    {
                        ObservableCollection<Lineups> lineupsLocalModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ObservableCollection<Lineups>>(jogoLineups.ToString());

                        if (lineupsLocalModel != null && lineupsLocalModel.Count > 0) 
                        {
                            EscalacaoLocal = new Lineups();
                            EscalacaoVisitante = new Lineups();
                            EscalacaoLocal = lineupsLocalModel[0];
                            EscalacaoVisitante = lineupsLocalModel[1];

                            // The formation row is hidden only when both teams lack a formation;
                            // if one has it, the row stays visible.
                            if (string.IsNullOrEmpty(EscalacaoLocal.Formation) && string.IsNullOrEmpty(EscalacaoVisitante.Formation)) 
                            {
                                EsquemaTaticoVisibility = false;
                            }

                            // Rows are built only when both teams have starting players; if either
                            // list is empty, the section shows the unavailable message.
                            if (EscalacaoLocal.StartXI.Count > 0 && EscalacaoVisitante.StartXI.Count > 0)
                            {

                                Titulares = new ObservableCollection<EscalacaoJogador>();
                                Reservas = new ObservableCollection<EscalacaoJogador>();

                                // Exactly eleven rows are read, pairing index i of each team's
                                // StartXI, so row 0 holds both teams' first-listed starters.
                                for (int i = 0; i < 11; i++)
                                {
                                    var startXILocal = EscalacaoLocal.StartXI[i];
                                    var startXIVisitante = EscalacaoVisitante.StartXI[i];

                                    var campoPlayerLocal = startXILocal.Player;
                                    var campoPlayerVisitante = startXIVisitante.Player;

                                    EscalacaoJogador escalacaoJogador = new EscalacaoJogador();

                                    escalacaoJogador.NumberT1 = campoPlayerLocal.Number;
                                    escalacaoJogador.NameT1 = campoPlayerLocal.Name;
                                    escalacaoJogador.NumberT2 = campoPlayerVisitante.Number;
                                    escalacaoJogador.NameT2 = campoPlayerVisitante.Name;

                                    Titulares.Add(escalacaoJogador);
                                }

                                // Substitute rows are built only when both teams list at least
                                // one; otherwise Reservas stays as the empty collection just
                                // created.
                                if (EscalacaoLocal.Substitutes.Count > 0 && EscalacaoVisitante.Substitutes.Count > 0) 
                                {
                                    // Always twelve rows. A side with fewer substitutes leaves the
                                    // rest of its cells empty: with 7 for the first team and 9 for
                                    // the second, rows 7 and 8 show only the second team and rows
                                    // 9 to 11 are empty on both sides.
                                    for (int i = 0; i < 12; i++)
                                    {
                                        EscalacaoJogador escalacaoJogador = new EscalacaoJogador();

                                        if (i < EscalacaoLocal.Substitutes.Count)
                                        {
                                            var substituteLocal = EscalacaoLocal.Substitutes[i];
                                            var campoPlayerLocal = substituteLocal.Player;

                                            escalacaoJogador.NumberT1 = campoPlayerLocal.Number;
                                            escalacaoJogador.NameT1 = campoPlayerLocal.Name;
                                        }

                                        if (i < EscalacaoVisitante.Substitutes.Count)
                                        {
                                            var substituteVisitante = EscalacaoVisitante.Substitutes[i];
                                            var campoPlayerVisitante = substituteVisitante.Player;

                                            escalacaoJogador.NumberT2 = campoPlayerVisitante.Number;
                                            escalacaoJogador.NameT2 = campoPlayerVisitante.Name;
                                        }                                    

                                        Reservas.Add(escalacaoJogador);
                                    }
                                }

                                //NOTIFY
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EscalacaoLocal)));
                                // The property setters already notified these; the repeated calls
                                // ask bound views to reread them after the rows have been added.
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EscalacaoVisitante)));
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Titulares)));
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Reservas)));
                            }
                            else
                            {
                                // One starting list was empty, so the lineup area is hidden in
                                // favor of the message.
                                EscalacaoVisibility = false;
                                MsgErroEscalacao = "Lineup unavailable";
                                MsgErroEscalacaoVisibility = true;
                            }
                        }
                        else
                        {
                            EscalacaoVisibility = false;
                            MsgErroEscalacao = "Lineup unavailable";
                            MsgErroEscalacaoVisibility = true;
                        }
                    }
                    else
                    {
                        EscalacaoVisibility = false;
                        MsgErroEscalacao = "Lineup unavailable";
                        MsgErroEscalacaoVisibility = true;
                    }
                }
                else
                {
                    EscalacaoVisibility = false;
                    MsgErroEscalacao = "Lineup unavailable";
                    MsgErroEscalacaoVisibility = true;
                }

                // The lineup timestamp is refreshed on every non-throwing path, including the
                // unavailable ones.
                DiaAtualEscalacao = $"{DateTime.Now:dd/MM}";
                HoraAtualEscalacao = $"{DateTime.Now:HH:mm}";
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DiaAtualEscalacao)));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HoraAtualEscalacao)));

                IsWorkingEscalacao = false;
            }
            catch (Exception ex)
            {
                // Hides the lineup area and shows the error; the formation flag keeps whatever
                // value it had.
                IsWorkingEscalacao = false;
                EscalacaoVisibility = false;
                MsgErroEscalacao = "Error loading match lineup";
                MsgErroEscalacaoVisibility = true;
            }
        }

        /// <summary>
        /// Sequential refresh for an already open match. Awaiting each step matters:
        /// EventosJogoAsync first updates the score and status inside Jogo, and DetalhesJogoAsync
        /// then receives the Jogo property rather than the argument, so its status and notification
        /// use the refreshed object. Standings are reloaded through a separate MainViewModel before
        /// the comparison is rebuilt. Exceptions are caught and discarded here.
        /// </summary>
        public async Task AtualizaDadosAsync(string campeonato, bool isOnline, Jogo jogo)
        {
            try
            {
                IsWorkingDetalhes = true;
                await EventosJogoAsync(campeonato, false, isOnline, jogo);
                // Passing the property means the status is computed from the values
                // EventosJogoAsync just copied in.
                await DetalhesJogoAsync(isOnline, Jogo);                
                await EscalacaoJogoAsync(campeonato, false, isOnline, jogo);
                // A new MainViewModel is used here, so its loaded standings stay separate from the
                // _MainViewModel field.
                var mainViewModel = new MainViewModel();
                await mainViewModel.BuscaClassificacaoAsync(campeonato, true, isOnline, true);
                ObservableCollection<Time> classificacao = mainViewModel.Classificacao;
                // The comparison uses the standings just loaded, matching teams by the jogo
                // argument's T1 and T2.
                await ComparacaoTimesAsync(false, isOnline, classificacao, jogo);
                IsWorkingDetalhes = false;
            }
            catch (Exception ex)
            {
            } 
        }

        /// <summary>
        /// Fetches the alert text for the selected championship and hands the parsed object to
        /// CarregaDadosMensagemAlerta. An empty response leaves the banner as it was, and parse or
        /// network exceptions are discarded.
        /// </summary>
        public async Task BuscaDadosMensagemAlerta() 
        {
            try
            {
                string campeonato = await _MainViewModel.BuscaCampeonatoSettingAsync();
                string mensagemAlertasOnline = await new UtilDataService().BuscaMensagensAlertasOnlineAsync(campeonato);

                if (!string.IsNullOrEmpty(mensagemAlertasOnline))
                {
                    JObject MensagemAlerta = JObject.Parse(mensagemAlertasOnline);
                    CarregaDadosMensagemAlerta(MensagemAlerta);
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Copies the "alertJogo" object's five keys into the banner properties. If the object or
        /// the key is missing, nothing changes.
        /// </summary>
        private void CarregaDadosMensagemAlerta(JObject obj)
        {
            try
            {
                if (obj != null) 
                {
                    var alertJogoObj = obj["alertJogo"];
                    
                    if (alertJogoObj != null)
                    {
                        // The bool cast throws when "visible" is missing or null, and the catch
                        // below discards it. Because this line runs first, none of the five banner
                        // values change in that case; the string casts below give null for absent
                        // keys.
                        VisibilityMensagemJogo = (bool)alertJogoObj["visible"];
                        MensagemJogo = (string)alertJogoObj["mensagem"];
                        LinkJogo = (string)alertJogoObj["link"];
                        CorMensagemJogo = (string)alertJogoObj["corFonte"];
                        CorBackgroundMensagemJogo = (string)alertJogoObj["corBackground"];
                    }
                }                
            }
            catch (Exception ex)
            {

            }

        }

        #endregion

        #region properties
        /// <summary>
        /// The match shown on the screen. EventosJogoAsync changes fields inside it directly, which
        /// this setter does not see, so it raises the notification itself.
        /// </summary>
        public Jogo Jogo
        {
            get { return _jogo; }
            set
            {
                _jogo = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Jogo)));
            }
        }
        /// <summary>
        /// Like every setter here, it notifies even when the same value is assigned again.
        /// </summary>
        public Comparativo Comparativo
        {
            get { return _comparativo; }
            set
            {
                _comparativo = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Comparativo)));
            }
        }
        /// <summary>
        /// Rebuilt as a new collection on each successful event load, and left as it was when
        /// loading fails.
        /// </summary>
        public ObservableCollection<Evento> Eventos
        {
            get { return _eventos; }
            set
            {
                _eventos = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Eventos)));
            }
        }
        /// <summary>
        /// Holds the first element of the fetched "lineups" array, and EscalacaoVisitante the
        /// second.
        /// </summary>
        public Lineups EscalacaoLocal
        {
            get { return _escalacaoLocal; }
            set
            {
                _escalacaoLocal = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EscalacaoLocal)));
            }
        }
        public Lineups EscalacaoVisitante
        {
            get { return _escalacaoVisitante; }
            set
            {
                _escalacaoVisitante = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EscalacaoVisitante)));
            }
        }
        /// <summary>
        /// Always eleven rows when built.
        /// </summary>
        public ObservableCollection<EscalacaoJogador> Titulares
        {
            get { return _titulares; }
            set
            {
                _titulares = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Titulares)));
            }
        }
        /// <summary>
        /// Twelve rows when both teams list substitutes, otherwise empty after a load.
        /// </summary>
        public ObservableCollection<EscalacaoJogador> Reservas
        {
            get { return _reservas; }
            set
            {
                _reservas = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Reservas)));
            }
        }
        /// <summary>
        /// Set to one of the fixed texts by EventosJogoAsync, and shown only while
        /// MsgErroEventosVisibility is true.
        /// </summary>
        public string MsgErroEventos
        {
            get { return _msgErroEventos; }
            set
            {
                _msgErroEventos = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MsgErroEventos)));
            }
        }
        public bool MsgErroEventosVisibility
        {
            get { return _msgErroEventosVisibility; }
            set
            {
                _msgErroEventosVisibility = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MsgErroEventosVisibility)));
            }
        }        
        public string MsgErroEscalacao
        {
            get { return _msgErroEscalacao; }
            set
            {
                _msgErroEscalacao = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MsgErroEscalacao)));
            }
        }
        public bool MsgErroEscalacaoVisibility
        {
            get { return _msgErroEscalacaoVisibility; }
            set
            {
                _msgErroEscalacaoVisibility = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MsgErroEscalacaoVisibility)));
            }
        }
        /// <summary>
        /// Set true at the start of each lineup load and false on every path that shows the lineup
        /// message.
        /// </summary>
        public bool EscalacaoVisibility
        {
            get { return _escalacaoVisibility; }
            set
            {
                _escalacaoVisibility = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EscalacaoVisibility)));
            }
        }
        /// <summary>
        /// Set false only when both formations are empty.
        /// </summary>
        public bool EsquemaTaticoVisibility
        {
            get { return _esquemaTaticoVisibility; }
            set
            {
                _esquemaTaticoVisibility = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(EsquemaTaticoVisibility)));
            }
        }
        /// <summary>
        /// Busy flag for the details section; AtualizaDadosAsync also sets it around the full
        /// refresh.
        /// </summary>
        public bool IsWorkingDetalhes
        {
            get { return _isWorkingDetalhes; }
            set
            {
                _isWorkingDetalhes = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsWorkingDetalhes)));
            }
        }
        public bool IsWorkingEventos
        {
            get { return _isWorkingEventos; }
            set
            {
                _isWorkingEventos = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsWorkingEventos)));
            }
        }
        public bool IsWorkingEscalacao
        {
            get { return _isWorkingEscalacao; }
            set
            {
                _isWorkingEscalacao = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsWorkingEscalacao)));
            }
        }
        /// <summary>
        /// Written only by ComparacaoTimesAsync after both teams are found in the standings.
        /// </summary>
        public string DiaAtualDetalhes
        {
            get { return _diaAtualDetalhes; }
            set
            {
                _diaAtualDetalhes = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DiaAtualDetalhes)));
            }
        }
        public string DiaAtualEventos
        {
            get { return _diaAtualEventos; }
            set
            {
                _diaAtualEventos = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DiaAtualEventos)));
            }
        }
        public string DiaAtualEscalacao
        {
            get { return _diaAtualEscalacao; }
            set
            {
                _diaAtualEscalacao = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DiaAtualEscalacao)));
            }
        }
        /// <summary>
        /// Paired with DiaAtualDetalhes and set in the same step.
        /// </summary>
        public string HoraAtualDetalhes
        {
            get { return _horaAtualDetalhes; }
            set
            {
                _horaAtualDetalhes = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HoraAtualDetalhes)));
            }
        }
        public string HoraAtualEventos
        {
            get { return _horaAtualEventos; }
            set
            {
                _horaAtualEventos = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HoraAtualEventos)));
            }
        }
        public string HoraAtualEscalacao
        {
            get { return _horaAtualEscalacao; }
            set
            {
                _horaAtualEscalacao = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HoraAtualEscalacao)));
            }
        }
        /// <summary>
        /// Taken from the "visible" key of the alert object.
        /// </summary>
        public bool VisibilityMensagemJogo
        {
            get { return _visibilityMensagemJogo; }
            set
            {
                _visibilityMensagemJogo = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(VisibilityMensagemJogo)));
            }
        }
        public string MensagemJogo
        {
            get { return _mensagemJogo; }
            set
            {
                _mensagemJogo = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MensagemJogo)));
            }
        }
        /// <summary>
        /// Taken from the "link" key; null if the key is absent.
        /// </summary>
        public string LinkJogo
        {
            get { return _linkJogo; }
            set
            {
                _linkJogo = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LinkJogo)));
            }
        }
        public string CorMensagemJogo
        {
            get { return _corMensagemJogo; }
            set
            {
                _corMensagemJogo = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CorMensagemJogo)));
            }
        }
        /// <summary>
        /// Taken from the "corBackground" key as raw text, alongside CorMensagemJogo from
        /// "corFonte".
        /// </summary>
        public string CorBackgroundMensagemJogo
        {
            get { return _corBackgroundMensagemJogo; }
            set
            {
                _corBackgroundMensagemJogo = value;
                // Notify
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CorBackgroundMensagemJogo)));
            }
        }
        #endregion
    }
}
