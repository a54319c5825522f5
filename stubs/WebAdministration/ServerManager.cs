// Stands in for Microsoft.Web.Administration.ServerManager (IIS): reads the applicationHost-style
// file that the environment variable IIS_APPHOST_CONFIG names (default ~/.iis/applicationHost.config;
// an absent file is an empty server) and writes it back on CommitChanges.
namespace Microsoft.Web.Administration
{
    using System;
    using System.IO;
    using System.Xml.Linq;

    public class ServerManager : IDisposable
    {
        readonly string path;
        readonly XDocument document;

        public ServerManager()
        {
            path = Environment.GetEnvironmentVariable("IIS_APPHOST_CONFIG");
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".iis", "applicationHost.config");
            document = File.Exists(path) ? XDocument.Load(path) : new XDocument(new XElement("configuration"));
        }

        XElement Section(string name)
        {
            return ConfigurationElement.Child(ConfigurationElement.Child(document.Root, "system.applicationHost"), name);
        }

        public SiteCollection Sites
        {
            get { return new SiteCollection(Section("sites")); }
        }

        public ApplicationPoolCollection ApplicationPools
        {
            get { return new ApplicationPoolCollection(Section("applicationPools")); }
        }

        public void CommitChanges()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            document.Save(path);
        }

        /// <summary>Nothing to release: the file was read whole, so elements taken from it stay readable.</summary>
        public void Dispose()
        {
        }
    }
}
