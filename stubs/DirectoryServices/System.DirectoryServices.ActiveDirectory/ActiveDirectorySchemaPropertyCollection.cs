// Stand-in for System.DirectoryServices.ActiveDirectory.ActiveDirectorySchemaPropertyCollection (Windows).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.DirectoryServices.ActiveDirectory
{
    public class ActiveDirectorySchemaPropertyCollection : CollectionBase
    {
        internal ActiveDirectorySchemaPropertyCollection(IEnumerable<string> names)
        {
            foreach (string name in names.Distinct(StringComparer.OrdinalIgnoreCase))
                InnerList.Add(new ActiveDirectorySchemaProperty(name));
        }
    }
}
