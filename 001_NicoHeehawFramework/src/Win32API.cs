/*
 * P/Invoke declarations for user32 window functions, with the structs and message constants they
 * need. They cover finding the window under a point, reading its rectangle, foreground and
 * activation, showing a window, walking parents, and SendMessage.
 */
using System;
using System.Runtime.InteropServices;

namespace NicoHeehaw.Framework
{
    public class Win32API
    {
        /// <summary>
        /// Sequential layout keeps the field order that the native POINT and RECT expect.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;

            public POINT(Int32 _x, Int32 _y) { this.x = _x; this.y = _y; }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr WindowFromPoint(POINT Point);

        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// SetLastError lets callers read the failure code through Marshal.GetLastWin32Error.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr SetActiveWindow(IntPtr hWnd);

        [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
        public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);
        public const int SW_NORMAL = 1;

        [DllImport("USER32.DLL", CharSet = CharSet.Auto)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetParent(IntPtr hWnd);

        /// <summary>
        /// Follows GetParent until it returns zero and returns the last non-zero handle. A window
        /// without a parent comes back unchanged.
        /// </summary>
        public static IntPtr GetTopParent(IntPtr hWnd)
        {
            IntPtr hWnd2 = IntPtr.Zero;

            while (true)
            {
                hWnd2 = GetParent(hWnd);
                if (hWnd2 == IntPtr.Zero)
                {
                    break;
                }
                hWnd = hWnd2;
            }

            return hWnd;
        }

        /// <summary>
        /// Message numbers for SendMessage. WM_USER is the base for application-defined messages.
        /// </summary>
        public const int WM_COPYDATA = 0x004A;
        public const int WM_USER = 0x0400;

        [DllImport("USER32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);
    }
}
