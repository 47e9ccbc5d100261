/*
 * Drives the Android app end to end on a Device built from its Droid assembly. Each test saves or
 * leaves out settings.json in its own storage folder, launches, and then taps, flips switches or
 * picks menus. It reads back the screen text, the current activity, the saved settings,
 * notifications, shares, opened links and hub registrations. DeviceTest adds these helpers on top
 * of StorageTest's folder and feed setup. Its Dispose fails the test on any recorded crash before
 * tearing down. Pushes and registrations finish off the test thread, so those tests poll with
 * Until.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.StandIn;
using Android.Views;
using EnglishFootball.Core;
using Newtonsoft.Json.Linq;
using Plugin.InAppBilling;
using Xunit;

namespace EnglishFootball.Tests
{
    /// <summary>The app on the stand-in device, started from its MainLauncher as the phone starts it.</summary>
    public abstract class DeviceTest : StorageTest, IDisposable
    {
        /// <summary>
        /// xUnit builds a new test-class instance for each test, so every test gets its own Device,
        /// built from the assembly that holds the app's Setup type.
        /// </summary>
        protected readonly Device Phone = new Device(typeof(EnglishFootball.Droid.Setup).Assembly);

        /// <summary>Launches the app, over a saved settings.json when one is given (no first-run dialog then).</summary>
        protected void Launch(string settings = null)
        {
            // The file is written before Phone.Launch so the app finds it at start. The folder is
            // a fresh empty temp directory, so a null argument launches with no saved settings.
            if (settings != null) WriteLocal("settings.json", settings);
            Phone.Launch();
        }

        /// <summary>The screen's lines joined with " | ", as rows are shown.</summary>
        protected string Shown => string.Join(" | ", Phone.Screen().Split('\n').Select(l => l.Trim()));

        /// <summary>
        /// Null when no activity is current, through the ?. chain; otherwise only the type name, as
        /// compared with "MainView" and the other screen names.
        /// </summary>
        protected string Top => Phone.CurrentActivity?.GetType().Name;

        /// <summary>
        /// Re-reads and re-parses the file on every access, so it shows the latest write. It throws
        /// if settings.json has not been written, which is why a test expecting no file checks
        /// File.Exists instead.
        /// </summary>
        protected JObject Saved => JObject.Parse(File.ReadAllText(Local("settings.json")));

        /// <summary>A saved team with its three alert switches, as UtilDroid writes settings.json.</summary>
        protected static string Team(string name, string crest, bool gol, bool meuTime) =>
            Settings("primeiraDivisao", name, crest).Replace("'alertaGol':true", "'alertaGol':" + (gol ? "true" : "false"))
                .Replace("'alertaGeralMeuTime':false", "'alertaGeralMeuTime':" + (meuTime ? "true" : "false"));

        /// <summary>
        /// Hides StorageTest.Dispose with new. Because DeviceTest lists IDisposable again, the
        /// interface call that xUnit makes maps to this method. This method then calls base.Dispose
        /// to delete the folder.
        /// </summary>
        public new void Dispose()
        {
            // The crash check sits in try, so a failing assert still disposes the device and
            // removes the folder in finally.
            try { Assert.Empty(Phone.Crashes); }
            finally { Phone.Dispose(); base.Dispose(); }
        }
    }

    public class DeviceTests : DeviceTest
    {
        /// <summary>
        /// An underscore followed by the year and month as six digits, computed once per run. It is
        /// the month tag expected in the registration.
        /// </summary>
        static readonly string Month = "_" + string.Format("{0:yyyyMM}", DateTime.Now);

        [Fact]
        public void Start_SplashScreenShowsMainViewWithMatchdayStandingsAndScorers()
        {
            // Saves a league key and a favourite team, so the launch goes straight to the main
            // screen.
            Launch(Settings("primeiraDivisao", "Arsenal", "arsenal"));

            Assert.Equal("MainView", Top);
            // Screen() begins with a "== " header that names the activity and then its title.
            Assert.StartsWith("== MainView: Premier League", Phone.Screen());
            // Shown trims each screen line and joins them with " | ", so a row's fields can be
            // matched as one substring.
            Assert.Contains("matchday 17", Shown);
            var games = Phone.ListRows("list");
            Assert.Equal(10, games.Count);
            // Game rows use StatusDescConverter's short text for status 4 ("match finished"),
            // while the match screen shows Util's "match finalized".
            Assert.Contains("| <arsenal> | Arsenal | 2 | 1 | Chelsea | <chelsea> | match finished", games[0]);

            // Tabs are numbered from 0: games, then the table at 1, then scorers at 2.
            Phone.SwitchTab(1);
            var table = Phone.ListRows("list");
            Assert.Equal(20, table.Count);
            Assert.Equal("1 | <arsenal> | Arsenal | 44 | 17 | 14 | 2 | 1 | 32", table[0]);
            Assert.StartsWith("20 | <southampton> | Southampton | 5", table[19]);

            Phone.SwitchTab(2);
            var scorers = Phone.ListRows("list");
            Assert.StartsWith("1 |", scorers[0]);
            Assert.Contains("Ben Eccles", scorers[0]);
            Assert.EndsWith("| 14", scorers[0]);
            Assert.Contains("Jack Eccles", scorers[1]);
        }

        [Fact]
        public void Standings_TappedTeamOpensTeamScreenWithItsDetails()
        {
            Launch(Settings("primeiraDivisao", "Arsenal", "arsenal"));
            Phone.SwitchTab(1);
            // Row 2 is third place, which the team screen shows as "3º colocado".
            Phone.TapRow("list", 2);

            Assert.Equal("TimeActivity", Top);
            Assert.Equal("Liverpool", Phone.FindView<Android.Widget.TextView>("txttituloSelecaoView").Text);
            Assert.Contains("<liverpool> | Liverpool | 3º colocado | 35 | 16 | 11 | 2 | 3", Shown);
        }

        [Fact]
        public void Team_GameFromItsGamesTabComparesWithThePercentSignOnce()
        {
            Launch(Settings("primeiraDivisao", "Arsenal", "arsenal"));
            Phone.SwitchTab(1);
            Phone.TapRow("list", 0);
            // The table data holds the bare number "86"; the team screen appends the percent sign.
            Assert.Contains("| 86% |", Shown);

            Phone.SwitchTab(1);
            // The switch turns the games tab to previous games before its first row is tapped.
            Phone.Flip("swtJogosAnteriores");
            Phone.TapRow(0);

            Assert.Equal("JogoActivity", Top);
            Assert.Contains("| Arsenal |", Shown);
            Assert.Contains("| 86% |", Shown);
            // The match screen receives a value that the team screen already formatted, so a
            // second append would show here as "%%".
            Assert.DoesNotContain("%%", Shown);
        }

        [Fact]
        public void Matchday_TappedGameOpensMatchScreenForThatGame()
        {
            Launch(Settings("primeiraDivisao", "Arsenal", "arsenal"));
            Phone.TapRow("list", 1);

            Assert.Equal("JogoActivity", Top);
            Assert.Contains("<liverpool> | Liverpool | 0 | 0 | Everton | <everton> |", Shown);
            Assert.Contains("Stanley Road", Shown);

            // Resumed again, the alert banner still opens its link once a tap.
            Phone.LeaveAndReturn();
            // After pause and resume, one tap must record exactly one link, not two.
            Phone.Tap("txt_MensagemAlerta");
            Assert.Equal(new[] { "https://news.example/premierleague/commentary" }, Phone.OpenedLinks);
        }

        [Fact]
        public void Share_FinishedGameSharesItsResult()
        {
            Launch(Settings("primeiraDivisao", "Arsenal", "arsenal"));
            Phone.TapRow("list", 0);
            Phone.ChooseMenu("menu_compartilhar");

            // Result text with both names and the score, then hashtags; the second hashtag joins
            // both names with "x".
            Assert.Equal(new[] { "Match finalized! Arsenal 2 x 1 Chelsea! (Through https://apps.example/android) #EnglishFootball #ArsenalxChelsea" }, Phone.Shares);
        }

        [Fact]
        public async Task Settings_PickedTeamIsSavedWithItsCrest_AndLeavingNoneTurnsTeamAlertsOn()
        {
            // Saved with no team and both team alerts off, so any alert that is on afterwards was
            // turned on by the pick.
            Launch(Team("None", "_blankescudo", false, false));
            Phone.ChooseMenu("menu_configuracoes");
            Phone.Tap("cdvMeuTime");
            Assert.Equal("ListaTimesActivity", Top);
            // Finds the row by its exact shown text, crest and name, not by a fixed index.
            Phone.TapRow("lstTimes", Phone.ListRows("lstTimes").ToList().IndexOf("<liverpool> | Liverpool"));

            Assert.Equal("SettingsActivity", Top);
            Assert.Contains("[cdvMeuTime] <liverpool> | Liverpool", Shown);
            var saved = Saved;
            Assert.Equal(("Liverpool", "liverpool", "primeiraDivisao"), ((string)saved["timeFavorito"], (string)saved["escudoTime"], (string)saved["campeonato"]));
            // The pick turns the goal and team alerts on even though they were saved off.
            Assert.True((bool)saved["alertaGol"] && (bool)saved["alertaGeralMeuTime"] && (bool)saved["alertaGeral"]);
            // Registration runs in the background; Until polls every 20 ms for up to 5 s for
            // "gol_" plus the crest.
            await Until(() => Phone.HubRegistrations.Any(r => r.Tags.Contains("gol_liverpool")));
        }

        [Fact]
        public void Settings_WithTeamNone_TeamAlertSwitchGoesBackOff_AndGeneralAlertStaysAsSaved()
        {
            // This Replace, like the two inside Team, only takes effect because Settings writes
            // the exact substring it looks for.
            Launch(Team("None", "_blankescudo", false, false).Replace("'alertaGeral':true", "'alertaGeral':false"));
            Phone.ChooseMenu("menu_configuracoes");
            // With no team, flipping the goal alert is refused: the switch returns to off and a
            // toast asks for a team.
            Phone.Flip("swtAlertaGol");

            Assert.False(Phone.FindView<Android.Widget.CompoundButton>("swtAlertaGol").Checked);
            Assert.False(Phone.FindView<Android.Widget.CompoundButton>("swtAlertaGeral").Checked);
            Assert.Contains("Select your favorite team first!", Phone.Toasts);
            // Nothing was switched on, and the general alert keeps its saved false.
            Assert.Equal((false, false, false), ((bool)Saved["alertaGol"], (bool)Saved["alertaGeralMeuTime"], (bool)Saved["alertaGeral"]));
        }

        [Fact]
        public void Settings_WithNoSavedFile_GeneralAlertSwitchSavesWithNoTeam()
        {
            // With no settings file the first-run dialog opens, and Back closes it without saving.
            Launch();
            Phone.Back();
            Phone.ChooseMenu("menu_configuracoes");
            Phone.Flip("swtAlertaGeral");

            Assert.Contains("Updated preferences!", Phone.Toasts);
            // The save made by the flip carries the no-team values with all three alerts false.
            Assert.Equal(("None", "_blankescudo", false, false, false), ((string)Saved["timeFavorito"], (string)Saved["escudoTime"], (bool)Saved["alertaGol"], (bool)Saved["alertaGeralMeuTime"], (bool)Saved["alertaGeral"]));
        }

        [Fact]
        public async Task FirstRunDialog_DoneWithoutPickWarns_ThenPickAndDoneSavesTeamAndRegisters()
        {
            Launch();
            // Done with no pick shows the "Oops!" dialog and writes nothing.
            Phone.Tap("btnPronto");

            Assert.Contains("-- dialog: Oops!", Phone.Screen());
            Assert.False(File.Exists(Local("settings.json")));
            Phone.Tap("OK");
            Assert.NotNull(Phone.FindView("btnPronto"));

            // This team's crest maps to "segundaDivisao" in BuscaCampeonato, which the saved
            // league is checked against.
            Phone.TapRow("listView", Phone.ListRows("listView").ToList().IndexOf("<leeds> | Leeds"));
            Phone.Tap("btnPronto");

            Assert.Null(Phone.FindView("btnPronto"));
            var saved = Saved;
            Assert.Equal(("Leeds", "leeds", "segundaDivisao"), ((string)saved["timeFavorito"], (string)saved["escudoTime"], (string)saved["campeonato"]));
            Assert.True((bool)saved["alertaGol"] && (bool)saved["alertaGeralMeuTime"] && (bool)saved["mostrouPopupEscolhaTime"]);
            // The team tag is an underscore followed by the crest.
            await Until(() => Phone.HubRegistrations.Any(r => r.Tags.Contains("_leeds")));
        }

        [Fact]
        public async Task FirstRunDialog_NotNowSavesNoneWithGeneralAlertsOn()
        {
            Launch();
            Phone.Tap("btnAgoraNao");

            Assert.Null(Phone.FindView("btnAgoraNao"));
            var saved = Saved;
            Assert.Equal(("None", "_blankescudo", "primeiraDivisao"), ((string)saved["timeFavorito"], (string)saved["escudoTime"], (string)saved["campeonato"]));
            Assert.Equal((false, false, true, true), ((bool)saved["alertaGol"], (bool)saved["alertaGeralMeuTime"], (bool)saved["alertaGeral"], (bool)saved["mostrouPopupEscolhaTime"]));
            // The league tag is registered, but no tag for the blank crest.
            await Until(() => Phone.HubRegistrations.Any(r => r.Tags.Contains("primeiraDivisao") && !r.Tags.Contains("_blankescudo")));
        }

        [Fact]
        public async Task PushRegistration_NewTokenRegistersTheTagsOfTheSavedSettings()
        {
            Launch(Team("Arsenal", "arsenal", true, true));
            await Until(() => Phone.HubRegistrations.Count > 0);

            var registration = Assert.Single(Phone.HubRegistrations);
            Assert.Equal(MyConstants.NotificationHubName, registration.Hub);
            // Only the token's presence is checked, not its value.
            Assert.False(string.IsNullOrEmpty(registration.Token));
            // "1": the manifest's versionCode, added whole as it has one digit; RegisterTags adds the month and "geral" again.
            Assert.Equal(new[] { Month, "1", "primeiraDivisao", "_arsenal", "gol_arsenal", "geral_arsenal", "geral", Month, "geral" }, registration.Tags);
        }

        /// <summary>
        /// Each case gives push data as key=value pairs joined by ';', then the expected channel,
        /// the landing screen and a text that screen must show.
        /// </summary>
        [Theory]
        [InlineData("tpmsg=news;urlnews=https://news.example/derby;msg=Arsenal win the derby;title=News", "Notícias", "NoticiaItemActivity", "txtTituloNoticia: Arsenal win the derby | webView: web page https://news.example/derby")]
        [InlineData("tpmsg=gameAlerts;teams=Arsenal, Chelsea;msg=Goal!;title=Arsenal 2 x 1 Chelsea", "Notificações de gols", "JogoActivity", "<arsenal> | Arsenal | 2 | 1 | Chelsea | <chelsea> | match finalized")]
        [InlineData("tpmsg=lineups;teams=Chelsea,Arsenal;msg=Lineups are out;title=Lineups", "Notificações de gols", "MainView", "matchday 17")]
        [InlineData("tpmsg=classificaoRodada;teams=Liverpool;msg=Matchday over;title=Standings", "Notificações de fim da rodada", "TimeActivity", "txttituloSelecaoView: Liverpool")]
        [InlineData("tpmsg=promo;msg=Season review;title=English Football", "Notificações gerais", "MainView", "matchday 17")]
        public void PushReception_NotificationOpensTheScreenOfItsType(string data, string channel, string screen, string shown)
        {
            Launch(Settings("primeiraDivisao", "Arsenal", "arsenal"));
            // The About screen is opened first, so landing on MainView proves the notification
            // navigated there.
            Phone.ChooseMenu("menu_sobre");
            // Split('=', 2) cuts each pair at its first '=' only, so a value that contains '='
            // stays whole.
            Phone.DeliverPush(data.Split(';').Select(p => p.Split('=', 2)).ToDictionary(p => p[0], p => p[1]));

            // One push makes exactly one notification, on the channel for its tpmsg.
            var notification = Assert.Single(Phone.Notifications);
            Assert.Equal(channel, notification.Channel);
            Phone.OpenNotification(0);

            Assert.Equal(screen, Top);
            Assert.Contains(shown, Shown);
        }

        [Fact]
        public void PushReception_ExternalLinkOpensTheLink_AndANotificationBodyOpensMainView()
        {
            Launch(Settings("primeiraDivisao", "Arsenal", "arsenal"));
            Phone.ChooseMenu("menu_sobre");
            Phone.DeliverPush(new System.Collections.Generic.Dictionary<string, string> { ["tpmsg"] = "externalLink", ["link"] = "https://tickets.example/", ["msg"] = "Tickets", ["title"] = "Tickets" });
            Phone.OpenNotification(0);
            Assert.Equal(new[] { "https://tickets.example/" }, Phone.OpenedLinks);
            // An externalLink push opens its link and leaves the app where it was.
            Assert.Equal("SobreActivity", Top);

            // A push with only a body gets the app name as its title and opens MainView.
            Phone.DeliverPushNotification("Kick-off in one hour");
            var notification = Assert.Single(Phone.Notifications);
            Assert.Equal(("EnglishFootball", "Kick-off in one hour"), (notification.Title, notification.Text));
            Phone.OpenNotification(0);
            Assert.Equal("MainView", Top);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Ads_UnpaidRequestsBannerAndInterstitial_PaidRequestsNoneAndHidesBanner(bool paid)
        {
            // The purchase list is static: it is filled before Launch, so the app sees the
            // purchase at start, and cleared in finally so other tests run unpaid.
            if (paid) CrossInAppBilling.TestOnlyPurchasedProductIds.Add(MyConstants.productIdRemoveAnuncioParaSempre);
            try { Launch(Settings("primeiraDivisao", "Arsenal", "arsenal")); }
            finally { CrossInAppBilling.TestOnlyPurchasedProductIds.Clear(); }

            // Distinct and sorted, so repeats and order don't matter.
            Assert.Equal(paid ? new string[0] : new[] { "banner", "interstitial" }, Phone.AdRequests.Distinct().OrderBy(a => a));
            // Paid hides the banner view with Gone; unpaid leaves it Visible.
            Assert.Equal(paid ? ViewStates.Gone : ViewStates.Visible, Phone.FindView("adView").Visibility);
        }

        [Fact]
        public void About_SocialCardOpensItsPage_FeedbackCardWritesAnEmail()
        {
            Launch(Settings("primeiraDivisao", "Arsenal", "arsenal"));
            Phone.ChooseMenu("menu_sobre");
            Assert.Equal("SobreActivity", Top);

            Phone.Tap("cdvInstagram");
            Phone.Tap("cdvFeedback");

            // Each card tap records exactly one page or one email, and nothing else.
            Assert.Equal(new[] { "https://instagram.com/sinngasoftware" }, Phone.OpenedLinks);
            Assert.Equal(new[] { "suporte@dalteto.com" }, Phone.Emails);
        }
    }
}
