using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using EnglishFootball.Data;
using StorageServer;
using Xunit;

// The local storage folder (XDG_DATA_HOME) and DataConstants.StorageBaseUrl are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EnglishFootball.Tests
{
    /// <summary>One storage stand-in for the run; a fresh local storage folder for each test.</summary>
    public abstract class StorageTest : IDisposable
    {
        static readonly StorageHost Host = new StorageHost(StorageHost.FindStorageRoot());
        readonly string _home = Directory.CreateTempSubdirectory("englishfootball-tests-").FullName;

        protected StorageTest()
        {
            DataConstants.StorageBaseUrl = Host.BaseUrl;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _home);
        }

        /// <summary>A file in the app's local storage folder.</summary>
        protected string Local(string name) => Path.Combine(_home, "EnglishFootball", name);

        protected void WriteLocal(string name, string content)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Local(name)));
            File.WriteAllText(Local(name), content);
        }

        /// <summary>Waits for a fire-and-forget load or write.</summary>
        protected static async Task Until(Func<bool> done, int timeoutMs = 5000)
        {
            var clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.ElapsedMilliseconds > timeoutMs)
                    throw new TimeoutException("condition not met in " + timeoutMs + " ms");
                await Task.Delay(20);
            }
        }

        /// <summary>settings.json as UtilDroid.GravaArquivoTimeFavorito writes it.</summary>
        protected static string Settings(string campeonato, string time, string escudo) =>
            "{'updated':'" + DateTime.Now + "','campeonato':'" + campeonato + "','timeFavorito':'" + time +
            "','escudoTime':'" + escudo + "','alertaGol':true,'alertaGeralMeuTime':false,'alertaGeral':true,'mostrouPopupEscolhaTime':true}";

        /// <summary>Local display of a feed date, as the view models parse it.</summary>
        protected static DateTime Kickoff(string dt) => Convert.ToDateTime(dt).ToLocalTime();

        /// <summary>A status with no code, from the kick-off alone (110 minutes after it counts as finished).</summary>
        protected static string ByDate(string dt)
        {
            var kickoff = Kickoff(dt);
            return DateTime.Now <= kickoff ? "not started" : DateTime.Now > kickoff.AddMinutes(110) ? "match finalized" : "match in progress";
        }

        public void Dispose()
        {
            try { Directory.Delete(_home, true); } catch (IOException) { }
        }
    }
}
