/*
 * Has the same single-Player shape as StartXI: each instance holds one Player, not a list.
 */
namespace EnglishFootball.Core.Model
{
    public class Substitutes
    {        
        public Player Player { get; set; }
    }
}
