/*
 * Holds the display and editing settings of one directory property and round-trips them through an
 * "AdPropertyParams" element, with every field stored as an attribute. The constructor keeps the
 * string and list fields non-null, so a new instance can be written without setting them first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace GeneralLib.DesktopControls
{
    [System.Serializable]
    public class ADPropertyParameters
    {
        public string LdapName;
        public string DisplayName;
        public List<string> Options;
        public object Value;
        public ADPropertyType PropertyType;
        public bool Editable;
        public string HelpInfo;

        public XElement GetXmlFromInstance()
        {
            var retVal = new XElement("AdPropertyParams");
            retVal.Add(new XAttribute("LdapName", LdapName));
            retVal.Add(new XAttribute("DisplayName", DisplayName));
            // Options are joined with ';', so ["A","B"] becomes "A;B" and an empty list becomes
            // "".
            retVal.Add(new XAttribute("Options", string.Join(";", Options.ToArray())));
            retVal.Add(new XAttribute("HelpInfo", HelpInfo));
            retVal.Add(new XAttribute("Editable", Editable));
            retVal.Add(new XAttribute("PropertyType", PropertyType));
            // Value is written as text, and reading it back always yields a string, whatever type
            // was stored.
            retVal.Add(new XAttribute("Value", Value));

            return retVal;
        }

        public static ADPropertyParameters GetInstanceFromXml(XElement eltAttr)
        {
            var retVal = new ADPropertyParameters();
            retVal.LdapName = (string)(eltAttr.Attribute("LdapName") ?? new XAttribute("LdapName", string.Empty));
            retVal.DisplayName = (string)(eltAttr.Attribute("DisplayName") ?? new XAttribute("DisplayName", string.Empty));
            retVal.HelpInfo = (string)(eltAttr.Attribute("HelpInfo") ?? new XAttribute("HelpInfo", string.Empty));
            // Splitting an empty or missing attribute yields a list holding one empty string, not
            // an empty list.
            retVal.Options = ((string)(eltAttr.Attribute("Options") ?? new XAttribute("Options", string.Empty))).Split(';').ToList();
            // A missing Editable attribute leaves an empty string, which bool.Parse rejects with
            // an exception; a missing PropertyType likewise makes Enum.Parse throw.
            retVal.Editable = bool.Parse((string)(eltAttr.Attribute("Editable") ?? new XAttribute("Editable", string.Empty)));
            retVal.PropertyType = (ADPropertyType)Enum.Parse(typeof(ADPropertyType), (string)(eltAttr.Attribute("PropertyType") ?? new XAttribute("PropertyType", string.Empty)), true);
            retVal.Value = (string)(eltAttr.Attribute("Value") ?? new XAttribute("Value", string.Empty));

            return retVal;
        }

        public ADPropertyParameters()
        {
            LdapName = string.Empty;
            DisplayName = string.Empty;
            Options = new List<string>();
            Value = string.Empty;
            HelpInfo = string.Empty;
        }
    }
}
