// Stand-in for System.DirectoryServices.ResultPropertyCollection (Windows ADSI): a search result's
// properties by lower-case name; a property not loaded gives an empty collection. Enumerating it
// gives DictionaryEntry items (name, ResultPropertyValueCollection).
using System.Collections;

namespace System.DirectoryServices
{
    public class ResultPropertyCollection : DictionaryBase
    {
        internal void Add(string name, object[] values)
        {
            Dictionary[name.ToLowerInvariant()] = new ResultPropertyValueCollection(values);
        }

        public ResultPropertyValueCollection this[string name]
        {
            get { return (ResultPropertyValueCollection)Dictionary[name.ToLowerInvariant()] ?? new ResultPropertyValueCollection(new object[0]); }
        }

        public bool Contains(string propertyName)
        {
            return Dictionary.Contains(propertyName.ToLowerInvariant());
        }
    }
}
