using System;
using System.Drawing;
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
            this.Form.StartPosition = FormStartPosition.Manual;
            this.Form.Bounds = new Rectangle(0, 0, 800, 600);
            this.Manager.Dock = DockStyle.Fill;
            this.Form.Controls.Add(this.Manager);
            this.Form.Show();
            this.Pump();
        }

        public DockPanel Panel(string text)
        {
            DockPanel panel = new DockPanel();
            panel.Text = text;
            return panel;
        }

        public void Pump()
        {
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
