/*
 * Data holder with two groups of properties. The first group is seven raw fields. The second is
 * seven display fields for each of the T1 and T2 sides. Nothing in this class derives the second
 * group from the first, so both must be filled separately.
 */
using MvvmCross;

namespace EnglishFootball.Core.Model
{
    /// <summary>
    /// Preserves every member during linker trimming, so properties reached only by reflection are
    /// not removed.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Evento
    {
        public string TE { get; set; }
        public int EJ { get; set; }
        public int ME { get; set; }
        /// <summary>
        /// MA is nullable while ME is a plain int, so only MA can be absent.
        /// </summary>
        public int? MA { get; set; }
        public string NT { get; set; }
        public string NJ { get; set; }
        public string NA { get; set; }

        /// <summary>
        /// Each side has four strings, a second name string and two bool flags. A flag is false
        /// until set.
        /// </summary>
        public string EventoT1 { get; set; }
        public string EventoAssistenteT1 { get; set; }
        public bool EventoAssistenteVisibilityT1 { get; set; }
        public string MomentoEventoT1 { get; set; }
        public string NomeJogadorT1 { get; set; }
        public string NomeAssistenteT1 { get; set; }
        public bool NomeAssistenteVisibilityT1 { get; set; }
        public string EventoT2 { get; set; }
        public string EventoAssistenteT2 { get; set; }
        public bool EventoAssistenteVisibilityT2 { get; set; }
        public string MomentoEventoT2 { get; set; }
        public string NomeJogadorT2 { get; set; }
        public string NomeAssistenteT2 { get; set; }
        public bool NomeAssistenteVisibilityT2 { get; set; }
    }
}
