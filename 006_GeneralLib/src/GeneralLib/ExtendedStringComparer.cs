using System;
using System.Collections.Generic;

namespace GeneralLib
{
    /// <summary>Compares strings (e.g. directory names) with or without their case.</summary>
    public class ExtendedStringComparer : IEqualityComparer<string>
    {
        private readonly StringComparer comparer;

        public ExtendedStringComparer(bool caseSensitive)
        {
            comparer = caseSensitive ? StringComparer.InvariantCulture : StringComparer.InvariantCultureIgnoreCase;
        }

        public bool Equals(string x, string y)
        {
            return comparer.Equals(x, y);
        }

        public int GetHashCode(string value)
        {
            return value == null ? 0 : comparer.GetHashCode(value);
        }
    }
}
