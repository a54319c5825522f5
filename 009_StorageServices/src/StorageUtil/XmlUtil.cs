using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using GeneralLib;
using SelfServiceComman;

namespace StorageUtil
{
    /// <summary>Settings objects to and from their own XML, and the settings files of the config folder.</summary>
    public static class XmlUtil
    {
        /// <summary>The settings class that reads an XML, by its root element.</summary>
        private static readonly Dictionary<string, Func<string, object>> readers = new Dictionary<string, Func<string, object>>
        {
            { CommonLibMessage.SETTINGS_ELEMENT, DomainSettings.ConvertStringToInstance },
            { CommonLibMessage.SCOPE_ELEMENT, ScopeManagement.GetInstanceFromXmlStr },
            { LocalizedStrings.GetLSValue(596), AccountManagement.GetInstanceFromXML },
            { "Users", RoleManagement.GetInstanceFromXmlString },
            { Msg.LIC, LicenseInfo.ConvertLicKeyStrToClass }
        };

        /// <summary>The settings object an XML holds; the XML element itself when no settings class reads it.</summary>
        public static object Deserialize(string xml)
        {
            XElement root = XElement.Parse(xml);
            Func<string, object> reader;
            return readers.TryGetValue(root.Name.LocalName, out reader) ? reader(xml) : root;
        }

        /// <summary>The XML of a settings object in its class's own form.</summary>
        public static string Serialize(object value)
        {
            if (value is DomainSettings)
                return ((DomainSettings)value).ConvertInstanceToString();
            if (value is ScopeManagement)
                return ((ScopeManagement)value).ConvertInstanceToString();
            if (value is RoleManagement)
                return ((RoleManagement)value).GetXmlStringFromInstance();
            return value.ToString();
        }

        /// <summary>Writes an object's XML to a file.</summary>
        public static void Serialize<T>(T value, ref string path)
        {
            File.WriteAllText(path, Serialize(value));
        }

        /// <summary>The object the XML file holds.</summary>
        public static T Deserialize<T>(string path)
        {
            return (T)Deserialize(File.ReadAllText(path));
        }

        /// <summary>Saves XML as a settings file (path relative to the config folder).</summary>
        public static bool XmlSerialize(string xml, string fileName)
        {
            return SSCommonMethods.SaveSettings(xml, fileName);
        }

        /// <summary>The XML of a settings file (path relative to the config folder); empty when there is none.</summary>
        public static string XmlDeserialize(string fileName)
        {
            return SSCommonMethods.LoadSettings(fileName);
        }
    }
}
