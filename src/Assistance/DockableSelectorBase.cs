/*
 * Provides a borderless, top-most form with no taskbar entry that serves as the base for docking
 * selector popups and hides itself when the left mouse button is pressed outside it. The
 * constructor creates a low-level mouse hook. The hook is installed each time the form becomes
 * visible and removed when the form hides or is disposed, so presses anywhere on screen reach the
 * handler. ShowSelector and HideSelector only toggle visibility. HideSelector(true) then calls
 * OnSelectWindow, which derived classes override along with OnSelectNextWindow.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Telerik.WinControls;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Telerik.WinControls.Docking.Assistance
{
    public class DockableSelectorBase : Form, IDockableSelector
    {   
        /// <summary>
        /// Window class style for a drop shadow, OR-ed into the class style in CreateParams only
        /// when DropShadowSupported is true.
        /// </summary>
        private const int CS_DROPSHADOW = 0x20000;

        private IContainer components = null;

        protected DockingManager dockingManager;

        private WindowsHook hookMouse;
        
        public DockableSelectorBase()
        {
            InitializeComponent();
            hookMouse = new WindowsHook(WindowsHook.HookType.WH_MOUSE_LL);
            hookMouse.HookInvoked += new WindowsHook.HookEventHandler(hookMouse_HookInvoked);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Outside the designer, showing the form installs the hook and hiding it uninstalls
            // the hook, so the hook lives only while the selector is on screen.
            if (!DesignMode)
            {
                if (Visible)
                {
                    hookMouse.Install();
                }
                else
                {
                    hookMouse.Uninstall();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The hook is detached and uninstalled whether disposing is true or false, so no
            // callback reaches a disposed form.
            hookMouse.HookInvoked -= new WindowsHook.HookEventHandler(hookMouse_HookInvoked);
            hookMouse.Uninstall();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }        
        

        #region hooks
        bool hookMouse_HookInvoked(object sender, HookEventArgs e)
        {
            // Only left-button presses are examined. The hook point is in screen coordinates, the
            // same space as the Bounds of this top-level form, so a press outside the form hides
            // it without selecting a window. The handler returns true in every case.
            if (e.wParam == (IntPtr)WindowsHook.WM_LBUTTONDOWN)
            {
                WindowsHook.MSLLHOOKSTRUCT hookStruct = (WindowsHook.MSLLHOOKSTRUCT)Marshal.PtrToStructure(e.lParam, typeof(WindowsHook.MSLLHOOKSTRUCT));
                Point pt = new Point(hookStruct.pt.x, hookStruct.pt.y);
                if (!this.Bounds.Contains(pt))
                    this.HideSelector(false);
            }
            return true;
        }
        #endregion

        protected override CreateParams CreateParams
        {
            [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
            get
            {
                CreateParams cp = base.CreateParams;
                if (DropShadowSupported)
                {
                    cp.ClassStyle = cp.ClassStyle | CS_DROPSHADOW;
                }
                return cp;
            }
        }

        public static bool DropShadowSupported
        {
            get
            {
                return IsWindowsXPOrAbove;
            }
        }

        public static bool IsWindowsXPOrAbove
        {
            get
            {
                // True for version 5.1 or later on the NT platform; for example, 6.1 compares
                // greater and passes, while any non-NT platform fails whatever its version.
                OperatingSystem os = Environment.OSVersion;
                return ((os.Platform == PlatformID.Win32NT) &&
                        (os.Version.CompareTo(new Version(5, 1, 0, 0)) >= 0));
            }
        }

        #region IDockableSelector Members

        public virtual void SetDockingManager(IDockManager manager)
        {
            dockingManager = (DockingManager)manager;
        }

        public virtual void ShowSelector(Form owner)
        {
            if (!Visible)
            {
                Visible = true;
            }
        }

        /// <summary>
        /// Hiding an already hidden selector does nothing, so OnSelectWindow runs at most once per
        /// showing.
        /// </summary>
        public virtual void HideSelector(bool selectWindow)
        {
            if (Visible)
            {
                Visible = false;
                if (selectWindow)
                {
                    OnSelectWindow();
                }
            }
        }

        public virtual void OnSelectWindow()
        {            
        }

        public virtual void OnSelectNextWindow()
        {            
        }

        public bool IsVisible
        {
            get
            {
                return Visible;
            }
        }

        public Rectangle FormBounds
        {
            get
            {
                return Bounds;
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // DockableSelectorBase
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(331, 274);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DockableSelectorBase";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DockingNavigationForm";
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        #endregion                
    }
}
