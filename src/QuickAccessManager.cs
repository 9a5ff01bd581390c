/*
 * Hooks every message of the application through a message filter, so keys reach it whichever
 * control has focus. Key-downs of Tab with Ctrl held show the selector on the first press and
 * advance it on later ones. A Control key-up while the selector shows hides it through
 * HideSelector(true). One selector is built lazily and kept until it is disposed; Dispose
 * unregisters the filter.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.Docking.Assistance;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// Opens the quick navigator (a DefaultDockableSelector) on Ctrl+Tab while the manager's form or one of its float forms is active;
    /// each further Tab selects the next window, releasing Ctrl activates the selected one.
    /// </summary>
    public class QuickAccessManager : IMessageFilter, IDisposable
    {
        private DockingManager manager;
        private DefaultDockableSelector selector;

        public QuickAccessManager(DockingManager manager)
        {
            this.manager = manager;
            // The application holds this filter until Dispose removes it.
            Application.AddMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (this.manager == null || this.manager.IsDisposed || !this.manager.UseQuickNavigator)
            {
                return false;
            }

            // For key messages the low 16 bits of WParam carry the virtual key code.
            Keys key = (Keys)(m.WParam.ToInt64() & 0xFFFF);
            if (m.Msg == WindowMessages.WM_KEYDOWN && key == Keys.Tab && (Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                Form form = this.manager.FindForm();
                Control target = Control.FromChildHandle(m.HWnd);
                FloatContainer floating = target == null ? null : target.FindForm() as FloatContainer;
                // Ctrl+Tab from outside the manager's form, and from outside its own float forms,
                // is passed on, unless the selector is already visible, so later Tabs keep
                // cycling.
                if (form == null || target == null || target.FindForm() != form && (floating == null || !this.manager.DockingSites.Contains(floating.DockingSite)))
                {
                    if (this.selector == null || !this.selector.IsVisible)
                    {
                        return false;
                    }
                }

                if (this.selector == null || this.selector.IsDisposed)
                {
                    this.selector = new DefaultDockableSelector();
                    this.selector.SetDockingManager(this.manager);
                }

                if (!this.selector.IsVisible)
                {
                    this.selector.ShowSelector(form);
                }
                else
                {
                    this.selector.OnSelectNextWindow();
                }

                // Returning true consumes the key so the focused control never sees it.
                return true;
            }

            if (m.Msg == WindowMessages.WM_KEYUP && key == Keys.ControlKey && this.selector != null && this.selector.IsVisible)
            {
                this.selector.HideSelector(true);
                return true;
            }

            return false;
        }

        public void Dispose()
        {
            Application.RemoveMessageFilter(this);
            if (this.selector != null)
            {
                this.selector.Dispose();
                this.selector = null;
            }
            this.manager = null;
        }
    }
}
