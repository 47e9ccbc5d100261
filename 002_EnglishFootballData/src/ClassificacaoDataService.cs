/*
 * Fetches a league standings table as raw JSON text, either from a copy kept in the app's local
 * storage or from the server at DataConstants.StorageBaseUrl. Callers choose the source by calling
 * the offline or the online method with the same league key. Either way a failure comes back as
 * null rather than an exception, so null means that source had no data.
 */
using System;
using System.Net.Http;
using PCLStorage;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace EnglishFootball.Data
{
	public class ClassificacaoDataService
	{
		private IFolder _rootFolder = FileSystem.Current.LocalStorage;
		
		/// <summary>
		/// Only the keys "primeiraDivisao" and "segundaDivisao" can return text; a missing file or
		/// any other key gives null.
		/// </summary>
		public async Task<string> BuscaClassificacaoOfflineAsync(string campeonato)
		{
			try
			{
                var fileExistClassificacaoPrimeiraDivisao = await _rootFolder.CheckExistsAsync("classificacaoPrimeiraDivisao.json");
                var fileExistClassificacaoSegundaDivisao = await _rootFolder.CheckExistsAsync("classificacaoSegundaDivisao.json");


                if (fileExistClassificacaoPrimeiraDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("primeiraDivisao"))
                {
                    return await FileExtensions.ReadAllTextAsync(_rootFolder.GetFileAsync("classificacaoPrimeiraDivisao.json").Result);
                }
                else  if (fileExistClassificacaoSegundaDivisao == ExistenceCheckResult.FileExists && campeonato.Equals("segundaDivisao"))
                {
                    return await FileExtensions.ReadAllTextAsync(_rootFolder.GetFileAsync("classificacaoSegundaDivisao.json").Result);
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

		public async Task<string> BuscaClassificacaoOnlineAsync(string campeonato)
		{
            try
            {
            	var client = new HttpClient();
				string classificacao;
				
				// Any key other than "primeiraDivisao" falls through to the championship path. The
				// fresh GUID in the query string makes each URL distinct, so a response cached for
				// an earlier URL is not reused.
				if(campeonato.Equals("primeiraDivisao"))
					classificacao = await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/premierleague/classificacao.json?id=" + Guid.NewGuid())); 
				else
					classificacao = await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/championship/classificacao.json?id=" + Guid.NewGuid()));
				
                return classificacao;
            }
            catch (Exception)
            {
                return null;
            }
		}
	}
}
