/*
 * Displays one docking guide as a borderless, top-level, bitmap-shaped window and reports which
 * docking position the mouse is over. The constructor creates a guides control first, because
 * GetGuideImage reads the themed guide images from it. It then loads the bitmap, builds a region
 * from that bitmap, and applies the image, size and region to the form, in that order. When the
 * guides control's theme changes, the same three steps run again. The DockPosition and IsMouseOver
 * properties hit-test the current mouse position against the form's region and against fixed
 * rectangles on the center guide. On older OS versions, a frame offset is added to the client
 * coordinates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

using Telerik.WinControls.UI;

namespace Telerik.WinControls.Docking.Assistance
{
	internal class DockingGuidesForm : Form
	{
		#region Fields

		/// <summary>
		/// Resource file names used when the guides control supplies no themed image. They are
		/// appended to the assembly's resource namespace.
		/// </summary>
		internal static string topImageDefault = "DockingGuidesTop.bmp";
		internal static string bottomImageDefault = "DockingGuidesBottom.bmp";
		internal static string leftImageDefault = "DockingGuidesLeft.bmp";
		internal static string rightImageDefault = "DockingGuidesRight.bmp";
		internal static string centerImageDefault = "DockingGuidesCenter.bmp";

		/// <summary>
		/// Non-client messages that WndProc answers itself so the window neither takes mouse hits
		/// nor paints a frame.
		/// </summary>
		private const int WM_NCHITTEST = 0x0084;
		private const int WM_NCPAINT = 0x0085;

		protected Graphics graphics;

		private DockPosition dockingGuidesPosition = DockPosition.Default;
				
		protected Bitmap image = null;
        
		protected Region bitmapRegion = null;
        
		protected bool hottrackingShowed = false;

        internal RadDockingGuides radDockingGuidesControl1;

		private System.ComponentModel.IContainer components = null;

		#region Rectangle members

		/// <summary>
		/// Client-space hit areas of the buttons on the center guide's bitmap. They are tested in
		/// DockPosition; any point outside them but inside the region counts as Fill.
		/// </summary>
		private readonly Rectangle RECT_LEFT_CENTER_GUIDE = new Rectangle(0,29,28,29);
		private readonly Rectangle RECT_RIGHT_CENTER_GUIDE = new Rectangle(60,29,30,29);
		private readonly Rectangle RECT_TOP_CENTER_GUIDE = new Rectangle(29,0,29,28);
		private readonly Rectangle RECT_BOTTOM_CENTER_GUIDE = new Rectangle(29,60,29,30);
		private readonly Rectangle RECT_TABBED_CENTER_GUIDE = new Rectangle(23,23,41,42);

		#endregion

		#endregion

		#region Constructor

		public DockingGuidesForm(DockPosition dockingGuidesPosition) : base()
		{
			this.InitializeComponent();
            
			//create the control
            this.radDockingGuidesControl1 = new RadDockingGuides();
            // The active guide is set from the same position that later selects the bitmap.
            this.radDockingGuidesControl1.GuidesElement.SetActiveGuide(dockingGuidesPosition);
        	this.radDockingGuidesControl1.GuidesElement.ThemeChanged +=new EventHandler(radDockingGuidesControl1_ThemeChanged);

			this.radDockingGuidesControl1.BeginInit();
			this.radDockingGuidesControl1.EndInit();
			
			//prepare the form
			this.StartPosition = FormStartPosition.Manual;
            // When OSCorrection is true, the default border and caption are kept. Hit-testing then
            // compensates for the frame, and painting goes through the window DC.
            if (!this.OSCorrection)
            {
                this.FormBorderStyle = FormBorderStyle.None;
                this.MinimizeBox = false;
                this.MaximizeBox = false;
                this.ControlBox = false;
                this.ShowInTaskbar = false;
            }
			this.TopLevel = true;

			this.dockingGuidesPosition = dockingGuidesPosition;

			//create the image
			this.image = this.GetGuideImage(dockingGuidesPosition);
			
			//create the region
			this.CreateRegion();

			//set the background the the region
			this.SetRegion();
		}

		#endregion

		#region Properties
		/// <summary>
		/// The Fill position identifies the center guide, which contains its own sub-buttons.
		/// </summary>
		internal bool IsGuideCenter
		{
			get
			{
				return dockingGuidesPosition == DockPosition.Fill;
			}
		}

		internal DockPosition DockPosition
		{
			get
			{
				// Returns Default when the mouse is outside the shaped region. An outer guide
				// returns its own position, and the center guide resolves to a sub-button. For
				// example, a client point of (10,40) misses the bottom rectangle and lies in the
				// left one (x 0–27, y 29–57), so it returns Left. A point of (40,40) misses all
				// four rectangles and returns Fill.
				if(!this.IsMouseOver)
				{
					return DockPosition.Default;
				}
				else
				{
					if(this.IsGuideCenter)
					{
						//check which button is the mouse over
						Point clientPoint = this.PointToClient(Control.MousePosition);
                        // When the frame is kept, the client point is shifted by the frame width
                        // and by the frame height plus the caption height to match the
                        // window-relative coordinates of the bitmap.
                        if (OSCorrection)
                        {
                            clientPoint.X = clientPoint.X + SystemInformation.FrameBorderSize.Width;
                            clientPoint.Y = clientPoint.Y + (SystemInformation.FrameBorderSize.Height + SystemInformation.CaptionHeight);
                        }
						if(this.RECT_BOTTOM_CENTER_GUIDE.Contains(clientPoint)) return DockPosition.Bottom;
						else if(this.RECT_LEFT_CENTER_GUIDE.Contains(clientPoint)) return DockPosition.Left;
						else if(this.RECT_RIGHT_CENTER_GUIDE.Contains(clientPoint)) return DockPosition.Right;
						else if(this.RECT_TOP_CENTER_GUIDE.Contains(clientPoint)) return DockPosition.Top;

						return DockPosition.Fill;
					}
					else
					{
						return this.dockingGuidesPosition;
					}	
				}
			}
		}

		internal bool IsMouseOver
		{
			get
			{
				// Returns false once the form is disposed or disposing. Otherwise it tests the
				// mouse against the shaped Region, with the same frame offset used by
				// DockPosition.
				lock(this)
				{
					if(!this.IsValid)
					{
						return false;
					}
					Point clientPoint = this.PointToClient(Control.MousePosition);
                    if (OSCorrection)
                    {
                        clientPoint.X = clientPoint.X + SystemInformation.FrameBorderSize.Width;
                        clientPoint.Y = clientPoint.Y + (SystemInformation.FrameBorderSize.Height + SystemInformation.CaptionHeight);
                    }
					return this.Region.IsVisible(clientPoint);
				}
			}
		}

		internal bool IsValid
		{
			get
			{
				if (IsDisposed || Disposing)
				{
					return false;
				}
				return true;
			}
		}

        internal bool OSCorrection
        {
            get
            {
                // True when the OS major version is below 5, or is 5 with a minor version below 1.
                return (System.Environment.OSVersion.Version.Major < 5 ||
                        (System.Environment.OSVersion.Version.Major == 5 &&
                        System.Environment.OSVersion.Version.Minor < 1));
            }
        }
		#endregion

		#region Methods

		protected override void Dispose(bool disposing)
		{
			// Releases the cached Graphics, the bitmaps and the region, and detaches the theme
			// handler before disposing the guides control.
			if (this.BackgroundImage != null)
			{
				this.BackgroundImage.Dispose();
				this.BackgroundImage=null;
			}

			if (this.graphics != null)
			{
				this.graphics.Dispose();
				this.graphics = null;
			}

			if (this.bitmapRegion != null)
			{
				this.bitmapRegion.Dispose();
			}

			if (this.image != null)
			{
				this.image.Dispose();
			}

			if (this.radDockingGuidesControl1 != null)
			{
				this.radDockingGuidesControl1.GuidesElement.ThemeChanged -= new EventHandler(radDockingGuidesControl1_ThemeChanged);
				this.radDockingGuidesControl1.Dispose();
			}

			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			
			base.Dispose (disposing);
		}
        
		public Bitmap Image
		{
			get
			{
				return image;
			}
			set
			{
				// Null values and the current reference are ignored. Assigning a new image does
				// not rebuild the region or the background; only the constructor and the theme
				// handler do that.
				if (value != null && (value != this.image))
				{
					this.image = value;
				}
			}
		}

		private Graphics Graphics
		{
			get
			{
				// The Graphics is created on first use, cached, and disposed in Dispose.
				if (this.graphics == null)
				{
					this.graphics = this.CreateGraphics();
				}
				return this.graphics;
			}
		}

		private void radDockingGuidesControl1_ThemeChanged(object sender, EventArgs e)
		{
			// The old image is disposed only after a new one is obtained. If no bitmap is
			// returned, the current image, region and background stay as they were.
			Bitmap bitmap = this.GetGuideImage(dockingGuidesPosition);

			if (bitmap != null)
			{
				if (this.image != null)
				{
					this.image.Dispose();
				}
				this.image = bitmap;

				//create the region
				this.CreateRegion();

				//set the background the the region
				this.SetRegion();
			}
		}

		internal static Bitmap GetGuideImage(string resourceUri)
		{
			// Resource names are qualified with the assembly's resource namespace. The method
			// returns a copy of the decoded bitmap and disposes the original, and the stream is
			// always closed. Any exception is reported through Debug.Fail, and the method then
			// returns null.
			string actualResourceUri = "Telerik.WinControls.Docking.Resources." + resourceUri;

			Bitmap image = null;
			System.IO.Stream stream = null;

			try
			{
				stream = TelerikHelper.GetStreamFromResource(typeof(DockingGuidesForm).Module.Assembly, actualResourceUri);
				if (stream == null)
				{
                    System.Diagnostics.Debug.Fail("Could not retrieve manifest resource stream with this resource ID: " + actualResourceUri);
				}
				else
				{
					image = System.Drawing.Image.FromStream(stream) as Bitmap;
				}

				Bitmap copy = new Bitmap(image);
				image.Dispose();
				return copy;
			}
			catch (Exception exception)
			{
                System.Diagnostics.Debug.Fail("Exception thrown while retrieving Docking Guide bitmap from resource stream: " + exception.Message);
                image=null;
			}
			finally
			{
				if (stream != null)
				{
					stream.Dispose();
				}
			}

			return image;
		}

		protected Bitmap GetGuideImage(DockPosition dockingGuidesPosition)
		{
			string fileName = null;
			// A themed image on the matching guide takes precedence and is copied into a new
			// Bitmap. Otherwise the embedded default for that position is loaded. Positions other
			// than the five listed give null.
			switch (dockingGuidesPosition)
			{
				case DockPosition.Bottom:
					if (this.radDockingGuidesControl1.GuidesElement.BottomGuide.Image != null) return new Bitmap(this.radDockingGuidesControl1.GuidesElement.BottomGuide.Image);
					fileName = DockingGuidesForm.bottomImageDefault;   
					break;
				case DockPosition.Fill:
					if (this.radDockingGuidesControl1.GuidesElement.CenterGuide.Image != null) return new Bitmap(this.radDockingGuidesControl1.GuidesElement.CenterGuide.Image);
                    fileName = DockingGuidesForm.centerImageDefault;   
					break;
				case DockPosition.Left:
					if (this.radDockingGuidesControl1.GuidesElement.LeftGuide.Image != null) return new Bitmap(this.radDockingGuidesControl1.GuidesElement.LeftGuide.Image);
					fileName = DockingGuidesForm.leftImageDefault;   
					break;
				case DockPosition.Right:
					if (this.radDockingGuidesControl1.GuidesElement.RightGuide.Image != null) return new Bitmap(this.radDockingGuidesControl1.GuidesElement.RightGuide.Image);
					fileName = DockingGuidesForm.rightImageDefault;   
					break;
				case DockPosition.Top:
					if (this.radDockingGuidesControl1.GuidesElement.TopGuide.Image != null) return new Bitmap(this.radDockingGuidesControl1.GuidesElement.TopGuide.Image);
					fileName = DockingGuidesForm.topImageDefault;
					break;
			}

			if (fileName == null)
			{
				return null;
			}

            return DockingGuidesForm.GetGuideImage(fileName);
		}

		protected virtual void SetRegion()
		{
			// Runs only after CreateRegion has produced a region. The form takes the image as its
			// background, is sized to the image, and receives a clone of the region, so disposing
			// bitmapRegion later does not affect the form's region.
			if (this.bitmapRegion != null)
			{
				this.BackgroundImage = this.image;
				this.Size = new Size(this.image.Width, this.image.Height);
				this.Region = this.bitmapRegion.Clone();
			}
		}

		protected virtual void CreateRegion()
		{
			if (bitmapRegion != null)
			{
				bitmapRegion.Dispose();
			}

			// The top-left pixel's color is passed as the color to cut out of the bitmap's shape.
			bitmapRegion = TelerikPaintHelper.GetRegionFromBmp(this.image, this.image.GetPixel(0,0), TransparencyMode.ZeroBased);
		}

		protected override void WndProc(ref Message message)
		{
			switch (message.Msg)
			{
				case WM_NCHITTEST:
					// The value -1 is HTTRANSPARENT, so mouse input passes to the window
					// underneath the guide.
					message.Result = (IntPtr)(-1);
					break;
                case WM_NCPAINT:
					// WM_NCPAINT is consumed without calling the base, so no non-client frame is
					// drawn.
					message.Result = (IntPtr)(0);
					break;
				default:
					base.WndProc (ref message);
					break;
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
            if (OSCorrection)
            {
                // Draws through the whole-window DC so the image also covers the frame area that
                // is kept on these OS versions. The DC is released after drawing.
                IntPtr hdc = UnsafeNativeMethods.GetWindowDC(new HandleRef(this, this.Handle));
                using (Graphics graphics = Graphics.FromHdc(hdc))
                {
                    if (this.image != null)
                         graphics.DrawImage(this.image, new Rectangle(Point.Empty, this.BackgroundImage.Size));
                }
                UnsafeNativeMethods.ReleaseDC(new HandleRef(this, this.Handle), hdc);
            }
            else
            {
                // Mono only clips painting with Region, and the window keeps stale pixels outside it: paint them once.
                Region clip = e.Graphics.Clip;
                e.Graphics.ResetClip();
                e.Graphics.Clear(this.BackColor);
                e.Graphics.Clip = clip;
                base.OnPaintBackground(e);
            }
		}
		#endregion

		#region Base Class Overrides

		private void InitializeComponent()
		{
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "DockingGuidesForm";
            this.Text = "DockingGuidesTest";
            this.ResumeLayout(false);
		}
		#endregion
	}
}
