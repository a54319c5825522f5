// Stand-in for System.DirectoryServices.ActiveDirectory.ActiveDirectorySchemaClass (Windows): a
// class of the schema and the properties its objects must and may have, those of the classes
// it derives from included.
using System.Collections.Generic;
using Novell.Directory.Ldap;

namespace System.DirectoryServices.ActiveDirectory
{
    public class ActiveDirectorySchemaClass
    {
        internal ActiveDirectorySchemaClass(ServerSchema schema, LdapObjectClassSchema objectClass)
        {
            var mandatory = new List<string>();
            var optional = new List<string>();
            for (var pending = new Queue<LdapObjectClassSchema>(new[] { objectClass }); pending.Count > 0;)
            {
                LdapObjectClassSchema current = pending.Dequeue();
                mandatory.AddRange(current.RequiredAttributes ?? new string[0]);
                optional.AddRange(current.OptionalAttributes ?? new string[0]);
                foreach (string superior in current.Superiors ?? new string[0])
                    if (schema.Class(superior) != null)
                        pending.Enqueue(schema.Class(superior));
            }
            MandatoryProperties = new ActiveDirectorySchemaPropertyCollection(mandatory);
            OptionalProperties = new ActiveDirectorySchemaPropertyCollection(optional);
        }

        public ActiveDirectorySchemaPropertyCollection MandatoryProperties { get; }

        public ActiveDirectorySchemaPropertyCollection OptionalProperties { get; }
    }
}
