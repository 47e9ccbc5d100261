/*
 * Turns a match status int into an English label for each StatusJogo value it checks: first half,
 * second half, break and finished match.
 */
using System;
using System.Globalization;
using MvvmCross;
using MvvmCross.Converters;
using EnglishFootball.Core.Model.Enumerators;

namespace EnglishFootball.Core.Converters
{
    [Preserve(AllMembers = true)]
    public class StatusDescConverter : MvxValueConverter<int>
    {
        protected override object Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            // Each branch compares the int with the enum value cast to int. Any int outside the
            // checked values, NotStarted included, gets String.Empty.
            if (value == (int)StatusJogo.FirstHalf)
            {                
                return "1st time";
            }
            else if(value == (int)StatusJogo.SecondHalf)
            {                
                return "2nd half";
            }
            else if(value == (int)StatusJogo.Break)
            {                
                return "match break";
            }
            else if(value == (int)StatusJogo.Finalized)
            {                
                // Finalized has its own label here, while StatusBgConverter and
                // StatusDescColorConverter put it in their default branch.
                return "match finished";
            }
            else
            {                
                return String.Empty;
            }            
        }
    }
}
