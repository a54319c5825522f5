using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Security.Principal;

namespace GeneralLib.ADUtil
{
    public class LDAPUtil
    {
        /// <summary>
        /// Returns the value of a property of a search result as text; several values are joined by ';',
        /// a missing property gives "".
        /// </summary>
        public static string GetPropertyValue(SearchResult result, string propertyName)
        {
            List<string> values = new List<string>();

            if (result != null && result.Properties.Contains(propertyName))
            {
                foreach (object value in result.Properties[propertyName])
                {
                    values.Add(ValueToString(propertyName, value));
                }
            }

            return string.Join(";", values.ToArray());
        }

        private static string ValueToString(string propertyName, object value)
        {
            byte[] bytes = value as byte[];
            if (bytes == null)
                return Convert.ToString(value);
            if (string.Equals(propertyName, "objectGUID", StringComparison.OrdinalIgnoreCase) && bytes.Length == 16)
                return new Guid(bytes).ToString();
            if (string.Equals(propertyName, "objectSid", StringComparison.OrdinalIgnoreCase))
                return new SecurityIdentifier(bytes, 0).Value;
            return Convert.ToBase64String(bytes);
        }
    }
}
