// Stand-in for System.DirectoryServices.ActiveDirectory.DomainControllerCollection (Windows).
using System.Collections;
using System.Collections.Generic;

namespace System.DirectoryServices.ActiveDirectory
{
    public class DomainControllerCollection : ReadOnlyCollectionBase
    {
        internal DomainControllerCollection(IEnumerable<DomainController> controllers)
        {
            foreach (DomainController controller in controllers)
                InnerList.Add(controller);
        }
    }
}
