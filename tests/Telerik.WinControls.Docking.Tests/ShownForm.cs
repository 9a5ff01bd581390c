using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WinControls.Docking;

namespace Telerik.WinControls.Docking.Tests
{
    /// <summary>A shown form with a DockingManager filling it, as a program uses the library.</summary>
    public sealed class ShownForm : IDisposable
    {
        public readonly Form Form = new Form();
        public readonly DockingManager Manager = new DockingManager();

        public ShownForm()
        {
            // Manual position with fixed bounds keeps the layout, and so the element positions
            // that clicks use, the same on every run.
            this.Form.StartPosition = FormStartPosition.Manual;
            this.Form.Bounds = new Rectangle(0, 0, 800, 600);
            this.Manager.Dock = DockStyle.Fill;
            this.Form.Controls.Add(this.Manager);
            // The form is shown and pumped so handles exist and the manager has laid out before
            // tests use it.
            this.Form.Show();
            this.Pump();
        }

        public DockPanel Panel(string text)
        {
            DockPanel panel = new DockPanel();
            panel.Text = text;
            return panel;
        }

        /// <summary>Sends a mouse event (the name of its handler: OnMouseDown, OnMouseMove, OnMouseUp) to a control, as the mouse does.</summary>
        public static void Mouse(Control control, string method, Point point, MouseButtons button)
        {
            // OnMouseDown, OnMouseMove and OnMouseUp are protected, so they are reached by
            // reflection with the exact MouseEventArgs signature. The call skips the message
            // queue.
            MethodInfo handler = typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] { typeof(MouseEventArgs) }, null);
            handler.Invoke(control, new object[] { new MouseEventArgs(button, 1, point.X, point.Y, 0) });
        }

        /// <summary>Presses and releases a mouse button on the middle of an element, as the mouse does.</summary>
        public static void Click(Control control, RadElement element, MouseButtons button)
        {
            // Middle of the element in control coordinates: an element at (10, 20) sized 80 x 24
            // gives (50, 32).
            Point point = element.LocationToControl();
            point.Offset(element.Size.Width / 2, element.Size.Height / 2);
            Mouse(control, "OnMouseDown", point, button);
            Mouse(control, "OnMouseUp", point, button);
        }

        public void Pump()
        {
            // Several passes also handle messages posted while earlier ones were processed, which
            // a single pass can leave queued.
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
            }
        }

        public void Dispose()
        {
            this.Form.Dispose();
        }
    }
}
