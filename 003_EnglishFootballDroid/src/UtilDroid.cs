/*
 * Stores the user's favorite team and alert choices in settings.json in PCLStorage local storage,
 * and reads them back. The read path also turns the saved choices into a list of push tags. A
 * static helper sends select_content events to Firebase Analytics. Every method catches all
 * exceptions and returns false, an empty string or null, so callers get a failure value rather
 * than an error.
 */
using EnglishFootball.Core;
using EnglishFootball.Droid.Views;
using Firebase.Analytics;
using Firebase.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PCLStorage;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.OS;
using Android.Views;
using Android.Graphics;
using AndroidBitmap = Android.Graphics.Bitmap;
using Android.Net;
using Android.Content;

namespace EnglishFootball.Droid
{
    [Android.Runtime.Preserve(AllMembers = true)]
    public class UtilDroid
    {
        /// <summary>
        /// Returns true only when settings.json exists; any exception also gives false, so false
        /// can mean absent or unreadable.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> ExisteArquivoTimeFavorito()
        {
            try
            {
                IFolder rootFolder = PCLStorage.FileSystem.Current.LocalStorage;
                ExistenceCheckResult result = await rootFolder.CheckExistsAsync("settings.json");

                if (result == ExistenceCheckResult.FileExists)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the file text, or an empty string when the file is empty or any step fails, such
        /// as a missing file.
        /// </summary>
        public async Task<string> BuscaArquivoTimeFavorito()
        {
            try
            {
                IFolder rootFolder = PCLStorage.FileSystem.Current.LocalStorage;

                IFile file = await rootFolder.GetFileAsync("settings.json");
                var readText = file.ReadAllTextAsync().Result;
                if (!string.IsNullOrEmpty(readText))
                    return readText;
                else
                    return string.Empty;
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns null when the file is missing or empty, or when any step throws. A missing key,
        /// for example, makes a bool cast fail and the catch returns null. Tags come out in a fixed
        /// order: month, version suffix, championship, crest, gol_, geral_, geral.
        /// </summary>
        public async Task<List<string>> GetTagsSetting()
        {
            try
            {
                List<string> lstTags = new List<string>();

                IFolder rootFolder = PCLStorage.FileSystem.Current.LocalStorage;

                ExistenceCheckResult result = await rootFolder.CheckExistsAsync("settings.json");
                if (result != ExistenceCheckResult.FileExists)
                    return null;

                IFile file = await rootFolder.GetFileAsync("settings.json");
                var readText = file.ReadAllTextAsync().Result;
                if (!string.IsNullOrEmpty(readText))
                {
                    // Gives "_" plus a four-digit year and two-digit month, so the tag changes
                    // every month.
                    string yearMonth = String.Format("{0:yyyyMM}", DateTime.Now);
                    lstTags.Add("_" + yearMonth);
                    // Keeps the last two digits of the version code: 1234 adds "34", while a
                    // one-digit code such as 7 adds "7" unchanged.
                    var versionCode = Android.App.Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Android.App.Application.Context.ApplicationContext.PackageName, 0).VersionCode;
                    var stringVersion = versionCode.ToString();
                    if (!string.IsNullOrEmpty(stringVersion) && stringVersion.Length >= 2)
                        lstTags.Add(stringVersion.Substring(stringVersion.Length - 2, 2));
                    else
                        lstTags.Add(stringVersion);

                    var objeto = JObject.Parse(readText);
                    var escudoTime = objeto["escudoTime"].ToString();
                    // The championship comes from the crest through Core.Util and is added as a
                    // tag only when general alerts are on.
                    var campeonato = Core.Util.BuscaCampeonato(escudoTime);

                    if ((bool)objeto["alertaGeral"])
                        lstTags.Add(campeonato);

                    // "_blankescudo" is the crest saved when the user skips choosing a team, so
                    // all team-specific tags are left out for it.
                    if (!string.IsNullOrEmpty(escudoTime) && escudoTime != "_blankescudo")
                        lstTags.Add("_" + objeto["escudoTime"].ToString());

                    if (!string.IsNullOrEmpty(escudoTime) && escudoTime != "_blankescudo" && (bool)objeto["alertaGol"])
                        lstTags.Add("gol_" + escudoTime);

                    if (!string.IsNullOrEmpty(escudoTime) && escudoTime != "_blankescudo" && (bool)objeto["alertaGeralMeuTime"])
                        lstTags.Add("geral_" + escudoTime);

                    // The plain "geral" tag goes with the championship tag when general alerts are
                    // on, after the team tags.
                    if ((bool)objeto["alertaGeral"])
                        lstTags.Add("geral");

                    return lstTags;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the settings JSON by hand with single-quoted keys, which JObject.Parse accepts
        /// when GetTagsSetting reads it. Returns false on any failure instead of throwing.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> GravaArquivoTimeFavorito(string campeonato, string nomeTime, string escudoTime, bool alertaGol, bool alertaGeralMeuTime, bool alertaGeral, bool mostrouPopupEscolhaTime)
        {
            try
            {
                IFolder rootFolder = PCLStorage.FileSystem.Current.LocalStorage;

                string nomeArquivo = "settings.json";
                string conteudoArquivo = string.Empty;
                // Text values are written as escaped single-quoted strings, so a club name
                // containing a single quote still parses later in GetTagsSetting.
                conteudoArquivo += "{'updated':'" + System.DateTime.Now.ToString() + "',";
                conteudoArquivo += "'campeonato':" + JsonConvert.ToString(campeonato, '\'') + ",";
                conteudoArquivo += "'timeFavorito':" + JsonConvert.ToString(nomeTime, '\'') + ",";
                conteudoArquivo += "'escudoTime':" + JsonConvert.ToString(escudoTime, '\'') + ",";
                // bool.ToString gives "True" or "False"; lowering the case makes valid JSON
                // literals that the (bool) casts can read.
                conteudoArquivo += "'alertaGol':" + alertaGol.ToString().ToLower() + ",";
                conteudoArquivo += "'alertaGeralMeuTime':" + alertaGeralMeuTime.ToString().ToLower() + ",";
                conteudoArquivo += "'alertaGeral':" + alertaGeral.ToString().ToLower() + ",";
                conteudoArquivo += "'mostrouPopupEscolhaTime':" + mostrouPopupEscolhaTime.ToString().ToLower() + "}";

                // ReplaceExisting rewrites the whole file on each save, so no earlier field
                // survives that isn't passed in again.
                var listSettingsFile = rootFolder.CreateFileAsync(nomeArquivo, CreationCollisionOption.ReplaceExisting).Result;
                await listSettingsFile.WriteAllTextAsync(conteudoArquivo);

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Logs select_content with content_type and item_id, adding item_name only when it is
        /// non-empty. Errors are swallowed so analytics can't break the caller.
        /// </summary>
        public static void SetAnalyticsEvents(string content, string itemId, Context context, string itemName = null)
        {
            try
            {
                var analytics = FirebaseAnalytics.GetInstance(context);
                var bundle = new Bundle();
                bundle.PutString("content_type", content);
                bundle.PutString("item_id", itemId);
                if (!string.IsNullOrEmpty(itemName))
                    bundle.PutString("item_name", itemName);
                analytics.LogEvent("select_content", bundle);
            }
            catch (Exception ex) { }
        }
    }
}
