/*
 * Holds one news item as bound data: ImageVisibility and Pn are bools, and the other six
 * properties are strings.
 */
using System;
using MvvmCross;

namespace EnglishFootball.Core.Model
{
    [Preserve(AllMembers = true)]
    public class Noticia
    {
        public String C { get; set; }
        public String I { get; set; }
        public String T { get; set; }
        public String L { get; set; }
        public String D { get; set; }
        public bool ImageVisibility { get; set; }
        public String Tp { get; set; }
        public bool Pn { get; set; }
    }
}
