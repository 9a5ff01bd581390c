using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Telerik.WinControls.Docking.Assistance;
namespace Telerik.WinControls.Docking.Assistance
{
	/// <summary>
	/// Creates, positions, shows and hides the five guide forms during a drag. The center guide is
	/// the target guide; the four side guides are the host guides.
	/// </summary>
	internal class DockingGuidesManager
	{
		#region Fields
		private DockingManager dockingManager;
		private DragDockManager dragDockManager;

		private List<DockingGuidesForm> guides = new List<DockingGuidesForm>(5);

		private DockingGuidesForm dockingGuidesFormLeft = null;
		private DockingGuidesForm dockingGuidesFormRight = null;
		private DockingGuidesForm dockingGuidesFormTop = null;
		private DockingGuidesForm dockingGuidesFormBottom = null;
		private DockingGuidesForm dockingGuidesFormCenter = null;

		private int horizontalPadding = 12;
		private int horizontalGuidesCount = 2; // left, right
		private int verticalPadding = 12;
		private int verticalGuidesCount = 2;// top, bottom

		private string themeName = "";
		#endregion

		#region Constructors
		public DockingGuidesManager(DockingManager dockingManager, DragDockManager dragDockManager)
		{
			this.dockingManager = dockingManager;
			this.dragDockManager = dragDockManager;
		}
		#endregion

		#region Destructor

		public virtual void Dispose()
		{
			dockingManager = null;
			dragDockManager = null;
			guides.Clear();
		}

		#endregion

		#region Guides methods

        /// <summary>
        /// Returns the existing guide for the given position or creates a new one.
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
		private DockingGuidesForm CreateDockingGuide(DockPosition position)
		{
			foreach (DockingGuidesForm dockGuide in guides)
			{
				if ( dockGuide.DockPosition == position )
				{
					return dockGuide;
				}
			}

			return new DockingGuidesForm(position);
		}


		/// <summary>
		/// Shows a form at specific location.
		/// </summary>
		/// <param name="pt">Location.</param>
		/// <param name="topmost">Topmost param.</param>
		/// <param name="form">Form.</param>
		protected static void ShowForm(Point pt, bool topmost, Form form)
		{
			ShowForm(form, new Rectangle(pt, form.Size), topmost);
		}


		/// <summary>
		/// Shows a form at a given rectangle.
		/// </summary>
		protected static void ShowForm(Form form, Rectangle rect, bool topmost)
		{            
			UnsafeNativeMethods.ShowNoActivate( form, rect, topmost );
		}


		/// <summary>
		/// Initializes the docking guides.
		/// </summary>
		internal void InitializeDockingGuides()
		{
			// Guides are built once and only when a parent form exists. Later calls return
			// immediately, so the five forms are reused for every drag.
			if ( dockingManager.ParentForm == null || AreGuidesCreated )
				return;

			dockingGuidesFormCenter = CreateDockingGuide(DockPosition.Fill);
			dockingGuidesFormLeft = CreateDockingGuide(DockPosition.Left);
			dockingGuidesFormRight = CreateDockingGuide(DockPosition.Right);
			dockingGuidesFormTop = CreateDockingGuide(DockPosition.Top);
			dockingGuidesFormBottom = CreateDockingGuide(DockPosition.Bottom);
			
			guides.Add(dockingGuidesFormCenter);
			guides.Add(dockingGuidesFormLeft);
			guides.Add(dockingGuidesFormRight);
			guides.Add(dockingGuidesFormTop);
			guides.Add(dockingGuidesFormBottom);

            for (int i = 0; i < guides.Count; i++)
            {
                // Owned by the parent form, the guides stay above it and are not listed
                // separately.
                dockingManager.ParentForm.AddOwnedForm(guides[i]);

                // An empty theme name leaves each guide on its own default theme.
                if (themeName != string.Empty)
                {
                    if (guides[i].radDockingGuidesControl1 != null)
                    {
                        guides[i].radDockingGuidesControl1.ThemeName = themeName;
                    }
                }
            }
		}

		/// <summary>
		/// Calculates the location of the docking guides and displays them.
		/// </summary>
		internal void ShowDockingGuides(DockingGuidesType guidesToProcess)
		{
			if ( guidesToProcess == DockingGuidesType.NoGuides )
				return;

			UpdateDockingGuides(guidesToProcess);

			for (int i = guides.Count - 1; i > -1; i--)
			{
				// With HostAndTargetGuides every guide is processed. Otherwise a guide is skipped
				// unless it is the center guide and Target is requested, or a side guide and Host
				// is requested.
				if ( guidesToProcess != DockingGuidesType.HostAndTargetGuides &&
					((guidesToProcess & DockingGuidesType.TargetGuides) == 0 || !guides[i].IsGuideCenter) &&
					((guidesToProcess & DockingGuidesType.HostGuides) == 0 || guides[i].IsGuideCenter) )
					continue;

				ShowForm(guides[i].Location, true, guides[i]);
			}
		}

