/*
 * Downloads the details and the line-ups of a single match as raw JSON text from the storage
 * server. There is no offline variant. The caller supplies the league key and the match file name,
 * and gets null when the request fails or the server answers with an error status.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace EnglishFootball.Data
{
    public class JogoDetalhesDataService
    {
        public async Task<string> BuscaJogoOnlineAsync(string campeonato, string filename)
        {
            try
            {
                var client = new HttpClient();
                HttpResponseMessage response;
                if(campeonato.Equals("primeiraDivisao"))
                    response = await client.GetAsync(new Uri(DataConstants.StorageBaseUrl + "/json/premierleague/jogos/" + filename + ".json?id=" + Guid.NewGuid()));
                else
                    response = await client.GetAsync(new Uri(DataConstants.StorageBaseUrl + "/json/championship/jogos/" + filename + ".json?id=" + Guid.NewGuid()));

                // GetAsync does not throw on an error status, so a 404 for an unknown file name is
                // handled here and turned into null instead of reaching the catch.
                if (response.IsSuccessStatusCode)
                {
                    return await response.Content.ReadAsStringAsync();
                }
                return null;
            }
			catch(Exception)
			{
                return null;
			}
        }

        public async Task<string> BuscaEscalacaoJogoOnlineAsync(string campeonato, string filename)
        {
            try
            {
                var client = new HttpClient();
                HttpResponseMessage response;
				// As in BuscaJogoOnlineAsync, any key other than "primeiraDivisao" selects the
				// championship folder.
				if(campeonato.Equals("primeiraDivisao"))
                    response = await client.GetAsync(new Uri(DataConstants.StorageBaseUrl + "/json/premierleague/escalacao/" + filename + ".json?id=" + Guid.NewGuid()));
				else
					response = await client.GetAsync(new Uri(DataConstants.StorageBaseUrl + "/json/championship/escalacao/" + filename + ".json?id=" + Guid.NewGuid()));

                if (response.IsSuccessStatusCode)
                {
                    return await response.Content.ReadAsStringAsync();
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

    }
}
