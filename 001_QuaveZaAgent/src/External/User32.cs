/*
 * Declares P/Invoke entry points into user32.dll for getting a window's device context and for
 * releasing it with the same window handle.
 */
using System;
using System.Runtime.InteropServices;
using QuaveZa.Agent.Utilities;

namespace QuaveZa.Agent.External
{
    class User32
    {
        // Win32 API helper methods
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("user32.dll")]
        public static extern Int32 ReleaseDC(IntPtr hWnd,IntPtr hDC);
    }
}
