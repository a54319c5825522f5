using System;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using Microsoft.Win32.SafeHandles;

namespace GeneralLib.ImpersonateUtil
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public partial class ImpersonateUserRights : IDisposable
    {
        /// <summary>
        /// Helper class for safe acces to the Windows security token.
        /// </summary>
        public sealed class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            private SafeTokenHandle()
                : base(true)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override bool ReleaseHandle()
            {
                return CloseHandle(handle);
            }
        }
    }
}
