// Stand-in for the schema cache of Windows ADSI's LDAP provider: ADSI reads the server's schema
// to know each attribute's type. Read here from the server's subschema entry; AD's Large-Integer
// attributes carry X-AD-SYNTAX '2.5.5.16' there (stubs/ldap/ad.schema).
using System.Collections.Generic;
using Novell.Directory.Ldap;

namespace System.DirectoryServices
{
    internal enum ValueKind { String, Binary, Integer, LargeInteger, Boolean, Time, Dn }

    internal sealed class ServerSchema
    {
        readonly Dictionary<string, LdapAttributeSchema> attributes = new Dictionary<string, LdapAttributeSchema>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, LdapObjectClassSchema> classes = new Dictionary<string, LdapObjectClassSchema>(StringComparer.OrdinalIgnoreCase);

        internal ServerSchema(LdapEntry subschema)
        {
            foreach (string raw in subschema.getAttribute("attributeTypes").StringValueArray)
            {
                var attribute = new LdapAttributeSchema(raw);
                foreach (string name in attribute.Names)
                    attributes[name] = attribute;
            }
            foreach (string raw in subschema.getAttribute("objectClasses").StringValueArray)
            {
                var objectClass = new LdapObjectClassSchema(raw);
                foreach (string name in objectClass.Names)
                    classes[name] = objectClass;
            }
        }

        internal LdapObjectClassSchema Class(string name)
        {
            LdapObjectClassSchema objectClass;
            return classes.TryGetValue(name, out objectClass) ? objectClass : null;
        }

        internal bool SingleValued(string attributeName)
        {
            LdapAttributeSchema attribute;
            return attributes.TryGetValue(attributeName, out attribute) && attribute.SingleValued;
        }

        internal ValueKind KindOf(string attributeName)
        {
            LdapAttributeSchema attribute;
            string syntax = null;
            bool large = false;
            for (string name = attributeName; syntax == null && name != null && attributes.TryGetValue(name, out attribute); name = attribute.Superior)
            {
                large |= attribute.getQualifier("X-AD-SYNTAX")?[0] == "2.5.5.16";
                syntax = attribute.SyntaxString?.Split('{')[0];
            }
            switch (syntax)
            {
                case "1.3.6.1.4.1.1466.115.121.1.5":
                case "1.3.6.1.4.1.1466.115.121.1.8":
                case "1.3.6.1.4.1.1466.115.121.1.28":
                case "1.3.6.1.4.1.1466.115.121.1.40": return ValueKind.Binary;
                case "1.3.6.1.4.1.1466.115.121.1.27": return large ? ValueKind.LargeInteger : ValueKind.Integer;
                case "1.3.6.1.4.1.1466.115.121.1.7": return ValueKind.Boolean;
                case "1.3.6.1.4.1.1466.115.121.1.24": return ValueKind.Time;
                case "1.3.6.1.4.1.1466.115.121.1.12": return ValueKind.Dn;
                default: return ValueKind.String;
            }
        }
    }
}
