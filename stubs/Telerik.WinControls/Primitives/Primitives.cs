// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Telerik.WinControls.Docking.Enumerations;

namespace Telerik.WinControls.Docking.Enumerations
{
    /// <summary>
    /// How an ImagePrimitive sizes its image: as it is, or scaled (keeping its proportions) to fit the bounds.
    /// </summary>
    public enum ImageScaling
    {
        None,
        SizeToFit
    }
}

namespace Telerik.WinControls.Primitives
{
    /// <summary>
    /// Fills its bounds with BackColor (nothing when BackColor is empty or transparent).
    /// </summary>
    public class FillPrimitive : RadElement
    {
        protected override void PaintSelf(Graphics graphics)
        {
            Color color = this.BackColor;
            // Only a solid fill is painted here, whereas Telerik's FillPrimitive can also paint
            // gradients through GradientStyle and BackColor2 to BackColor4, which this stub does
            // not have.
            if (color.IsEmpty || color.A == 0)
            {
                return;
            }

            using (SolidBrush brush = new SolidBrush(color))
            {
                graphics.FillRectangle(brush, new Rectangle(Point.Empty, this.Size));
            }
        }
    }

    /// <summary>
    /// Draws a one-pixel border round its bounds, in its own ForeColor or else ControlDark.
    /// </summary>
    public class BorderPrimitive : RadElement
    {
        /// <summary>
        /// The border is always one pixel wide and of one colour here, whereas Telerik's
        /// BorderPrimitive has a Width and a BoxStyle that can give each side its own colour and
        /// width.
        /// </summary>
        protected override void PaintSelf(Graphics graphics)
        {
            Color color = this.LocalForeColor.IsEmpty ? SystemColors.ControlDark : this.LocalForeColor;
            if (color.A == 0 || this.Size.Width < 1 || this.Size.Height < 1)
            {
                return;
            }

            using (Pen pen = new Pen(color))
            {
                graphics.DrawRectangle(pen, 0, 0, this.Size.Width - 1, this.Size.Height - 1);
            }
        }
    }

    /// <summary>
    /// Draws Text on one line in ForeColor and Font, placed in its bounds by its Alignment, cut with an ellipsis.
    /// </summary>
    public class TextPrimitive : RadElement
    {
        /// <summary>
        /// These flags keep text on one line with no wrapping, whereas Telerik's TextPrimitive can
        /// wrap text when its TextWrap is set, which this stub does not have.
        /// </summary>
        private const TextFormatFlags MEASURE_FLAGS = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding;

        private string text = string.Empty;

        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }

                if (this.text != value)
                {
                    this.text = value;
                    this.InvalidateLayout();
                }
            }
        }

        /// <summary>
        /// The size of the text in the element's font (the font's height for an empty text).
        /// </summary>
        public SizeF GetTextSize()
        {
            Font font = this.Font;
            if (string.IsNullOrEmpty(this.text))
            {
                return new SizeF(0, font.Height);
            }

            Size size = TextRenderer.MeasureText(this.text, font, new Size(int.MaxValue, int.MaxValue), MEASURE_FLAGS);
            return new SizeF(size.Width, Math.Max(size.Height, font.Height));
        }

        public override Size GetPreferredSizeCore(Size proposedSize)
        {
            Size size = Size.Ceiling(this.GetTextSize());
            return new Size(size.Width + this.Padding.Horizontal, size.Height + this.Padding.Vertical);
        }

        protected override void PaintSelf(Graphics graphics)
        {
            if (string.IsNullOrEmpty(this.text))
            {
                return;
            }

            Color color = this.ForeColor;
            if (color.A == 0)
            {
                color = SystemColors.ControlText;
            }

            Rectangle rect = new Rectangle(
                this.Padding.Left,
                this.Padding.Top,
                this.Size.Width - this.Padding.Horizontal,
                this.Size.Height - this.Padding.Vertical);
            TextRenderer.DrawText(graphics, this.text, this.Font, rect, color, GetFormatFlags(this.Alignment));
        }

        internal static TextFormatFlags GetFormatFlags(ContentAlignment alignment)
        {
            TextFormatFlags flags = MEASURE_FLAGS | TextFormatFlags.EndEllipsis |
                TextFormatFlags.PreserveGraphicsTranslateTransform | TextFormatFlags.PreserveGraphicsClipping;
            switch (alignment)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Right;
                    break;
            }

            switch (alignment)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    flags |= TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Bottom;
                    break;
            }

            return flags;
        }
    }

    /// <summary>
    /// Draws Image in its bounds, turned by AngleTransform degrees, at its own size or (SizeToFit) scaled to fit.
    /// </summary>
    public class ImagePrimitive : RadElement
    {
        private Image image;
        private float angleTransform;
        private ImageScaling imageScaling = ImageScaling.None;

        public Image Image
        {
            get
            {
                return this.image;
            }
            set
            {
                this.image = value;
                this.InvalidateLayout();
            }
        }

        /// <summary>
        /// Here only ImagePrimitive turns what it draws, whereas in Telerik AngleTransform is a
        /// property of every RadElement.
        /// </summary>
        public float AngleTransform
        {
            get
            {
                return this.angleTransform;
            }
            set
            {
                this.angleTransform = value;
                this.Invalidate();
            }
        }

        public ImageScaling ImageScaling
        {
            get
            {
                return this.imageScaling;
            }
            set
            {
                this.imageScaling = value;
                this.InvalidateLayout();
            }
        }

        public override Size GetPreferredSizeCore(Size proposedSize)
        {
            if (this.image == null)
            {
                return Size.Empty;
            }

            return new Size(this.image.Width + this.Padding.Horizontal, this.image.Height + this.Padding.Vertical);
        }

        protected override void PaintSelf(Graphics graphics)
        {
            if (this.image == null)
            {
                return;
            }

            Size size = this.image.Size;
            if (this.imageScaling == ImageScaling.SizeToFit && size.Width > 0 && size.Height > 0)
            {
                float scale = Math.Min((float)this.Size.Width / size.Width, (float)this.Size.Height / size.Height);
                size = new Size((int)(size.Width * scale), (int)(size.Height * scale));
            }

            if (size.Width <= 0 || size.Height <= 0)
            {
                return;
            }

            GraphicsState state = graphics.Save();
            graphics.TranslateTransform(this.Size.Width / 2f, this.Size.Height / 2f);
            if (this.angleTransform != 0f)
            {
                graphics.RotateTransform(this.angleTransform);
            }

            graphics.DrawImage(this.image, new Rectangle(-size.Width / 2, -size.Height / 2, size.Width, size.Height));
            graphics.Restore(state);
        }
    }

    /// <summary>
    /// Draws a horizontal line LineWidth pixels thick along its top, in BackColor or else ControlDark.
    /// </summary>
    public class LinePrimitive : RadElement
    {
        private int lineWidth = 1;

        public int LineWidth
        {
            get
            {
                return this.lineWidth;
            }
            set
            {
                this.lineWidth = value;
                this.InvalidateLayout();
            }
        }

        public override Size GetPreferredSizeCore(Size proposedSize)
        {
            return new Size(this.Padding.Horizontal, this.lineWidth + this.Padding.Vertical);
        }

        protected override void PaintSelf(Graphics graphics)
        {
            Color color = this.BackColor.IsEmpty ? SystemColors.ControlDark : this.BackColor;
            if (color.A == 0)
            {
                return;
            }

            using (SolidBrush brush = new SolidBrush(color))
            {
                graphics.FillRectangle(brush, new Rectangle(0, 0, this.Size.Width, Math.Min(this.Size.Height, this.lineWidth)));
            }
        }
    }
}
