// Stand-in for System.DirectoryServices.ActiveDirectory.ActiveDirectorySchemaProperty (Windows):
// an attribute of the schema, shown by its LDAP display name.
namespace System.DirectoryServices.ActiveDirectory
{
    public class ActiveDirectorySchemaProperty
    {
        internal ActiveDirectorySchemaProperty(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
