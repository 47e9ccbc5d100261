/*
 * Gives the text colour for a match status, grouped the same way as StatusBgConverter: forest
 * green in either half, blue at the break, black for everything else.
 */
using System;
using System.Drawing;
using System.Globalization;
using MvvmCross;
using MvvmCross.Converters;
using EnglishFootball.Core.Model.Enumerators;
using MvvmCross.Plugin.Color;

namespace EnglishFootball.Core.Converters
{
    [Preserve(AllMembers = true)]
    public class StatusDescColorConverter : MvxColorValueConverter<int>
    {
        protected override Color Convert(int value, object parameter, CultureInfo culture)
        {
            if (value == (int)StatusJogo.FirstHalf || value == (int)StatusJogo.SecondHalf)
            {
                return Color.ForestGreen;
            }
            else if (value == (int)StatusJogo.Break)
            {
                return Color.Blue;
            }
            else
            {
                // NotStarted, Finalized and any unknown int all reach this black branch.
                return Color.Black;
            }
        }
    }
}
