// Stand-in for System.DirectoryServices.ActiveDirectory.DirectoryContextType (Windows).
namespace System.DirectoryServices.ActiveDirectory
{
    public enum DirectoryContextType
    {
        Domain = 0,
        Forest = 1,
        DirectoryServer = 2,
        ConfigurationSet = 3,
        ApplicationPartition = 4
    }
}
