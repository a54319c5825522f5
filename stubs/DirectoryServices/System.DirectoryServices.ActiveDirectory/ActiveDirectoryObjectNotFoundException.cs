// Stand-in for System.DirectoryServices.ActiveDirectory.ActiveDirectoryObjectNotFoundException (Windows).
namespace System.DirectoryServices.ActiveDirectory
{
    public class ActiveDirectoryObjectNotFoundException : Exception
    {
        public ActiveDirectoryObjectNotFoundException(string message)
            : base(message)
        {
        }
    }
}
