/*
 * Hides a view only before kickoff: StatusJogo.NotStarted maps to "gone", and every other int,
 * unknown ones included, maps to "visible".
 */
using System;
using System.Globalization;
using MvvmCross;
using MvvmCross.Converters;
using EnglishFootball.Core.Model.Enumerators;

namespace EnglishFootball.Core.Converters
{
    [Preserve(AllMembers = true)]
    public class StatusJogoVisibilityConverter : MvxValueConverter<int>
    {
        protected override object Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == (int)StatusJogo.NotStarted)
            {
                return "gone";
            }
            else
            {
                return "visible";
            }
        }
    }
}
