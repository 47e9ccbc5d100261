/*
 * Handles the app settings file "settings.json" in local storage and downloads a league's alert
 * messages. GetCampeonatoSetting reads the stored league key. AtualizaArquivoCampeonato rewrites
 * the file with a new league key and copies the other settings across; it never creates the file,
 * and returns false when there is none.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using PCLStorage;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EnglishFootball.Data
{
    public class UtilDataService
    {  	
    	/// <summary>
    	/// Any key other than "primeiraDivisao" selects the championship alert file; failures give
    	/// null.
    	/// </summary>
    	public async Task<string> BuscaMensagensAlertasOnlineAsync(string campeonato)
		{
			try
			{
				var client = new HttpClient();
				string mensagensAlertas;
				
				if(campeonato.Equals("primeiraDivisao"))
					mensagensAlertas = await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/premierleague/_mensagensAlertas.json?id=" + Guid.NewGuid()));
				else
					mensagensAlertas = await client.GetStringAsync(new Uri(DataConstants.StorageBaseUrl + "/json/championship/_mensagensAlertas.json?id=" + Guid.NewGuid()));
				
				return mensagensAlertas;
			}
			catch (Exception)
            {
                return null;
            }
		}

		public async Task<string> GetCampeonatoSetting()
		{
			try
			{
                IFolder rootFolder = FileSystem.Current.LocalStorage;

				if( await rootFolder.CheckExistsAsync($"settings.json") == ExistenceCheckResult.FileExists)
				{   
					var content = FileExtensions.ReadAllTextAsync( await rootFolder.GetFileAsync($"settings.json")).Result;
					if(!string.IsNullOrEmpty(content))
					{
						// If the file has no "campeonato" key, the indexer yields null and
						// ToString throws, which the catch turns into null.
						string campeonato = JObject.Parse(content)["campeonato"].ToString();
						return campeonato;
					}
					else
					{
						return null;
					}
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
		/// Returns true only when an existing, non-empty settings file was parsed and rewritten. A
		/// missing file, empty content, invalid JSON or a missing required key all give false and
		/// leave the file untouched.
		/// </summary>
		public async Task<bool> AtualizaArquivoCampeonato(string campeonato)
		{
			try
			{
                IFolder rootFolder = FileSystem.Current.LocalStorage;
				var fileName  = "settings.json";
                var content = string.Empty;

				if( await rootFolder.CheckExistsAsync($"settings.json") == ExistenceCheckResult.FileExists)
				{   
					var conteudo = FileExtensions.ReadAllTextAsync( await rootFolder.GetFileAsync($"settings.json")).Result;
					if(!string.IsNullOrEmpty(conteudo))
					{
                        var setting = JObject.Parse(conteudo);

						// JSON is built by hand with single quotes, which JObject.Parse accepts.
						// Text values are escaped, so a quote inside a value still parses next time.
						content = content + "{'updated':'" + DateTime.Now.ToString() + "',";
						content = content + "'campeonato':" + JsonConvert.ToString(campeonato, '\'') + ",";
						content = content + "'timeFavorito':" + JsonConvert.ToString(setting["timeFavorito"].ToString(), '\'')  + ",";
						content = content + "'escudoTime':" + JsonConvert.ToString(setting["escudoTime"].ToString(), '\'')  + ",";
						// JToken.ToString gives "True" or "False" for booleans; lowering them
						// yields the JSON literals true and false, so the next parse reads them as
						// booleans again.
						content = content + "'alertaGol':" + setting["alertaGol"].ToString().ToLower()  + ",";
						content = content + "'alertaGeralMeuTime':" + setting["alertaGeralMeuTime"].ToString().ToLower()  + ",";

						// The popup flag is carried over only when the old file had it, so a file
						// without it stays without it.
						if(setting["mostrouPopupEscolhaTime"] != null)
						{							
							content = content + "'alertaGeral':" + setting["alertaGeral"].ToString().ToLower() + ",";
							content = content + "'mostrouPopupEscolhaTime':" + setting["mostrouPopupEscolhaTime"].ToString().ToLower() + "}";
						}
						else
						{
							content = content + "'alertaGeral':" + setting["alertaGeral"].ToString().ToLower() + "}";
						}
					}
					else
					{
						return false;
					}

					// ReplaceExisting overwrites the old file, and any key not copied above is
					// dropped from it.
					await FileExtensions.WriteAllTextAsync(rootFolder.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting).Result, content);
					return true;
				}
                else
                {
                    return false;
                }           
            }
			catch (Exception)
            {
				return false;
            }
		}
    }
}
