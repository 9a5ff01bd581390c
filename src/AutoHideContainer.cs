/*
 * Hosts four side tab strips, a content area and a floating popup panel that shows an auto-hidden
 * window when its tab is hovered or activated. PerformLayoutList turns the auto-hide members of a
 * layout list into a tab group on the strip chosen by the list's hide position, and moves those
 * controls into the popup. Hovering a tab starts a 300 ms timer; on the tick, the popup is docked
 * to the tab's side, sized by GetPopupRectangle and shown. A hover-off tick either hides the popup
 * or installs a message filter that restarts the timer once the mouse leaves the panel. The
 * activeTab field records the tab the user clicked or activated, so that only that tab's popup
 * takes focus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace Telerik.WinControls.Docking {

	[ToolboxItem(false)]
	public class AutoHideContainer : ContainerControl 
	{
		/// <summary>
		/// Event data pairing an auto-hide tab with a dock state; TabGroup is read through the tab
		/// each time it is accessed.
		/// </summary>
		internal class AutoHideEventArgs : EventArgs
		{
			private AutoHideTab tab;
			private DockState dockState;

			public AutoHideEventArgs(AutoHideTab tab, DockState dockState)
			{
				this.tab = tab;
				this.dockState = dockState;
			}

			public AutoHideTab AutoHideTab
			{
				get
				{
					return tab;
				}
			}

			public AutoHideTabGroup TabGroup
			{
				get
				{
					return tab.AutoHideTabGroup;
				}
			}

			public DockState DockState
			{
				get
				{
					return dockState;
				}
			}
		}

		/// <summary>
		/// Installed by hoverTimer_Tick when no tab is hovered but the mouse is still over the
		/// popup; it watches mouse moves until the pointer leaves the popup bounds.
		/// </summary>
		internal class AutoHideMessageFilter : IMessageFilter
		{
			private const int WM_MOUSEMOVE = 0x0200;

			private AutoHideContainer container;

			public AutoHideMessageFilter(AutoHideContainer container)
			{
				this.container = container;
			}

			public bool PreFilterMessage(ref Message m)
			{
				if(m.Msg == WM_MOUSEMOVE)
				{
					// While the panel is being resized, mouse moves outside its bounds must not
					// start the hide check.
					if(container.AutoHidePanel.IsResizing)
						return false;

					// The mouse position is converted to the popup parent's client space because
					// the popup's Bounds are expressed there. The filter removes itself before
					// restarting the timer, so each installation triggers at most one recheck.
					if(container.AutoHidePanel.Visible)
						if(!container.AutoHidePanel.Bounds.Contains(container.AutoHidePanel.Parent.PointToClient(Control.MousePosition)))
						{	
							Application.RemoveMessageFilter(this);
							container.hoverTimer.Start();
						}
				}

				// Returning false passes every message on to its window; the filter only observes.
				return false;
			}
		}

		#region Events
		internal delegate void AutoHideEventHandler(object sender, AutoHideEventArgs e);

		/// <summary>
		/// Backing delegate for StateChanged; it is raised through OnStateChanged.
		/// </summary>
		private AutoHideEventHandler stateChanged;

		internal event AutoHideEventHandler StateChanged
		{
			add
			{
				stateChanged += value;
			}
			remove
			{
				stateChanged -= value;
			}
		}
		#endregion

		#region Fields
		/// <summary>
		/// Capacity hint for the strip dictionary, one strip per side.
		/// </summary>
		private const int AUTOHIDE_STRIPS_COUNT = 4;
		private BorderStyle borderStyle = BorderStyle.None;
		private double sizeWeight = 0.5;

		private const int WM_MOUSEACTIVATE = 0x0021;

		/// <summary>
		/// Keyed by "Left", "Right", "Top" and "Bottom"; every side lookup in this class uses these
		/// exact strings.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, AutoHideTabStrip> tabStripHashTable;
		
		private AutoHideContent dockContainer;
		private AutoHidePanel popup;
		private AutoHideMessageFilter filter;
		/// <summary>
		/// The timer's Tag carries the TabItem to show on the next tick, or null to request a hide
		/// check.
		/// </summary>
		private Timer hoverTimer;
		/// <summary>
		/// Compared with the tab being shown in hoverTimer_Tick to decide whether the popup
		/// receives focus.
		/// </summary>
		private TabItem   activeTab;
		#endregion

		public AutoHidePanel AutoHidePanel
		{
			get
			{
				return popup;
			}
			set
			{
				popup = value;
			}
		}

		#region Constructor/Destructor
		public AutoHideContainer() 
		{
			popup = new AutoHidePanel();
			popup.Activate += new EventHandler(this.popup_Activate);
			popup.Enter += new EventHandler(this.popup_Enter);
			popup.Leave += new EventHandler(this.popup_Leave);

			dockContainer = new AutoHideContent();
			this.Controls.Add(dockContainer);


			tabStripHashTable = new System.Collections.Generic.Dictionary<string, AutoHideTabStrip>(AUTOHIDE_STRIPS_COUNT);

			// Each strip is docked to its own side and initialized before being added. The order
			// of adding sets their z-order, which WinForms docking uses to decide which strip
			// claims the corners.
			tabStripHashTable.Add("Left", new AutoHideTabStrip(DockStyle.Left));
			tabStripHashTable["Left"].BeginInit(); tabStripHashTable["Left"].EndInit();
			this.Controls.Add(tabStripHashTable["Left"]);

			tabStripHashTable.Add("Right", new AutoHideTabStrip(DockStyle.Right));
			tabStripHashTable["Right"].BeginInit(); tabStripHashTable["Right"].EndInit();
			this.Controls.Add(tabStripHashTable["Right"]);

			tabStripHashTable.Add("Top", new AutoHideTabStrip(DockStyle.Top));
			tabStripHashTable["Top"].BeginInit(); tabStripHashTable["Top"].EndInit();
			this.Controls.Add(tabStripHashTable["Top"]);

			tabStripHashTable.Add("Bottom", new AutoHideTabStrip(DockStyle.Bottom));
			tabStripHashTable["Bottom"].BeginInit(); tabStripHashTable["Bottom"].EndInit();
			this.Controls.Add(tabStripHashTable["Bottom"]);

			// All four strips feed the same click, hover and select handlers, which find the strip
			// again through the tab's ElementTree.
			foreach(AutoHideTabStrip tabStrip in tabStripHashTable.Values)
			{
				tabStrip.TabStripElement.TabClicked += new TabEventHandler(TabStripElement_TabClicked);
				tabStrip.TabStripElement.TabHovered += new TabEventHandler(TabStripElement_TabHovered);
				tabStrip.TabStripElement.TabSelected += new TabEventHandler(TabStripElement_TabSelected);
			}
		
			// Delay between a hover change and the popup showing or hiding.
			this.hoverTimer = new Timer();
			hoverTimer.Interval = 300;
			hoverTimer.Tick += new EventHandler(hoverTimer_Tick);
		}

		#endregion

		#region Methods

		/// <summary>
		/// Marks the TabItem of the content currently in the popup as active; ActivateTab does the
		/// lookup.
		/// </summary>
		private void popup_Activate(object sender, EventArgs e)
		{
			ActivateTab(popup.Tab.Content as Control);
		}

		// Mono sends no WM_MOUSEACTIVATE: focus entering the panel activates its window, focus leaving hides it
		private void popup_Enter(object sender, EventArgs e)
		{
			popup.Active = true;
			popup_Activate(sender, e);
		}

		/// <summary>
		/// Clearing activeTab means a later hover shows the popup without giving it focus.
		/// </summary>
		private void popup_Leave(object sender, EventArgs e)
		{
			popup.Active = false;
			this.activeTab = null;
			HidePopup();
		}
		#endregion

		[DefaultValue(BorderStyle.None), Description("Specifies the border style for a control."), DispId(-504), Category("Appearance")]
		public virtual BorderStyle BorderStyle
		{
			get
			{
				return borderStyle;
			}
			set
			{
			}
		}

		public virtual double SizeWeight
		{
			get
			{
				return sizeWeight;
			}
			set
			{
				sizeWeight = value;
			}
		}

		/// <summary>
		/// When the popup is a child of this container, base.Dispose disposes it along with the
		/// other children; otherwise it is disposed here.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			if(disposing)
			{
				popup.Activate -= new EventHandler(this.popup_Activate);

				if(popup.Parent != this)
					popup.Dispose();
				
				if(this.hoverTimer != null)
				{
					this.hoverTimer.Tick -= new EventHandler(hoverTimer_Tick);

					this.hoverTimer.Stop();
					this.hoverTimer.Dispose();
				}
				
				Application.RemoveMessageFilter(this.filter);
			}
			
			base.Dispose(disposing);
		}

		#region Internal
		/// <summary>
		/// A position that is not one of the four keys throws KeyNotFoundException from the
		/// dictionary instead of reaching the null branch.
		/// </summary>
		internal AutoHideTabGroupCollection this[string position]
		{
			get
			{
				if(tabStripHashTable[position] != null)
					return tabStripHashTable[position].TabGroups;
				else
					return null;
			}
		}
		
		internal AutoHideTabGroupCollection LeftTabGroups
		{
			get
			{
				return this.tabStripHashTable["Left"].TabGroups;
			}
		}
		
		internal AutoHideTabGroupCollection RightTabGroups
		{
			get
			{
				return this.tabStripHashTable["Right"].TabGroups;
			}
		}
		
		internal AutoHideTabGroupCollection TopTabGroups
		{
			get
			{
				return this.tabStripHashTable["Top"].TabGroups;
			}
		}
		
		internal AutoHideTabGroupCollection BottomTabGroups
		{
			get
			{
				return this.tabStripHashTable["Bottom"].TabGroups;
			}
		}

		
		
		/// <summary>
		/// Builds a fresh collection of new AutoHideTab wrappers around each tab's content, owned
		/// by a throwaway group, so changing it leaves the strips untouched.
		/// </summary>
		internal AutoHideTabCollection Tabs
		{
			get
			{
				AutoHideTabGroup tabGroup = new AutoHideTabGroup();
				AutoHideTabCollection tabs = new AutoHideTabCollection(tabGroup);
				
				foreach(AutoHideTabStrip tabStrip in this.tabStripHashTable.Values)
				{
					for(int i = 0; i < tabStrip.TabGroups.Count; i++)
					{
						for(int j = 0; j < tabStrip.TabGroups[i].Tabs.Count; j++)
						{
							tabGroup.TabStrip = tabStrip;
							tabs.Add(new AutoHideTab(tabStrip.TabGroups[i].Tabs[j].Content));
						}
					}
				}

				return tabs;
			}
		}

		/// <summary>
		/// The popup is parented to this container's parent, so its Bounds share a coordinate space
		/// with this.Bounds, which OnResize and GetPopupRectangle rely on. DockManager is null
		/// unless this instance is a DockingManager.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			this.popup.Parent = this.Parent;
			this.popup.DockManager = this as DockingManager;
			base.OnParentChanged (e);
		}

		protected override Control.ControlCollection CreateControlsInstance()
		{
			return new AutoHideControlCollection(this);
		}

		/// <summary>
		/// Keeps a visible popup flush with its dock side. For example, with bounds (0,0,800,600),
		/// only the Left strip visible at width 25, and the popup docked Left with width 200: left
		/// 25, right 225, top 0, bottom 600, giving Rectangle(25,0,200,600).
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			
			if(popup.Visible)
			{
				Rectangle bounds = this.Bounds;
				int left = tabStripHashTable["Left"].Visible ? bounds.Left + tabStripHashTable["Left"].Width : bounds.Left;
				int top = tabStripHashTable["Top"].Visible ? bounds.Top + tabStripHashTable["Top"].Height : bounds.Top;
                int right = tabStripHashTable["Right"].Visible ? bounds.Right - tabStripHashTable["Right"].Width : bounds.Right;
				int bottom = tabStripHashTable["Bottom"].Visible ? bounds.Bottom - tabStripHashTable["Bottom"].Height : bounds.Bottom;
				
				
				switch(popup.Dock)
				{
					case DockStyle.Bottom : 
						top = bottom - popup.Height;
						break;
					case DockStyle.Left : 
						right = left + popup.Width;
						break;
					case DockStyle.Right : 
						left = right - popup.Width;
                        break;
					case DockStyle.Top : 
						bottom = top + popup.Height;
						break;
				}

				popup.Bounds = new Rectangle(left, top, right - left, bottom - top);
			}
		}

		/// <summary>
		/// A mouse activation anywhere outside the four strips hides the popup and clears
		/// activeTab. Clicks on a strip are left to the tab handlers, and the message is always
		/// passed on to base.
		/// </summary>
		protected override void WndProc (ref Message m)
		{
			if (m.Msg == WM_MOUSEACTIVATE)
			{
				bool hide = true;

				foreach (AutoHideTabStrip tabStrip in tabStripHashTable.Values)
				{
					if(tabStrip.HitTest(this.PointToClient(Control.MousePosition)))
					{
						hide = false;
						break;
					}
				}

				if(hide)
				{
					if(this.popup.Visible)
						this.popup.Hide();

					this.activeTab = null;
				}
			}

			base.WndProc (ref m);
		}

		internal string AutoHideThemeName
		{
			set
			{
				foreach (AutoHideTabStrip tabStrip in tabStripHashTable.Values)
				{
					tabStrip.ThemeName = value;
					this.popup.Presenter.ThemeName = value;
				}
			}
		}

		/// <summary>
		/// If a strip already holds a group tagged with this list, the group is synced. Members no
		/// longer in AutoHide lose their tab, and AutoHide members without a tab gain one.
		/// Otherwise, a new group is built for the list.
		/// </summary>
		internal void PerformLayoutList(LayoutList list)
		{
			foreach(AutoHideTabStrip tabStrip in tabStripHashTable.Values)
			{
				for(int tabGroupIndex = 0; tabGroupIndex < tabStrip.TabGroups.Count; tabGroupIndex++)
				{
					if(tabStrip.TabGroups[tabGroupIndex].Tag == list)
					{
						// The popup and any pending hover are cancelled before tabs change, so a
						// tick cannot show a removed tab.
						if(this.popup.Visible)
							this.popup.Visible = false;
						this.hoverTimer.Stop();

						for(int i = 0; i < list.Count; i++)
						{
							if(list[i].DockState != DockState.AutoHide)
							{
								for(int j = 0; j < tabStrip.TabGroups[tabGroupIndex].Tabs.Count; j++)
								{
									if((object)list[i] == tabStrip.TabGroups[tabGroupIndex].Tabs[j].Content)
									{
										tabStrip.TabGroups[tabGroupIndex].Tabs.RemoveAt(j);
										break;
									}
								}
								
								// Once the group empties, it is removed and the method returns,
								// skipping any remaining list members.
								if(tabStrip.TabGroups[tabGroupIndex].Tabs.Count == 0)
								{
									tabStrip.TabGroups.RemoveAt(tabGroupIndex);
									return;
								}
							}
							else
							{
								bool contains = false;

								for(int j = 0; j < tabStrip.TabGroups[tabGroupIndex].Tabs.Count; j++)
								{
									if((object)list[i] == tabStrip.TabGroups[tabGroupIndex].Tabs[j].Content)
									{
										contains = true;
										break;
									}
								}

								if(!contains)
								{
									AutoHideTab tab = new AutoHideTab((Control)list[i]);
									tab.LayoutList = list;
									tabStrip.TabGroups[tabGroupIndex].Tabs.Add(tab);
								}
							}
						}
						
						return;
					}
				}
			}

			// A list with no AutoHide member produces no group.
			bool contained = false;
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i].DockState == DockState.AutoHide)
				{
					contained = true;
					break;
				}
			}

			if(!contained)
				return;

			AutoHideTabGroup newTabGroup = new AutoHideTabGroup();
			AutoHideTabGroupCollection tabGroupCollection = null;

			// Any hide position other than the four sides falls back to the left strip.
			switch(list.HidePosition)
			{
				case DockPosition.Left :
					tabGroupCollection = this["Left"];
					break;
				case DockPosition.Right :
					tabGroupCollection = this["Right"];
					break;
				case DockPosition.Top :
					tabGroupCollection = this["Top"];
					break;
				case DockPosition.Bottom :
					tabGroupCollection = this["Bottom"];
					break;
				default:
					tabGroupCollection = this["Left"];
					break;
			}

			newTabGroup.TabStrip = tabGroupCollection.TabStrip;
			newTabGroup.Tag = list;

			// Hidden members are skipped. Every other member is set to AutoHide, given a tab, made
			// invisible and, outside the designer, reparented into the popup.
			for(int i = 0; i < list.Count; i++)
			{
				if(list[i].DockState == DockState.Hidden)
					continue;

				((ISupportDockingInternal)list[i]).SetState(DockState.AutoHide);
				
				AutoHideTab tab = new AutoHideTab((Control)list[i]);
				tab.LayoutList = list;
				newTabGroup.Tabs.Add(tab);
				
				((Control)list[i]).Visible = false;

                if (!this.DesignMode)
				{
					this.popup.Controls.Add((Control)list[i]);
				}
			}

			// Marks the list as handled, so a later call for it finds the tagged group and takes
			// the sync path.
			list.BuildList = false;

			tabGroupCollection.Add(newTabGroup);
		}

		/// <summary>
		/// Finds the TabItem whose Tag is the AutoHideTab wrapping this content and stops at the
		/// first match. With no match, activeTab is left unchanged.
		/// </summary>
		private void ActivateTab(Control content)
		{
			foreach(AutoHideTabStrip tabStrip in tabStripHashTable.Values)
			{
				for(int i = 0; i < tabStrip.TabGroups.Count; i++)
					for(int j = 0; j < tabStrip.TabGroups[i].Tabs.Count; j++)
					{
						if(content == tabStrip.TabGroups[i].Tabs[j].Content)
						{
							foreach(TabItem tab in tabStrip.Items)
								if(tab.Tag == tabStrip.TabGroups[i].Tabs[j])
								{
									this.activeTab = tab;
									return;
								}
						}
					}
			}
		}

		internal bool PopupVisible
		{
			get
			{
				return popup.Visible;
			}
		}

		internal void HidePopup()
		{
			if(popup.Visible)
				popup.Hide();
		}

		/// <summary>
		/// Hidden controls come first, followed by the popup's current children. For example, 2
		/// hidden and 3 children give an array of 5, with the children at indexes 2 to 4. Null is
		/// returned when both are empty.
		/// </summary>
		internal Control[] AutoHideDockables
		{
			get
			{
				Control [] dockables = new Control[this.popup.HiddenControls.Count + popup.Controls.Count];

				int i = 0;
				for(; i < this.popup.HiddenControls.Count; i++)
				{
					dockables[i] = this.popup.HiddenControls[i];
				}

				int j = 0;
				for(; j < this.popup.Controls.Count; j++)
				{
					dockables[j + i] = this.popup.Controls[j];
				}

				if(i == 0 && j == 0)
					return null;

				return dockables;
			}
		}

		internal Control PopupContent
		{
			get
			{
				if(popup.Tab != null)
					return popup.Tab.Content;
				else
					return null;
			}
		}

		/// <summary>
		/// Like ActivateTab, but it also schedules the popup through the timer. Because the timer's
		/// Tag equals activeTab, the tick shows the popup with focus.
		/// </summary>
		internal void ActivateContent(Control content)
		{
			foreach(AutoHideTabStrip tabStrip in tabStripHashTable.Values)
			{
				for(int i = 0; i < tabStrip.TabGroups.Count; i++)
					for(int j = 0; j < tabStrip.TabGroups[i].Tabs.Count; j++)
					{
						if(content == tabStrip.TabGroups[i].Tabs[j].Content)
						{
							foreach(TabItem tab in tabStrip.Items)
								if(tab.Tag == tabStrip.TabGroups[i].Tabs[j])
								{
									this.activeTab = tab;
									break;
								}
							
							if(this.activeTab != null)
							{
								// The tick only shows a hidden popup, so a popup showing other
								// content is closed first.
								if(popup.Visible && this.PopupContent != content)
									popup.Hide();
								
								this.hoverTimer.Tag = this.activeTab;
								this.hoverTimer.Start();
							}

							return;
						}
					}
			}
		}

		/// <summary>
		/// Renames the TabItem whose AutoHideTab wraps this content; only the first match is
		/// changed.
		/// </summary>
		internal void SetText(Control content, string text)
		{
			foreach(AutoHideTabStrip tabStrip in tabStripHashTable.Values)
			{
				for(int i = 0; i < tabStrip.TabGroups.Count; i++)
					for(int j = 0; j < tabStrip.TabGroups[i].Tabs.Count; j++)
					{
						if(content == tabStrip.TabGroups[i].Tabs[j].Content)
						{
							foreach(TabItem tab in tabStrip.Items)
								if(tab.Tag == tabStrip.TabGroups[i].Tabs[j])
								{
									tab.Text = text;
									return;
								}
						}
					}
			}
		}

		internal virtual void OnStateChanged(AutoHideEventArgs e)
		{
			if(this.stateChanged != null)
				this.stateChanged(this, e);
		}
		#endregion

		#region Private

		/// <summary>
		/// Starts from the area inside the visible strips, then cuts it along the side of the tab's
		/// strip. The default size is a third of the container. A DockWindow's AutoHideSize is used
		/// per dimension unless it is zero or larger than the docking site. For example, with a
		/// 900x600 container, the Left strip visible at width 25, and AutoHideSize (0,400), the
		/// width becomes 300, giving Rectangle(25,0,300,600). The result is Empty when the tab's
		/// Tag is not an AutoHideTab.
		/// </summary>
		private Rectangle GetPopupRectangle(TabItem tab)
		{
			AutoHideTab autoHideTab = tab.Tag as AutoHideTab;

			if(autoHideTab == null)
				return Rectangle.Empty;

			Rectangle bounds = this.Bounds;
			int left = tabStripHashTable["Left"].Visible ? bounds.Left + tabStripHashTable["Left"].Width : bounds.Left;
			int top = tabStripHashTable["Top"].Visible ? bounds.Top + tabStripHashTable["Top"].Height : bounds.Top;
			int right = tabStripHashTable["Right"].Visible ? bounds.Right - tabStripHashTable["Right"].Width : bounds.Right;
			int bottom = tabStripHashTable["Bottom"].Visible ? bounds.Bottom - tabStripHashTable["Bottom"].Height : bounds.Bottom;

			Size size = new Size(this.Bounds.Width / 3, this.Bounds.Height / 3);
			DockWindow window = autoHideTab.Content as DockWindow;

			if(window != null)
			{
				size = window.AutoHideSize;

				if(size.Width == 0 || size.Width > this.DockingSite.Width)
				{
					size.Width = this.Bounds.Width / 3;
				}
				if(size.Height == 0 || size.Height > this.DockingSite.Height)
				{
					size.Height = this.Bounds.Height / 3;
				}
			}

			switch(((AutoHideTabStrip)tab.ElementTree.Control).Dock)
			{
				case DockStyle.Bottom : 
					top = bottom - size.Height;
					break;
				case DockStyle.Left : 
					right = left + size.Width;
					break;
				case DockStyle.Right : 
					left = right - size.Width;
					break;
				case DockStyle.Top : 
					bottom = top + size.Height;
					break;
			}

			return new Rectangle(left, top, right - left, bottom - top);
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// The popup is marked Active only if focusing its content succeeds.
		/// </summary>
		private void TabStripElement_TabClicked(object sender, TabEventArgs args)
		{
			this.activeTab = args.TabItem;

			if(popup.Tab != null && popup.Tab.Content != null)
				popup.Active = popup.Tab.Content.Focus();
		}

		/// <summary>
		/// On hover-in, the filter is removed and the tab is queued. If the popup already shows the
		/// same content, the method returns without restarting the timer. On hover-out, a null Tag
		/// queues a hide check.
		/// </summary>
		private void TabStripElement_TabHovered(object sender, TabEventArgs args)
		{
			if(args.TabItem.IsMouseOver)
			{
				Application.RemoveMessageFilter(this.filter);

				hoverTimer.Tag = args.TabItem;


				if(popup.Visible && popup.Tab != null && ((AutoHideTab)args.TabItem.Tag).Content == popup.Tab.Content)
				{
					return;
				}


				// Hides without animation so the coming Show can animate from a hidden state.
				popup.Animate = false;

				if(popup.Visible)
					popup.Hide();

				popup.Animate = true;
			}
			else
			{
				hoverTimer.Tag = null;
			}

			hoverTimer.Start();
		}

		private void TabStripElement_TabSelected(object sender, TabEventArgs args)
		{
			// keep only one selected tab
			((AutoHideTabStrip)args.TabItem.ElementTree.Control).SelectedTab = null;
		}

		/// <summary>
		/// Stopping first makes each tick a one-shot; nothing is shown in design mode.
		/// </summary>
		private void hoverTimer_Tick(object sender, EventArgs e)
		{
			this.hoverTimer.Stop();

			if(this.DesignMode)
				return;

			if(hoverTimer.Tag != null)
			{
				TabItem tab = (TabItem)hoverTimer.Tag;
			
				popup.Dock = ((AutoHideTabStrip)tab.ElementTree.Control).Dock;
				popup.Tab  = tab.Tag as AutoHideTab;

				popup.Bounds = GetPopupRectangle(tab);

				// Show runs only when the popup is hidden or has empty bounds. Focus is given only
				// when this tab is the one the user clicked or activated.
				if(!popup.IsDisposed && (!popup.Visible || popup.Bounds.IsEmpty))
				{
					popup.Show();
					popup.Active = this.activeTab == tab;

					if(popup.Active)
					{
						popup.Tab.Content.Focus();
					}
				}
			}
			else
			{
				// If the mouse is outside the popup, it is hidden unless it holds focus. If the
				// mouse is inside, a filter waits for it to leave.
				if(popup.Visible && !popup.Bounds.Contains(popup.Parent.PointToClient(Control.MousePosition)))
				{
					if(!popup.Active)
						popup.Hide();
				}
				else
				{
					filter = new AutoHideMessageFilter(this);
					Application.AddMessageFilter(filter);
				}
			}
		}
		#endregion

		/// <summary>
		/// Recreates and re-adds the content area if it has been cleared.
		/// </summary>
		protected DockSite DockingSite
		{
			get
			{
				if(this.dockContainer == null)
				{
					this.dockContainer = new AutoHideContent();
					
					Controls.Add(this.dockContainer);
				}

				return this.dockContainer;
			}
			set
			{
				dockContainer = (AutoHideContent)value;
			}
		}

		#region Internal
		/// <summary>
		/// Only IDockable children are removed. The index advances only when a child is kept,
		/// because RemoveAt shifts the later children down. All four strips then lose their groups
		/// and tab items.
		/// </summary>
		internal void AutoHideClear()
		{
			if(popup != null)
			{
				for(int i = 0; i < popup.Controls.Count; )
				{
					if(popup.Controls[i] is IDockable)
						popup.Controls.RemoveAt(i);
					else
						i++;
				}
			}

			tabStripHashTable["Left"].TabGroups.Clear();
			tabStripHashTable["Left"].Items.Clear();

			tabStripHashTable["Right"].TabGroups.Clear();
			tabStripHashTable["Right"].Items.Clear();

			tabStripHashTable["Top"].TabGroups.Clear();
			tabStripHashTable["Top"].Items.Clear();

			tabStripHashTable["Bottom"].TabGroups.Clear();
			tabStripHashTable["Bottom"].Items.Clear();
		}

		/// <summary>
		/// Applies one background colour to all four strips and to the popup.
		/// </summary>
		internal void SetAutoHideBackColor(Color color)
		{
			tabStripHashTable["Left"].BackColor = color;
			tabStripHashTable["Right"].BackColor = color;
			tabStripHashTable["Top"].BackColor = color;
			tabStripHashTable["Bottom"].BackColor = color;

			if(popup != null)
			{
				popup.BackColor = color;
			}
		}

		#endregion
	}
}
