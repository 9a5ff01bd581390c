/*
 * A tab item standing for a dockable element. It is labelled with the given text or the element's
 * own text and shows the element's image. The normal flag puts the image before the text;
 * otherwise the text comes first and the image is turned 180 degrees.
 */
using System.Windows.Forms;
using System.ComponentModel;
using Telerik.WinControls.UI;
using Telerik.WinControls.Design;

namespace Telerik.WinControls.Docking
{
	/// <summary>
	/// Encapsulate all the details about showing header and bookmarks
	/// </summary>
	[ToolboxItem(false)] 
    [RadToolboxItem(false)] 
	public class DockableTab : Telerik.WinControls.UI.TabItem
	{
		private IDockable element;
		private string text;
		private bool normal;
		public DockableTab(IDockable element) : this(element,string.Empty,false)
		{

		}

		/// <summary>
		/// Build piece of a NestedDockablePane header
		/// </summary>
		/// <param name="element"></param>
		/// <param name="text"></param>
		/// <param name="normal"></param>
		public DockableTab(IDockable element, string text, bool normal)
		{
            this.element = element;
			this.text = text;
			// An empty text falls back to element.Text, so element may be null only when non-empty
			// text is passed.
			if( text != string.Empty)
			{
				base.Text = text;
			}
			else
			{
				base.Text = element.Text;
			}

			this.normal = normal;

			if (normal)
			{
				TextImageRelation = TextImageRelation.ImageBeforeText;
			}
			else
			{
				TextImageRelation = TextImageRelation.TextBeforeImage;
			}

            if (element != null)
            {
                Image = element.Image;
            }
		}

		protected override void CreateChildElements()
		{
			base.CreateChildElements();

			if( this.ImagePrimitive != null )
			{
				// Rotation needs the image primitive, so it is applied here after the base has
				// built the children, and only if that primitive exists.
				if( !normal)
			    {
				    this.ImagePrimitive.AngleTransform = 180.0f;
                }
                this.ImagePrimitive.ImageScaling = Enumerations.ImageScaling.SizeToFit;
            }
		}

        public IDockable Element
        {
            get 
            {
                return element;
            }
            set 
            {
                // A new element relabels the tab from its text but leaves the image as it was; a
                // null element throws here.
                element = value;
                Text = element.Text;
            }
        }

        /// <summary>
        /// Themes style this item as a plain TabItem.
        /// </summary>
        protected override System.Type ThemeEffectiveType
        {
            get
            {
                return typeof(TabItem);
            }
        }
	}
}
