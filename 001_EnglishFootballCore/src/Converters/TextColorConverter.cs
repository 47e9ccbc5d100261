/*
 * Maps a small code to a text colour: 1 is green, 2 blue, 3 orange, 4 red, and any other int
 * black.
 */
using System;
using System.Drawing;
using System.Globalization;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Plugin.Color;

namespace EnglishFootball.Core.Converters
{
    [Preserve(AllMembers = true)]
    public class TextColorConverter : MvxColorValueConverter<int>
    {
        protected override Color Convert(int value, object parameter, CultureInfo culture)
        {
            // Each check returns at once, so the order of the ifs does not change the result. 0
            // and negative values fall through to black.
            if (value == 1)
            {
                return Color.Green;
            }

            if (value == 2)
            {
                return Color.Blue;
            }

            if (value == 3)
            {
                return Color.Orange;
            }

            if (value == 4)
            {
                return Color.Red;
            }

            return Color.Black;
        }
    }
}
