using System;
using System.Globalization;
using MvvmCross;
using MvvmCross.Converters;

namespace EnglishFootball.Core.Converters
{
    [Preserve(AllMembers = true)]
    public class StatusDescConverter : MvxValueConverter<int>
    {
        /// <summary>
        /// Codes 1-4 map to match phases; other codes give an empty label rather than null.
        /// </summary>
        protected override object Convert(int value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == 1)
            {                
                return "1st time";
            }
            else if(value == 2)
            {                
                return "2nd half";
            }
            else if(value == 3)
            {                
                return "match break";
            }
            else if(value == 4)
            {                
                return "match finished";
            }
            else
            {                
                return String.Empty;
            }            
        }
    }
}
