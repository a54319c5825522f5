// Stand-in for System.DirectoryServices.DirectoryServicesCOMException (Windows ADSI): what a
// directory call throws when the server refuses it. Message is ADSI's wording for the LDAP
// result where the product can meet it, followed by the server's own message;
// ExtendedError is the LDAP result code, ExtendedErrorMessage the server's message.
using System.Runtime.InteropServices;
using Novell.Directory.Ldap;

namespace System.DirectoryServices
{
    public class DirectoryServicesCOMException : COMException
    {
        public int ExtendedError { get; }
        public string ExtendedErrorMessage { get; }

        public DirectoryServicesCOMException(string message, int errorCode, int extendedError, string extendedErrorMessage)
            : base(message, errorCode)
        {
            ExtendedError = extendedError;
            ExtendedErrorMessage = extendedErrorMessage;
        }

        internal static DirectoryServicesCOMException From(LdapException e)
        {
            string server = string.IsNullOrEmpty(e.LdapErrorMessage) ? e.Message : e.LdapErrorMessage;
            string text;
            uint hresult;
            switch (e.ResultCode)
            {
                case LdapException.INVALID_CREDENTIALS: text = "The user name or password is incorrect."; hresult = 0x8007052E; break;
                case LdapException.NO_SUCH_OBJECT: text = "There is no such object on the server."; hresult = 0x80072030; break;
                case LdapException.INSUFFICIENT_ACCESS_RIGHTS: text = "Access is denied."; hresult = 0x80070005; break;
                case LdapException.CONSTRAINT_VIOLATION: text = "A constraint violation occurred."; hresult = 0x8007202F; break;
                case LdapException.UNWILLING_TO_PERFORM: text = "The server is unwilling to process the request."; hresult = 0x80072035; break;
                case LdapException.CONNECT_ERROR:
                case LdapException.SERVER_DOWN: text = "The server is not operational."; hresult = 0x8007203A; break;
                case LdapException.FILTER_ERROR: text = "The search filter is invalid."; hresult = 0x80070057; break;
                default: text = e.Message; hresult = 0x80004005; break;
            }
            return new DirectoryServicesCOMException(text + " (" + server + ")", unchecked((int)hresult), e.ResultCode, server);
        }
    }
}
