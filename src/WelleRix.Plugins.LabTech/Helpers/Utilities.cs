using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace WelleRix.Plugins.LabTech.Helpers
{
    public static class Utilities
    {
        /// <summary>
        /// Gives a MAC address in one form, 00-1A-2B-3C-4D-5E, whatever its separators and case; null when the text is no MAC address.
        /// </summary>
        public static string NormalizeMacAddress(string macAddress)
        {
            var digits = Regex.Replace(macAddress ?? string.Empty, @"[\s:.-]", string.Empty).ToUpperInvariant();
            if (!Regex.IsMatch(digits, "^[0-9A-F]{12}$"))
            {
                return null;
            }

            return string.Join("-", Enumerable.Range(0, 6).Select(i => digits.Substring(i * 2, 2)));
        }

        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return source.GroupBy(keySelector).Select(group => group.First());
        }
    }
}
