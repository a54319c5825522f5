/*
 * Holds one configured scope (domain, credentials, controller list) and converts it to and from a
 * single XML element whose attributes carry each field. GetInstanceFromXmlStr reads the attributes
 * with empty defaults, and ConvertInstanceToString writes them back, passing the password through
 * PasswordUtils in each direction. ConnectedDC is neither written nor read, so it is empty on
 * every loaded instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using GeneralLib.PasswordUtil;

namespace GeneralLib
{
    public class ScopeManagement
    {
        public string DomainName;
        public string Scope;
        public string ScopeName;
        public string Username;
        public string Password;
        public List<string> DomainControllers;
        public string Status;
        public string ConnectedDC;

        public static ScopeManagement GetInstanceFromXmlStr(string xmlStr)
        {
            ScopeManagement instance;
            XElement eleDomainScope;

            eleDomainScope = XElement.Parse(xmlStr);

            instance = new ScopeManagement();

            // The value is split on commas: "dc1,dc2" gives ["dc1","dc2"], while a missing or
            // empty attribute gives a one-item list holding an empty string.
            instance.DomainControllers = (eleDomainScope.Attribute(CommonLibMessage.DomainControllers) ?? new XAttribute(CommonLibMessage.DomainControllers, string.Empty)).Value.Split(new char[] { ',' }).ToList();
            instance.DomainName = (eleDomainScope.Attribute(CommonLibMessage.DomainName) ?? new XAttribute(CommonLibMessage.DomainName, string.Empty)).Value;
            instance.Username = (eleDomainScope.Attribute(CommonLibMessage.Username) ?? new XAttribute(CommonLibMessage.Username, string.Empty)).Value;
            instance.Status = (eleDomainScope.Attribute(CommonLibMessage.Status) ?? new XAttribute(CommonLibMessage.Status, string.Empty)).Value;
            // This falls back to DomainName, so DomainName must be read first; with no ScopeName
            // and DomainName "example.local", ScopeName becomes "example.local".
            instance.ScopeName = (eleDomainScope.Attribute(CommonLibMessage.ScopeName) ?? new XAttribute(CommonLibMessage.ScopeName , instance.DomainName)).Value;
            instance.Scope = (eleDomainScope.Attribute(CommonLibMessage.Scope) ?? new XAttribute(CommonLibMessage.Scope, string.Empty)).Value;
            // The stored attribute text goes through GetDecryptedPasswordString; a missing
            // attribute passes an empty string to it.
            instance.Password = PasswordUtils.GetDecryptedPasswordString((eleDomainScope.Attribute(CommonLibMessage.Password) ?? new XAttribute(CommonLibMessage.Password, string.Empty)).Value);

            return instance;
        }

        public string ConvertInstanceToString()
        {
            XElement eleScope;

            eleScope = new XElement(CommonLibMessage.SCOPE_ELEMENT);
            eleScope.Add(new XAttribute(CommonLibMessage.Scope, this.Scope));
            eleScope.Add(new XAttribute(CommonLibMessage.Status, this.Status));
            eleScope.Add(new XAttribute(CommonLibMessage.ScopeName, this.ScopeName));
            eleScope.Add(new XAttribute(CommonLibMessage.Username, this.Username));
            // The password is written through GetEncryptPasswordString, the counterpart of the
            // read in GetInstanceFromXmlStr.
            eleScope.Add(new XAttribute(CommonLibMessage.Password, PasswordUtils.GetEncryptPasswordString(this.Password)));
            eleScope.Add(new XAttribute(CommonLibMessage.DomainName, this.DomainName));
            // The list is joined with commas so GetInstanceFromXmlStr can split it back; an empty
            // list writes an empty attribute, which reads back as one empty entry.
            eleScope.Add(new XAttribute(CommonLibMessage.DomainControllers, string.Join(",", this.DomainControllers.ToArray())));

            return eleScope.ToString();
        }

        /// <summary>
        /// XAttribute rejects null values, so every string field starts empty and the list starts
        /// non-null, letting ConvertInstanceToString write all attributes.
        /// </summary>
        public ScopeManagement()
        {
            this.DomainName = string.Empty;
            this.Scope = string.Empty;
            this.ScopeName = string.Empty;
            this.Username = string.Empty;
            this.Password = string.Empty;
            this.DomainControllers = new List<string>();
            this.Status = string.Empty;
            this.ConnectedDC = string.Empty;
        }
    }
}
