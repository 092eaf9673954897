/*
 * Produces a string for a given CultureInfo, so the text can vary by culture.
 */
using System.Globalization;

namespace FendaVia.Renrivan
{
    public interface ILocalizationStringStrategy
    {
        string GetString(CultureInfo culture);
    }
}
