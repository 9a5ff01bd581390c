/*
 * Tests that a docking manager's theme name reaches all its themed parts, and that the design-time
 * data classes build preview controls for a theme designer. The first test sets ThemeName between
 * docking two panels, so presenters created both before and after the change are checked, along
 * with a floating site. The preview tests build controls through GetThemeDesignedControls, click
 * their tabs with ShownForm.Click, and toggle their activation. The last test uses a timer to
 * close the modal designer so that ShowThemeDesigner returns.
 */
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Docking.Assistance;
using Telerik.WinControls.Themes.Design;
using Xunit;

namespace Telerik.WinControls.Docking.Tests
{
    public class ThemeTests
    {
        [Fact]
        public void ThemeNameReachesPresentersOfEverySiteAutoHideAndDragManager()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel before = shown.Panel("Before");
                shown.Manager.SetDock(before, DockPosition.Left);
                // Set after Before is docked and before After, so the check covers both existing
                // and newly created presenters.
                shown.Manager.ThemeName = "Desert";
                DockPanel after = shown.Panel("After");
                shown.Manager.SetDock(after, DockPosition.Right);
                DockPanel floating = shown.Panel("Floating");
                // The floating site is placed at 100,100 with size 200 by 150. Docking with Fill
                // puts the panel inside that separate site.
                shown.Manager.SetDock(floating, shown.Manager.CreateFloatingSite(floating, new Rectangle(100, 100, 200, 150)), DockPosition.Fill);
                shown.Pump();

                Assert.Equal("Desert", ((RadControl)before.DefaultPresenter).ThemeName);
                Assert.Equal("Desert", ((RadControl)after.DefaultPresenter).ThemeName);
                Assert.Equal("Desert", ((RadControl)floating.DefaultPresenter).ThemeName);
                // Counts the auto-hide strips found among the manager's direct child controls.
                int strips = 0;
                foreach (Control control in shown.Manager.Controls)
                {
                    if (control is AutoHideTabStrip)
                    {
                        Assert.Equal("Desert", ((RadControl)control).ThemeName);
                        strips++;
                    }
                }
                // Exactly four strips are expected, and each one was checked for the theme above.
                Assert.Equal(4, strips);
                Assert.Equal("Desert", shown.Manager.AutoHidePanel.Presenter.ThemeName);
                // The cast assumes the manager's drag manager is a DragDockManager.
                Assert.Equal("Desert", ((DragDockManager)shown.Manager.DragManager).ThemeName);
            }
        }

        [Fact]
        public void DesignTimeDataBuildsOnePreviewControlEach()
        {
            using (Form form = new Form())
            {
                ControlStyleBuilderInfoList dock = new DockPresenterDesignTimeData().GetThemeDesignedControls(form);
                ControlStyleBuilderInfoList document = new DocumentPresenterDesignTimeData().GetThemeDesignedControls(form);
                ControlStyleBuilderInfoList guides = new RadDockingGuidesDesignTimeData().GetThemeDesignedControls(form);

                Assert.Single(dock);
                DockPresenterElement presenter = ((DockPresenterControl)dock[0].Control).DockPresenterElement;
                Assert.Equal("Presenter Preview", presenter.CaptionElement.Text);
                // The dock preview carries three tabs. The click test relies on this because it
                // clicks Items[1].
                Assert.Equal(3, presenter.TabStripElement.Items.Count);
                Assert.Single(document);
                Assert.Equal(3, ((DocumentPresenterControl)document[0].Control).DocumentPresenterElement.TabStripElement.Items.Count);
                Assert.Single(guides);
                Assert.IsType<RadDockingGuides>(guides[0].Control);
            }
        }

        [Fact]
        public void AClickOnATabOfThePreviewPresentersSelectsItAndThrowsNothing()
        {
            using (Form form = new Form())
            {
                DockPresenterControl dock = (DockPresenterControl)new DockPresenterDesignTimeData().GetThemeDesignedControls(form)[0].Control;
                DocumentPresenterControl document = (DocumentPresenterControl)new DocumentPresenterDesignTimeData().GetThemeDesignedControls(form)[0].Control;
                // Places the document preview below the dock preview so their tabs do not overlap
                // once shown.
                document.Top = dock.Bottom;
                form.Controls.Add(dock);
                form.Controls.Add(document);
                form.Show();
                // Lets the form lay out its elements so the tab positions that Click computes are
                // real.
                Application.DoEvents();

                foreach (RadControl control in new RadControl[] { dock, document })
                {
                    UI.RadTabStripElement tabs = control is DockPresenterControl ? dock.DockPresenterElement.TabStripElement : document.DocumentPresenterElement.TabStripElement;
                    // Click sends a press and a release at the tab's centre, offset from the
                    // element's location within the control.
                    ShownForm.Click(control, tabs.Items[1], MouseButtons.Left);
                    Assert.Same(tabs.Items[1], tabs.SelectedTab);
                }
                // The dock preview is still active after the document preview was clicked as well.
                Assert.True(dock.DockPresenterElement.IsActive);
                // A right-click on a tab, which the test only requires not to throw.
                ShownForm.Click(document, document.DocumentPresenterElement.TabStripElement.Items[1], MouseButtons.Right);

                dock.Deactivate();
                document.Activate();
                document.Deactivate();
                // After these calls, neither preview reports itself active.
                Assert.False(dock.IsActive || document.IsActive);
            }
        }

        [Fact]
        public void ShowThemeDesignerHandsTheDesignerTheSelectorControlWithAThemeNameAndReturnsWhenItCloses()
        {
            using (DefaultDockableSelector selector = new DefaultDockableSelector())
            using (Timer timer = new Timer())
            {
                RadControl control = (RadControl)selector.Controls[0];
                // Cleared to null, so the final assertion shows that ShowThemeDesigner gave the
                // control a theme name.
                control.ThemeName = null;
                Form designer = null;
                timer.Interval = 200;
                // ShowThemeDesigner blocks until the designer closes, so this tick runs inside its
                // modal loop. The 200 ms interval gives the designer time to open.
                timer.Tick += delegate
                {
                    timer.Stop();
                    // Assumes the designer is the most recently opened form.
                    designer = Application.OpenForms[Application.OpenForms.Count - 1];
                    designer.Close();
                };
                timer.Start();

                selector.ShowThemeDesigner();

                Assert.IsAssignableFrom<IThemeBuilder>(designer);
                Assert.Equal("", control.ThemeName);
            }
        }
    }
}
