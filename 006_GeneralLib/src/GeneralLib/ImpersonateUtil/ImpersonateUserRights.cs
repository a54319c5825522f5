using System.Runtime.CompilerServices;

namespace GeneralLib.ImpersonateUtil
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Security.Principal;

#pragma warning disable CA1416

    [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
    public partial class ImpersonateUserRights : IDisposable
    {
        //constructor
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ImpersonateUserRights(string domain, string username, string password)
        {
            bool LoggedOn = false;
            int error = 0;

            // attempt to log user in
            LoggedOn = LogonUser(
                username,
                domain,
                password,
                LOGON32_LOGON_NEW_CREDENTIALS,
                LOGON32_PROVIDER_DEFAULT,
                out safeTokenHandle
            );

            if (LoggedOn)
            {
                // get windows id of new token from user
                _windowsImpersonationContext = WindowsIdentity.Impersonate(safeTokenHandle.DangerousGetHandle());
            }
            else
            {
                error = Marshal.GetLastWin32Error();

                throw new ApplicationException(string.Format(ResourceStrings.StringTable.GetString(14736), error));
            }
            return;
        }

        public void Dispose()
        {
            // must be called first 
            _windowsImpersonationContext.Dispose();
            // must be called second
            safeTokenHandle.Dispose();
        }
      
		#region using
        // constants for logon system
        private const int LOGON32_LOGON_NEW_CREDENTIALS = 9;
        private const int LOGON32_PROVIDER_DEFAULT = 0;

        private readonly global::System.Security.Principal.WindowsImpersonationContext _windowsImpersonationContext;
		#endregion
    }

#pragma warning restore CA1416
}
