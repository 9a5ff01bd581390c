// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// A borderless, non-activating top-level form, used as a drag outline or shim (Opacity, BackgroundImage).
    /// </summary>
    public class RadShimControl : Form
    {
        private const int WS_EX_TOOLWINDOW = 0x00000080;
        private const int WS_EX_NOACTIVATE = 0x08000000;

        public RadShimControl()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.ControlBox = false;
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.StartPosition = FormStartPosition.Manual;
            this.BackColor = SystemColors.Highlight;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.TopMost = true;
        }

        protected override bool ShowWithoutActivation
        {
            get
            {
                return true;
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle |= WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE;
                return createParams;
            }
        }
    }
}
