/*
 * Opens a 900 by 600 window filled by a docking manager, docks three tool panels to its left,
 * right and bottom edges, adds two document panes, then runs the message loop until the window
 * closes. Each panel holds a tree view and each document holds a multiline text box showing its
 * own title, both filling their host.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls.Docking;

namespace Example
{
    static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on its UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Form form = new Form();
            form.Text = "Docking example";
            form.Size = new System.Drawing.Size(900, 600);

            DockingManager manager = new DockingManager();
            manager.Dock = DockStyle.Fill;
            form.Controls.Add(manager);

            manager.SetDock(Panel("Solution Explorer"), DockPosition.Left);
            manager.SetDock(Panel("Properties"), DockPosition.Right);
            manager.SetDock(Panel("Output"), DockPosition.Bottom);
            manager.SetDocument(Document("Program.cs"));
            manager.SetDocument(Document("README.md"));

            Application.Run(form);
        }

        static DockPanel Panel(string text)
        {
            DockPanel panel = new DockPanel();
            panel.Text = text;
            panel.Controls.Add(new TreeView { Dock = DockStyle.Fill });
            return panel;
        }

        static DocumentPane Document(string text)
        {
            DocumentPane document = new DocumentPane();
            document.Text = text;
            document.Controls.Add(new TextBox { Multiline = true, Dock = DockStyle.Fill, Text = text });
            return document;
        }
    }
}
