using System.Collections.Generic;

namespace EnglishFootball.Core.Model
{
    /// <summary>
    /// One side's line-up: the formation, the starting eleven and the bench.
    /// </summary>
    public class Lineups
    {
        public string Formation { get; set; }
        public List<StartXI> StartXI { get; set; }
        public List<Substitutes> Substitutes { get; set; }
    }
}
