/*
 * Picks an arrow icon name from a change sign: "+" gives "iconup", "-" gives "icondown", any other
 * non-empty text gives "iconequal", and null or empty gives null.
 */
using System;
using System.Globalization;
using MvvmCross;
using MvvmCross.Converters;

namespace EnglishFootball.Core.Converters
{
    [Preserve(AllMembers = true)]
    public class ImageVariacaoConverter : MvxValueConverter<string>
    {
        protected override object Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            System.Convert.ToInt32(parameter);

            string url = String.Empty;

            // Equals is an exact ordinal match, so " +" or "++" falls through to the equal icon.
            if (value.Equals("+"))
            {
                url = "iconUp";
            }
            else if (value.Equals("-"))
            {
                url = "iconDown";
            }
            else
            {                 
                url = "iconEqual";
            }

            // ToLower turns "iconUp" into "iconup", so every returned name is all lowercase.
            return url.ToLower();
        }
    }
}
