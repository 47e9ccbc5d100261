/*
 * Plain data holder for a coach: an integer Id that defaults to 0, plus Name and Photo, both of
 * which may be null.
 */
namespace EnglishFootball.Core.Model
{
    public class Coach
    {
        public int Id { get; set; }
        public string? Name { get; set; }
        public string? Photo { get; set; }
    }
}
