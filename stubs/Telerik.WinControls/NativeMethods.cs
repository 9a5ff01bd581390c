// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
// These stand in for Windows API calls, which Mono does not have: each does the call's job with managed
// Windows Forms. Nothing here calls into user32.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public static class UnsafeNativeMethods
    {
        public const int GWL_HWNDPARENT = -8;

        private static readonly Dictionary<IntPtr, Graphics> windowGraphics = new Dictionary<IntPtr, Graphics>();

        /// <summary>
        /// The handle of the application's active form, or zero.
        /// </summary>
        public static IntPtr GetActiveWindow()
        {
            Form form = Form.ActiveForm;
            return form != null ? form.Handle : IntPtr.Zero;
        }

        /// <summary>
        /// With GWL_HWNDPARENT, makes the second window's form the owner of the first's.
        /// </summary>
        public static IntPtr SetWindowLong(HandleRef hWnd, int nIndex, HandleRef dwNewLong)
        {
            if (nIndex == GWL_HWNDPARENT)
            {
                Form owned = Control.FromHandle(hWnd.Handle) as Form;
                Form owner = Control.FromHandle(dwNewLong.Handle) as Form;
                if (owned != null && owned != owner)
                {
                    owned.Owner = owner;
                }
            }

            // This stub always returns zero, where Win32 SetWindowLong returns the previous value;
            // every index but GWL_HWNDPARENT is ignored.
            return IntPtr.Zero;
        }

        /// <summary>
        /// A device context of the window (from its Graphics), valid until ReleaseDC or the next call for that window.
        /// </summary>
        public static IntPtr GetWindowDC(HandleRef hWnd)
        {
            Control control = Control.FromHandle(hWnd.Handle);
            if (control == null)
            {
                return IntPtr.Zero;
            }

            lock (windowGraphics)
            {
                Graphics old;
                // A second call for the same window releases the earlier DC, where Win32
                // GetWindowDC keeps each one valid until its own ReleaseDC.
                if (windowGraphics.TryGetValue(hWnd.Handle, out old))
                {
                    old.ReleaseHdc();
                    old.Dispose();
                }

                Graphics graphics = control.CreateGraphics();
                windowGraphics[hWnd.Handle] = graphics;
                return graphics.GetHdc();
            }
        }

        /// <summary>
        /// Releases a device context that GetWindowDC gave for the window: 1 when released, 0 when it was not given.
        /// </summary>
        public static int ReleaseDC(HandleRef hWnd, IntPtr hDC)
        {
            lock (windowGraphics)
            {
                Graphics graphics;
                if (!windowGraphics.TryGetValue(hWnd.Handle, out graphics))
                {
                    return 0;
                }

                windowGraphics.Remove(hWnd.Handle);
                graphics.ReleaseHdc(hDC);
                graphics.Dispose();
                return 1;
            }
        }

        /// <summary>
        /// Shows the form over the rectangle (screen coordinates) without activating it.
        /// </summary>
        public static void ShowNoActivate(Form form, Rectangle rectangle, bool topmost)
        {
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = rectangle;
            form.TopMost = topmost;
            if (!form.Visible)
            {
                form.Show();
            }

            if (topmost)
            {
                form.BringToFront();
            }

            form.Refresh();
        }
    }

    public static class SafeNativeMethods
    {
        /// <summary>
        /// Moves and sizes the window's control (unless SWP_NOMOVE / SWP_NOSIZE) and shows or hides it
        /// (SWP_SHOWWINDOW / SWP_HIDEWINDOW).
        /// </summary>
        public static bool SetWindowPos(HandleRef hWnd, HandleRef hWndInsertAfter, int x, int y, int cx, int cy, int flags)
        {
            // hWndInsertAfter and every flag besides move, size, show and hide are ignored here,
            // so the z-order never changes, unlike Win32 SetWindowPos.
            Control control = Control.FromHandle(hWnd.Handle);
            if (control == null)
            {
                return false;
            }

            if ((flags & NativeMethods.SWP_NOMOVE) == 0)
            {
                control.Location = new Point(x, y);
            }

            if ((flags & NativeMethods.SWP_NOSIZE) == 0)
            {
                control.Size = new Size(cx, cy);
            }

            if ((flags & NativeMethods.SWP_SHOWWINDOW) != 0)
            {
                control.Visible = true;
            }
            else if ((flags & NativeMethods.SWP_HIDEWINDOW) != 0)
            {
                control.Visible = false;
            }

            return true;
        }
    }

    public static class NativeMethods
    {
        public static readonly HandleRef HWND_TOP = new HandleRef(null, IntPtr.Zero);

        public const int SWP_NOSIZE = 0x0001;
        public const int SWP_NOMOVE = 0x0002;
        public const int SWP_NOACTIVATE = 0x0010;
        public const int SWP_FRAMECHANGED = 0x0020;
        public const int SWP_SHOWWINDOW = 0x0040;
        public const int SWP_HIDEWINDOW = 0x0080;
        public const int SWP_DEFERERASE = 0x2000;
    }

    /// <summary>
    /// Window message numbers, with their Windows values (those Mono's message filters see).
    /// </summary>
    public static class WindowMessages
    {
        public const int WM_MOVE = 0x0003;
        public const int WM_CANCELMODE = 0x001F;
        public const int WM_CONTEXTMENU = 0x007B;
        public const int WM_NCHITTEST = 0x0084;
        public const int WM_NCLBUTTONDOWN = 0x00A1;
        public const int WM_NCLBUTTONUP = 0x00A2;
        public const int WM_NCRBUTTONDOWN = 0x00A4;
        public const int WM_NCRBUTTONUP = 0x00A5;
        public const int WM_NCMBUTTONDOWN = 0x00A7;
        public const int WM_NCMBUTTONUP = 0x00A8;
        public const int WM_KEYFIRST = 0x0100;
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_KEYUP = 0x0101;
        public const int WM_SYSKEYDOWN = 0x0104;
        public const int WM_SYSKEYUP = 0x0105;
        public const int WM_KEYLAST = 0x0108;
        public const int WM_MOUSEFIRST = 0x0200;
        public const int WM_MOUSEMOVE = 0x0200;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONUP = 0x0202;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_RBUTTONUP = 0x0205;
        public const int WM_MOUSELAST = 0x020D;
    }
}
