using System.Drawing;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// A small button of a presenter caption (close, pin, drop-down). It shows its Text as a one-character
    /// glyph, the close glyph unless told otherwise; Click is raised on press or on release, as ClickMode says.
    /// </summary>
    public class CaptionButton : RadItem
    {
        private const int BUTTON_SIZE = 16;

        /// <summary>
        /// The glyph of a close button, shown by default.
        /// </summary>
        public const string CLOSE_GLYPH = "\u00D7";

        private TextPrimitive glyph;

        public CaptionButton()
        {
            this.Text = CLOSE_GLYPH;
        }

        protected override void CreateChildElements()
        {
            base.CreateChildElements();

            this.glyph = new TextPrimitive();
            this.glyph.Alignment = ContentAlignment.MiddleCenter;
            this.glyph.Text = this.Text;
            this.Children.Add(this.glyph);

            // The button never shrinks below 16 by 16 pixels, whatever the glyph measures.
            this.MinSize = new Size(BUTTON_SIZE, BUTTON_SIZE);
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                // The glyph exists only after CreateChildElements. Before that the value is only
                // stored, and CreateChildElements copies the current Text in when it builds the
                // glyph.
                if (this.glyph != null)
                {
                    this.glyph.Text = value;
                }
            }
        }
    }
}
