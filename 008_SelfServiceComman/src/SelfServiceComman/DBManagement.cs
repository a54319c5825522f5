/*
 * Holds one database's location, edition and status, and converts them to and from a flat XML
 * string with the child elements SqlInstance, DatabaseName, IsLocal, Edition, Message and Status.
 * GetXmlStringFromInstance writes those elements, and GetInstanceFromXmlString reads them back by
 * name without checking the root's name. The two methods must therefore keep the same element
 * names. Size is not written to the XML, so its value does not survive a round trip.
 */
using System.Xml.Linq;

namespace SelfServiceComman
{
    public class DBManagement
    {
        public string SqlInstance = string.Empty;
        public string DatabaseName = string.Empty;
        public bool IsLocal;
        public string Edition = string.Empty;
        public string Size = string.Empty;
        public bool Status;
        public string Message = string.Empty;
        public string GetConnectionstring(string username, string password)
        {
            string connectionString = string.Empty;

            return connectionString;
        }
        /// <summary>
        /// A null or empty input gives a new instance with Edition set to "Unknown". Otherwise,
        /// missing SqlInstance, DatabaseName, Edition or Message elements become empty strings, and
        /// a missing IsLocal becomes false.
        /// </summary>
        public static DBManagement GetInstanceFromXmlString(string xmlString)
        {
            DBManagement instance = null;

            if (string.IsNullOrEmpty(xmlString))
            {
                instance = new DBManagement();
                instance.Edition = "Unknown";
            }
            else
            {
                XElement xElementMain = XElement.Parse(xmlString);
                instance = new DBManagement();

                instance.SqlInstance = xElementMain.Element(XName.Get("SqlInstance")) == null ? string.Empty : xElementMain.Element(XName.Get("SqlInstance")).Value;
                instance.DatabaseName = xElementMain.Element(XName.Get("DatabaseName")) == null ? string.Empty : xElementMain.Element(XName.Get("DatabaseName")).Value;
                // bool.Parse ignores case and surrounding whitespace, so "True" written by
                // bool.ToString reads back as true.
                instance.IsLocal = xElementMain.Element(XName.Get("IsLocal")) == null ? false : bool.Parse(xElementMain.Element(XName.Get("IsLocal")).Value);
                instance.Edition = xElementMain.Element(XName.Get("Edition")) == null ? string.Empty : xElementMain.Element(XName.Get("Edition")).Value;
                instance.Message = (xElementMain.Element(XName.Get("Message")) == null ? new XElement(XName.Get("Message"), string.Empty) : xElementMain.Element(XName.Get("Message"))).Value;
                // Status has no default, so the element must be present with Boolean text or
                // bool.Parse throws.
                instance.Status = bool.Parse(xElementMain.Element(XName.Get("Status"))==null?string.Empty:xElementMain.Element(XName.Get("Status")).Value);
            }

            return instance;
        }
        /// <summary>
        /// Writes the elements in a fixed order under one root, with booleans as "True" or "False".
        /// Any exception leaves the returned string empty.
        /// </summary>
        public string GetXmlStringFromInstance()
        {
            string xmlString = string.Empty;

            try
            {
                XElement xElementMain = new XElement(XName.Get("DataBaseManegemnt"));
                XElement xElementSub = new XElement(XName.Get("SqlInstance"));

                xElementSub.Value = SqlInstance;
                xElementMain.Add(xElementSub);

                xElementSub = new XElement(XName.Get("DatabaseName"));
                xElementSub.Value = DatabaseName;
                xElementMain.Add(xElementSub);

                xElementSub = new XElement(XName.Get("IsLocal"));
                xElementSub.Value = IsLocal.ToString();
                xElementMain.Add(xElementSub);

                xElementSub = new XElement(XName.Get("Edition"));
                xElementSub.Value = Edition.ToString();
                xElementMain.Add(xElementSub);

                xElementSub = new XElement(XName.Get("Message"));
                xElementSub.Value = Message;
                xElementMain.Add(xElementSub);

                xElementSub = new XElement(XName.Get("Status"));
                xElementSub.Value = Status.ToString();
                xElementMain.Add(xElementSub);

                // XElement.ToString indents the children, which the reader tolerates because it
                // finds elements by name.
                xmlString = xElementMain.ToString();
            }
            catch { }

            return xmlString;
        }
    }
}
