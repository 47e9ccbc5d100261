/*
 * Reverses a string character by character, so "abc" becomes "cba".
 */
using System;
using System.Linq;
using System.Globalization;
using MvvmCross;
using MvvmCross.Converters;

namespace EnglishFootball.Core.Converters
{
    [Preserve(AllMembers = true)]
    public class StringReverseConverter : MvxValueConverter<string>
    {
        protected override object Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null becomes an empty string so that ToCharArray has an instance to work on; the
            // result is then "".
            value = value ?? string.Empty;
            var charArray = value.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }
    }
}
