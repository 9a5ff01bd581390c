/*
 * Exercises the core docking layout through a real shown form. SetDock and DockTo place windows at
 * the edges, in the middle, or as tabs of one presenter. After pumping messages, the tests read
 * presenter bounds, splitters, caption text and visibility. Caption buttons and splitters are
 * driven by handing mouse events to the presenter or the site. The caption's drop-down menu is
 * inspected through the private popup field of RadDropDownMenu. Further tests check that the Allow
 * flags block their operations, that Reset disposes every managed window, and that LayoutList
 * raises change events only when a value actually changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Xunit;

namespace Telerik.WinControls.Docking.Tests
{
    public class CoreTests
    {
        private static DockPresenterControl Presenter(DockWindow window)
        {
            // Casts the window's DefaultPresenter; an InvalidCastException here means the window
            // is not hosted by a DockPresenterControl.
            return (DockPresenterControl)window.DefaultPresenter;
        }

        /// <summary>Presses a caption button: the release goes to the site, which the caption's drag captures.</summary>
        private static void Press(DockWindow window, string className)
        {
            // Only the press is sent. Button returns null when no caption child has className, so
            // a wrong class name fails with a NullReferenceException. The point is the button's
            // centre in presenter coordinates: a 16 by 16 button at (100, 4) is pressed at (108,
            // 12).
            CaptionButton button = Button(window, className);
            Point point = button.LocationToControl();
            point.Offset(button.Size.Width / 2, button.Size.Height / 2);
            ShownForm.Mouse(Presenter(window), "OnMouseDown", point, MouseButtons.Left);
        }

        private static CaptionButton Button(DockWindow window, string className)
        {
            // Matches on the element's Class string because the close, hide and drop-down buttons
            // are all CaptionButton, so the type alone cannot tell them apart.
            foreach (RadElement child in Presenter(window).DockPresenterElement.CaptionElement.Children)
            {
                if (child is CaptionButton && child.Class == className)
                {
                    return (CaptionButton)child;
                }
            }

            return null;
        }

        private static ContextMenuStrip Popup(DockWindow window)
        {
            // Reads the private popup field of RadDropDownMenu by name. The field stays null until
            // Show has run once, and renaming it breaks this helper.
            return (ContextMenuStrip)typeof(RadDropDownMenu).GetField("popup", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window.DockContextMenu);
        }

        private static ToolStripItem PopupItem(DockWindow window, string text)
        {
            // Matches on the shown text, so callers must search for the localized text (Verstecken
            // once HideText is changed). The first match wins.
            foreach (ToolStripItem item in Popup(window).Items)
            {
                if (item.Text == text)
                {
                    return item;
                }
            }

            return null;
        }

        [Fact]
        public void SetDockPutsEachPanelAtItsEdgeAndFillInTheMiddle()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel left = shown.Panel("Left");
                DockPanel right = shown.Panel("Right");
                DockPanel bottom = shown.Panel("Bottom");
                DockPanel fill = shown.Panel("Fill");
                shown.Manager.SetDock(left, DockPosition.Left);
                shown.Manager.SetDock(right, DockPosition.Right);
                shown.Manager.SetDock(bottom, DockPosition.Bottom);
                shown.Manager.SetDock(fill, DockPosition.Fill);
                shown.Pump();

                // Left, right and bottom sit at the edges with Fill between them. Each edge window
                // is expected to touch its side of the site, and the fill presenter to sit 4 px
                // (one splitter) from the left and right presenters.
                DockSite site = (DockSite)shown.Manager.PrimarySite;
                Assert.Equal(0, Presenter(left).Left);
                Assert.Equal(site.ClientSize.Width, Presenter(right).Right);
                Assert.Equal(site.ClientSize.Height, Presenter(bottom).Bottom);
                Assert.Equal(Presenter(left).Right + 4, Presenter(fill).Left);
                Assert.Equal(Presenter(right).Left - 4, Presenter(fill).Right);
                // There is one splitter per edge window, since left, right and bottom each meet
                // the middle.
                Assert.Equal(3, site.Splitters.Count);
                Assert.Equal("Fill", Presenter(fill).DockPresenterElement.CaptionElement.Text);
                // The window is expected to fill exactly the client part of its presenter.
                Assert.Equal(Presenter(fill).DockPresenterElement.PresenterClientBounds, fill.Bounds);
                Assert.True(fill.Visible);
            }
        }

        [Fact]
        public void DockToFillMakesATabAndClickingATabShowsItsWindow()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel host = shown.Panel("Host");
                DockPanel tab = shown.Panel("Tab");
                DockPanel below = shown.Panel("Below");
                shown.Manager.SetDock(host, DockPosition.Left);
                shown.Manager.SetDock(tab, DockPosition.Right);
                // Docking tab to Fill of host makes it a second tab of host's presenter. Docking
                // below host then splits off a new presenter with a 4 px gap.
                tab.DockTo(host, DockPosition.Fill);
                shown.Manager.SetDock(below, host, DockPosition.Bottom);
                shown.Pump();

                Assert.Same(host.DefaultPresenter, tab.DefaultPresenter);
                Assert.Equal(Presenter(host).Bottom + 4, Presenter(below).Top);
                RadTabStripElement tabs = Presenter(host).DockPresenterElement.TabStripElement;
                Assert.Equal(2, tabs.Items.Count);
                Assert.True(tab.Visible);

                List<string> events = new List<string>();
                // The first Changing is cancelled (events.Count is 1 then), so the first click
                // leaves tab showing. The second click passes, which gives changing, changing,
                // changed and shows host; Items[0] is host's tab.
                shown.Manager.DockTabChanging += delegate(object sender, DockTabChangingEventArgs e) { events.Add("changing"); e.Cancel = events.Count == 1; };
                shown.Manager.DockTabChanged += delegate(object sender, DockTabChangedEventArgs e) { events.Add("changed"); };
                ShownForm.Click(Presenter(host), tabs.Items[0], MouseButtons.Left);
                shown.Pump();
                Assert.True(tab.Visible);
                Assert.False(host.Visible);

                ShownForm.Click(Presenter(host), tabs.Items[0], MouseButtons.Left);
                shown.Pump();
                Assert.True(host.Visible);
                Assert.False(tab.Visible);
                Assert.Equal("Host", Presenter(host).DockPresenterElement.CaptionElement.Text);
                Assert.Equal(new string[] { "changing", "changing", "changed" }, events.ToArray());
            }
        }

        [Fact]
        public void DraggingASplitterResizesBothSidesUnlessFixedAndKeepsMinSize()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel left = shown.Panel("Left");
                DockPanel fill = shown.Panel("Fill");
                left.MinSize = 80;
                shown.Manager.SetDock(left, DockPosition.Left);
                shown.Manager.SetDock(fill, DockPosition.Fill);
                shown.Pump();

                DockSite site = (DockSite)shown.Manager.PrimarySite;
                int width = Presenter(left).Width;
                int total = Presenter(fill).Right;
                // Right + 2 hits the middle of the 4 px splitter. A 50 px drag must widen left by
                // 50 while fill keeps its right edge, so fill narrows by the same 50.
                Point grip = new Point(Presenter(left).Right + 2, 100);
                ShownForm.Mouse(site, "OnMouseDown", grip, MouseButtons.Left);
                ShownForm.Mouse(site, "OnMouseMove", new Point(grip.X + 50, 100), MouseButtons.Left);
                ShownForm.Mouse(site, "OnMouseUp", new Point(grip.X + 50, 100), MouseButtons.Left);
                shown.Pump();
                Assert.Equal(width + 50, Presenter(left).Width);
                Assert.Equal(Presenter(left).Right + 4, Presenter(fill).Left);
                Assert.Equal(total, Presenter(fill).Right);

                // A release at x = 1 with no move in between still resizes, and would leave left
                // about 1 px wide; MinSize 80 is expected to hold it at 80.
                grip = new Point(Presenter(left).Right + 2, 100);
                ShownForm.Mouse(site, "OnMouseDown", grip, MouseButtons.Left);
                ShownForm.Mouse(site, "OnMouseUp", new Point(1, 100), MouseButtons.Left);
                shown.Pump();
                Assert.Equal(80, Presenter(left).Width);

                // With FixedSplitters set, the same 50 px drag must change nothing.
                shown.Manager.FixedSplitters = true;
                grip = new Point(Presenter(left).Right + 2, 100);
                ShownForm.Mouse(site, "OnMouseDown", grip, MouseButtons.Left);
                ShownForm.Mouse(site, "OnMouseUp", new Point(grip.X + 50, 100), MouseButtons.Left);
                shown.Pump();
                Assert.Equal(80, Presenter(left).Width);
            }
        }

        [Fact]
        public void CaptionButtonsCloseAndAutoHideTheActiveWindow()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel panel = shown.Panel("Panel");
                DockPanel other = shown.Panel("Other");
                shown.Manager.SetDock(panel, DockPosition.Left);
                shown.Manager.SetDock(other, DockPosition.Fill);
                shown.Manager.AllowDrag = false;
                shown.Pump();

                List<string> events = new List<string>();
                // The first Closing is cancelled (events.Count is 1 then), so the first close
                // press must leave the window docked. The second press closes it, which gives
                // closing, closing, closed.
                panel.Closing += delegate(object sender, System.ComponentModel.CancelEventArgs e) { events.Add("closing"); e.Cancel = events.Count == 1; };
                panel.Closed += delegate(object sender, EventArgs e) { events.Add("closed"); };
                Press(panel, "DockPresenterCaptionButtonClose");
                shown.Pump();
                Assert.Equal(DockState.Docked, panel.DockState);

                Press(panel, "DockPresenterCaptionButtonClose");
                shown.Pump();
                Assert.Equal(DockState.Hidden, panel.DockState);
                Assert.Equal(new string[] { "closing", "closing", "closed" }, events.ToArray());

                // The hide button on the other window's caption is expected to auto-hide that
                // window, not hide it.
                Press(other, "DockPresenterCaptionButtonHide");
                shown.Pump();
                Assert.Equal(DockState.AutoHide, other.DockState);
            }
        }

        [Fact]
        public void HideAndShowBringTheWindowBackToItsPresenter()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel first = shown.Panel("First");
                DockPanel second = shown.Panel("Second");
                DockPanel bottom = shown.Panel("Bottom");
                shown.Manager.SetDock(first, DockPosition.Left);
                shown.Manager.SetDock(second, first, DockPosition.Fill);
                shown.Manager.SetDock(bottom, DockPosition.Bottom);
                shown.Pump();
                DockPresenterControl presenter = Presenter(first);
                Rectangle bottomBounds = Presenter(bottom).Bounds;

                // second shares first's presenter as a tab. Hiding it must leave that presenter
                // showing first, and Show must bring second back into the same presenter rather
                // than a new one.
                second.Hide();
                shown.Pump();
                Assert.Equal(DockState.Hidden, second.DockState);
                Assert.False(second.Visible);
                Assert.True(first.Visible);
                Assert.Equal("First", presenter.DockPresenterElement.CaptionElement.Text);

                second.Show();
                shown.Pump();
                Assert.Same(presenter, second.DefaultPresenter);
                Assert.True(second.Visible);

                // Hiding bottom gives up its room, so first's presenter spans the whole site
                // height. Docking bottom back must restore its earlier bounds exactly.
                bottom.DockState = DockState.Hidden;
                shown.Pump();
                Assert.False(Presenter(bottom).Visible);
                Assert.Equal(((DockSite)shown.Manager.PrimarySite).ClientSize.Height, presenter.Height);

                bottom.DockState = DockState.Docked;
                shown.Pump();
                Assert.True(Presenter(bottom).Visible);
                Assert.Equal(bottomBounds, Presenter(bottom).Bounds);
            }
        }

        [Fact]
        public void HideAndShowLeaveTheNeighboursTheirSizes()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel left = shown.Panel("Left");
                DockPanel right = shown.Panel("Right");
                shown.Manager.SetDock(left, DockPosition.Left);
                shown.Manager.SetDock(right, DockPosition.Right);
                shown.Manager.SetDocument(new DocumentPane());
                shown.Pump();
                Rectangle leftBounds = Presenter(left).Bounds;
                Rectangle rightBounds = Presenter(right).Bounds;

                // With a document pane in the middle, hiding and showing right must return both
                // edge presenters to their old bounds.
                right.Hide();
                shown.Pump();
                right.Show();
                shown.Pump();
                Assert.Equal(leftBounds, Presenter(left).Bounds);
                Assert.Equal(rightBounds, Presenter(right).Bounds);
            }
        }

        [Fact]
        public void WindowPropertiesChangeThePresenterAtOnce()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel panel = shown.Panel("Panel");
                shown.Manager.SetDock(panel, DockPosition.Left);
                shown.Pump();
                DockPresenterElement element = Presenter(panel).DockPresenterElement;

                // All five changes are expected to reach the caption and the window's DockableTab
                // after one Pump.
                panel.Text = "Renamed";
                panel.Image = new Bitmap(16, 16);
                panel.CloseButtonVisible = false;
                panel.HideButtonVisible = false;
                panel.DropDownButtonVisible = false;
                shown.Pump();
                Assert.Equal("Renamed", element.CaptionElement.Text);
                Assert.Equal("Renamed", panel.DockableTab.Text);
                Assert.Same(panel.Image, panel.DockableTab.Image);
                Assert.False(element.CaptionElement.CloseButtonVisible);
                Assert.False(element.CaptionElement.HideButtonVisible);
                Assert.False(element.CaptionElement.DropDownButtonVisible);

                // Without a caption and a tab strip, the window is expected to cover the whole
                // presenter.
                panel.CaptionVisible = false;
                panel.TabStripVisible = false;
                shown.Pump();
                Assert.False(element.CaptionVisible);
                Assert.False(element.TabStripVisible);
                Assert.Equal(Presenter(panel).Bounds, panel.Bounds);
            }
        }

        [Fact]
        public void ActivatingAWindowActivatesItsPresenterOnly()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel first = shown.Panel("First");
                DockPanel second = shown.Panel("Second");
                shown.Manager.SetDock(first, DockPosition.Left);
                shown.Manager.SetDock(second, DockPosition.Fill);
                shown.Pump();

                List<string> events = new List<string>();
                first.Activated += delegate { events.Add("first activated"); };
                first.Deactivated += delegate { events.Add("first deactivated"); };
                second.Activated += delegate { events.Add("second activated"); };
                second.Deactivated += delegate { events.Add("second deactivated"); };

                // Activate must deactivate the other window and activate this one. The test checks
                // only that the events occurred, not their order.
                first.Activate();
                shown.Pump();
                Assert.True(first.DefaultPresenter.IsActive);
                Assert.False(second.DefaultPresenter.IsActive);
                Assert.Contains("second deactivated", events);
                Assert.Contains("first activated", events);

                events.Clear();
                // With drag turned off, a press and release on second's caption must activate
                // second.
                shown.Manager.AllowDrag = false;
                Point caption = new Point(10, 10);
                ShownForm.Mouse(Presenter(second), "OnMouseDown", caption, MouseButtons.Left);
                ShownForm.Mouse(Presenter(second), "OnMouseUp", caption, MouseButtons.Left);
                shown.Pump();
                Assert.True(second.DefaultPresenter.IsActive);
                Assert.False(first.DefaultPresenter.IsActive);
                Assert.Contains("first deactivated", events);
                Assert.Contains("second activated", events);

                // A press on the window itself activates it at once; no Pump runs before the
                // checks.
                ShownForm.Mouse(first, "OnMouseDown", new Point(5, 5), MouseButtons.Left);
                Assert.True(first.DefaultPresenter.IsActive);
                Assert.False(second.DefaultPresenter.IsActive);
            }
        }

        [Fact]
        public void AllowFlagsBlockTheirOperationsAndResetDisposesTheWindows()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel docked = shown.Panel("Docked");
                DockPanel hidden = shown.Panel("Hidden");
                // With docking turned off, SetDock is ignored and the window keeps
                // DockState.Default.
                shown.Manager.AllowDocking = false;
                shown.Manager.SetDock(docked, DockPosition.Left);
                Assert.Equal(DockState.Default, docked.DockState);

                shown.Manager.AllowDocking = true;
                shown.Manager.SetDock(docked, DockPosition.Left);
                shown.Manager.SetDock(hidden, DockPosition.Right);
                // Turning hiding off blocks both plain hide and auto-hide. Turning floating off
                // blocks both Float and setting DockState to Floating. No step here pumps
                // messages, so these states change synchronously.
                shown.Manager.AllowHiding = false;
                shown.Manager.Hide(hidden);
                shown.Manager.Hide(hidden, true);
                Assert.Equal(DockState.Docked, hidden.DockState);
                shown.Manager.AllowFloating = false;
                shown.Manager.Float(hidden);
                hidden.DockState = DockState.Floating;
                Assert.Equal(DockState.Docked, hidden.DockState);

                shown.Manager.AllowHiding = true;
                shown.Manager.Hide(hidden);
                // Two windows are managed now, one docked and one hidden; GetManagedDockables with
                // a state returns only the windows in that state.
                Assert.Equal(2, shown.Manager.GetManagedDockables().Count);
                Assert.Same(hidden, shown.Manager.GetManagedDockables(DockState.Hidden)[0]);
                Assert.Single(shown.Manager.GetManagedDockables(DockState.Docked));

                DockPanel floating = shown.Panel("Floating");
                shown.Manager.SetDock(floating, DockPosition.Bottom);
                shown.Manager.AllowFloating = true;
                shown.Manager.Float(floating);
                // Reset must dispose every managed window, the floating one included, and leave
                // the manager's list empty.
                shown.Manager.Reset();
                Assert.Empty(shown.Manager.GetManagedDockables());
                Assert.True(docked.IsDisposed);
                Assert.True(hidden.IsDisposed);
                Assert.True(floating.IsDisposed);
            }
        }

        [Fact]
        public void RemovingAWindowGivesItsRoomToTheMiddle()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel bottom = shown.Panel("Bottom");
                DockPanel fill = shown.Panel("Fill");
                DockPanel top = shown.Panel("Top");
                shown.Manager.SetDock(bottom, DockPosition.Bottom);
                shown.Manager.SetDock(fill, DockPosition.Fill);
                shown.Manager.SetDock(top, DockPosition.Top);
                shown.Pump();
                int height = Presenter(bottom).Height;

                // Removing top must give its room to the fill window, which moves up to y = 0,
                // while bottom keeps its height.
                shown.Manager.Remove(top);
                shown.Pump();
                Assert.Equal(height, Presenter(bottom).Height);
                Assert.Equal(0, Presenter(fill).Top);
            }
        }

        [Fact]
        public void AWindowSqueezedBelowItsPresentersCaptionIsNotShown()
        {
            using (ShownForm shown = new ShownForm())
            {
                // Four windows that each ask for 200 px of height at the bottom are expected not
                // to fit. The first is expected to be squeezed to zero client height and then not
                // be shown.
                DockPanel[] rows = new DockPanel[4];
                for (int i = 0; i < rows.Length; i++)
                {
                    rows[i] = shown.Panel("Row");
                    rows[i].PreferredDockSize = new Size(200, 200);
                    shown.Manager.SetDock(rows[i], DockPosition.Bottom);
                }
                shown.Pump();

                Assert.Equal(0, Presenter(rows[0]).DockPresenterElement.PresenterClientBounds.Height);
                Assert.False(rows[0].Visible);
            }
        }

        [Fact]
        public void ResizingTheSiteKeepsTheProportions()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel left = shown.Panel("Left");
                DockPanel fill = shown.Panel("Fill");
                shown.Manager.SetDock(left, DockPosition.Left);
                shown.Manager.SetDock(fill, DockPosition.Fill);
                shown.Pump();
                // The assertion rounds both ratios to one decimal place, so it passes when they
                // round alike: 0.48 and 0.52 both give 0.5.
                double share = (double)Presenter(left).Width / Presenter(fill).Width;

                shown.Form.Width = 500;
                shown.Pump();
                Assert.Equal(share, (double)Presenter(left).Width / Presenter(fill).Width, 1);
            }
        }

        [Fact]
        public void LayoutListRaisesActiveElementAndVisibleChanges()
        {
            LayoutList list = new LayoutList();
            DockPanel panel = new DockPanel();
            List<object> changes = new List<object>();
            list.ActiveElementChanged += delegate(object sender, LayoutListEventArgs e) { changes.Add(e.Context[0]); };
            list.PropertyChanged += delegate(object sender, System.ComponentModel.PropertyChangedEventArgs e) { changes.Add(e.PropertyName); };

            // Each value is set twice. Only the first ActiveElement set raises
            // ActiveElementChanged, carrying the element in Context[0]. Only the first Visible =
            // false raises PropertyChanged, which shows that Visible starts true.
            list.ActiveElement = panel;
            list.ActiveElement = panel;
            list.Visible = false;
            list.Visible = false;

            Assert.Equal(new object[] { panel, "Visible" }, changes.ToArray());
        }

        [Fact]
        public void DropDownMenuEnablesItemsAsTheManagerAllowsAndChangesTheState()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel panel = shown.Panel("Panel");
                shown.Manager.SetDock(panel, DockPosition.Left);
                shown.Manager.AllowDrag = false;
                // Turning floating off must disable the Floating entry, and the new HideText must
                // become the Hide entry's text. Press opens the menu at once, so its popup can be
                // read without a Pump.
                shown.Manager.AllowFloating = false;
                shown.Manager.LocalizationSettings.HideText = "Verstecken";
                shown.Pump();

                Press(panel, "DockPresenterCaptionDropDown");
                Assert.False(PopupItem(panel, "Floating").Enabled);
                Assert.True(PopupItem(panel, "Auto Hide").Enabled);
                // Dockable is checked because the window is docked; FillMenu copies IsChecked into
                // Checked.
                Assert.True(((ToolStripMenuItem)PopupItem(panel, "Dockable")).Checked);

                bool cancel = true;
                List<DockState> changed = new List<DockState>();
                shown.Manager.DockingStateChanging += delegate(object sender, DockingChangingEventArgs e) { e.Cancel = cancel; };
                shown.Manager.DockingStateChanged += delegate(object sender, DockingChangedEventArgs e) { changed.Add(e.DockState); };
                // PerformClick on the pop-up entry reaches the menu item through the Click handler
                // that FillMenu attached. The cancelling DockingStateChanging handler must keep
                // the window docked.
                PopupItem(panel, "Verstecken").PerformClick();
                Assert.Equal(DockState.Docked, panel.DockState);

                cancel = false;
                PopupItem(panel, "Verstecken").PerformClick();
                // The pop-up opened by Press is closed before the state is checked.
                Popup(panel).Close();
                Assert.Equal(DockState.Hidden, panel.DockState);
                Assert.Contains(DockState.Hidden, changed);

                ((IDisposable)panel.DockContextMenu).Dispose();
                // Disposing the menu must mark it disposed; the stub's Dispose also disposes its
                // popup.
                Assert.True(panel.DockContextMenu.IsDisposed);
            }
        }
    }
}