		/// <summary>
		/// Hides the docking guides.
		/// </summary>
		internal void HideDockingGuides(DockingGuidesType guidesToProcess)
		{
			if ( guidesToProcess == DockingGuidesType.NoGuides )
				return;

			for (int i = guides.Count - 1; i > -1; i--)
			{
				if ( guidesToProcess != DockingGuidesType.HostAndTargetGuides &&
					((guidesToProcess & DockingGuidesType.TargetGuides) == 0 || !guides[i].IsGuideCenter) &&
					((guidesToProcess & DockingGuidesType.HostGuides) == 0 || guides[i].IsGuideCenter) )
					continue;

				guides[i].Hide();
			}
			//Redraws the control under the docking guide.
			UpdateHostAndOwnedForms();
		}

		/// <summary>
		/// Updates the location of the docking guides.
		/// </summary>
		internal void UpdateDockingGuides(DockingGuidesType guidesToCreate)
		{
			Control host = dockingManager.Parent;

            if (host == null)
            {
                return;
            }
            
            Rectangle rc1 = ((DockSite)dockingManager.PrimarySite).RectangleToScreen(((DockSite)dockingManager.PrimarySite).ClientRectangle);

			if ( (guidesToCreate & DockingGuidesType.HostGuides) != 0 )
			{
				int primaryMaximumWidth = rc1.Width - dockingGuidesFormCenter.Width;
				int primaryMaximumHeight = rc1.Height - dockingGuidesFormCenter.Height;
				int horizontalPadding = this.horizontalPadding;
				int verticalPadding = this.verticalPadding;

				// Shrinks the padding until both side guides and their padding fit beside the
				// center guide. Example: max width 100 and guide width 40 give 12→11→10, and the
				// loop stops at 2·10+2·40=100.
				while ( (horizontalPadding * horizontalGuidesCount) + (dockingGuidesFormLeft.Width * horizontalGuidesCount) > primaryMaximumWidth && horizontalPadding-- > 0 )
				{
				}
				while ( (verticalPadding * verticalGuidesCount) + (dockingGuidesFormTop.Height * verticalGuidesCount) > primaryMaximumHeight && verticalPadding-- > 0 )
				{
				}

				Point p = rc1.Location;
				// Centers the left guide vertically on the site. Example: a site at (100,50) of
				// size 400x300 with a 30-high guide gives y = 50+149-15 = 184 and x = 112.
				p.Offset(horizontalPadding, (rc1.Height / 2) - 1);
				p.Offset(0, -dockingGuidesFormLeft.Height / 2);
				dockingGuidesFormLeft.Location = p;
				p = rc1.Location;
				// The right guide's right edge sits horizontalPadding inside the site's right
				// edge, so its width is subtracted.
				p.Offset(rc1.Width - horizontalPadding, (rc1.Height / 2) - 1);
				p.Offset(-dockingGuidesFormRight.Width, -dockingGuidesFormRight.Height / 2);
				dockingGuidesFormRight.Location = p;
				p = rc1.Location;
				p.Offset((rc1.Width / 2) - 1, verticalPadding);
				p.Offset(-dockingGuidesFormTop.Width / 2, 0);
				dockingGuidesFormTop.Location = p;
				p = rc1.Location;
				p.Offset((rc1.Width / 2) - 1, rc1.Height - verticalPadding);
				p.Offset(-dockingGuidesFormBottom.Width / 2, -dockingGuidesFormBottom.Height);
				dockingGuidesFormBottom.Location = p;
			}

			if ( (guidesToCreate & DockingGuidesType.TargetGuides) != 0 )
			{
                if (dragDockManager.DefaultDockTarget != null)
                {
                    Rectangle rect = dragDockManager.DefaultDockTarget.DockTargetScreenBounds;

                    Point p = rect.Location;
                    // The center guide is centered on the default dock target's screen bounds. It
                    // stays put when there is no such target.
                    p.Offset(rect.Width / 2, rect.Height / 2);
                    p.Offset(-dockingGuidesFormCenter.Width / 2, -dockingGuidesFormCenter.Height / 2);
                    dockingGuidesFormCenter.Location = p;
                }
			}
		}



