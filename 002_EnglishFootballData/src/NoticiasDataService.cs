/*
 * Supplies league news as raw JSON text, read either from a per-league file in local storage or
 * from the storage server; both methods return null on any failure.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using PCLStorage;

namespace EnglishFootball.Data
{
    public class NoticiasDataService
    {
        private readonly IFolder _rootFolder = FileSystem.Current.LocalStorage;

        public async Task<string> BuscaNoticiaOfflineAsync(string campeonato)
        {
			try
			{
                var fileExistNoticiasPrimeiraDivisao = await _rootFolder.CheckExistsAsync("noticiasPrimeiraDivisao.json");
                var fileExistNoticiasSegundaDivisao = await _rootFolder.CheckExistsAsync("noticiasSegundaDivisao.json");

                // Returns the local copy only for the keys "primeiraDivisao" and "segundaDivisao";
                // a missing file or any other key gives null, so callers can treat null as no
                // cached news.
                if (fileExistNoticiasPrimeiraDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("primeiraDivisao"))
                {
                    return _rootFolder.GetFileAsync("noticiasPrimeiraDivisao.json").Result.ReadAllTextAsync().Result;
                }
				else if (fileExistNoticiasSegundaDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("segundaDivisao"))
				{
                    return _rootFolder.GetFileAsync("noticiasSegundaDivisao.json").Result.ReadAllTextAsync().Result;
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

        public async Task<string> BuscaNoticiasOnlineAsync(string campeonato)
	    {
	        try
	        {
	        	var client = new HttpClient();
				string noticias;
				
				// Unlike the offline method, any key other than "primeiraDivisao" downloads the
				// championship news; the GUID keeps each URL unique.
				if(campeonato.Equals("primeiraDivisao"))
	        		noticias = await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/premierleague/noticias.json?id=" + Guid.NewGuid()));
	        	else
					noticias = await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/championship/noticias.json?id=" + Guid.NewGuid()));
	        	
				return noticias;
	        }
	        catch (Exception)
	        {
	            return null;
	        }
	    }
    }
}
