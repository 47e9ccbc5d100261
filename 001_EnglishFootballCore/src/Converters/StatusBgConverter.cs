/*
 * Chooses a rounded background resource for a match status by comparing the int with StatusJogo
 * values. It is green while either half is in play, blue at the break and gray otherwise.
 */
using System;
using System.Globalization;
using MvvmCross;
using MvvmCross.Converters;
using EnglishFootball.Core.Model.Enumerators;

namespace EnglishFootball.Core.Converters
{
    [Preserve(AllMembers = true)]
    public class StatusBgConverter : MvxValueConverter<int>
    {
        protected override object Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == (int)StatusJogo.FirstHalf || value == (int)StatusJogo.SecondHalf)
            {
                return "res:bg_green_radius_10dp";
            }
            else if (value == (int)StatusJogo.Break)
            {
                return "res:bg_blue_radius_10dp";
            }
            else
            {
                // Gray covers NotStarted, Finalized and any int that matches none of the
                // StatusJogo values checked above.
                return "res:bg_gray_radius_10dp";
            }
        }
    }
}
