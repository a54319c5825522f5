/*
 * Holds a list of user names and converts it to and from a flat XML string of User elements under
 * one root, so the output of GetXmlStringFromInstance can be fed back into
 * GetInstanceFromXmlString.
 */
using System.Xml.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelfServiceComman   {
    public class RoleManagement   {
        public List<string> Users;

        /// <summary>The roles this instance holds: one role of users.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public List<RoleManagement> RoleList { get { return new List<RoleManagement> { this }; } }

        public string Type { get { return "User"; } }


        // 利用 Linq To XML 根据 XML 字符串返回对象实例
        public static RoleManagement GetInstanceFromXmlString(string xmlString)  {

            XElement xClass = XElement.Parse(xmlString);
            // Only direct User children are read, and the root's name is not checked.
            // XElement.Parse throws on malformed input, which this method does not catch.
            var records = xClass.Elements("User");

            RoleManagement mgr = new RoleManagement();
            if (records != null && xClass.Elements("User").Count() > 0)  {
                foreach (var ele in records)  {
                    mgr.Users.Add(ele.Value);
                }
            }
            return mgr;
        }

        // 利用 Linq To XML 根据对象实例返回 XML 字符串
        public string GetXmlStringFromInstance()  {

            XElement xc = new XElement("Users");
            foreach (var item in Users)  {
                XElement xcS = new XElement("User");
                xcS.Value = item;
                xc.Add(xcS);
            }
            
            return xc.ToString();
        }

        /// <summary>
        /// Users must exist before GetInstanceFromXmlString adds to it.
        /// </summary>
        public RoleManagement()
        {
            Users = new List<string>();
        }
    }
}
