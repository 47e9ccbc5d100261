/*
 * Static helpers for the match screens. They normalise text, check connectivity, turn match status
 * codes or kickoff times into labels, map event codes to icon names, pick a league from a team tag
 * and build a file name from a match's two team names. Most of them catch exceptions and return
 * null or empty instead of throwing.
 */
using EnglishFootball.Core.Model;
using EnglishFootball.Core.Model.Enumerators;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;

namespace EnglishFootball.Core
{
    public class Util
    {
        /// <summary>
        /// Replaces each accented character in the fixed table with its plain letter at the same
        /// index. Null or empty input comes back unchanged.
        /// </summary>
        public static string RemoveAcento(string texto)
        {
            try
            {
                if (!string.IsNullOrEmpty(texto))
                {
                    char[] letrasComAcento = { 'ã', 'á', 'â', 'à', 'é', 'ê', 'í', 'õ', 'ó', 'ô', 'ö', 'ú', 'ü', 'ñ', 'ç' };
                    char[] letrasSemAcento = { 'a', 'a', 'a', 'a', 'e', 'e', 'i', 'o', 'o', 'o', 'o', 'u', 'u', 'n', 'c' };
                    // The two arrays are paired by position, so any new entry must be added to
                    // both at the same index.
                    for (int i = 0; i < letrasComAcento.Length; i++)
                    {
                        texto = texto.Replace(letrasComAcento[i], letrasSemAcento[i]);
                    }
                }
                return texto;
            }
            catch (Exception exception)
            {
                return null;
            }

        }

        /// <summary>
        /// Any exception from the connectivity plugin is reported as offline rather than
        /// propagated.
        /// </summary>
        public static bool NetWorkAvailable()
        {
            try
            {
                return CrossConnectivity.Current.IsConnected;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the numeric status when present; otherwise it estimates the state from the kickoff
        /// time, treating a match as over 110 minutes after kickoff.
        /// </summary>
        public static string BuscaStatusJogo(string dtJogo, int? status, int? minuto, string acrescimo)
        {
            try
            {
                if (status != null)
                {
                    // Any non-empty stoppage value becomes the marker "(+)", so "1st time | 45'
                    // (+)" is shown rather than the raw value.
                    acrescimo = !string.IsNullOrEmpty(acrescimo) ? "(+)" : string.Empty;
                    switch (status)
                    {
                        case (int)StatusJogo.NotStarted:
                            return "not started";
                        case (int)StatusJogo.FirstHalf:
                            return "1st time | " + minuto + "' " + acrescimo;
                        case (int)StatusJogo.SecondHalf:
                            return "2nd half | " + minuto + "' " + acrescimo;
                        case (int)StatusJogo.Break:
                            return "match break";
                        case (int)StatusJogo.Finalized:
                            return "match finalized";
                        case (int)StatusJogo.InProgress:
                            return "match in progress";
                    }
                }
                else
                {
                    // A time parsed without zone information is treated as UTC by ToLocalTime. For
                    // example, with a local kickoff of 15:00, 14:59 gives "not started", 16:30
                    // gives "in progress" and 16:51 gives "finalized".
                    var matchDate = Convert.ToDateTime(dtJogo).ToLocalTime();
                    if (DateTime.Now <= matchDate)
                        return "not started";
                    else if (DateTime.Now > matchDate.AddMinutes(110))
                        return "match finalized";
                    else
                        return "match in progress";
                }
                // Reached only when the status matches none of the enum cases.
                return null;
            }
            catch (Exception exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns an icon resource name for an event code. Both "rc" and "yr" share the red card
        /// icon, and unknown codes give an empty string.
        /// </summary>
        public static string BuscaImagemEvento(string tipoEvento)
        {
            try
            {
                switch (tipoEvento)
                {
                    case "g": //GOL
                        return "iconBall";
                    case "yc": //CARTAO AMARELO
                        return "iconYellowCard";
                    case "rc": //CARTAO VERMELHO
                        return "iconRedCard";
                    case "yr": //CARTAO VERMELHO
                        return "iconRedCard";
                    case "sup": //SUBSTITUICAO ENTROU
                        return "iconUp";
                    case "sdown": //SUBSTITUICAO SAIU
                        return "iconDown";
                    case "pp": //PENALTI PERDIDO
                        return "iconNoGoal";
                    default:
                        return string.Empty;
                }
            }
            catch (Exception ex)
            {

                return string.Empty;
            }
        }

        /// <summary>
        /// Tags are matched case-sensitively against the hard-coded top-flight list, so "Arsenal"
        /// would fall through to segundaDivisao. There is no try block here, so a null tag throws.
        /// </summary>
        public static string BuscaCampeonato(string tagTime)
        {
            // The blank crest tag is not in the list and would otherwise be classed as
            // segundaDivisao.
            if (tagTime.Equals("_blankescudo"))
            {
                return "primeiraDivisao";
            }

            var campeonato = "primeiraDivisao";
            List<string> times = new List<string>
            {
                "arsenal", "astonvilla", "bournemouth", "brentford", "brighton", "chelsea", "crystalpalace", "everton", "fulham", "ipswich", "leicester", "liverpool", "manchestercity", "manchesterunited", "newcastle", "nottinghamforest", "southampton", "tottenham", "westham", "wolves"
            };

            if (!times.Contains(tagTime))
            {
                campeonato = "segundaDivisao";
            }

            return campeonato;
        }

        /// <summary>
        /// Returns the input unchanged in every case, including null.
        /// </summary>
        public static string BuscaHashtagTime(string time)
        {
            if (time == "")
            {
                return "";
            }
            return time;
        }

        /// <summary>
        /// Lowercases the names, turns spaces into underscores and strips accents. For example, T1
        /// "Aston Villa" and T2 "Leeds" give "aston_villa_x_leeds". A null team name is caught and
        /// yields null.
        /// </summary>
        public static string BuscaNomeArquivo(Jogo jogo)
        {
            try
            {
                string mandante = RemoveAcento(jogo.T1.ToLower().Replace(" ", "_"));
                string visitante = RemoveAcento(jogo.T2.ToLower().Replace(" ", "_"));
                return mandante + "_x_" + visitante;
            }
            catch (Exception exception)
            {
                return null;
            }

        }
    }
}
