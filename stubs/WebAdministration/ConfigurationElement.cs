// Stands in for Microsoft.Web.Administration.ConfigurationElement (IIS): one element of the
// applicationHost file, read and changed in memory until ServerManager.CommitChanges writes the file.
namespace Microsoft.Web.Administration
{
    using System;
    using System.Linq;
    using System.Xml.Linq;

    public class ConfigurationElement
    {
        internal readonly XElement Element;

        internal ConfigurationElement(XElement element)
        {
            Element = element;
        }

        /// <summary>The attribute's value as the file holds it (the name is matched case-insensitively); null when unset.</summary>
        public object GetAttributeValue(string attributeName)
        {
            XAttribute attribute = Element.Attributes().FirstOrDefault(a => string.Equals(a.Name.LocalName, attributeName, StringComparison.OrdinalIgnoreCase));
            return attribute == null ? null : attribute.Value;
        }

        internal void Set(string attributeName, object value)
        {
            Element.SetAttributeValue(attributeName, value is bool ? value.ToString().ToLowerInvariant() : value.ToString());
        }

        /// <summary>The child element of that name, added when missing.</summary>
        internal static XElement Child(XElement parent, string name)
        {
            XElement child = parent.Element(name);
            if (child == null)
                parent.Add(child = new XElement(name));
            return child;
        }
    }
}
