// Stand-in for System.DirectoryServices.ActiveDirectory.DomainController (Windows): a controller
// of the current domain, named as it is reached ("host:port").
namespace System.DirectoryServices.ActiveDirectory
{
    public class DomainController
    {
        internal DomainController(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
