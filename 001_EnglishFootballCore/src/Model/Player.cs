/*
 * Holds player data. Id and Number are nullable, so a missing value stays null rather than 0.
 */
namespace EnglishFootball.Core.Model
{
    public class Player
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public int? Number { get; set; }
        public string Pos { get; set; }
        public string Grid { get; set; }
    }
}
