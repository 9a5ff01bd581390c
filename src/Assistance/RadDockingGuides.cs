/*
 * Shows the docking guide images in a control that hosts a RadDockingGuidesElement, which
 * CreateChildItems builds and adds to the root. Five guide themes are registered from embedded
 * resources once per type. OnPaint fills the background and then draws the left, right, top,
 * bottom and center guides, at the edges and the middle of the control. When a guide element has
 * no image, PaintGuide asks GetImage for a default bitmap. GetImage builds that bitmap lazily from
 * DockingGuidesForm and caches it in a field, and Dispose releases the cached bitmaps.
 */
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Docking;
using Telerik.WinControls.Primitives;
using System.ComponentModel;
using Telerik.WinControls.Themes.Design;
using System.Drawing.Text;
using Telerik.WinControls.UI;
using Telerik.WinControls.Layouts;

namespace Telerik.WinControls.Docking.Assistance
{
	[ToolboxItem(false)]
	[RadThemeDesignerData(typeof(RadDockingGuidesDesignTimeData))]
	public class RadDockingGuides : RadControl
	{
		#region Fields		

		RadDockingGuidesElement guidesElement;		
		#endregion

		#region Ctor		

		/// <summary>
		/// A static constructor runs once, before the type is first used, so each guide theme
		/// resource is registered a single time however many instances are created.
		/// </summary>
		static RadDockingGuides()
		{			
			ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Resource, "Telerik.WinControls.Docking.Resources.BlueGuides.xml");
			ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Resource, "Telerik.WinControls.Docking.Resources.GrayGuides.xml");
			ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Resource, "Telerik.WinControls.Docking.Resources.SilverGuides.xml");
			ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Resource, "Telerik.WinControls.Docking.Resources.TelerikGuides.xml");
			ThemeResolutionService.RegisterThemeFromStorage(ThemeStorageType.Resource, "Telerik.WinControls.Docking.Resources.DesertGuides.xml");
		}

	    #endregion
                
		public RadDockingGuidesElement GuidesElement
		{
			get
			{
				return this.guidesElement;
			}
		}

        /// <summary>
        /// Returning false keeps this control on the older layout path instead of the new layout
        /// system.
        /// </summary>
        protected override bool GetUseNewLayout()
        {
            return false;
        }

        /// <summary>
        /// Only the cached default bitmaps created by GetImage are disposed here; images that come
        /// from the guide elements are left alone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (leftImageDefault != null)
                    leftImageDefault.Dispose();
            
                if (rightImageDefault != null)
                    rightImageDefault.Dispose();
            
                if (topImageDefault != null)
                    topImageDefault.Dispose();
            
                if (bottomImageDefault != null)
                    bottomImageDefault.Dispose();
            
                if (centerImageDefault != null)
                    centerImageDefault.Dispose();
            }
        
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A zero-sized control has nowhere to draw, and the centering arithmetic in PaintGuide
            // would yield negative offsets, so painting is skipped.
            if (this.Size == Size.Empty)
                return;

            // The clip rectangle is cleared with BackColor before the guides are drawn, so old
            // pixels do not show around the images.
            using (Brush brush = new SolidBrush(this.BackColor))
            {
                e.Graphics.FillRectangle(brush, e.ClipRectangle);
            }
            // The center guide is drawn last, so where its image overlaps an edge guide, the
            // center image ends up on top.
            this.PaintGuide(e.Graphics, GuidesElement.LeftGuide.Image, DockingGuidesPosition.Left);
            this.PaintGuide(e.Graphics, GuidesElement.RightGuide.Image, DockingGuidesPosition.Right);
            this.PaintGuide(e.Graphics, GuidesElement.TopGuide.Image, DockingGuidesPosition.Top);
            this.PaintGuide(e.Graphics, GuidesElement.BottomGuide.Image, DockingGuidesPosition.Bottom);
            this.PaintGuide(e.Graphics, GuidesElement.CenterGuide.Image, DockingGuidesPosition.Center);
        }

        /// <summary>
        /// Places the image against the matching edge and centers it on the other axis. For
        /// example, with a 200×100 control and a 40×30 image, Left draws at (0, 35), Right at (160,
        /// 35), Top at (80, 0), Bottom at (80, 70) and Center at (80, 35).
        /// </summary>
        private void PaintGuide(Graphics g, Image image, DockingGuidesPosition dockingGuidesPosition)
        {
            // An unset guide image falls back to the cached default for that position.
            if (image == null)
            {
                image = this.GetImage(dockingGuidesPosition);
            }

            // Integer division drops the odd pixel: (201 - 40) / 2 = 80.
            int centerW = (this.Width - image.Width) / 2;
            int centerH = (this.Height - image.Height) / 2;

            switch (dockingGuidesPosition)
            {
                case DockingGuidesPosition.Left:
                    g.DrawImage(image, 0, centerH);
                    break;
                case DockingGuidesPosition.Right:
                    g.DrawImage(image, this.Width - image.Width, centerH);
                    break;
                case DockingGuidesPosition.Top:
                    g.DrawImage(image, centerW, 0);
                    break;
                case DockingGuidesPosition.Bottom:
                    g.DrawImage(image, centerW, this.Height - image.Height);
                    break;
                case DockingGuidesPosition.Center:
                    g.DrawImage(image, centerW, centerH);
                    break;
            }
        }

        /// <summary>
        /// Each position's bitmap is created on its first request and then returned from its field
        /// on every later call, so PaintGuide reuses one bitmap per position. A position outside
        /// the five cases yields null.
        /// </summary>
        private Bitmap GetImage(DockingGuidesPosition dockingGuidesPosition)
        {
            switch (dockingGuidesPosition)
            {
                case DockingGuidesPosition.Left:
                    if (this.leftImageDefault == null)
                    {
                        leftImageDefault = DockingGuidesForm.GetGuideImage(DockingGuidesForm.leftImageDefault);
                    }
                    return this.leftImageDefault;
                case DockingGuidesPosition.Right:
                    if (this.rightImageDefault == null)
                    {
                        rightImageDefault = DockingGuidesForm.GetGuideImage(DockingGuidesForm.rightImageDefault);
                    }
                    return this.rightImageDefault;
                case DockingGuidesPosition.Top:
                    if (this.topImageDefault == null)
                    {
                        topImageDefault = DockingGuidesForm.GetGuideImage(DockingGuidesForm.topImageDefault);
                    }
                    return this.topImageDefault;
                case DockingGuidesPosition.Bottom:
                    if (this.bottomImageDefault == null)
                    {
                        bottomImageDefault = DockingGuidesForm.GetGuideImage(DockingGuidesForm.bottomImageDefault);
                    }
                    return this.bottomImageDefault;
                case DockingGuidesPosition.Center:
                    if (this.centerImageDefault == null)
                    {
                        centerImageDefault = DockingGuidesForm.GetGuideImage(DockingGuidesForm.centerImageDefault);
                    }
                    return this.centerImageDefault;
            }
            return null;
        }

		#region RadControl Overrides


		/// <summary>
		/// The control keeps a reference to the element it creates here; GuidesElement and OnPaint
		/// both read it.
		/// </summary>
		protected override void CreateChildItems(RadElement parent)
		{
			this.guidesElement = new RadDockingGuidesElement();

			this.guidesElement.AutoSizeMode = RadAutoSizeMode.FitToAvailableSize;
			parent.Children.Add(this.guidesElement);
		}

		#endregion
        /// <summary>
        /// These fields cache the default guide bitmaps per position; the control owns them and
        /// disposes them in Dispose.
        /// </summary>
        Bitmap leftImageDefault = null;
        Bitmap rightImageDefault = null;
        Bitmap topImageDefault = null;
		Bitmap bottomImageDefault = null;
        Bitmap centerImageDefault = null;	
	}

}
