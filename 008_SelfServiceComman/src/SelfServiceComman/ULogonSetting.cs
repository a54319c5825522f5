/*
 * Holds five string fields for logon settings. The constructor starts each one as an empty string,
 * so none of them is null.
 */
namespace SelfServiceComman
{
    public class ULogonSetting
    {

        public string ldabAttr;
        public string displayName;
        public string subject;
        public string content;
        public string emailattr;

        public ULogonSetting()
        {
            ldabAttr = string.Empty;
            displayName = string.Empty;
            subject = string.Empty;
            content = string.Empty;
            emailattr = string.Empty;
        
        }
    }
}
