using System;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Security.Permissions;
using System.Security;
using Microsoft.Win32.SafeHandles;

namespace GeneralLib.ImpersonateUtil
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public partial class ImpersonateUserRights : IDisposable
    {
        public sealed partial class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override bool ReleaseHandle()
            {
                return CloseHandle(handle);
            }
        }
    }
}
