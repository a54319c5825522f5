/*
 * Logs on with the given user, domain and password and impersonates the resulting token on the
 * current thread from the end of the constructor until Dispose. It uses
 * LOGON32_LOGON_NEW_CREDENTIALS, under which the supplied credentials apply to outbound network
 * access while the local identity stays the same, so it is meant to be used in a using block.
 */
namespace GeneralLib.ImpersonateUtil
{
	using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
	using System.Security.Principal;

	public class ImpersonateSession : IDisposable
	{
        // logon types
        public enum LogonType : int
        {
            LOGON32_LOGON_INTERACTIVE = 2,
            LOGON32_LOGON_NETWORK     = 3,
            LOGON32_LOGON_BATCH       = 4,
            LOGON32_LOGON_SERVICE     = 5,
            LOGON32_LOGON_UNLOCK      = 7,
            LOGON32_LOGON_NETWORK_CLEARTEXT = 8,
            LOGON32_LOGON_NEW_CREDENTIALS = 9,
        }

        // logon providers
        public enum LogonType2000Provider : int
        {
            LOGON32_PROVIDER_DEFAULT  = 0,
            LOGON32_PROVIDER_WINNT35  = 1,
            LOGON32_PROVIDER_WINNT40  = 2,
            LOGON32_PROVIDER_WINNT50  = 3,
        }

		[DllImport("advapi32.dll", SetLastError=true)]
        private static extern bool LogonUser(
            String lpszUsername,
            String lpszDomain,
            String lpszPassword,
            LogonType dwLogonType,
            LogonType2000Provider dwLogonProvider,
            out IntPtr phToken
            );

		[DllImport("kernel32.dll", SetLastError=true)]
        private static extern bool CloseHandle(IntPtr handle);

        private IntPtr _tokenHandle = IntPtr.Zero;
		private WindowsImpersonationContext _impersonationContext;

		public ImpersonateSession(
            string user,
            string domain,
            string password)
		{
			bool success = LogonUser(
				user,
				domain,
				password,
				LogonType.LOGON32_LOGON_NEW_CREDENTIALS,
                LogonType2000Provider.LOGON32_PROVIDER_DEFAULT,
				out this._tokenHandle
				);
						
			// SetLastError on the import keeps the logon error code available to
			// GetLastWin32Error; if the constructor throws, impersonation never starts.
			if (!success) {
				throw new Win32Exception(
					Marshal.GetLastWin32Error()
					);
			}

			_impersonationContext = WindowsIdentity.Impersonate(this._tokenHandle);
		}

		public void Dispose()
		{
			// Resetting the handle to zero makes a second Dispose call do nothing.
			if (this._tokenHandle != IntPtr.Zero) {
				CloseHandle(_tokenHandle);
				this._tokenHandle = IntPtr.Zero;
				this._impersonationContext.Undo();
			}
		}
	}
}
