/*
 * Stores a title and an image string for each AuthorizationType, plus a UseOneToAll flag, and
 * converts them to and from an XML string. Parsing reads the root's useonetoall child and its logo
 * children; serializing writes one logo element for each dictionary entry, which parsing reads
 * back into the same dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SelfServiceComman
{
    public class DisplaySettings
    {

        public DisplaySettings()
        {
            titles = new Dictionary<AuthorizationType, string>();
            images = new Dictionary<AuthorizationType, string>();
        }

        private const string SETTINGSELEMENT = "displaysettings";
        private const string USEONETOALLATTRIBUTE = "useonetoall";
        private const string TITLEELEMENT = "title";
        private const string LOGOELEMENT = "logo";

        public bool UseOneToAll;
        public Dictionary<AuthorizationType, string> titles;
        public Dictionary<AuthorizationType, string> images;
        public static DisplaySettings GetSettingsFromXMLString(string xmlstring)
        {
            DisplaySettings result = new DisplaySettings();
            XElement settings;
            AuthorizationType type;
            settings = XElement.Parse(xmlstring);
            // If the useonetoall child is absent, the flag is false; if present, its text must be
            // true or false in any case, otherwise bool.Parse throws.
            result.UseOneToAll = bool.Parse((settings.Element(USEONETOALLATTRIBUTE) ?? new XElement("compare", false)).Value);
            // Only logo elements with a title attribute fill titles. Each one needs an authtype
            // naming an AuthorizationType member, or Enum.Parse throws; when an authtype repeats,
            // the last element wins.
            foreach (var logo in settings.Elements(LOGOELEMENT).Where(l => l.Attribute(TITLEELEMENT) != null))
            {
                type = (AuthorizationType)Enum.Parse(typeof(AuthorizationType), logo.Attribute("authtype").Value);
                result.titles[type] = logo.Attribute(TITLEELEMENT).Value;
            }
            // One logo element carrying both title and logo attributes fills both dictionaries.
            foreach (var logo in settings.Elements(LOGOELEMENT).Where(l => l.Attribute(LOGOELEMENT) != null))
            {
                type = (AuthorizationType)Enum.Parse(typeof(AuthorizationType), logo.Attribute("authtype").Value);
                result.images[type] = logo.Attribute(LOGOELEMENT).Value;
            }
            return result;
        }

        public string GetXmlStringFromSettings()
        {
            XElement result = new XElement("displaysettings");
            XElement displaysettings;
            // A bool is written as true or false, which bool.Parse accepts when the string is read
            // back.
            result.Add(new XElement(USEONETOALLATTRIBUTE, UseOneToAll));
            foreach (var t in titles)
            {
                displaysettings = new XElement("logo");
                displaysettings.Add(new XAttribute("authtype", t.Key));
                displaysettings.Add(new XAttribute(TITLEELEMENT, t.Value));
                result.Add(displaysettings);
            }
            // Images get their own logo elements, separate from the title elements, even when the
            // authtype is the same.
            foreach (var t in images)
            {
                displaysettings = new XElement(LOGOELEMENT);
                displaysettings.Add(new XAttribute("authtype", t.Key));
                displaysettings.Add(new XAttribute(LOGOELEMENT, t.Value));
                result.Add(displaysettings);
            }

            return result.ToString();
        }
    }
}
