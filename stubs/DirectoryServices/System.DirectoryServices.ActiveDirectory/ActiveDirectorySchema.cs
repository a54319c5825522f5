// Stand-in for System.DirectoryServices.ActiveDirectory.ActiveDirectorySchema (Windows): the
// schema of the directory a context names, read from the server's subschema with the context's
// credentials.
using Novell.Directory.Ldap;

namespace System.DirectoryServices.ActiveDirectory
{
    public class ActiveDirectorySchema
    {
        readonly ServerSchema schema;

        ActiveDirectorySchema(ServerSchema schema)
        {
            this.schema = schema;
        }

        /// <summary>A DirectoryServer context names the server ("host:port"); any other the domain
        /// reached through the GARDALIN_AD_SERVER controller.</summary>
        public static ActiveDirectorySchema GetSchema(DirectoryContext context)
        {
            string server = context.ContextType == DirectoryContextType.DirectoryServer ? context.Name : null;
            using (LdapSession session = LdapSession.Open(server, context.UserName, context.Password))
                return new ActiveDirectorySchema(LdapSession.Run(() => session.Schema));
        }

        public ActiveDirectorySchemaClass FindClass(string ldapDisplayName)
        {
            LdapObjectClassSchema found = schema.Class(ldapDisplayName);
            if (found == null)
                throw new ActiveDirectoryObjectNotFoundException("The specified schema object \"" + ldapDisplayName + "\" was not found.");
            return new ActiveDirectorySchemaClass(schema, found);
        }
    }
}
