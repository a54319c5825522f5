// Stand-in for System.DirectoryServices.ActiveDirectory.Domain (Windows): the machine's domain.
// Here the current domain is a setting: GARDALIN_AD_DOMAIN (its DNS name, e.g. gardalin.test),
// its controllers are those of GARDALIN_AD_SERVER ("host:port[,host:port...]").
using System.Linq;

namespace System.DirectoryServices.ActiveDirectory
{
    public class Domain
    {
        /// <summary>Environment variable: the DNS name of the current domain.</summary>
        internal const string DomainVariable = "GARDALIN_AD_DOMAIN";

        Domain(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static Domain GetCurrentDomain()
        {
            string name = Environment.GetEnvironmentVariable(DomainVariable);
            if (string.IsNullOrWhiteSpace(name))
                throw new ActiveDirectoryOperationException("Current security context is not associated with an Active Directory domain or forest.");
            return new Domain(name.Trim());
        }

        public DomainControllerCollection DomainControllers
        {
            get
            {
                string servers = Environment.GetEnvironmentVariable(LdapSession.ServerVariable) ?? string.Empty;
                return new DomainControllerCollection(servers.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).Select(s => new DomainController(s)));
            }
        }

        /// <summary>The domain object (DC=...), on its first controller (none set: the domain's name).</summary>
        public DirectoryEntry GetDirectoryEntry()
        {
            DomainController first = DomainControllers.Cast<DomainController>().FirstOrDefault();
            string dn = string.Join(",", Name.Split('.').Select(label => "DC=" + label));
            return new DirectoryEntry("LDAP://" + (first == null ? Name : first.Name) + "/" + dn);
        }
    }
}
