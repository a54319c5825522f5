// Stands in for Microsoft.Web.Administration's Site, SiteCollection, Binding, BindingCollection
// and ApplicationDefaults (IIS): the <site> elements of the applicationHost file's <sites>.
namespace Microsoft.Web.Administration
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public class SiteCollection : IEnumerable<Site>
    {
        readonly XElement sites;

        internal SiteCollection(XElement sites)
        {
            this.sites = sites;
        }

        /// <summary>The site of that name, or null.</summary>
        public Site this[string name]
        {
            get { return this.FirstOrDefault(s => string.Equals((string)s.Element.Attribute("name"), name, StringComparison.OrdinalIgnoreCase)); }
        }

        /// <summary>Adds a site with the next free id, its root application at physicalPath and one binding.</summary>
        public Site Add(string name, string bindingProtocol, string bindingInformation, string physicalPath)
        {
            long id = this.Select(s => s.Id).DefaultIfEmpty(0).Max() + 1;
            XElement site = new XElement("site", new XAttribute("name", name), new XAttribute("id", id),
                new XElement("bindings", new XElement("binding", new XAttribute("protocol", bindingProtocol), new XAttribute("bindingInformation", bindingInformation))));
            sites.Add(site);
            Site added = new Site(site);
            added.Applications.Add("/", physicalPath);
            return added;
        }

        public IEnumerator<Site> GetEnumerator()
        {
            return sites.Elements("site").Select(e => new Site(e)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Site : ConfigurationElement
    {
        internal Site(XElement element) : base(element)
        {
        }

        public long Id
        {
            get { return long.Parse((string)Element.Attribute("id")); }
        }

        public bool ServerAutoStart
        {
            set { Set("serverAutoStart", value); }
        }

        public ApplicationDefaults ApplicationDefaults
        {
            get { return new ApplicationDefaults(Child(Element, "applicationDefaults")); }
        }

        public ApplicationCollection Applications
        {
            get { return new ApplicationCollection(Element); }
        }

        public BindingCollection Bindings
        {
            get { return new BindingCollection(Child(Element, "bindings")); }
        }
    }

    public class ApplicationDefaults : ConfigurationElement
    {
        internal ApplicationDefaults(XElement element) : base(element)
        {
        }

        public string ApplicationPoolName
        {
            set { Set("applicationPool", value); }
        }
    }

    public class BindingCollection
    {
        readonly XElement bindings;

        internal BindingCollection(XElement bindings)
        {
            this.bindings = bindings;
        }

        public Binding this[int index]
        {
            get { return new Binding(bindings.Elements("binding").ElementAt(index)); }
        }
    }

    /// <summary>A binding; its protocol and bindingInformation ("IP:port:host") are read by GetAttributeValue.</summary>
    public class Binding : ConfigurationElement
    {
        internal Binding(XElement element) : base(element)
        {
        }
    }
}
