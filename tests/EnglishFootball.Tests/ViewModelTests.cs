/*
 * Runs the view models directly against the feeds that StorageTest points DataConstants at, each
 * test in a fresh local folder. Online loads write their cache file without awaiting it. Tests
 * therefore wait for the file with Until before a second view model reads the same data offline
 * and must show the same rows. The match tests build a main screen's table and round 17 first,
 * because JogoViewModel takes both from it. Expected dates and date-based statuses are computed
 * from the clock, as the view models compute them.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EnglishFootball.Core.ViewModel;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EnglishFootball.Tests
{
    /// <summary>One test a job, through the view models as the app calls them.</summary>
    public class ViewModelTests : StorageTest
    {
        [Fact]
        public async Task Standings_OnlineTableIsShownAndCached_ThenReadBackOfflineWithItsStamp()
        {
            var online = new MainViewModel();
            // The third argument true reads the feed and false reads the cache, as the online and
            // offline halves of this test use it.
            await online.BuscaClassificacaoAsync("primeiraDivisao", false, true);

            Assert.Equal(20, online.Classificacao.Count);
            // The table keeps the percentage bare; the team and match screens append "%".
            Assert.Equal(("Arsenal", 44, "86"), (online.Classificacao[0].N, online.Classificacao[0].P, online.Classificacao[0].AP));
            Assert.False(online.IsWorkingClassificacao);

            var file = Local("classificacaoPrimeiraDivisao.json");
            // The cache write is not awaited, so the test waits for a non-empty file before
            // editing it.
            await Until(() => File.Exists(file) && File.ReadAllText(file).Length > 0);
            // Age the cached stamp, as a cache written days ago would hold it.
            var stamp = DateTime.Now.AddDays(-3).AddHours(-5);
            var cache = JObject.Parse(File.ReadAllText(file));
            // A stamp three days and five hours old goes back into "atualizacao"; the offline read
            // must report it.
            cache["atualizacao"] = stamp;
            File.WriteAllText(file, cache.ToString());

            var offline = new MainViewModel();
            await offline.BuscaClassificacaoAsync("primeiraDivisao", false, false);

            Assert.Equal(online.Classificacao.Select(t => t.N), offline.Classificacao.Select(t => t.N));
            // Day as dd/MM and time as HH:mm, both taken from the cached stamp.
            Assert.Equal(string.Format("{0:dd/MM}", stamp), offline.DiaAtualClassificacao);
            Assert.Equal(string.Format("{0:HH:mm}", stamp), offline.HoraAtualClassificacao);
        }

        [Fact]
        public async Task Matchday_CurrentRoundFromConfig_WithDisplayRules_CachedOneFilePerRound()
        {
            var vm = new MainViewModel();
            // Not awaited; IsWorkingJogos is polled instead. A null round makes it take the
            // current round from the config, here 17.
            vm.CarregaJogosAsync("primeiraDivisao", null, true);
            await Until(() => !vm.IsWorkingJogos);

            Assert.Equal("matchday 17", vm.TxtRodada);
            Assert.Equal(17, vm.IdRodada);
            Assert.Equal(10, vm.Jogos.Count);

            var arsenal = vm.Jogos[0];
            var kickoff = Kickoff("2026-12-12T17:30:00");
            Assert.Equal(("Arsenal", "Chelsea", "Holloway Arena", 4), (arsenal.Et1, arsenal.T2, arsenal.L, arsenal.S));
            // The feed's date is shown in local time, so the expected values go through Kickoff.
            Assert.Equal(string.Format("{0:ddd, dd/MM}", kickoff), arsenal.Dj);
            Assert.Equal(string.Format("{0:HH:mm}", kickoff), arsenal.Hj);

            // No status in the feed: finished once now is past kick-off + 4 h, otherwise Null (0).
            foreach (var (i, dt) in new[] { (4, "2026-12-12T15:00:00"), (5, "2027-01-10T15:00:00") })
                Assert.Equal(DateTime.Now > Kickoff(dt).AddHours(4) ? 4 : 0, vm.Jogos[i].S);

            // A game with no date shows "Undefined" for day and time and gets status 0.
            var noDate = vm.Jogos[6];
            Assert.Equal(("Undefined", "Undefined", 0), (noDate.Dj, noDate.Hj, noDate.S));
            // A 23:59 kick-off keeps its day but shows "Undefined" for the time.
            var lateKickoff = vm.Jogos[7];
            Assert.Equal(string.Format("{0:ddd, dd/MM}", Kickoff("2026-12-14T23:59:00")), lateKickoff.Dj);
            Assert.Equal("Undefined", lateKickoff.Hj);
            Assert.Equal("Undefined", vm.Jogos[8].L);

            // One cache file per round, named from the lower-cased league key and the round
            // number.
            Assert.True(File.Exists(Local("primeiradivisao_rodada_17.json")));
            // Loading round 18 moves TxtRodada and IdRodada on and adds its own file, while round
            // 17's file stays.
            await vm.BuscaJogosAsync("primeiraDivisao", vm.IdRodada + 1, true, true);
            Assert.Equal(("matchday 18", 18), (vm.TxtRodada, vm.IdRodada));
            await Until(() => File.Exists(Local("primeiradivisao_rodada_18.json")));
            Assert.True(File.Exists(Local("primeiradivisao_rodada_17.json")));

            // Offline: the cached config names the matchday, read from its cache file.
            var offline = new MainViewModel();
            // Offline with a null round, the round comes from the cached config and the games from
            // the round 17 file.
            offline.CarregaJogosAsync("primeiraDivisao", null, false);
            await Until(() => !offline.IsWorkingJogos);
            Assert.Equal("matchday 17", offline.TxtRodada);
            Assert.Equal(vm.Jogos.Count, offline.Jogos.Count);
            Assert.Equal("Arsenal", offline.Jogos[0].T1);
        }

        [Fact]
        public async Task Scorers_CrestPhotoAndVisibilityRules_Cached()
        {
            var vm = new MainViewModel();
            await vm.BuscaArtilheirosAsync("primeiraDivisao", false, true);

            Assert.Equal(15, vm.Jogadores.Count);
            var top = vm.Jogadores[0];
            Assert.Equal(("Liverpool", true), (top.EscudoTime, top.TimeVisibility));
            // The photo URL is built from the team name and the player name, spaces kept, ending
            // in .png.
            Assert.Equal("https://storage.example/json/elenco/fotos/Liverpool/Ben Eccles.png", top.Foto);
            // Visibilities are strings: the top row shows goals and collapses both card columns.
            Assert.Equal(("Visible", "Collapsed", "Collapsed"), (top.GolVisibility, top.CartaoAmareloVisibility, top.CartaoVermelhoVisibility));
            var noTeam = vm.Jogadores.Single(j => j.NM == "Luke Radcliffe");
            // A scorer with no team gets the "_blankEscudo" crest, has the team hidden, and uses
            // that crest as the photo folder.
            Assert.Equal(("_blankEscudo", false), (noTeam.EscudoTime, noTeam.TimeVisibility));
            Assert.Equal("https://storage.example/json/elenco/fotos/_blankEscudo/Luke Radcliffe.png", noTeam.Foto);

            await Until(() => File.Exists(Local("artilhariaPrimeiraDivisao.json")));
            var offline = new MainViewModel();
            await offline.BuscaArtilheirosAsync("primeiraDivisao", false, false);
            // Offline names come back in the same order as online.
            Assert.Equal(vm.Jogadores.Select(j => j.NM), offline.Jogadores.Select(j => j.NM));
        }

        [Fact]
        public async Task News_TitlesCutTo75PlusDotsOver80_Cached()
        {
            var vm = new MainViewModel();
            await vm.BuscaNoticiasAsync("primeiraDivisao", false, true);

            Assert.Equal(8, vm.Noticias.Count);
            const string exactly80 = "Arsenal edge Chelsea in a tense London derby to stay top heading into Christmas.";
            const string longer = "Manchester United are preparing a January bid for a highly rated young centre-back from the Championship";
            // A title of exactly 80 characters is kept whole.
            Assert.Equal(exactly80, vm.Noticias[0].T);
            // Over 80 characters, the first 75 plus "..." are kept, 78 in all.
            Assert.Equal(longer.Substring(0, 75) + "...", vm.Noticias[1].T);
            Assert.Equal("Liverpool sweat onkey midfielder", vm.Noticias[2].T);
            // News dates are local, formatted "ddd, d MMM, HH:mm".
            Assert.Equal(string.Format("{0:ddd, d MMM, HH:mm}", Kickoff("2026-12-13T09:15:00")), vm.Noticias[0].D);
            Assert.True(vm.Noticias[3].ImageVisibility);

            await Until(() => File.Exists(Local("noticiasPrimeiraDivisao.json")));
        }

        [Fact]
        public async Task HomeAlertBanner_ComesFromTheLeagueInSettings()
        {
            // The saved league is "segundaDivisao", so the banner text, link and colours are that
            // league's.
            WriteLocal("settings.json", Settings("segundaDivisao", "Leeds", "leeds"));
            var vm = new MainViewModel();
            await vm.BuscaDadosMensagemAlerta();

            Assert.True(vm.VisibilityMensagemHome);
            Assert.Equal("Championship matchday 17: scores and table updated live", vm.MensagemHome);
            Assert.Equal("https://news.example/championship/live", vm.LinkHome);
            // Both colours come back as hex strings.
            Assert.Equal(("#FFFFFF", "#012169"), (vm.CorMensagemHome, vm.CorBackgroundMensagemHome));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public async Task LeagueSetting_UpdateKeepsTheOtherKeys(bool withPopupKey)
        {
            var settings = JObject.Parse(Settings("primeiraDivisao", "Leeds", "leeds"));
            // Without the popup key, the update must not add it, and both sides then give null.
            if (!withPopupKey) settings.Remove("mostrouPopupEscolhaTime");
            WriteLocal("settings.json", settings.ToString());
            var vm = new MainViewModel();

            // True when the file exists and holds a league to change.
            Assert.True(await vm.AtualizaArquivoCampeonatoAsync("segundaDivisao"));

            Assert.Equal("segundaDivisao", await vm.BuscaCampeonatoSettingAsync());
            var saved = JObject.Parse(File.ReadAllText(Local("settings.json")));
            foreach (var key in new[] { "timeFavorito", "escudoTime", "alertaGol", "alertaGeralMeuTime", "alertaGeral", "mostrouPopupEscolhaTime" })
                Assert.Equal(settings[key]?.ToString(), saved[key]?.ToString());
        }

        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("{'timeFavorito':'Leeds'}")]
        public async Task LeagueSetting_MissingEmptyOrWithoutLeague_FallsBackToPremierLeague(string settings)
        {
            // null writes no file; "" writes an empty one.
            if (settings != null) WriteLocal("settings.json", settings);
            var vm = new MainViewModel();

            Assert.Equal("primeiraDivisao", await vm.BuscaCampeonatoSettingAsync());
            // In all three cases the update reports false.
            Assert.False(await vm.AtualizaArquivoCampeonatoAsync("segundaDivisao"));
        }

        [Fact]
        public async Task Team_WithNothingCached_ShowsDetailsGamesAndSquad()
        {
            var vm = new DetalhesViewModel();
            // LoadData starts the details, games and squad loads, each with its own working flag.
            await vm.LoadData("Arsenal");
            await Until(() => !vm.IsWorkingDetalhes && !vm.IsWorkingJogos && !vm.IsWorkingElenco);

            Assert.NotNull(vm.Detalhes);
            // The details get "86%" and the place text, while the table row underneath keeps "86".
            Assert.Equal(("Arsenal", "1º colocado", "Arsenal", "86%"), (vm.Detalhes.N, vm.Detalhes.NC, vm.Detalhes.Escudo, vm.Detalhes.AP));
            Assert.Equal("86", vm.Classificacao[0].AP);

            // Upcoming games come first, rounds 18 and 19, and only the first shows its venue.
            Assert.Equal("upcoming", vm.TxtRodada);
            Assert.Equal(new[] { "matchday 18", "matchday 19" }, vm.JogosTime.Select(j => j.NR));
            var next = vm.JogosTime[0];
            Assert.Equal(("Liverpool", "Arsenal", 18), (next.T1, next.T2, next.IdR));
            Assert.Equal(string.Format("{0:ddd, dd/MM}", Kickoff("2026-12-19T12:30:00")), next.Dj);
            Assert.Equal(string.Format("{0:HH:mm}", Kickoff("2026-12-19T12:30:00")), next.Hj);
            Assert.Equal(("Visible", "Collapsed"), (next.LVisibility, vm.JogosTime[1].LVisibility));

            Assert.Equal(23, vm.Elenco.Count);
            Assert.Equal("https://fotos-storage.example/json/elenco/fotos/Arsenal/Liam Lumb.png", vm.Elenco[0].Foto);
            // Both the team's cache and the table cache get written.
            await Until(() => File.Exists(Local("Arsenal.json")) && File.Exists(Local("classificacaoPrimeiraDivisao.json")));

            // Previous games list the newest round first.
            await vm.BuscaJogosAnterioresAsync(false, true, "Arsenal");
            Assert.Equal("previous", vm.TxtRodada);
            Assert.Equal(new[] { 16, 15 }, vm.JogosTime.Select(j => j.IdR));
            Assert.Equal(("Everton", "Arsenal"), (vm.JogosTime[0].T1, vm.JogosTime[0].T2));
        }

        [Fact]
        public async Task CorruptCache_TableAndTeamLoadingIndicatorsClear()
        {
            // Both caches hold a lone "{", which can't be parsed as JSON.
            WriteLocal("classificacaoPrimeiraDivisao.json", "{");
            WriteLocal("Arsenal.json", "{");

            var main = new MainViewModel();
            await main.BuscaClassificacaoAsync("primeiraDivisao", false, true);
            // The working flag still goes false after the failed read.
            Assert.False(main.IsWorkingClassificacao);

            var team = new DetalhesViewModel();
            await team.LoadData("Arsenal");
            // The team's flags clear too; otherwise Until throws TimeoutException after 5 s.
            await Until(() => !team.IsWorkingDetalhes && !team.IsWorkingElenco);
        }

        /// <summary>The table and matchday 17 as the main screen holds them when a game is tapped.</summary>
        static async Task<MainViewModel> MainScreen()
        {
            var main = new MainViewModel();
            // Table and round 17 are both loaded from the feed.
            await main.BuscaClassificacaoAsync("primeiraDivisao", true, true);
            await main.BuscaJogosAsync("primeiraDivisao", 17, true, true);
            return main;
        }

        static async Task<JogoViewModel> OpenMatch(MainViewModel main, int game)
        {
            var vm = new JogoViewModel();
            // The match screen takes the table for its comparison and the tapped game.
            await vm.LoadData(main.Classificacao, main.Jogos[game]);
            // Waits for all three of the match's loads to finish.
            await Until(() => !vm.IsWorkingDetalhes && !vm.IsWorkingEventos && !vm.IsWorkingEscalacao);
            return vm;
        }

        [Fact]
        public async Task Match_StatusComparisonEventsAndLineups()
        {
            var vm = await OpenMatch(await MainScreen(), 0);

            Assert.Equal("match finalized", vm.Jogo.Status);

            var c = vm.Comparativo;
            // For each side the comparison holds the name, the place and other table values, with
            // the percentage carrying its "%".
            Assert.Equal(("Arsenal", 1, 44, "86%"), (c.NT1, c.CT1, c.PT1, c.APT1));
            Assert.Equal(("Chelsea", 4, 18, "65%"), (c.NT2, c.CT2, c.SGT2, c.APT2));

            Assert.False(vm.MsgErroEventosVisibility);
            // Nine event rows; each row has a team-1 half and a team-2 half, and the unused half
            // stays null.
            Assert.Equal(9, vm.Eventos.Count);
            var goal = vm.Eventos[0];
            // A goal shows the ball icon, the half and minute with a trailing space, the scorer,
            // and a shown assist line.
            Assert.Equal(("iconBall", "1º T | 23 min ", "Charlie Varley", "Asistencia: Harry Hargreaves", true),
                (goal.EventoT1, goal.MomentoEventoT1, goal.NomeJogadorT1, goal.NomeAssistenteT1, goal.EventoAssistenteVisibilityT1));
            Assert.Null(goal.EventoT2);
            var card = vm.Eventos[1];
            // A card has no assist line, and its visibility is false.
            Assert.Equal(("iconYellowCard", null, false), (card.EventoT2, card.NomeAssistenteT2, card.EventoAssistenteVisibilityT2));
            Assert.Null(card.EventoT1);
            Assert.Equal("penal fallado", vm.Eventos[2].NomeAssistenteT1);
            // Stoppage time is written as "(2+)" after the minute.
            Assert.Equal("1º T | 45 min (2+)", vm.Eventos[3].MomentoEventoT2);
            var sub = vm.Eventos[4];
            // A substitution uses the up icon as the event and puts the down icon and a second
            // name in the assist slot.
            Assert.Equal(("iconUp", "iconDown", "Finley Pendleton"), (sub.EventoT2, sub.EventoAssistenteT2, sub.NomeAssistenteT2));
            Assert.Equal("iconRedCard", vm.Eventos[8].EventoT2);

            Assert.True(vm.EscalacaoVisibility && vm.EsquemaTaticoVisibility);
            Assert.False(vm.MsgErroEscalacaoVisibility);
            Assert.Equal(("4-3-3", "4-2-3-1"), (vm.EscalacaoLocal.Formation, vm.EscalacaoVisitante.Formation));
            // Starters are paired row by row, home side first, both lists starting from number 1.
            Assert.Equal(11, vm.Titulares.Count);
            Assert.Equal((1, "Liam Lumb", 1, "Dean Greenhalgh"), (vm.Titulares[0].NumberT1, vm.Titulares[0].NameT1, vm.Titulares[0].NumberT2, vm.Titulares[0].NameT2));
            Assert.Equal(("Thomas Longbottom", "Bradley Barraclough"), (vm.Titulares[10].NameT1, vm.Titulares[10].NameT2));
            // 12 bench rows: Chelsea has 7 substitutes, Arsenal 9, the rest are blank.
            Assert.Equal(12, vm.Reservas.Count);
            Assert.Equal(("Bradley Brockbank", "Declan Holroyd"), (vm.Reservas[4].NameT1, vm.Reservas[4].NameT2));
            // Once the shorter bench runs out, only the other side's column has names.
            Assert.Equal(("Ashley Lowther", null), (vm.Reservas[8].NameT1, vm.Reservas[8].NameT2));
            Assert.Equal((null, null, null, null), (vm.Reservas[11].NumberT1, vm.Reservas[11].NameT1, vm.Reservas[11].NumberT2, vm.Reservas[11].NameT2));
        }

        [Theory]
        [InlineData(1, "1st time | 30' ", "Lineup unavailable")]          // empty events (status from the file), no lineup
        [InlineData(2, null, "Lineup unavailable")]                       // no events file (status by date), no lineup
        [InlineData(3, null, "Error loading match lineup")]               // a side with 9 starters
        public async Task Match_ErrorMessages(int game, string status, string lineupMessage)
        {
            // Games 1 to 3 of round 17 each fail in a different way.
            var vm = await OpenMatch(await MainScreen(), game);

            // Without a status from the feed, the status comes from the kick-off date under the
            // 110-minute rule that ByDate repeats.
            Assert.Equal(status ?? ByDate(vm.Jogo.Dt), vm.Jogo.Status);
            Assert.Equal(("No event for this match", true), (vm.MsgErroEventos, vm.MsgErroEventosVisibility));

            // An unavailable lineup and a faulty one both hide the lineup and show their message.
            Assert.Equal((lineupMessage, true, false), (vm.MsgErroEscalacao, vm.MsgErroEscalacaoVisibility, vm.EscalacaoVisibility));
        }
    }
}