		/// <summary>
		/// Checks if the given guides are visible.
		/// </summary>
		/// <param name="guideType">A combination of the enumeration values specifying the guides to check.</param>
		/// <returns>True if the guides are visible, False if they are not visible.</returns>
		internal bool IsDisplayingGuides(DockingGuidesType guideType)
		{
			if ( !AreGuidesCreated )
				return false;

			// The center guide stands for the target guides and the left guide for all host
			// guides. The other side guides are assumed to share the left guide's visibility.
			bool center = dockingGuidesFormCenter.Visible;
			bool left = dockingGuidesFormLeft.Visible;

			if ( guideType == DockingGuidesType.HostAndTargetGuides )
			{
				return center && left;
			}
			else if ( guideType == DockingGuidesType.HostGuides )
			{
				return left;
			}
			else if ( guideType == DockingGuidesType.NoGuides )
			{
				return !center && !left;
			}

			return center;
		}

        /// <summary>
		/// Processes the docking guides based on current mouse position.
		/// </summary>
		internal void ProcessDockingGuides()
		{
            InitializeDockingGuides();

			if ( dockingManager != null && dockingManager.EnableDockingGuides )
			{
				//Get current docking guides.
				DockingGuidesType guidesToDisplay = DockingGuidesToDisplay ;
				
				//No docking targets, just hide the docking guides
				if ( guidesToDisplay == DockingGuidesType.NoGuides )
				{
                    if (AreGuidesCreated && !IsDisplayingGuides(guidesToDisplay))
					{
						HideDockingGuides(DockingGuidesType.HostAndTargetGuides);
					}

					return;
				}

				//Docking hint should be updated.
				if ( ShouldUpdateDockingGuides() )
				{
					//Should we display the host guides?
					bool displayHostGuides = ( guidesToDisplay & DockingGuidesType.HostGuides ) != 0;
					//Are the host guides visible?
					bool isDisplayingHostGuides = IsDisplayingGuides(DockingGuidesType.HostGuides);

                    //host guides are already visible
                    if (displayHostGuides && isDisplayingHostGuides)
					{
						// Host guides already on screen are neither shown nor hidden again, which
						// avoids flicker while the cursor moves over the same site.
						guidesToDisplay &= ~DockingGuidesType.HostGuides;//update hint type to not include host guides
					}

					DockingGuidesType guidesToHide = guidesToDisplay;

					if ( isDisplayingHostGuides && !displayHostGuides ) //hint type should include host guides
					{
						// Host guides are hidden once the cursor leaves the primary site.
						guidesToHide |= DockingGuidesType.HostGuides;
					}

					bool hideTargetGuides = ( guidesToDisplay & DockingGuidesType.TargetGuides ) == 0;
					bool isDisplayingTargetGuides = IsDisplayingGuides(DockingGuidesType.TargetGuides);

					if ( hideTargetGuides && isDisplayingTargetGuides ) //hint type should include target guides
					{
						guidesToHide |= DockingGuidesType.TargetGuides;
					}

					// Stale guides are hidden before the new set is shown.
					HideDockingGuides(guidesToHide);
					ShowDockingGuides(guidesToDisplay);
				}
			}
		}


        /// <summary>
        /// Processes the docking guides based on current mouse position.
        /// </summary>
        /// <param name="dockState">for the time being only used to determine if the item which is about to be docked is a document or tool window item</param>
        internal void ProcessDockingGuides(DockState dockState)
        {
            InitializeDockingGuides();

            if (dockingManager != null && dockingManager.EnableDockingGuides)
            {
                //Get current docking guides.
                DockingGuidesType guidesToDisplay = DockingGuidesToDisplay;

                //No docking targets, just hide the docking guides
                if (guidesToDisplay == DockingGuidesType.NoGuides)
                {
                    if (AreGuidesCreated && !IsDisplayingGuides(guidesToDisplay))
                    {
                        HideDockingGuides(DockingGuidesType.HostAndTargetGuides);
                    }

                    return;
                }

                //Docking hint should be updated.
                if (ShouldUpdateDockingGuides())
                {
                    //Should we display the host guides?
                    bool displayHostGuides = (guidesToDisplay & DockingGuidesType.HostGuides) != 0;
                    //Are the host guides visible?
                    bool isDisplayingHostGuides = IsDisplayingGuides(DockingGuidesType.HostGuides);

                    //host guides are already visible or a document is about to be inserted.
                    if ((displayHostGuides && isDisplayingHostGuides) || dockState == DockState.TabbedDocument)
                    {
                        guidesToDisplay &= ~DockingGuidesType.HostGuides;//update hint type to not include host guides
                    }

                    DockingGuidesType guidesToHide = guidesToDisplay;

                    if (isDisplayingHostGuides && !displayHostGuides || dockState == DockState.TabbedDocument) //hint type should include host guides
                    {
                        guidesToHide |= DockingGuidesType.HostGuides;
                    }

                    bool hideTargetGuides = (guidesToDisplay & DockingGuidesType.TargetGuides) == 0;
                    bool isDisplayingTargetGuides = IsDisplayingGuides(DockingGuidesType.TargetGuides);

                    if (hideTargetGuides && isDisplayingTargetGuides)//hint type should include target guides
                    {
                        guidesToHide |= DockingGuidesType.TargetGuides;
                    }

                    HideDockingGuides(guidesToHide);
                    ShowDockingGuides(guidesToDisplay);
                }
            }
        }

