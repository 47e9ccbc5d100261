/*
 * Row holder pairing a T1 entry with a T2 entry, each a nullable number and a name.
 */
namespace EnglishFootball.Core.Model
{
    public class EscalacaoJogador
    {
        /// <summary>
        /// A null number leaves that side of the row without a value, while int properties on other
        /// classes default to 0.
        /// </summary>
        public int? NumberT1 { get; set; }
        public string NameT1 { get; set; }

        public int? NumberT2 { get; set; }
        public string NameT2 { get; set; }
    }
}
