// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public static class TelerikPaintHelper
    {
        /// <summary>
        /// A picture of the control (DrawToBitmap).
        /// </summary>
        public static Bitmap GetControlBmp(Control control)
        {
            return GetControlBmp(control, new Rectangle(Point.Empty, control.Size));
        }

        /// <summary>
        /// A picture of the rectangle (client coordinates) of the control: copied from the screen while the
        /// control is shown (as the window's DC would give it, children included), else DrawToBitmap.
        /// </summary>
        public static Bitmap GetControlBmp(Control control, Rectangle rectangle)
        {
            Bitmap bitmap = new Bitmap(Math.Max(1, rectangle.Width), Math.Max(1, rectangle.Height));
            try
            {
                if (control.IsHandleCreated && control.Visible)
                {
                    UpdateAll(control);
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.CopyFromScreen(control.PointToScreen(rectangle.Location), Point.Empty, bitmap.Size);
                    }
                }
                else
                {
                    control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
                }
            }
            catch (Exception)
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(control.BackColor);
                }
            }

            return bitmap;
        }

        private static void UpdateAll(Control control)
        {
            control.Update();
            foreach (Control child in control.Controls)
            {
                UpdateAll(child);
            }
        }

        /// <summary>
        /// The region of the bitmap's pixels that are not of the transparent colour.
        /// </summary>
        public static Region GetRegionFromBmp(Bitmap bitmap, Color transparentColor, TransparencyMode mode)
        {
            Region region = new Region(Rectangle.Empty);
            int transparent = transparentColor.ToArgb();
            for (int y = 0; y < bitmap.Height; y++)
            {
                int x = 0;
                while (x < bitmap.Width)
                {
                    while (x < bitmap.Width && bitmap.GetPixel(x, y).ToArgb() == transparent)
                    {
                        x++;
                    }

                    int start = x;
                    while (x < bitmap.Width && bitmap.GetPixel(x, y).ToArgb() != transparent)
                    {
                        x++;
                    }

                    if (x > start)
                    {
                        region.Union(new Rectangle(start, y, x - start, 1));
                    }
                }
            }

            return region;
        }

        /// <summary>
        /// Inverts a rectangle given in the control's client coordinates (a splitter being dragged).
        /// </summary>
        public static void DrawHalftoneLine(Control control, Rectangle rectangle)
        {
            ControlPaint.FillReversibleRectangle(control.RectangleToScreen(rectangle), Color.Black);
        }

        /// <summary>
        /// Inverts a thin frame, in screen coordinates.
        /// </summary>
        public static void DrawReversibleFrame(Rectangle rectangle)
        {
            ControlPaint.DrawReversibleFrame(rectangle, Color.Black, FrameStyle.Thick);
        }

        /// <summary>
        /// Inverts a window-move frame, in screen coordinates.
        /// </summary>
        public static void DrawWindowMoveFrame(Rectangle rectangle)
        {
            ControlPaint.DrawReversibleFrame(rectangle, Color.Gray, FrameStyle.Thick);
        }

        /// <summary>
        /// Inverts a filled rectangle, in screen coordinates.
        /// </summary>
        public static void FillReversibleRectangle(Rectangle rectangle)
        {
            ControlPaint.FillReversibleRectangle(rectangle, Color.Black);
        }
    }
}
