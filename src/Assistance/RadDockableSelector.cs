using System.ComponentModel;
using System.Windows.Forms;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.UI;

namespace Telerik.WinControls.Docking.Assistance
{
    /// <summary>
    /// The content of the quick navigator: the list of windows and the description of the selected one.
    /// </summary>
    [ToolboxItem(false)]
    public class RadDockableSelector : RadControl
    {
        private RadListViewElement list;
        private RadDockableDescription description;

        /// <summary>
        /// Gets the list of windows.
        /// </summary>
        [Browsable(false)]
        public RadListViewElement List
        {
            get
            {
                return this.list;
            }
        }

        /// <summary>
        /// Gets the element describing the selected window.
        /// </summary>
        [Browsable(false)]
        public RadDockableDescription Description
        {
            get
            {
                return this.description;
            }
        }

        /// <summary>
        /// Lays out the window list above the description in one vertical stack that fits the
        /// control's available size. The fields are only set here, so List and Description are null
        /// until the child items are created.
        /// </summary>
        protected override void CreateChildItems(RadElement parent)
        {
            StackLayoutPanel panel = new StackLayoutPanel();
            panel.Orientation = Orientation.Vertical;
            panel.AutoSizeMode = RadAutoSizeMode.FitToAvailableSize;
            parent.Children.Add(panel);

            this.list = new RadListViewElement();
            panel.Children.Add(this.list);

            // Added after the list, so it sits below the list in the stack.
            this.description = new RadDockableDescription();
            panel.Children.Add(this.description);

            base.CreateChildItems(parent);
        }
    }
}
