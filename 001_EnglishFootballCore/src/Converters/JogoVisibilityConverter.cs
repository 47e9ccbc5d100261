/*
 * Maps a bool to visibility in the same way as ControlVisibilityConverter: true returns "visible"
 * and false returns "gone".
 */
using System;
using System.Globalization;
using MvvmCross;
using MvvmCross.Converters;

namespace EnglishFootball.Core.Converters
{
    [Preserve(AllMembers = true)]
    public class JogoVisibilityConverter : MvxValueConverter<bool>
    {
        protected override object Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            System.Convert.ToInt32(parameter);

            // Uses the same lowercase strings as the other visibility converters.
            if (value)
            {
                return "visible";
            }
            else
            {
                return "gone";
            }
        }
    }
}
