// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
// Stands in for a low-level mouse hook with an application message filter: no call into user32.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public class HookEventArgs : EventArgs
    {
        public IntPtr wParam;
        public IntPtr lParam;
    }

    /// <summary>
    /// While installed, hands each left-button press in the application to HookInvoked: wParam is
    /// WM_LBUTTONDOWN and lParam points to an MSLLHOOKSTRUCT holding the press's screen point.
    /// </summary>
    public class WindowsHook : IMessageFilter
    {
        public const int WM_LBUTTONDOWN = WindowMessages.WM_LBUTTONDOWN;

        public enum HookType
        {
            WH_MOUSE_LL = 14
        }

        public delegate bool HookEventHandler(object sender, HookEventArgs e);

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct MSLLHOOKSTRUCT
        {
            public POINT pt;
        }

        private bool installed;

        public WindowsHook(HookType hookType)
        {
        }

        public event HookEventHandler HookInvoked;

        public void Install()
        {
            if (!this.installed)
            {
                Application.AddMessageFilter(this);
                this.installed = true;
            }
        }

        public void Uninstall()
        {
            if (this.installed)
            {
                Application.RemoveMessageFilter(this);
                this.installed = false;
            }
        }

        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            if (m.Msg != WindowMessages.WM_LBUTTONDOWN && m.Msg != WindowMessages.WM_NCLBUTTONDOWN)
            {
                return false;
            }

            HookEventHandler handler = this.HookInvoked;
            if (handler == null)
            {
                return false;
            }

            MSLLHOOKSTRUCT data = new MSLLHOOKSTRUCT();
            data.pt.x = Control.MousePosition.X;
            data.pt.y = Control.MousePosition.Y;

            IntPtr pointer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MSLLHOOKSTRUCT)));
            try
            {
                Marshal.StructureToPtr(data, pointer, false);
                HookEventArgs args = new HookEventArgs();
                args.wParam = (IntPtr)WindowMessages.WM_LBUTTONDOWN;
                args.lParam = pointer;
                handler(this, args);
            }
            finally
            {
                Marshal.FreeHGlobal(pointer);
            }

            return false;
        }
    }
}
