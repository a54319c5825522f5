// Stand-in for System.DirectoryServices.ActiveDirectory.DirectoryContext (Windows): which server
// (or domain) to reach and with which credentials.
namespace System.DirectoryServices.ActiveDirectory
{
    public class DirectoryContext
    {
        public DirectoryContext(DirectoryContextType contextType, string name, string username, string password)
        {
            ContextType = contextType;
            Name = name;
            UserName = username;
            Password = password;
        }

        internal DirectoryContextType ContextType { get; }

        internal string Name { get; }

        internal string UserName { get; }

        internal string Password { get; }
    }
}
