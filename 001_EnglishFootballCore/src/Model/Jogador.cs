/*
 * Flat data holder with int, string and bool properties. Only TimeVisibility is a bool; the other
 * visibility properties are strings.
 */
using MvvmCross;

namespace EnglishFootball.Core.Model
{
    /// <summary>
    /// Keeps all members during linker trimming so reflection can still find them.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Jogador
    {
        public int O { get; set; }
        public string NM { get; set; }
        public string Foto { get; set; }
        public string T { get; set; }
        public bool TimeVisibility { get; set; }
        public string EscudoTime { get; set; }
        public string P { get; set; }
        public int G { get; set; }
        /// <summary>
        /// GolVisibility, CartaoAmareloVisibility and CartaoVermelhoVisibility are strings, not
        /// bools, and are set apart from G, Ca and Cv.
        /// </summary>
        public string GolVisibility { get; set; }
        public int Ca { get; set; }
        public string CartaoAmareloVisibility { get; set; }
        public int Cv { get; set; }
        public string CartaoVermelhoVisibility { get; set; }
    }
}
