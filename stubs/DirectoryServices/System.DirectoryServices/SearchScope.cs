// Stand-in for System.DirectoryServices.SearchScope (Windows ADSI); the values are LDAP's scopes.
namespace System.DirectoryServices
{
    public enum SearchScope
    {
        Base = 0,
        OneLevel = 1,
        Subtree = 2
    }
}
