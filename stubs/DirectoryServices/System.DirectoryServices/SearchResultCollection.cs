// Stand-in for System.DirectoryServices.SearchResultCollection (Windows ADSI): the results of FindAll.
using System.Collections;
using System.Collections.Generic;

namespace System.DirectoryServices
{
    public class SearchResultCollection : ReadOnlyCollectionBase, IDisposable
    {
        internal SearchResultCollection(IEnumerable<SearchResult> results)
        {
            foreach (SearchResult result in results)
                InnerList.Add(result);
        }

        public SearchResult this[int index]
        {
            get { return (SearchResult)InnerList[index]; }
        }

        public void Dispose()
        {
        }
    }
}
