/*
 * A dock site that starts at 100 by 100, fills its parent and refuses dock style changes once
 * created.
 */
using System;
namespace Telerik.WinControls.Docking
{
	internal class AutoHideContent : DockSite
	{
		private const int DEFAULT_SIZE = 100;
		/// <summary>
		/// Constructor
		/// </summary>
		public AutoHideContent()
		{
			this.Size = new System.Drawing.Size(DEFAULT_SIZE, DEFAULT_SIZE); 
			base.Dock = System.Windows.Forms.DockStyle.Fill;
		}

		/// <summary>
		/// Required to hide this inherited property.
		/// </summary>
		public override System.Windows.Forms.DockStyle Dock
		{
			get
			{
				return base.Dock;
			}
			set
			{
				// Nothing is ever stored: after creation the setter throws, and before it the
				// value is dropped and Fill stays.
				if (this.Created)
					throw new Exception("Docking container cannot change DockStyle");
			}
		}
	}
}
