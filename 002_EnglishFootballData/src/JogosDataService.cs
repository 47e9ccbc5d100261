/*
 * Serves a league's fixture data as raw JSON text: its configuration, the matches of one round,
 * and the lists of upcoming and past rounds. Each kind has an online method that downloads from
 * DataConstants.StorageBaseUrl and an offline method that reads a copy from the app's local
 * storage, so a caller can try one and fall back to the other. The methods share only the local
 * folder field and need no call order. Every method reports any failure, including a missing file
 * or a network error, as null rather than an exception.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using PCLStorage;

namespace EnglishFootball.Data
{
    public class JogosDataService
    {
    	/// <summary>
    	/// Local storage root used by every offline method; it is resolved once, when the instance
    	/// is created.
    	/// </summary>
    	private readonly IFolder _rootFolder = FileSystem.Current.LocalStorage;

		public async Task<string> BuscaConfigOnlineAsync(string campeonato)
		{
			try
			{
				var client = new HttpClient();
				string config;
				
				// Only the exact key "primeiraDivisao" selects the premier league folder; every
				// other value, including a misspelt one, reads the championship config. The GUID
				// query parameter keeps each request URL unique, so no cached copy is served.
				if(campeonato.Equals("primeiraDivisao"))
					config = await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/premierleague/_config.json?id=" + Guid.NewGuid()));
				else
					config = await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/championship/_config.json?id=" + Guid.NewGuid()));
				
				return config;
			}
			catch (Exception)
            {
                return null;
            }
		}

        public async Task<string> BuscaConfigOfflineAsync(string campeonato)
		{
			try
			{
                // Offline copies are kept under per-league names such as
                // "_configPrimeiraDivisao.json", not under the server's "_config.json".
                var fileExistConfigPrimeiraDivisao = await _rootFolder.CheckExistsAsync("_configPrimeiraDivisao.json");
                var fileExistConfigSegundaDivisao = await _rootFolder.CheckExistsAsync("_configSegundaDivisao.json");


                // A key other than the two known ones returns null here, unlike the online method,
                // which treats it as the second league.
                if (fileExistConfigPrimeiraDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("primeiraDivisao"))
				{
					return await FileExtensions.ReadAllTextAsync(await _rootFolder.GetFileAsync("_configPrimeiraDivisao.json"));
				}
                else if(fileExistConfigSegundaDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("segundaDivisao"))
                {
					return await FileExtensions.ReadAllTextAsync(await _rootFolder.GetFileAsync("_configSegundaDivisao.json"));
                }
				else
				{
					return null;
				}
			}
			catch (Exception)
            {
                return null;
            }
		}

        /// <summary>
        /// A null rodada is concatenated as an empty string, so it looks for
        /// "primeiradivisao_rodada_.json"; rodada 5 looks for "primeiradivisao_rodada_5.json". The
        /// local names begin in lower case, while the key compared is "primeiraDivisao".
        /// </summary>
        public async Task<string> BuscaJogosOfflineAsync(string campeonato, int? rodada)
        {
			try
			{
                var fileExistJogosPrimeiraDivisao = await _rootFolder.CheckExistsAsync("primeiradivisao_rodada_" + rodada + ".json");
                var fileExistJogosSegundaDivisao = await _rootFolder.CheckExistsAsync("segundadivisao_rodada_" + rodada + ".json");


                if (fileExistJogosPrimeiraDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("primeiraDivisao"))
				{
                    return _rootFolder.GetFileAsync("primeiradivisao_rodada_"+ rodada + ".json").Result.ReadAllTextAsync().Result;
				}
                else if(fileExistJogosSegundaDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("segundaDivisao"))
                {
                    return _rootFolder.GetFileAsync("segundadivisao_rodada_" + rodada + ".json").Result.ReadAllTextAsync().Result;
                }
				else
				{
                    return null;
				}
			}
			catch (Exception)
            {
                return null;
            }
        }

        public async Task<string> BuscaJogosOnlineAsync(string campeonato, int? rodada)
        {
            try
            {
                var client = new HttpClient();
                string jogos;
                
				// Round 5 of the premier league becomes
				// "/json/premierleague/rodada_5.json?id=<guid>". GetStringAsync throws on an error
				// status, such as a round with no file, and the catch returns null.
				if(campeonato.Equals("primeiraDivisao"))
					jogos = await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/premierleague/rodada_" + rodada + ".json?id=" + Guid.NewGuid())); 
				else
					jogos = await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/championship/rodada_" + rodada + ".json?id=" + Guid.NewGuid()));
				
                return jogos;
            }
            catch (Exception)
            {
                return null;
            }
        }

		public async Task<string> BuscaRodadasProximasOfflineAsync(string campeonato)
		{
			try
			{
                // Both files are checked up front whatever the key; only the check that matches
                // the key decides the result.
                var fileExistRodadasProximasPrimeiraDivisao = await _rootFolder.CheckExistsAsync("rodadasProximasPrimeiraDivisao.json");
                var fileExistRodadasProximasSegundaDivisao = await _rootFolder.CheckExistsAsync("rodadasProximasSegundaDivisao.json");


                if (fileExistRodadasProximasPrimeiraDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("primeiraDivisao"))
                {
                    return _rootFolder.GetFileAsync("rodadasProximasPrimeiraDivisao.json").Result.ReadAllTextAsync().Result;
                }
                else if(fileExistRodadasProximasSegundaDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("segundaDivisao"))
                {
                    return _rootFolder.GetFileAsync("rodadasProximasSegundaDivisao.json").Result.ReadAllTextAsync().Result;
                }
				else
				{
                    return null;
				}
			}
			catch (Exception)
            {
                return null;
            }
		}

		public async Task<string> BuscaRodadasProximasOnlineAsync(string campeonato)
		{
			try
			{
				var client = new HttpClient();
				string rodadasProximas;
				
				// Downloads the upcoming-rounds list; any key other than "primeiraDivisao" selects
				// the championship file.
				if(campeonato.Equals("primeiraDivisao"))
					rodadasProximas = await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/premierleague/rodadasProximas.json?id=" + Guid.NewGuid())); 
				else
					rodadasProximas = await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/championship/rodadasProximas.json?id=" + Guid.NewGuid()));
				
				return rodadasProximas;
			}
			catch (Exception)
            {
                return null;
            }
		}

		public async Task<string> BuscaRodadasAnterioresOfflineAsync(string campeonato)
		{
			try
			{
                // Same pattern as the upcoming rounds: the per-league local copy is read only when
                // the file exists and the key matches exactly.
                var fileExistRodadasAnterioresPrimeiraDivisao = await _rootFolder.CheckExistsAsync("rodadasAnterioresPrimeiraDivisao.json");
                var fileExistRodadasAnterioresSegundaDivisao = await _rootFolder.CheckExistsAsync("rodadasAnterioresSegundaDivisao.json");


                if (fileExistRodadasAnterioresPrimeiraDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("primeiraDivisao"))
                {
                    return _rootFolder.GetFileAsync("rodadasAnterioresPrimeiraDivisao.json").Result.ReadAllTextAsync().Result;
                }
                else if(fileExistRodadasAnterioresSegundaDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("segundaDivisao"))
                {
                    return _rootFolder.GetFileAsync("rodadasAnterioresSegundaDivisao.json").Result.ReadAllTextAsync().Result;
                }
				else
				{
                    return null;
				}
			}
			catch (Exception)
            {
                return null;
            }
		}

		public async Task<string> BuscaRodadasAnterioresOnlineAsync(string campeonato)
		{
			try
			{
				var client = new HttpClient();
				string rodadasAnteriores;
				
				// Downloads the past-rounds list, with the same fallback to the championship
				// folder for any other key.
				if(campeonato.Equals("primeiraDivisao"))
					rodadasAnteriores = await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/premierleague/rodadasAnteriores.json?id=" + Guid.NewGuid())); 
				else
					rodadasAnteriores = await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/championship/rodadasAnteriores.json?id=" + Guid.NewGuid()));
				
				return rodadasAnteriores;
			}
			catch (Exception)
            {
                return null;
            }
		}
		
    }
}
