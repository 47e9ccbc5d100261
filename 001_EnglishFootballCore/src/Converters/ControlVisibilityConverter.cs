/*
 * Maps a bound bool to a visibility string: true gives "visible" and false gives "gone".
 * JogoVisibilityConverter does the same.
 */
using System;
using System.Globalization;
using MvvmCross;
using MvvmCross.Converters;

namespace EnglishFootball.Core.Converters
{
    [Preserve(AllMembers = true)]
    public class ControlVisibilityConverter : MvxValueConverter<bool>
    {
        /// <summary>
        /// MvvmCross calls this with the value already typed as bool, so no cast is needed here.
        /// </summary>
        protected override object Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            System.Convert.ToInt32(parameter);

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