		/// <summary>
		/// Returns the docking position of currently visible docking guide.
		/// </summary>
		internal DockPosition GetDockingPosition()
		{
			// Returns the first visible guide under the cursor. The list is scanned backwards, so
			// bottom, top, right and left are checked before the center guide.
			for (int i = guides.Count - 1; i > -1; i--)
			{
				if ( guides[i].Visible && guides[i].DockPosition != DockPosition.Default )
				{
					return guides[i].DockPosition;
				}
			}

			return DockPosition.Default;
		}

		/// <summary>
		/// Check if the two panes are equal or the mouse position has changed.
		/// </summary>
		internal bool ShouldUpdateDockingGuides()
		{
			// Updates are needed when the target pane changed, or when the guides required for the
			// current cursor position are not all visible.
			bool panesAreDifferent = dragDockManager.DefaultDockTarget.CompareTo(dragDockManager.PreviousDockTarget) != 0;
			bool needsToShowGuide = !IsDisplayingGuides(DockingGuidesToDisplay);

			return panesAreDifferent ? true : needsToShowGuide;
		}
		#endregion


		#region Properties
		/// <summary>
		/// Returns true if at least one guide is created.
		/// </summary>
		internal bool AreGuidesCreated
		{
			get
			{
				return guides.Count > 0;
			}
		}

		internal DockingGuidesType DockingGuidesToDisplay
		{
			get
			{
				DockingGuidesType guidesType = DockingGuidesType.NoGuides;
				if ( dockingManager.Parent == null )
					return guidesType;

				// Flags are combined, so the cursor can call for both target and host guides at
				// once.
				if ( dragDockManager.DockTargetUnderCursor != null )
				{
					guidesType |= DockingGuidesType.TargetGuides;
				}
				if ( dragDockManager.IsOverPrimarySite() )
				{
					guidesType |= DockingGuidesType.HostGuides;
				}

				return guidesType;
			}
		}

		internal DockingGuidesInfo DockingGuidesInfo
		{
			get
			{
				for (int i = 0; i < guides.Count; i++)
				{
					if ( !guides[i].Visible )
						continue;

					if ( guides[i].DockPosition == DockPosition.Default )
						continue;

					// Only the center guide carries the target under the cursor; a side guide
					// docks against the host, so its target is null.
					return new DockingGuidesInfo(guides[i].DockPosition, guides[i].IsGuideCenter ? dragDockManager.DockTargetUnderCursor : null);
				}

				return null;
			}
		}
		#endregion

		#region Utilities
		/// <summary>
		/// Redraws the control under the docking guide.
		/// </summary>
		protected void UpdateHostAndOwnedForms()
		{
			// Repaints right away the areas uncovered by hidden guides, on the host and its owned
			// forms. Controls without a handle, or already disposed, are skipped.
			Control host = dockingManager.PrimarySite.Host;
			if ( host != null && host.IsHandleCreated && !host.IsDisposed )
				host.Update();

			Form hostUnderGuides = dockingManager.PrimarySite.HostForm;
			if ( hostUnderGuides != null && hostUnderGuides.IsHandleCreated && !hostUnderGuides.IsDisposed )
			{
				foreach (Form form in hostUnderGuides.OwnedForms)
				{
					if ( form != null && form.IsHandleCreated && !form.IsDisposed )
						form.Update(); 
				}
			}
		}

		#endregion
		internal string ThemeName
		{
			get
			{
				return this.themeName;
			}
			set
			{
				this.themeName = value;
				// Re-themes the guides that already exist. Guides created later pick up the name
				// in InitializeDockingGuides.
				for (int i = 0; i < guides.Count; i++)
				{
					guides[i].radDockingGuidesControl1.ThemeName = value;
				}
			}
		}

		#region Inner comparer
		private class DockingGuidesComparer : IComparer
		{
			#region IComparer Members

			int IComparer.Compare(object x, object y)
			{
				DockingGuidesForm guide1 = x as DockingGuidesForm;
				DockingGuidesForm guide2 = y as DockingGuidesForm;

				// Equal references, including two nulls, compare as 0. A null sorts before any
				// guide, and other guides are ordered by the numeric DockPosition value.
				if ( guide1 == guide2 )
					return 0;

				if ( guide1 == null )
					return -1;

				if ( guide2 == null )
					return 1;

				return ((int)guide1.DockPosition).CompareTo((int)guide2.DockPosition);
			}

			#endregion
		}
		#endregion
	}
}
