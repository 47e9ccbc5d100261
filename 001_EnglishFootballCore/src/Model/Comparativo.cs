/*
 * Flat data holder with two mirrored sets of fifteen properties, suffixed T1 and T2. Each set has
 * the same names and types, so code reading the class picks a side by suffix. Nothing here
 * computes or checks one value from another; every property is set independently.
 */
using MvvmCross;

namespace EnglishFootball.Core.Model
{
    /// <summary>
    /// Keeps all members from being stripped by linker trimming, which matters for properties
    /// reached only through reflection.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Comparativo
    {
        /// <summary>
        /// The T1 set: ten int properties and five string properties, none with a default value.
        /// </summary>
        public int GT1 { get; set; }
        public int CT1 { get; set; }
        public string NCT1 { get; set; }
        public string CorT1 { get; set; }
        public string NT1 { get; set; }
        public string EscudoT1 { get; set; }
        public int PT1 { get; set; }
        public int JT1 { get; set; }
        public int VT1 { get; set; }
        public int ET1 { get; set; }
        public int DT1 { get; set; }
        public int GPT1 { get; set; }
        public int GCT1 { get; set; }
        public int SGT1 { get; set; }
        public string APT1 { get; set; }

        /// <summary>
        /// The T2 set copies the T1 layout one for one, so a new T1 property needs a matching T2
        /// property.
        /// </summary>
        public int GT2 { get; set; }
        public int CT2 { get; set; }
        public string NCT2 { get; set; }
        public string CorT2 { get; set; }
        public string NT2 { get; set; }
        public string EscudoT2 { get; set; }
        public int PT2 { get; set; }
        public int JT2 { get; set; }
        public int VT2 { get; set; }
        public int ET2 { get; set; }
        public int DT2 { get; set; }
        public int GPT2 { get; set; }
        public int GCT2 { get; set; }
        public int SGT2 { get; set; }
        public string APT2 { get; set; }
    }
}
