/*
 * Extension that renders an Itenso Date as a two-digit day, a two-digit month and a four-digit
 * year, joined by literal dots.
 */
using Itenso.TimePeriod;

namespace IXSALIA.TMWeb.TMWebModel.Import.Conversion
{
    public static class DateCultureIndependentExtensions
    {
        public static string GetGermanDateString(this Date date)
        {
            return date.DateTime.ToString("dd.MM.yyyy");
        }
    }
}
