// Stands in for Microsoft.Web.Administration's ApplicationPool, ApplicationPoolCollection,
// ApplicationPoolProcessModel and their enums (IIS): the <add> elements of <applicationPools>.
namespace Microsoft.Web.Administration
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public enum ProcessModelIdentityType
    {
        ApplicationPoolIdentity,
        NetworkService
    }

    public enum ManagedPipelineMode
    {
        Integrated,
        Classic
    }

    public class ApplicationPoolCollection : IEnumerable<ApplicationPool>
    {
        readonly XElement pools;

        internal ApplicationPoolCollection(XElement pools)
        {
            this.pools = pools;
        }

        public ApplicationPool Add(string name)
        {
            XElement pool = new XElement("add", new XAttribute("name", name));
            pools.Add(pool);
            return new ApplicationPool(pool);
        }

        public IEnumerator<ApplicationPool> GetEnumerator()
        {
            return pools.Elements("add").Select(e => new ApplicationPool(e)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ApplicationPool : ConfigurationElement
    {
        internal ApplicationPool(XElement element) : base(element)
        {
        }

        public string Name
        {
            get { return (string)Element.Attribute("name"); }
        }

        public ApplicationPoolProcessModel ProcessModel
        {
            get { return new ApplicationPoolProcessModel(Child(Element, "processModel")); }
        }

        public string ManagedRuntimeVersion
        {
            set { Set("managedRuntimeVersion", value); }
        }

        public ManagedPipelineMode ManagedPipelineMode
        {
            set { Set("managedPipelineMode", value); }
        }

        public bool AutoStart
        {
            set { Set("autoStart", value); }
        }

        public bool Enable32BitAppOnWin64
        {
            set { Set("enable32BitAppOnWin64", value); }
        }
    }

    public class ApplicationPoolProcessModel : ConfigurationElement
    {
        internal ApplicationPoolProcessModel(XElement element) : base(element)
        {
        }

        public ProcessModelIdentityType IdentityType
        {
            set { Set("identityType", value); }
        }
    }
}
