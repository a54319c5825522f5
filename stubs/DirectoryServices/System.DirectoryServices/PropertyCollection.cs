// Stand-in for System.DirectoryServices.PropertyCollection (Windows ADSI's property cache of an
// entry): loaded from the server on first use, names case-insensitive; changed properties are
// written by DirectoryEntry.CommitChanges.
using System.Collections.Generic;
using System.Linq;

namespace System.DirectoryServices
{
    public class PropertyCollection
    {
        readonly Dictionary<string, PropertyValueCollection> values = new Dictionary<string, PropertyValueCollection>(StringComparer.OrdinalIgnoreCase);
        internal readonly HashSet<string> Changed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public PropertyValueCollection this[string propertyName]
        {
            get
            {
                PropertyValueCollection property;
                if (!values.TryGetValue(propertyName, out property))
                    values[propertyName] = property = new PropertyValueCollection(this, propertyName, new object[0]);
                return property;
            }
        }

        public bool Contains(string propertyName)
        {
            PropertyValueCollection property;
            return values.TryGetValue(propertyName, out property) && property.Count > 0;
        }

        /// <summary>Takes the server's values of names (all loaded ones when null).</summary>
        internal void Load(Dictionary<string, object[]> loaded, string[] names = null)
        {
            foreach (string name in names ?? loaded.Keys.ToArray())
            {
                object[] found;
                loaded.TryGetValue(name, out found);
                values[name] = new PropertyValueCollection(this, name, found ?? new object[0]);
                Changed.Remove(name);
            }
        }
    }
}
