using System;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;

namespace GeneralLib.ImpersonateUtil
{
    /// <summary>
    /// Impersonate another user for current application
    /// </summary>
    [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
    public partial class ImpersonateUserRights : IDisposable
    {
        /// <summary>
        /// A System.Runtime.InteropServices.SafeHandle class for critical Windows
        /// token handles.
        /// </summary>
        public sealed class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            private SafeTokenHandle()
                : base(true)
            {
            }

            /// <summary>
            /// Releases the handle.
            /// </summary>
            /// <returns>Returns true if handle is released successfully, false otherwise.</returns>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override bool ReleaseHandle()
            {
                return CloseHandle(handle);
            }
        }
    }
}
