/*
 * Turns an ObjectType value into an LDAP search filter string. User, Group, Computer and Contact
 * put the enum name itself into an objectClass test. The two schema-category types put their name
 * into an objectCategory test, after turning underscores into hyphens. The Exchange-style types
 * return fixed compound filters, and any value not listed gives an empty string.
 */
using System;
using GeneralLib.DesktopControls;

namespace GeneralLib.ADUtil
{
    public class ReportUtil
    {
        public static string GetObjectTypeQuery(ObjectType objType)
        {
            string result;

            switch (objType)
            {
                case ObjectType.User:
                case ObjectType.Group:
                case ObjectType.Computer:
                case ObjectType.Contact:
                    // The enum name goes in unchanged, so ObjectType.User gives
                    // "(objectClass=User)".
                    result = string.Format("(objectClass={0})", objType);
                    break;

                case ObjectType.msDS_PasswordSettings:
                case ObjectType.GroupPolicyContainer:
                    // Enum names cannot hold hyphens, so underscores stand in for them:
                    // msDS_PasswordSettings becomes "(objectCategory=msDS-PasswordSettings)".
                    result = string.Format("(objectCategory={0})", objType.ToString().Replace( '_','-'));
                    break;

                case ObjectType.Exch_Contact:
                    result = "(&(objectClass=contact)(msExchHideFromAddressLists=FALSE))";
                    break;
                case ObjectType.Exch_DistList:
                    result = "(&(objectClass=group)(objectCategory=CN=Group,CN=Schema,CN=Configuration,DC=corp,DC=example)(groupType:1.2.840.113556.1.4.803:=14))";
                    break;
                case ObjectType.Exch_DistGroup:
                    result = "(&(objectClass=group)(msExchRequireAuthToSendTo=*)(mail=*))";
                    break;
                case ObjectType.Exch_MailUser:
                    // This filter and the mailbox filter below differ only in the last term. Mail
                    // users have no legacyExchangeDN and mailboxes have one, and both leave out
                    // Administrator accounts.
                    result = "(&(objectClass=user)(objectCategory=Person)(!(mailNickname=Administrator))(!(sAMAccountName=Administrator))(!(legacyExchangeDN=*)))";
                    break;
                case ObjectType.Exch_MailBox:
                    result = "(&(objectClass=user)(objectCategory=Person)(!(mailNickname=Administrator))(!(sAMAccountName=Administrator))(legacyExchangeDN=*))";
                    break;


                // Unmapped types give an empty string rather than null, so callers must check for
                // empty.
                default:  result = string.Empty; break;
            }

            return result;
        }
    }
}
