// Stand-in for System.DirectoryServices.ResultPropertyValueCollection (Windows ADSI): the values of
// one property of a search result, in ADSI's types (byte[] for objectGUID/objectSid, int, long
// for large integers, bool, DateTime, string).
using System.Collections;

namespace System.DirectoryServices
{
    public class ResultPropertyValueCollection : ReadOnlyCollectionBase
    {
        internal ResultPropertyValueCollection(object[] values)
        {
            InnerList.AddRange(values);
        }

        public object this[int index]
        {
            get { return InnerList[index]; }
        }
    }
}
