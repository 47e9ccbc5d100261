/*
 * Groups two ColorBase values, Player and Goalkeeper; either may be null and is not created
 * automatically.
 */
namespace EnglishFootball.Core.Model
{
    public class Colors
    {
        public ColorBase? Player { get; set; }
        public ColorBase? Goalkeeper { get; set; }
    }
}
