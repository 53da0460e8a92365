/*
 * Formats the receiving string as a composite format with the given arguments.
 */
using System;

namespace OblaRo.Core.Extensions
{
    public static class StringExtensions
    {
        public static string F(this string input, params object[] args)
        {
            return String.Format(input, args);
        }
    }
}
