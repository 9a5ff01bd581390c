/*
 * Round-trips docking layouts through XML. DockFive builds a fixed five-panel layout with a
 * document, covering tabbed, hidden, right-docked and floating windows. Describe flattens every
 * managed dockable to its text, its state and, when it is shown, its screen bounds, so two layouts
 * can be compared as strings. The tests save and load through files, DockLayout and LayoutTree,
 * edit a deserialized tree, and check that bad input throws while the current layout stays
 * unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Xml.Serialization.GeneratedAssembly;
using Telerik.WinControls.Docking.Persistence;
using Xunit;

namespace Telerik.WinControls.Docking.Tests
{
    public class LayoutTests
    {
        private static DockPanel[] DockFive(ShownForm shown)
        {
            DockPanel left = shown.Panel("Left");
            DockPanel tab = shown.Panel("Tab");
            DockPanel bottom = shown.Panel("Bottom");
            DockPanel right = shown.Panel("Right");
            DockPanel floating = shown.Panel("Floating");
            shown.Manager.SetDock(left, DockPosition.Left);
            shown.Manager.SetDock(tab, left, DockPosition.Fill);
            shown.Manager.SetDock(bottom, DockPosition.Bottom);
            shown.Manager.SetDock(right, DockPosition.Right);
            shown.Manager.SetDock(floating, DockPosition.Top);
            shown.Manager.SetDocument(new DocumentPane());
            shown.Manager.Hide(tab);
            shown.Manager.Hide(right, true);
            // The float rectangle's position (300,200) is checked again in the last test after a
            // reload.
            shown.Manager.Float(floating, new System.Drawing.Rectangle(300, 200, 250, 180));
            shown.Pump();
            return new DockPanel[] { left, tab, bottom, right, floating };
        }

        /// <summary>
        /// Equality of two results depends on GetManagedDockables returning the same order each
        /// time. Pass bounds as false to compare layouts on different forms whose screen positions
        /// can differ. Hidden and AutoHide windows never contribute bounds.
        /// </summary>
        private static string Describe(DockingManager manager, bool bounds = true)
        {
            string text = "";
            foreach (IDockable dockable in manager.GetManagedDockables())
            {
                Control presenter = dockable.DefaultPresenter as Control;
                bool shown = dockable.DockState != DockState.Hidden && dockable.DockState != DockState.AutoHide;
                text += dockable.Text + " " + dockable.DockState + " " + (shown && bounds ? presenter.RectangleToScreen(presenter.ClientRectangle).ToString() : "") + "; ";
            }
            return text;
        }

        [Fact]
        public void SaveXmlWritesEveryWindowAndRaisesLayoutSaved()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel[] panels = DockFive(shown);
                bool saved = false;
                shown.Manager.LayoutSaved += delegate { saved = true; };
                // GetTempFileName creates an empty file, which SaveXML overwrites; the file is
                // deleted only if every assertion before the delete passes.
                string file = Path.GetTempFileName();
                shown.Manager.SaveXML(file);

                string xml = File.ReadAllText(file);
                Assert.True(saved);
                Assert.Contains(panels[1].ID.ToString(), xml);
                Assert.Contains("Hidden", xml);
                Assert.Contains("TabbedDocument", xml);
                // the file and the string hold the same layout
                XmlDockingManagerSerializer serializer = new XmlDockingManagerSerializer();
                // Deserializing the file and serializing it again through the same serializer
                // gives the same formatting as DockLayout, so string equality shows the file and
                // DockLayout hold the same tree.
                StringWriter writer = new StringWriter();
                using (StreamReader reader = new StreamReader(file))
                {
                    serializer.Serialize(writer, serializer.Deserialize(reader));
                }
                Assert.Equal(shown.Manager.DockLayout, writer.ToString());
                File.Delete(file);
            }
        }

        [Fact]
        public void LoadXmlRestoresTheSavedLayoutOnTheSameWindows()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel[] panels = DockFive(shown);
                string file = Path.GetTempFileName();
                shown.Manager.SaveXML(file);
                string before = Describe(shown.Manager);
                bool loaded = false;
                shown.Manager.LayoutLoaded += delegate { loaded = true; };

                // Every panel is moved somewhere else before the load, so matching the earlier
                // text, bounds included, shows that each one was restored.
                shown.Manager.SetDock(panels[0], DockPosition.Right);
                shown.Manager.Show(panels[1]);
                shown.Manager.SetDocument(panels[2]);
                shown.Manager.SetDock(panels[4], DockPosition.Left);
                // the right strip goes: the load brings it back, and the sizes exactly
                shown.Manager.SetDock(panels[3], DockPosition.Bottom);
                shown.Pump();
                shown.Manager.LoadXML(file);
                shown.Pump();

                Assert.True(loaded);
                Assert.Equal(before, Describe(shown.Manager));
                File.Delete(file);
            }
        }

        [Fact]
        public void ANodeWhoseOnlyChildIsOnTheRightLaysItOut()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel left = shown.Panel("Left");
                shown.Manager.SetDock(left, DockPosition.Left);
                shown.Manager.SetDocument(new DocumentPane());
                shown.Pump();
                Rectangle before = ((Control)left.DefaultPresenter).Bounds;
                // the left window's leaf moved into a node of its own, on that node's right
                XmlDockingManagerSerializer serializer = new XmlDockingManagerSerializer();
                // Wraps the first leaf of the root's left split in a new vertical node that takes
                // the leaf's width and height. The leaf becomes the node's Right child and the
                // node has no Left child. Applying this tree must keep the left presenter visible
                // with unchanged bounds.
                XmlDockingManager layout = (XmlDockingManager)serializer.Deserialize(new StringReader(shown.Manager.DockLayout));
                XmlDockNode split = layout.Sites[0].Root.Left;
                XmlDockNode column = new XmlDockNode();
                column.Orientation = Orientation.Vertical;
                column.Width = split.Left.Width;
                column.Height = split.Left.Height;
                column.Right = split.Left;
                split.Left = column;
                StringWriter writer = new StringWriter();
                serializer.Serialize(writer, layout);

                shown.Manager.DockLayout = writer.ToString();
                shown.Pump();
                Control presenter = (Control)left.DefaultPresenter;
                Assert.True(presenter.Visible);
                Assert.Equal(before, presenter.Bounds);
            }
        }

        [Fact]
        public void LayoutTreeSetBeforeEndInitIsLoadedAtEndInit()
        {
            string xml;
            string before;
            using (ShownForm shown = new ShownForm())
            {
                DockFive(shown);
                // Only states are compared, without bounds, because the second form is a different
                // window.
                xml = shown.Manager.LayoutTree;
                before = Describe(shown.Manager, false);
            }

            using (ShownForm shown = new ShownForm())
            {
                ((ISupportInitialize)shown.Manager).BeginInit();
                shown.Manager.LayoutTree = xml;
                ((ISupportInitialize)shown.Manager).EndInit();
                shown.Pump();

                Assert.Equal(before, Describe(shown.Manager, false));
                Assert.IsType<DocumentPane>(shown.Manager.Documents[0]);
            }
        }

        [Fact]
        public void LoadingAFileThatIsNotALayoutThrowsAndKeepsTheLayout()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel[] panels = DockFive(shown);
                string before = Describe(shown.Manager);
                string file = Path.GetTempFileName();
                // The file holds well-formed XML, but its root is not a layout.
                File.WriteAllText(file, "<Settings><Color>Red</Color></Settings>");

                // ThrowsAny accepts any exception type, since this test does not pin one down.
                Assert.ThrowsAny<Exception>(() => shown.Manager.LoadXML(file));
                shown.Pump();

                Assert.Equal(before, Describe(shown.Manager));
                // the windows still activate
                panels[2].Activate();
                // A panel activated after the failed load must become the primary site's Active
                // dockable.
                Assert.Same(panels[2], shown.Manager.PrimarySite.Active);
                File.Delete(file);
            }
        }

        [Fact]
        public void ALayoutWithoutASiteOrWithoutATreeThrowsAndKeepsTheLayout()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel[] panels = DockFive(shown);
                string before = Describe(shown.Manager);
                string file = Path.GetTempFileName();
                File.WriteAllText(file, "<XmlDockingManager/>");

                Assert.Throws<InvalidOperationException>(() => shown.Manager.LoadXML(file));
                // Both paths must throw InvalidOperationException: a file whose layout has no
                // site, and DockLayout set to a site with no tree.
                Assert.Throws<InvalidOperationException>(() => shown.Manager.DockLayout = "<XmlDockingManager><Site/></XmlDockingManager>");
                shown.Pump();

                Assert.Equal(before, Describe(shown.Manager));
                Assert.True(panels[4].FindForm().Visible);
                panels[2].Activate();
                Assert.Same(panels[2], shown.Manager.PrimarySite.Active);
                File.Delete(file);
            }
        }

        [Fact]
        public void AWindowOfAFloatFormSavedClosedShowsInItAfterALoad()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel floating = DockFive(shown)[4];
                // The float form is closed, and the current layout string is then reapplied. The
                // window must stay hidden after the load, and Show must bring it back in the same
                // form at DockFive's position.
                floating.FindForm().Close();
                shown.Manager.DockLayout = shown.Manager.DockLayout;
                shown.Pump();
                Assert.False(floating.FindForm().Visible);

                floating.Show();
                shown.Pump();
                Assert.True(floating.FindForm().Visible);
                Assert.True(floating.Visible);
                Assert.Equal(new System.Drawing.Point(300, 200), floating.FindForm().Location);
            }
        }
    }
}
