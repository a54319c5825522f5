// Stand-in for System.DirectoryServices.ActiveDirectory.ActiveDirectoryOperationException (Windows).
namespace System.DirectoryServices.ActiveDirectory
{
    public class ActiveDirectoryOperationException : Exception
    {
        public ActiveDirectoryOperationException(string message)
            : base(message)
        {
        }
    }
}
