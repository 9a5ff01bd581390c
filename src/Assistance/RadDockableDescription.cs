/*
 * Builds a themed description block out of child elements. The block has a gradient fill and a
 * border, both stretched to the available size, and a vertical stack panel that holds a title text
 * and a description text. Title and Description read and write the text of those two primitives
 * directly. DockingGuidesInfo is a read-only pairing of a dock position with a dock target, fixed
 * when it is constructed.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.Themes;
using Telerik.WinControls.UI;
using Telerik.WinControls.Docking.Assistance;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.Docking.Assistance
{
	/// <summary>
	/// Represents a description element with a title and a description text.
	/// </summary>
	public class RadDockableDescription : RadElement
	{
		/// <summary>
		/// The Title and Description accessors dereference these two fields, so they depend on
		/// CreateChildElements having already run and created the primitives.
		/// </summary>
		TextPrimitive titleElement;
		TextPrimitive descriptionElement;

		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title
		{
			get
			{
				return this.titleElement.Text;
			}
			set
			{
				this.titleElement.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get
			{
				return this.descriptionElement.Text;
			}
			set
			{
				this.descriptionElement.Text = value;
			}
		}

		protected override void CreateChildElements()
		{
			// The fill and border are added before the text panel and both fit the whole available
			// size, so together they cover the full element area around the stacked texts.
			FillPrimitive fill = new FillPrimitive();
			fill.AutoSizeMode = RadAutoSizeMode.FitToAvailableSize;
			fill.Name = "DescriptionGradientFill";
			this.Children.Add(fill);

			BorderPrimitive border = new BorderPrimitive();
			border.AutoSizeMode = RadAutoSizeMode.FitToAvailableSize;
			border.Name = "DescriptionBorder";
			this.Children.Add(border);

			StackLayoutPanel panel = new StackLayoutPanel();
			panel.Orientation = Orientation.Vertical;
			panel.Class = "DescriptionLayout";
			this.Children.Add(panel);

			// The title is added to the panel first, so the vertical stack shows it above the
			// description text.
			titleElement = new TextPrimitive();
			titleElement.Name = "TitleText";
			panel.Children.Add(titleElement);

			descriptionElement = new TextPrimitive();
			descriptionElement.Name = "DescriptionText";
			panel.Children.Add(descriptionElement);

			// The base implementation is called only after all parts have been added to Children.
			base.CreateChildElements();
		}
	}

	/// <summary>
	/// Represents docking guides information: a dock position and a dock target.
	/// </summary>
	internal class DockingGuidesInfo
	{
		#region Fields

		private DockPosition dockPosition;
		private IDockTarget dockTarget;

		#endregion

		#region Ctor

		/// <summary>
		/// Both values are set only here and exposed through getters alone, so an instance never
		/// changes after construction.
		/// </summary>
		public DockingGuidesInfo(DockPosition dockPosition, IDockTarget dockTarget)
		{
			this.dockPosition = dockPosition;
			this.dockTarget = dockTarget;
		}

		#endregion

		#region Properties

		internal DockPosition DockPosition
		{
			get
			{
				return this.dockPosition;
			}
		}

		internal IDockTarget DockTarget
		{
			get
			{
				return this.dockTarget;
			}
		}
		#endregion
	}
}
