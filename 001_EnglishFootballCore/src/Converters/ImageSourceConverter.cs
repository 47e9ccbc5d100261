/*
 * Turns a display name into a lowercase resource key. The text goes through Util.RemoveAcento,
 * then spaces and dots are removed, hyphens become underscores, and the result is lowercased.
 */
using System;
using System.Globalization;
using MvvmCross;
using MvvmCross.Converters;

namespace EnglishFootball.Core.Converters
{
    [Preserve(AllMembers = true)]
    public class ImageSourceConverter : MvxValueConverter<string>
    {
        protected override object Convert(string value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or empty input gives null, and so does an empty result from Util.RemoveAcento.
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            System.Convert.ToInt32(parameter);

            string url = Util.RemoveAcento(value);

            if (string.IsNullOrEmpty(url))
            {
                return null;
            }

            // Example: if RemoveAcento leaves "Aston Villa" unchanged, it becomes "astonvilla",
            // the Escudo value ListaTimes stores for that team.
            return url.Replace(" ", "").Replace("-", "_").Replace(".", "").ToLower();
        }
    }
}
