using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WindowInterop
{
    internal sealed partial class NativeWindowHelper
    {
        public const int MessageIdentifier = 0x0000130A;
        public const int ExtendedStyleMask = 0x00000020;
        public const int StateMask = 0x00000030;
        public const int StateIndex = 0x0000001D;
        public const int ControlCodeValue = 0x00000114;
        public const int NotifyCodeValue = 0x0000130D;
        public const int InitialStateCode = 0x0000000F;
        public const int WindowStyleFlag = 0x00400000;
        public const int ExtendedFlag = 0x00100000;

        public static readonly ContentAlignment RightColumnAlignment =
            ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight;

        public static readonly ContentAlignment LeftColumnAlignment =
            ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft;

        public static readonly ContentAlignment TopRowAlignment =
            ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight;

        public static readonly ContentAlignment BottomRowAlignment =
            ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight;

        public static readonly ContentAlignment MiddleRowAlignment =
            ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight;

        public static readonly ContentAlignment CenterColumnAlignment =
            ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private NativeWindowHelper()
        {
        }

        /// <summary>
        ///   We need to suppress the cross thread issue since we're abusing the send message function to marshal our
        ///   requests without switching threads. All of the messages we are sending are threadsafe for reading anyway.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IntPtr SendWindowMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
            {
                return IntPtr.Zero;
            }

            Message message = default(Message);
            message.HWnd = hWnd;
            message.LParam = lParam;
            message.WParam = wParam;
            message.Msg = msg;
            MethodInfo windowProcedure = control.GetType().GetMethod(ResourceStrings.StringTable.GetString(14718),
                BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy |
                BindingFlags.InvokeMethod);
            object[] arguments = new object[1];
            arguments[0] = message;
            windowProcedure.Invoke(control, arguments);
            Message result = (Message)arguments[0];
            return result.Result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetLowWord(IntPtr iparam)
        {
            return iparam.ToInt32() & 65535;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetHighWord(IntPtr iparam)
        {
            if((iparam.ToInt32() & 2147483648u) == 2147483648u)
            {
                return iparam.ToInt32() >> 16;
            }

            return (iparam.ToInt32() >> 16) & 65535;
        }

        /// <summary>
        ///   Converts the managed WINDOW structure into a native pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IntPtr AllocateStructurePointer(object structure)
        {
            IntPtr pointer = IntPtr.Zero;
            pointer = Marshal.AllocCoTaskMem(Marshal.SizeOf(structure));
            Marshal.StructureToPtr(structure, pointer, false);
            return pointer;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct NativeWindowData
        {
            public IntPtr Handle;

            public int Identifier;
            public RectangleBounds Bounds;

            public int Style;
            public int ExtendedStyle;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] Payload;
        }

        public struct CursorState
        {
            public Point Location;
            public ControlAnchor Mode;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public CursorState(Point location)
            {
                Location = location;
                Mode = ControlAnchor.ANSI;
            }
        }

        /// <summary>
        ///   The managed version of user32.dl's rect that allows us to do some conversions
        /// </summary>
        public struct RectangleBounds
        {
            public int Left;

            public int Top;

            public int Right;

            public int Bottom;

            [MethodImpl(MethodImplOptions.NoInlining)]
            public RectangleBounds(int left, int top, int right, int bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }

            /// <summary>Initializes a new instance of the <see cref = "RectangleBounds" /> structure.</summary>
            /// <param name = "rectangle">The rectangle whose edges are copied.</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public RectangleBounds(Rectangle rectangle)
            {
                Left = rectangle.Left;
                Top = rectangle.Top;
                Right = rectangle.Right;
                Bottom = rectangle.Bottom;
            }

            /// <summary>Creates a new <see cref = "RectangleBounds" /> with the specified location and size.</summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static RectangleBounds FromOffsetAndSize(
                int x,
                int y,
                int width,
                int height)
            {
                return new RectangleBounds(x, y, x + width, y + height);
            }

            /// <summary>
            ///   Converts an unmanaged Rect structure to a managed <see cref = "RectangleBounds" /> structure.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static RectangleBounds ReadFromPointer(IntPtr pointer)
            {
                var bounds =
                    (RectangleBounds)Marshal.PtrToStructure(pointer, typeof(RectangleBounds));
                return bounds;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public Size ComputeSize()
            {
                return new Size(Right - Left, Bottom - Top);
            }
        }
    }
}
