/*
 * Passes an image URL string through to the binding. Null or empty input returns null, and any
 * other string is returned unchanged.
 */
using System;
using System.Globalization;
using MvvmCross;
using MvvmCross.Converters;
using EnglishFootball.Core.Model;

namespace EnglishFootball.Core.Converters
{
    [Preserve(AllMembers = true)]
    public class ImageURLSourceConverter : MvxValueConverter<string>
    {
        protected override object Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            value = !string.IsNullOrEmpty(value) ? value : "res:noimage";            

            return value;
        }
    }
}
