/*
 * Loads top-scorer lists per league and squad lists per team as raw JSON text, each from either
 * local storage or the storage server. The methods are independent: offline ones look for a named
 * local file, online ones build a URL under DataConstants.StorageBaseUrl, and all return null on
 * any failure instead of throwing.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using PCLStorage;

namespace EnglishFootball.Data
{
    public class EstatisticasDataService
    {
        private readonly IFolder _rootFolder = FileSystem.Current.LocalStorage;

        public async Task<string> BuscaArtilheirosOfflineAsync(string campeonato)
        {
			try
			{
                var fileExistArtilhariaPrimeiraDivisao = await _rootFolder.CheckExistsAsync("artilhariaPrimeiraDivisao.json");
                var fileExistArtilhariaSegundaDivisao = await _rootFolder.CheckExistsAsync("artilhariaSegundaDivisao.json");

                // Both existence checks run before the key is compared, so a key other than
                // "primeiraDivisao" or "segundaDivisao" still costs two lookups and then returns
                // null.
                if (fileExistArtilhariaPrimeiraDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("primeiraDivisao"))
                {
                    return _rootFolder.GetFileAsync("artilhariaPrimeiraDivisao.json").Result.ReadAllTextAsync().Result;
                }
                else if (fileExistArtilhariaSegundaDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("segundaDivisao"))
                {
                    return _rootFolder.GetFileAsync("artilhariaSegundaDivisao.json").Result.ReadAllTextAsync().Result;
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

        public async Task<string> BuscaArtilheirosOnlineAsync(string campeonato)
		{
			try
			{
				var client = new HttpClient();
                string artilharia;
	            // Every key except "primeiraDivisao" reads the championship list. A non-success
	            // HTTP status makes GetStringAsync throw, and the catch turns that into null.
	            if(campeonato.Equals("primeiraDivisao"))
	            	artilharia = await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/premierleague/artilheiros.json?id=" + Guid.NewGuid()));
	            else
					artilharia = await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/championship/artilheiros.json?id=" + Guid.NewGuid()));
				
				return artilharia;
			}
			catch (Exception)
            {
                return null;
            }
		}

		public async Task<string> BuscaElencoTimeOfflineAsync(string nomeTime)
		{
			try
			{
				// The team name is used as the file name unchanged, so "teamA" is looked up as
				// "teamA.json".
				if(await _rootFolder.CheckExistsAsync($"{nomeTime}.json") == ExistenceCheckResult.FileExists)
				{
                	return _rootFolder.GetFileAsync($"{nomeTime}.json").Result.ReadAllTextAsync().Result;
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

		public async Task<string> BuscaElencoTimeOnlineAsync(string nomeTime)
        {
			try
			{
				var client = new HttpClient();
				// The same name forms the URL path, e.g. "/json/elenco/teamA.json?id=<guid>"; the
				// GUID makes each request URL unique.
				return await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/elenco/" + nomeTime + ".json?id=" + Guid.NewGuid()));
			}
			catch (Exception)
	         {
	             return null;
	         }
		}
    }
}
