using MvvmCross;

namespace EnglishFootball.Core.Model
{
    /// <summary>
    /// One row of the league table: position C, name N and the counts the table shows.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Time
    {
        public int C { get; set; }
        public string N { get; set; }
        public string NC { get; set; }
        public string Escudo { get; set; }
        public string Cor { get; set; }
        public int G { get; set; }
        public int P { get; set; }
        public int J { get; set; }
        public int V { get; set; }
        public int E { get; set; }
        public int D { get; set; }
        public int GP { get; set; }
        public int GC { get; set; }
        public int SG { get; set; }
        public string AP { get; set; }
    }
}
