// Stand-in for System.DirectoryServices.PropertyValueCollection (Windows ADSI): the values of one
// property of an entry, in ADSI's types (string, int, long for large integers, bool, DateTime,
// byte[]); any change marks the property for DirectoryEntry.CommitChanges.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace System.DirectoryServices
{
    public class PropertyValueCollection : IEnumerable
    {
        readonly PropertyCollection owner;
        readonly List<object> values;
        readonly List<object> stored;

        internal PropertyValueCollection(PropertyCollection owner, string propertyName, IEnumerable<object> values)
        {
            this.owner = owner;
            this.values = new List<object>(values);
            stored = new List<object>(this.values);
            PropertyName = propertyName;
        }

        internal string PropertyName { get; }

        /// <summary>null without values, the value when one, an object[] when several; setting
        /// null clears, an object[] sets several.</summary>
        public object Value
        {
            get { return values.Count == 0 ? null : values.Count == 1 ? values[0] : values.ToArray(); }
            set
            {
                values.Clear();
                if (value is object[])
                    values.AddRange((object[])value);
                else if (value != null)
                    values.Add(value);
                Changed();
            }
        }

        public int Count
        {
            get { return values.Count; }
        }

        public object this[int index]
        {
            get { return values[index]; }
            set
            {
                if (index == values.Count)
                    values.Add(value);
                else
                    values[index] = value;
                Changed();
            }
        }

        public int Add(object value)
        {
            values.Add(value);
            Changed();
            return values.Count - 1;
        }

        public void Remove(object value)
        {
            int index = values.FindIndex(v => Same(v, value));
            if (index >= 0)
                values.RemoveAt(index);
            Changed();
        }

        public void Clear()
        {
            values.Clear();
            Changed();
        }

        public IEnumerator GetEnumerator()
        {
            return values.GetEnumerator();
        }

        /// <summary>Values added / removed since loaded or last written.</summary>
        internal IEnumerable<object> Added
        {
            get { return values.Where(v => !stored.Any(s => Same(s, v))); }
        }

        internal IEnumerable<object> Removed
        {
            get { return stored.Where(s => !values.Any(v => Same(s, v))); }
        }

        internal int StoredCount
        {
            get { return stored.Count; }
        }

        internal void Written()
        {
            stored.Clear();
            stored.AddRange(values);
        }

        static bool Same(object a, object b)
        {
            if (a is byte[] || b is byte[])
                return a is byte[] && b is byte[] && ((byte[])a).SequenceEqual((byte[])b);
            return string.Equals(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }

        void Changed()
        {
            owner.Changed.Add(PropertyName);
        }
    }
}
