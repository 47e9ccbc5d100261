/*
 * Wraps exactly one Player, with the same shape as Substitutes.
 */
namespace EnglishFootball.Core.Model
{
    public class StartXI
    {
        public Player Player { get; set; }
    }
}
