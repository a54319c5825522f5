/*
 * Tab control that, outside the designer, answers the native TCM_ADJUSTRECT message itself with a
 * result of 1 instead of letting the base control adjust the rectangle, while at design time every
 * message reaches base handling. The constructor runs the module initializer before per-instance
 * setup, and static helpers supply the design-mode test and the IntPtr result used by WndProc.
 */
using DesignSafeControls;
using System.Reflection.Emit;

namespace DesignSafeControls
{
    using System;

    internal partial class DesignSafeTabControl : System.Windows.Forms.TabControl
    {
        private const int TCM_ADJUSTRECT = 0x1328;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void WndProc(ref System.Windows.Forms.Message e)
        {
            if (e.Msg == TCM_ADJUSTRECT && !IsInDesignMode(this))
            {
                // Returning before base.WndProc means the native control never adjusts the
                // rectangle it was sent in this message.
                e.Result = ToIntPtr(1);
                return;
            }

            base.WndProc(ref e);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public DesignSafeTabControl()
        {
            InitializeHost();
            InitializeInstance(this);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsInDesignMode(object e)
        {
            return ((DesignSafeTabControl)e).DesignMode;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.IntPtr ToIntPtr(int e)
        {
            return new System.IntPtr(e);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeHost()
        {
            InitializerHost.ModuleInitializer.Initialize();
        }
    }
}
