using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NativeInterop
{
	internal sealed partial class ControlMessageRelay
	{
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct InteropPayload
        {
            public IntPtr Handle;
            public int Message;
            public NativeRect Bounds;
            public int Flags;
            public int Tag;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] Data;
        }
        public struct NativeRect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;

            public NativeRect(int left, int top, int right, int bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }
            public NativeRect(Rectangle r)
            {
                Left = r.Left;
                Top = r.Top;
                Right = r.Right;
                Bottom = r.Bottom;
            }
            public static NativeRect FromXywh(int x, int y, int width, int height)
            {
                return new NativeRect(x, y, x + width, y + height);
            }
            public static NativeRect FromPointer(IntPtr ptr)
            {
                return (NativeRect)Marshal.PtrToStructure(ptr, typeof(NativeRect));
            }
            public Size Size
            {
                get
                {
                    return new Size(Right - Left, Bottom - Top);
                }
            }
        }
        public struct LocationAlignment
        {
            public Point Location;
            public PanelAlignment Alignment;

            public LocationAlignment(Point pt)
            {
                Location = pt;
                Alignment = PanelAlignment.Center;
            }
        }

        public const int WmUserBase = 4874;
        public const int FlagValue32 = 32;
        public const int FlagValue48 = 48;
        public const int FlagValue29 = 29;
        public const int WmHScroll = 276;
        public const int WmUserNext = 4877;
        public const int StateFound = 15;
        public const int ExtendedFlagHigh = 4194304;
        public const int ExtendedFlagLow = 1048576;
        public static readonly ContentAlignment RightColumn = ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight;
        public static readonly ContentAlignment LeftColumn = ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft;
        public static readonly ContentAlignment TopRow = ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight;
        public static readonly ContentAlignment BottomRow = ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight;
        public static readonly ContentAlignment MiddleRow = ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight;
        public static readonly ContentAlignment CenterColumn = ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter;
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ControlMessageRelay()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IntPtr RelayWindowMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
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
            MethodInfo method = control.GetType().GetMethod(ResourceStrings.StringTable.GetString(14718), BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.InvokeMethod);
            object[] args = new object[1];
            args[0] = message;
            method.Invoke(control, args);
            return ((Message)args[0]).Result;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int LowWord(IntPtr e)
		{
            return e.ToInt32() & 65535;
		}
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int HighWord(IntPtr e)
		{
            if ((e.ToInt32() & 2147483648L) == 2147483648L)
			{
                return e.ToInt32() >> 16;
			}
            return (e.ToInt32() >> 16) & 65535;
		}
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IntPtr MarshalStructToPointer(object e)
        {
            IntPtr intPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(e));
            Marshal.StructureToPtr(e, intPtr, false);
            return intPtr;
        }
    }
}
