/*
 * Converts a tab definition to and from a "Tab" XML element. The tab's name is stored as an
 * attribute, and each property's settings become a child element. Writing hands each entry to
 * ADPropertyParameters.GetXmlFromInstance, and reading hands each child element back to
 * ADPropertyParameters.GetInstanceFromXml in document order.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace GeneralLib.DesktopControls
{
    [System.Serializable]
    public class ADPropertiesTabConfig
    {
        public string Name;
        public List<ADPropertyParameters> AdPropertyParams;

        public XElement GetXmlFromInstance()
        {
            var eltTab = new XElement("Tab");
            // Name must be non-null here, because an XAttribute cannot hold a null value.
            eltTab.Add(new XAttribute("Name", Name));

            foreach (var adProp in AdPropertyParams)
            {
                eltTab.Add(adProp.GetXmlFromInstance());
            }

            return eltTab;
        }

        public static ADPropertiesTabConfig GetInstanceFromXml(XElement eltTab)
        {
            var retVal = new ADPropertiesTabConfig();
            retVal.Name = (string)(eltTab.Attribute("Name") ?? new XAttribute("Name", string.Empty));
            // Every child element is read as a property, whatever its element name.
            foreach (var eltAttr in eltTab.Elements())
            {
                var ap = ADPropertyParameters.GetInstanceFromXml(eltAttr);
                retVal.AdPropertyParams.Add(ap);
            }
            return retVal;
        }

        public ADPropertiesTabConfig()
        {
            AdPropertyParams = new List<ADPropertyParameters>();
        }
    }
}
