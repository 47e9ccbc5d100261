/*
 * Each theory case picks one service call by its inline string. The online case reads names that
 * no stored file has and expects null. The offline case writes "{}" under the cache name, then
 * reads with a known league key and with an unknown one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EnglishFootball.Data;
using Xunit;

namespace EnglishFootball.Tests
{
    /// <summary>The Data services' null paths: a missing file online, an unknown league offline.</summary>
    public class DataServiceTests : StorageTest
    {
        [Theory]
        [InlineData("jogo")]
        [InlineData("escalacao")]
        [InlineData("rodada")]
        [InlineData("elenco")]
        public async Task Online_MissingFile_IsNull(string file)
        {
            // The discard arm also takes "elenco", so a new inline case needs its own arm or it
            // will quietly test the squad read.
            var read = file switch
            {
                "jogo" => new JogoDetalhesDataService().BuscaJogoOnlineAsync("primeiraDivisao", "nobody_x_nobody"),
                "escalacao" => new JogoDetalhesDataService().BuscaEscalacaoJogoOnlineAsync("segundaDivisao", "nobody_x_nobody"),
                "rodada" => new JogosDataService().BuscaJogosOnlineAsync("primeiraDivisao", 99),
                _ => new EstatisticasDataService().BuscaElencoTimeOnlineAsync("Nobody"),
            };
            Assert.Null(await read);
        }

        /// <summary>
        /// The keys match the offline theory's InlineData, and each one maps a cache file name to
        /// the read that returns that file for the league key it is given. The round file carries
        /// 17, matching the round passed to BuscaJogosOfflineAsync.
        /// </summary>
        static readonly Dictionary<string, Func<string, Task<string>>> OfflineReads = new()
        {
            ["classificacaoPrimeiraDivisao.json"] = l => new ClassificacaoDataService().BuscaClassificacaoOfflineAsync(l),
            ["artilhariaPrimeiraDivisao.json"] = l => new EstatisticasDataService().BuscaArtilheirosOfflineAsync(l),
            ["noticiasPrimeiraDivisao.json"] = l => new NoticiasDataService().BuscaNoticiaOfflineAsync(l),
            ["_configPrimeiraDivisao.json"] = l => new JogosDataService().BuscaConfigOfflineAsync(l),
            ["primeiradivisao_rodada_17.json"] = l => new JogosDataService().BuscaJogosOfflineAsync(l, 17),
            ["rodadasProximasPrimeiraDivisao.json"] = l => new JogosDataService().BuscaRodadasProximasOfflineAsync(l),
            ["rodadasAnterioresPrimeiraDivisao.json"] = l => new JogosDataService().BuscaRodadasAnterioresOfflineAsync(l),
        };

        [Theory]
        [InlineData("classificacaoPrimeiraDivisao.json")]
        [InlineData("artilhariaPrimeiraDivisao.json")]
        [InlineData("noticiasPrimeiraDivisao.json")]
        [InlineData("_configPrimeiraDivisao.json")]
        [InlineData("primeiradivisao_rodada_17.json")]
        [InlineData("rodadasProximasPrimeiraDivisao.json")]
        [InlineData("rodadasAnterioresPrimeiraDivisao.json")]
        public async Task Offline_UnknownLeague_IsNull_EvenWithTheFileCached(string cacheFile)
        {
            // Writing "{}" first, and reading it back for the known league, shows that the null
            // from the unknown league comes from the league check, not from a missing cache file.
            WriteLocal(cacheFile, "{}");

            Assert.Equal("{}", await OfflineReads[cacheFile]("primeiraDivisao"));
            Assert.Null(await OfflineReads[cacheFile]("Premier League"));
        }
    }
}
