/*
 * Makes slugs and title case. ToSlug("New York Yankees!") turns each run of other characters into
 * one hyphen and trims the ends, giving "new-york-yankees". A null input gives an empty string.
 */
using System.Text.RegularExpressions;

namespace JallaTra.Core.Models
{
    public static class StringExtensions
    {
        public static string ToSlug(this string value, bool toLower = true)
        {
            var slug = Regex.Replace(value ?? "", "[^A-Za-z0-9]+", "-").Trim('-');
            return toLower ? slug.ToLowerInvariant() : slug;
        }

        public static string ToTitleCase(this string value) =>
            string.IsNullOrEmpty(value) ? value ?? "" : System.Globalization.CultureInfo.InvariantCulture.TextInfo.ToTitleCase(value.ToLowerInvariant());
    }
}
