using System.Windows.Forms;
using Xunit;

namespace Telerik.WinControls.Docking.Tests
{
    public class BuildTests
    {
        [Fact]
        public void DockingManagerShowsADockedPanelInItsPresenter()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel panel = shown.Panel("Output");
                shown.Manager.SetDock(panel, DockPosition.Bottom);
                shown.Pump();

                Control presenter = (Control)panel.DefaultPresenter;
                Assert.True(presenter.Visible);
                Assert.True(presenter.Bounds.Bottom > shown.Manager.ClientSize.Height / 2);
                Assert.True(panel.Visible);
            }
        }
    }
}
