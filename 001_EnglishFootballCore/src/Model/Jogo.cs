/*
 * Holds one match as bound data. Preserve(AllMembers = true) stops the linker from removing
 * property accessors that bindings reach by reflection.
 */
using MvvmCross;

namespace EnglishFootball.Core.Model
{
    [Preserve(AllMembers = true)]
    public class Jogo
    {
        public int IdR { get; set; }
        public string NR { get; set; }
        public string T1 { get; set; }
        public string Et1 { get; set; }
        /// <summary>
        /// Nullable, so a goal count can be absent instead of being shown as 0.
        /// </summary>
        public int? Gt1 { get; set; }
        public string T2 { get; set; }
        public string Et2 { get; set; }
        public int? Gt2 { get; set; }
        public string Dt { get; set; }
        public string Dj { get; set; }
        public string Hj { get; set; }        
        public string L { get; set; }
        public string LVisibility { get; set; }
        public int? S { get; set; }
        public int? M { get; set; }        
        public string A { get; set; }
        public string Status { get; set; }
        public bool Pn { get; set; }

        /// <summary>
        /// These four properties have the input types of the status converters: bool for the
        /// visibility converters, and int for StatusBgConverter and StatusDescColorConverter.
        /// </summary>
        public bool StatusVisibility { get; set; }
        public int StatusBg { get; set; }
        public string StatusDesc { get; set; }
        public int StatusDescColor { get; set; }
    }
}
