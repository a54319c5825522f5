/*
 * Declares Win32 message and style constants, tab-control hit-test and rectangle structures, and
 * helpers for splitting message parameters and copying structures into unmanaged memory.
 * SendMessage does not call the operating system: it finds the managed Control that owns a window
 * handle and invokes one of its non-public instance methods through reflection, passing a Message
 * built from the arguments. The Any* alignment masks combine three ContentAlignment flags each, so
 * code can test a whole row or column with one bitwise AND.
 */
namespace GeneralLib.ExceptionHandlerIsland
{
    using System;
    using System.Drawing;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Windows.Forms;

    internal sealed class Interop
    {
        public const int TCM_GETITEMRECT = 4874;
        public const int WM_SETCURSOR = 32;
        public const int WM_SETFONT = 48;
        public const int WM_FONTCHANGE = 29;
        public const int WM_HSCROLL = 276;
        public const int TCM_HITTEST = 4877;
        public const int WM_PAINT = 15;
        public const int WS_EX_LAYOUTRTL = 4194304;
        public const int WS_EX_NOINHERITLAYOUT = 1048576;

        /// <summary>
        /// A test such as (align &amp; AnyRight) != 0 is true for TopRight, MiddleRight or
        /// BottomRight.
        /// </summary>
        public static readonly ContentAlignment AnyRight = ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight;
        public static readonly ContentAlignment AnyLeft = ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft;
        public static readonly ContentAlignment AnyTop = ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight;
        public static readonly ContentAlignment AnyBottom = ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight;
        public static readonly ContentAlignment AnyMiddle = ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight;
        public static readonly ContentAlignment AnyCenter = ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter;

        /// <summary>
        /// The private constructor blocks instances, since the class holds only constants, static
        /// members and nested types.
        /// </summary>
        private Interop()
        {
        }

        /// <summary>
        /// Returns IntPtr.Zero when no managed Control owns hWnd, so callers cannot tell that case
        /// from a handler that returned zero.
        /// </summary>
        public static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return IntPtr.Zero;
            }

            Message message = new Message();
            message.HWnd = hWnd;
            message.LParam = lParam;
            message.WParam = wParam;
            message.Msg = msg;

            // The method name comes from the resource string table, and IgnoreCase lets the lookup
            // ignore the case of that name.
            MethodInfo method = control.GetType().GetMethod(
                ResourceStrings.StringTable.GetString(14718),
                BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.InvokeMethod);
            object[] args = new object[] { message };
            method.Invoke(control, args);
            // The Message struct is boxed in args, so the result is read back from args[0] after
            // Invoke rather than from the local copy.
            return ((Message)args[0]).Result;
        }

        /// <summary>
        /// Masks to the low 16 bits without sign, so 0xFFFF0003 gives 3 and 0x0000FFFF gives 65535.
        /// </summary>
        public static int LoWord(IntPtr value)
        {
            return value.ToInt32() & 0xFFFF;
        }

        public static int HiWord(IntPtr value)
        {
            // When the top bit is set, the arithmetic shift keeps the sign, so 0xFFFE0000 gives
            // -2, while 0x00050003 takes the masked branch and gives 5.
            if ((value.ToInt32() & 0x80000000L) == 0x80000000L)
            {
                return value.ToInt32() >> 16;
            }
            return (value.ToInt32() >> 16) & 0xFFFF;
        }

        public static IntPtr StructToPtr(object structure)
        {
            IntPtr ptr = IntPtr.Zero;
            // The caller owns the returned block and releases it with Marshal.FreeCoTaskMem; false
            // is passed because the block is new and holds no earlier structure to free.
            ptr = Marshal.AllocCoTaskMem(Marshal.SizeOf(structure));
            Marshal.StructureToPtr(structure, ptr, false);
            return ptr;
        }

        public enum TCHITTESTFLAGS
        {
            TCHT_NOWHERE = 1,
            TCHT_ONITEMICON = 2,
            TCHT_ONITEMLABEL = 4,
            /// <summary>
            /// TCHT_ONITEM equals TCHT_ONITEMICON | TCHT_ONITEMLABEL, that is 2 | 4 = 6.
            /// </summary>
            TCHT_ONITEM = 6,
        }

        public struct TCHITTESTINFO
        {
            public Point pt;
            public TCHITTESTFLAGS flags;

            public TCHITTESTINFO(Point point)
            {
                pt = point;
                flags = TCHITTESTFLAGS.TCHT_ONITEM;
            }
        }

        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public RECT(int left, int top, int right, int bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }

            public RECT(Rectangle r)
            {
                Left = r.Left;
                Top = r.Top;
                Right = r.Right;
                Bottom = r.Bottom;
            }

            /// <summary>
            /// Right and Bottom are computed edges, so FromXYWH(10, 20, 30, 40) yields Left 10, Top
            /// 20, Right 40, Bottom 60.
            /// </summary>
            public static RECT FromXYWH(int x, int y, int width, int height)
            {
                return new RECT(x, y, x + width, y + height);
            }

            /// <summary>
            /// Copies the RECT from the unmanaged memory lParam points to; later changes to the
            /// returned value do not reach that memory.
            /// </summary>
            public static RECT FromIntPtr(IntPtr lParam)
            {
                RECT r = (RECT)Marshal.PtrToStructure(lParam, typeof(RECT));
                return r;
            }

            /// <summary>
            /// For the RECT (10, 20, 40, 60) this gives a Size of 30 by 40.
            /// </summary>
            public Size Size
            {
                get { return new Size(Right - Left, Bottom - Top); }
            }
        }

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct TOOLINFO
        {
            public IntPtr hwnd;
            public int uId;
            public RECT rect;
            public int lParam;
            public int lpReserved;

            /// <summary>
            /// Marshaled inline as a fixed 32-byte block after lpReserved.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] Data;
        }
    }
}
