/*
 * Exercises auto-hide in the docking manager through a real shown form. Windows are docked, then
 * auto-hidden either with Hide(window, true) or by setting DockState. The tests then inspect the
 * AutoHideTabStrip on the matching side and the manager's AutoHidePanel. Sliding out and back in
 * is driven by moving the real screen pointer and running the message loop past the hover delay,
 * so these tests depend on the pointer reaching the form. Resizing and activation hand mouse
 * events straight to the panel, after first placing the pointer at the same screen point.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Telerik.WinControls.Docking.Tests
{
    public class AutoHideTests
    {
        /// <summary>
        /// Returns the first direct child of the manager that is an AutoHideTabStrip docked to
        /// side, or null if there is none. Callers use the result without a null check, so a
        /// missing strip fails the test with a NullReferenceException.
        /// </summary>
        private static AutoHideTabStrip Strip(DockingManager manager, DockStyle side)
        {
            foreach (Control control in manager.Controls)
            {
                AutoHideTabStrip strip = control as AutoHideTabStrip;
                if (strip != null && strip.Dock == side)
                {
                    return strip;
                }
            }

            return null;
        }

        /// <summary>Runs the message loop for a while: the hover timer waits 300 ms.</summary>
        private static void Wait(int milliseconds)
        {
            // Sleeps 10 ms between DoEvents calls so that timers and mouse messages are handled
            // while waiting. The real wait can overrun milliseconds by up to one sleep plus one
            // DoEvents pass.
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        /// <summary>Moves the pointer on screen over a control's point and lets the form see it.</summary>
        private static void Hover(Control control, Point point)
        {
            Cursor.Position = control.PointToScreen(point);
            // 600 ms is twice the 300 ms hover delay, which leaves room for the timer tick and the
            // slide to be handled before the caller asserts.
            Wait(600);
        }

        /// <summary>Docks the window at a side, auto-hides it and slides it out by hovering its tab.</summary>
        private static AutoHidePanel SlideOut(ShownForm shown, DockPanel window, DockPosition position, DockStyle side)
        {
            // The window is docked first so that auto-hiding puts its tab on the strip of that
            // side. Pump lays the strip out before the hover, and (10, 25) is the point the tests
            // hover to reach the window's tab.
            shown.Manager.SetDock(window, position);
            shown.Manager.Hide(window, true);
            shown.Pump();
            Hover(Strip(shown.Manager, side), new Point(10, 25));
            return shown.Manager.AutoHidePanel;
        }

        [Fact]
        public void AutoHideMovesThePresentersWindowsToTabsOnTheStripOfItsSide()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                shown.Manager.SetDock(shown.Panel("Props"), output, DockPosition.Fill);
                // The presenter is captured now so that its visibility can still be checked after
                // its windows have moved to tabs.
                Control presenter = (Control)output.DefaultPresenter;
                shown.Pump();
                Assert.Equal(shown.Form.ClientSize, shown.Manager.Size);

                // Auto-hiding Output also takes Props, which shares its presenter, so the strip is
                // expected to list both tabs in docking order.
                shown.Manager.Hide(output, true);
                shown.Pump();

                AutoHideTabStrip strip = Strip(shown.Manager, DockStyle.Bottom);
                Assert.False(presenter.Visible);
                Assert.True(strip.Visible);
                Assert.Equal(new[] { "Output", "Props" }, new[] { strip.Items[0].Text, strip.Items[1].Text });
                // Strip must also find a left strip, so a strip exists even for a side with no
                // tabs; an empty strip is expected to be hidden.
                Assert.False(Strip(shown.Manager, DockStyle.Left).Visible);

                // Replacing group 0 through the TabGroups indexer must rebuild Items from the
                // groups. Output and Props were both in group 0, so a group holding only Output
                // leaves one item.
                AutoHideTabGroup group = new AutoHideTabGroup();
                group.Tabs.Add(new AutoHideTab(output));
                strip.TabGroups[0] = group;
                Assert.Equal(new[] { "Output" }, strip.Items.Cast<RadItem>().Select(item => item.Text));
            }
        }

        [Fact]
        public void HoveringATabSlidesThePanelOutAndLeavingHidesIt()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel explorer = shown.Panel("Explorer");
                shown.Manager.SetDock(explorer, DockPosition.Left);
                // Setting DockState to AutoHide is the second route to auto-hide, besides
                // Hide(window, true).
                explorer.DockState = DockState.AutoHide;
                shown.Pump();
                AutoHideTabStrip strip = Strip(shown.Manager, DockStyle.Left);
                AutoHidePanel panel = shown.Manager.AutoHidePanel;

                Hover(strip, new Point(10, 25));
                Assert.True(panel.Visible);
                // The slid-out panel is expected to open flush against the strip's inner edge and
                // to host the window itself.
                Assert.Equal(strip.Right, panel.Left);
                Assert.True(explorer.Visible && explorer.Parent == panel);

                Hover(shown.Form, new Point(500, 200));
                Assert.False(panel.Visible);

                // The handler is attached only after this slide-out, so flickered records any hide
                // or re-show that follows the press inside the window. After a press, leaving with
                // the pointer must keep the panel open.
                Hover(strip, new Point(10, 25));
                bool flickered = false;
                panel.VisibleChanged += delegate { flickered = true; };
                ShownForm.Mouse(explorer, "OnMouseDown", new Point(10, 10), MouseButtons.Left);
                Hover(shown.Form, new Point(500, 200));
                Assert.False(flickered);
                Assert.True(panel.Visible);
            }
        }

        [Fact]
        public void DraggingThePanelsInnerEdgeResizesItAndTheSizeIsKept()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel explorer = shown.Panel("Explorer");
                AutoHidePanel panel = SlideOut(shown, explorer, DockPosition.Left, DockStyle.Left);
                AutoHideTabStrip strip = Strip(shown.Manager, DockStyle.Left);
                int width = panel.Width;

                // width - 2 lies on the inner (right) edge of a left panel. Moving from x = width
                // - 2 to width + 98 is 100 px, so a panel 200 wide should end up 300 wide. Both
                // the screen pointer and the event point are moved, so the result is the same
                // whichever one the panel reads.
                Point grip = new Point(width - 2, 100);
                Cursor.Position = panel.PointToScreen(grip);
                ShownForm.Mouse(panel, "OnMouseDown", grip, MouseButtons.Left);
                Cursor.Position = panel.PointToScreen(new Point(width + 98, 100));
                ShownForm.Mouse(panel, "OnMouseMove", new Point(width + 98, 100), MouseButtons.Left);
                ShownForm.Mouse(panel, "OnMouseUp", new Point(width + 98, 100), MouseButtons.Left);

                Assert.Equal(width + 100, panel.Width);
                // The new size is stored on the window as AutoHideSize, and the hide-and-slide-out
                // round trip below must reuse it.
                Assert.Equal(panel.Size, explorer.AutoHideSize);
                Hover(shown.Form, new Point(500, 200));
                Assert.False(panel.Visible);
                Hover(strip, new Point(10, 25));
                Assert.Equal(width + 100, panel.Width);
            }
        }

        [Fact]
        public void PressingAndReleasingThePanelsEdgeWithoutMovingKeepsItsSize()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel explorer = shown.Panel("Explorer");
                AutoHidePanel panel = SlideOut(shown, explorer, DockPosition.Left, DockStyle.Left);
                Size size = panel.Size;

                // A press and a release at the same point, with no move in between, must not
                // change the size.
                Point grip = new Point(size.Width - 2, 100);
                Cursor.Position = panel.PointToScreen(grip);
                ShownForm.Mouse(panel, "OnMouseDown", grip, MouseButtons.Left);
                ShownForm.Mouse(panel, "OnMouseUp", grip, MouseButtons.Left);
                Assert.Equal(size, panel.Size);
            }
        }

        [Fact]
        public void DraggingTheEdgeOfAPanelOnTheRightStopsAtItsMinSize()
        {
            using (ShownForm shown = new ShownForm())
            {
                // The form's width is set before sliding out, so the right strip and the panel
                // take their places from it.
                shown.Form.Width = 620;
                DockPanel props = shown.Panel("Props");
                props.MinSize = 100;
                AutoHidePanel panel = SlideOut(shown, props, DockPosition.Right, DockStyle.Right);
                int width = panel.Width;

                // On a right panel the inner edge is the left one, so x = 2 grabs it. Moving to
                // width - 50 would leave the panel 52 px wide, which is under MinSize 100. The
                // width is expected to end where it began.
                Point grip = new Point(2, 100);
                Cursor.Position = panel.PointToScreen(grip);
                ShownForm.Mouse(panel, "OnMouseDown", grip, MouseButtons.Left);
                Cursor.Position = panel.PointToScreen(new Point(width - 50, 100));
                ShownForm.Mouse(panel, "OnMouseMove", new Point(width - 50, 100), MouseButtons.Left);
                ShownForm.Mouse(panel, "OnMouseUp", new Point(width - 50, 100), MouseButtons.Left);
                Assert.Equal(width, panel.Width);
            }
        }

        [Fact]
        public void APressOnTheContentOfTheSlidOutPanelActivatesIt()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel explorer = shown.Panel("Explorer");
                AutoHidePanel panel = SlideOut(shown, explorer, DockPosition.Left, DockStyle.Left);

                // on a press Windows sends the panel WM_MOUSEACTIVATE (Mono does not)
                Cursor.Position = panel.PointToScreen(new Point(panel.Width - 10, 100));
                // WndProc is protected, so the next line reaches it by reflection. The message
                // carries zero wParam and lParam. The pointer was first placed inside the panel,
                // so any position read from the screen lands on its content.
                Message press = Message.Create(panel.Handle, 0x0021, IntPtr.Zero, IntPtr.Zero);
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { press });
                Assert.True(panel.Presenter.IsActive);
            }
        }

        [Fact]
        public void DockingBackRemovesTheTabAndTextChangesShowOnIt()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                shown.Manager.Hide(output, true);
                shown.Pump();
                AutoHideTabStrip strip = Strip(shown.Manager, DockStyle.Bottom);

                // The tab text is expected to follow the window's Text at once, without a Pump.
                output.Text = "Build";
                Assert.Equal("Build", strip.Items[0].Text);

                // Docking back must show the presenter again, remove the tab and hide the strip,
                // which is now empty.
                output.DockState = DockState.Docked;
                shown.Pump();
                Assert.True(((Control)output.DefaultPresenter).Visible);
                Assert.Equal(0, strip.Items.Count);
                Assert.False(strip.Visible);
            }
        }

        [Fact]
        public void AutoHidingAndDockingBackLeaveEveryWindowItsBounds()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel top = shown.Panel("Top");
                DockPanel bottom = shown.Panel("Bottom");
                shown.Manager.SetDock(bottom, DockPosition.Bottom);
                shown.Manager.SetDock(top, DockPosition.Top);
                shown.Manager.SetDocument(new DocumentPane());
                shown.Pump();
                // The bounds of both presenters are joined into one string, so a single assertion
                // compares both and shows both when it fails.
                string before = ((Control)top.DefaultPresenter).Bounds + " " + ((Control)bottom.DefaultPresenter).Bounds;

                shown.Manager.Hide(top, true);
                shown.Pump();
                top.DockState = DockState.Docked;
                shown.Pump();
                Assert.Equal(before, ((Control)top.DefaultPresenter).Bounds + " " + ((Control)bottom.DefaultPresenter).Bounds);
            }
        }

        [Fact]
        public void DockingBackTheLastGroupOfAStripKeepsTheOtherGroups()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                DockPanel log = shown.Panel("Log");
                DockPanel tasks = shown.Panel("Tasks");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                shown.Manager.SetDock(log, output, DockPosition.Fill);
                shown.Manager.SetDock(tasks, DockPosition.Bottom);
                shown.Pump();
                // Log is hidden without auto-hide and gets no tab. Tasks and then Output are
                // auto-hidden in separate passes, so Output's group is the strip's last one.
                // Docking Output back must leave only the Tasks tab.
                shown.Manager.Hide(log);
                shown.Manager.Hide(tasks, true);
                shown.Pump();
                shown.Manager.Hide(output, true);
                shown.Pump();
                AutoHideTabStrip strip = Strip(shown.Manager, DockStyle.Bottom);
                Assert.Equal(2, strip.Items.Count);

                output.DockState = DockState.Docked;
                shown.Pump();
                Assert.True(((Control)output.DefaultPresenter).Visible);
                Assert.Equal(new[] { "Tasks" }, new[] { strip.Items[0].Text });
            }
        }

        [Fact]
        public void ResetDisposesAutoHiddenWindowsAndHidesTheSlidOutPanel()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel explorer = shown.Panel("Explorer");
                SlideOut(shown, explorer, DockPosition.Left, DockStyle.Left);
                Assert.True(shown.Manager.AutoHidePanel.Visible);

                // Reset is expected to dispose the auto-hidden window, detach it from its site and
                // hide the panel, which the manager still returns afterwards.
                shown.Manager.Reset();
                shown.Pump();
                Assert.True(explorer.IsDisposed);
                Assert.Null(explorer.DockingSite);
                Assert.False(shown.Manager.AutoHidePanel.Visible);
            }
        }
    }
}
