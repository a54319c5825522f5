/*
 * Data contract carrying one serializable text field, AdditionalDetails, for fault details.
 */
using System.Runtime.Serialization;

namespace ISSManager
{
    [DataContract]
    public class FormatFault
    {
        private string strDetails;

        [DataMember]
        public string AdditionalDetails
        {
            set { strDetails = value; }
            get { return strDetails; }
        }

    }

}
