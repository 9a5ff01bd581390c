using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Themes.Design;

namespace Telerik.WinControls.Docking.Assistance
{
    /// <summary>
    /// The element of RadDockingGuides: one item per guide, whose Image (when set) replaces the default guide bitmap.
    /// </summary>
    public class RadDockingGuidesElement : RadItem
    {
        private RadItem leftGuide;
        private RadItem rightGuide;
        private RadItem topGuide;
        private RadItem bottomGuide;
        private RadItem centerGuide;

        /// <summary>
        /// Occurs when the theme of the guides changes, so that the guide forms reload their images.
        /// </summary>
        public event EventHandler ThemeChanged;

        /// <summary>
        /// Creates one hidden child per guide; its Class selects the theme style whose Image
        /// replaces the default bitmap. This subscribes to the hosting control's ThemeNameChanged,
        /// so ElementTree and its Control must already exist when the children are created.
        /// </summary>
        protected override void CreateChildElements()
        {
            base.CreateChildElements();

            this.leftGuide = this.CreateGuide("DockingGuideLeft");
            this.rightGuide = this.CreateGuide("DockingGuideRight");
            this.topGuide = this.CreateGuide("DockingGuideTop");
            this.bottomGuide = this.CreateGuide("DockingGuideBottom");
            this.centerGuide = this.CreateGuide("DockingGuideCenter");
            this.ElementTree.Control.ThemeNameChanged += new EventHandler(this.control_ThemeNameChanged);
        }

        private void control_ThemeNameChanged(object sender, EventArgs e)
        {
            // Copied to a local so that a handler removed between the check and the call cannot
            // leave a null delegate.
            EventHandler handler = this.ThemeChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Hidden keeps the guide from being painted; it only carries its themed properties.
        /// </summary>
        private RadItem CreateGuide(string className)
        {
            RadItem guide = new RadItem();
            guide.Class = className;
            guide.Visibility = ElementVisibility.Hidden;
            this.Children.Add(guide);
            return guide;
        }

        public RadItem LeftGuide
        {
            get
            {
                return this.leftGuide;
            }
        }

        public RadItem RightGuide
        {
            get
            {
                return this.rightGuide;
            }
        }

        public RadItem TopGuide
        {
            get
            {
                return this.topGuide;
            }
        }

        public RadItem BottomGuide
        {
            get
            {
                return this.bottomGuide;
            }
        }

        public RadItem CenterGuide
        {
            get
            {
                return this.centerGuide;
            }
        }

        /// <summary>
        /// Sets which guide this element stands for: the guide images are the same for all, so nothing changes.
        /// </summary>
        public void SetActiveGuide(DockPosition position)
        {
        }
    }

    /// <summary>
    /// Design-time data for RadDockingGuides in the theme designer.
    /// </summary>
    public class RadDockingGuidesDesignTimeData : RadControlDesignTimeData
    {
        /// <summary>
        /// Two separate 150 by 150 guide controls: the first is the preview, and the second
        /// supplies the root element whose structure is styled.
        /// </summary>
        public override ControlStyleBuilderInfoList GetThemeDesignedControls(Control previewSurface)
        {
            RadDockingGuides guides = new RadDockingGuides();
            guides.Bounds = new Rectangle(Point.Empty, new Size(150, 150));

            RadDockingGuides guidesStructure = new RadDockingGuides();
            guidesStructure.Bounds = new Rectangle(Point.Empty, new Size(150, 150));

            ControlStyleBuilderInfo info = new ControlStyleBuilderInfo(guides, guidesStructure.RootElement);

            ControlStyleBuilderInfoList list = new ControlStyleBuilderInfoList();
            list.Add(info);

            return list;
        }
    }
}
