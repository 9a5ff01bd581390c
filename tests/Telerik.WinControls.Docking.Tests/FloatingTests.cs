/*
 * Checks how panels move into and out of floating forms. Float, or setting DockState to Floating,
 * places a panel in a FloatContainer owned by the main form, and panels docked into that float
 * site also report Floating. Setting DockState back to Docked returns panels to their earlier
 * place, and a float form left empty is disposed. Other tests cover cancelling a dock through
 * DockingStateChanging, closing a float form (which hides it rather than disposing it) and
 * CreateFloatingSite.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Telerik.WinControls.Docking.Tests
{
    public class FloatingTests
    {
        /// <summary>
        /// Reads caption visibility from the presenter's element. The tests expect the caption
        /// hidden for a lone floating presenter and shown once a second presenter shares the float
        /// site.
        /// </summary>
        private static bool CaptionVisible(DockPanel panel)
        {
            return ((DockPresenterControl)panel.DefaultPresenter).DockPresenterElement.CaptionVisible;
        }

        [Fact]
        public void FloatMovesTheWindowToAnOwnedFormAtThatPlaceTitledWithItsText()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                DockPanel tools = shown.Panel("Tools");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                shown.Manager.SetDock(tools, DockPosition.Left);
                // The point sets the form's Location and the size sets its ClientSize, not its
                // outer Bounds.
                shown.Manager.Float(output, new Point(120, 100), new Size(300, 200));
                shown.Pump();

                Form form = output.FindForm();
                Assert.IsType<FloatContainer>(form);
                Assert.Same(shown.Form, form.Owner);
                Assert.Equal(new Rectangle(120, 100, 300, 200), new Rectangle(form.Location, form.ClientSize));
                Assert.Equal(DockState.Floating, output.DockState);
                Assert.Equal("Output", form.Text);
                Assert.False(CaptionVisible(output));
                Assert.True(output.Visible);

                // Floating through DockState with no rectangle gives a new, separate form whose
                // client size is the panel's PreferredFloatSize.
                tools.DockState = DockState.Floating;
                shown.Pump();
                Assert.Equal(tools.PreferredFloatSize, tools.FindForm().ClientSize);
                Assert.NotSame(form, tools.FindForm());

                // Docking tools into output's site, to the right of output, moves tools into
                // output's float form and makes that site ComplexPlanar.
                shown.Manager.SetDock(tools, output.DockingSite, output, DockPosition.Right);
                shown.Pump();
                Assert.Equal(SiteComplexity.ComplexPlanar, ((DockSite)output.DockingSite).GetSiteComplexity());
                Assert.True(CaptionVisible(output));
                Assert.True(CaptionVisible(tools));
            }
        }

        [Fact]
        public void WindowsDockAndTabInsideAFloatForm()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                DockPanel tools = shown.Panel("Tools");
                DockPanel find = shown.Panel("Find");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                // The site is read straight after Float, without pumping, and panels can already
                // be docked into it.
                shown.Manager.Float(output, new Point(100, 100), new Size(400, 300));
                IDockingSite site = output.DockingSite;

                shown.Manager.SetDock(tools, site, DockPosition.Left);
                shown.Manager.SetDock(find, site, output, DockPosition.Fill);
                shown.Pump();

                Assert.Same(site, tools.DockingSite);
                Assert.Equal(DockState.Floating, tools.DockState);
                Assert.Equal(DockState.Floating, find.DockState);
                Assert.Same(output.DefaultPresenter, find.DefaultPresenter);
                Assert.True(find.Visible);
                // Output and find share a presenter, and only find, the panel added later, is
                // expected to be visible.
                Assert.False(output.Visible);
                Assert.True(tools.Visible);
                Assert.True(tools.Right <= find.Left);

                DockPanel errors = shown.Panel("Errors");
                // There is no pump before the assertion, so the tabbing takes effect
                // synchronously.
                shown.Manager.SetDock(errors, tools, DockPosition.Fill);
                Assert.Same(tools.DefaultPresenter, errors.DefaultPresenter);
            }
        }

        [Fact]
        public void DockedComesBackToItsPlaceAndTheEmptyFloatFormCloses()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                DockPanel tools = shown.Panel("Tools");
                DockPanel find = shown.Panel("Find");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                shown.Manager.SetDock(tools, DockPosition.Left);
                shown.Manager.SetDock(find, output, DockPosition.Fill);
                // Tools and output each float; find stays docked in the presenter output came
                // from. Docking both back must tab output with find again, dispose output's
                // emptied float form and leave a single docking site.
                shown.Manager.Float(tools);
                shown.Manager.Float(output);
                shown.Pump();
                Form form = output.FindForm();

                output.DockState = DockState.Docked;
                tools.DockState = DockState.Docked;
                shown.Pump();

                Assert.True(form.IsDisposed);
                Assert.Single(shown.Manager.DockingSites);
                Assert.Same(find.DefaultPresenter, output.DefaultPresenter);
                Assert.Equal(DockState.Docked, output.DockState);
                Assert.Same(shown.Form, tools.FindForm());
                Assert.True(tools.Visible);
                Assert.True(tools.Right < output.Left);
            }
        }

        [Fact]
        public void ACancelledDockLeavesTheWindowInItsFloatForm()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                shown.Manager.Float(output);
                shown.Pump();
                Form form = output.FindForm();
                DockState old = DockState.Default;
                // The handler records the old state and cancels every change, so SetDock must
                // leave the panel in its float form.
                shown.Manager.DockingStateChanging += delegate(object sender, DockingChangingEventArgs e) { old = e.OldDockState; e.Cancel = true; };

                shown.Manager.SetDock(output, DockPosition.Left);
                shown.Pump();
                Assert.Equal(DockState.Floating, old);
                Assert.Equal(DockState.Floating, output.DockState);
                Assert.Same(form, output.FindForm());
                Assert.True(form.Visible && output.Visible);
            }
        }

        [Fact]
        public void ClosingAFloatFormHidesItsWindowsUntilShown()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                shown.Manager.Float(output);
                shown.Pump();
                Form form = output.FindForm();

                // Closing hides the float form without disposing it and sets the panel to Hidden;
                // Show later brings back that same form.
                form.Close();
                shown.Pump();
                Assert.False(form.IsDisposed);
                Assert.False(form.Visible);
                Assert.Equal(DockState.Hidden, output.DockState);

                output.Show();
                shown.Pump();
                Assert.True(form.Visible);
                Assert.True(output.Visible);
                Assert.Equal(DockState.Floating, output.DockState);
            }
        }

        [Fact]
        public void CreateFloatingSiteGivesAWorkingSite()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                // The rectangle sets the host form's Location and ClientSize, as the assertion
                // below checks.
                IDockingSite site = shown.Manager.CreateFloatingSite(null, new Rectangle(50, 60, 250, 150));
                shown.Manager.SetDock(output, site, DockPosition.Fill);
                shown.Pump();

                Assert.Equal(new Rectangle(50, 60, 250, 150), new Rectangle(site.HostForm.Location, site.HostForm.ClientSize));
                Assert.True(site.HostForm.Visible);
                Assert.True(output.Visible);
                Assert.Equal(DockState.Floating, output.DockState);
            }
        }
    }
}
