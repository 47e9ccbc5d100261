/*
 * Color holder with three string properties and no initializers, so each starts null even though
 * none is marked nullable.
 */
namespace EnglishFootball.Core.Model
{
    public class ColorBase
    {
        public string Primary { get; set; }
        public string Number { get; set; }
        public string Border { get; set; }
    }
}
