// Stands in for Microsoft.Web.Administration's Application and ApplicationCollection (IIS): the
// <application> elements of a site, each with its root <virtualDirectory>.
namespace Microsoft.Web.Administration
{
    using System.Xml.Linq;

    public class ApplicationCollection
    {
        readonly XElement site;

        internal ApplicationCollection(XElement site)
        {
            this.site = site;
        }

        public Application Add(string path, string physicalPath)
        {
            XElement application = new XElement("application", new XAttribute("path", path),
                new XElement("virtualDirectory", new XAttribute("path", "/"), new XAttribute("physicalPath", physicalPath)));
            site.Add(application);
            return new Application(application);
        }
    }

    public class Application : ConfigurationElement
    {
        internal Application(XElement element) : base(element)
        {
        }

        public string ApplicationPoolName
        {
            set { Set("applicationPool", value); }
        }
    }
}
