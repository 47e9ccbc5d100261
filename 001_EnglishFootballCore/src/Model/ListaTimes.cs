/*
 * Supplies the fixed team list as pairs of name and crest key. Each call to TimesParticipantes
 * builds a new List<Time>, so a caller can sort or edit its copy without affecting other callers.
 * Most crest keys are the name lowercased with spaces removed, the same form ImageSourceConverter
 * produces from a team name.
 */
using System.Collections.Generic;

namespace EnglishFootball.Core.Model
{
    public class ListaTimes
    {
        /// <summary>
        /// Returns 45 entries: a "None" placeholder at index 0, followed by 44 teams.
        /// </summary>
        public static List<Time> TimesParticipantes()
        {
            // The placeholder's Escudo "_blankescudo" does not follow the name pattern, since
            // ImageSourceConverter would turn "None" into "none". For the teams, "Manchester
            // United" loses its space and is lowercased to "manchesterunited", and "QPR" becomes
            // "qpr".
            List<Time> list = new List<Time>()
            {
                new Time { N = "None", Escudo = "_blankescudo"},
                new Time { N = "Arsenal", Escudo = "arsenal"}, new Time { N = "Aston Villa", Escudo = "astonvilla"},
                new Time { N = "Blackburn", Escudo = "blackburn"}, new Time { N = "Bournemouth", Escudo = "bournemouth"},
                new Time { N = "Brentford", Escudo = "brentford"}, new Time { N = "Brighton", Escudo = "brighton"},
                new Time { N = "Bristol City", Escudo = "bristolcity"}, new Time { N = "Burnley", Escudo = "burnley"},
                new Time { N = "Cardiff", Escudo = "cardiff"}, new Time { N = "Chelsea", Escudo = "chelsea"},
                new Time { N = "Coventry", Escudo = "coventry"}, new Time { N = "Crystal Palace", Escudo = "crystalpalace"},
                new Time { N = "Derby County", Escudo = "derbycounty"}, new Time { N = "Everton", Escudo = "everton"},
                new Time { N = "Fulham", Escudo = "fulham"}, new Time { N = "Hull City", Escudo = "hullcity"},
                new Time { N = "Ipswich", Escudo = "ipswich"}, new Time { N = "Leeds", Escudo = "leeds"},
                new Time { N = "Leicester", Escudo = "leicester"}, new Time { N = "Liverpool", Escudo = "liverpool"},
                new Time { N = "Luton Town", Escudo = "lutontown"}, new Time { N = "Manchester City", Escudo = "manchestercity"},
                new Time { N = "Manchester United", Escudo = "manchesterunited"}, new Time { N = "Middlesbrough", Escudo = "middlesbrough"},
                new Time { N = "Millwall", Escudo = "millwall"}, new Time { N = "Newcastle", Escudo = "newcastle"},
                new Time { N = "Nottingham Forest", Escudo = "nottinghamforest"}, new Time { N = "Norwich", Escudo = "norwich"},
                new Time { N = "Oxford United", Escudo = "oxfordunited"}, new Time { N = "Plymouth", Escudo = "plymouth"},
                new Time { N = "Portsmouth", Escudo = "portsmouth"}, new Time { N = "Preston", Escudo = "preston"},
                new Time { N = "QPR", Escudo = "qpr"}, new Time { N = "Sheffield United", Escudo = "sheffieldunited"},
                new Time { N = "Sheffield Wednesday", Escudo = "sheffieldwednesday"}, new Time { N = "Southampton", Escudo = "southampton"},
                new Time { N = "Stoke City", Escudo = "stokecity"}, new Time { N = "Sunderland", Escudo = "sunderland"},
                new Time { N = "Swansea", Escudo = "swansea"}, new Time { N = "Tottenham", Escudo = "tottenham"},
                new Time { N = "Watford", Escudo = "watford"}, new Time { N = "West Brom", Escudo = "westbrom"},
                new Time { N = "West Ham", Escudo = "westham"}, new Time { N = "Wolves", Escudo = "wolves"}
            };
            return list;
        }
        /// <summary>
        /// The class has no fields, so an instance holds no state. The list comes only from the
        /// static method.
        /// </summary>
        public ListaTimes()
        {
        }
    }
}
