/*
 * Lays out a DockSite whose arrangement is a binary tree of LayoutList nodes. Each inner node
 * splits its bounds between its two children along its Orientation, leaving a splitter-wide gap
 * and recording a splitter for it. Each shown leaf gets a presenter control, created on first use
 * and resized on every pass. A child whose BuildList is false is hidden, and its sibling takes the
 * parent's whole area. SplitNode marks the child whose size a splitter drag set; that child keeps
 * its size and is cleared after the pass. SetDockManager and SetDockingSite must be called before
 * layout, since new presenters take the manager's theme.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using Telerik.WinControls.Layouts;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System;

namespace Telerik.WinControls.Docking
{
	/// <summary>
	/// Represents a dock layout engine.
	/// </summary>
	public class DockLayout : LayoutEngine, ISupportDockingInternal
	{
		#region Fields

		/// <summary>
		/// Layout does nothing when the container is smaller than this in either dimension. Half of
		/// it, 25, is the least size ResizeFromAffected leaves for a sibling.
		/// </summary>
		private const int MIN_DOCK_SIZE = 50;

		/// <summary>
		/// The pixel gap reserved between two siblings at every split; it is also the thickness of
		/// the recorded splitter rectangle.
		/// </summary>
		private int splitterWidth = 4;
		/// <summary>
		/// True only for the span of a Layout call, exposed through InLayoutProcess.
		/// </summary>
		private bool inLayoutProcess = false;

		DockSite dockContainer;
		IDockManager manager;
		IDockingSite site;
		/// <summary>
		/// Holds the event args of the current pass so ResizeFromAffected can find the
		/// AffectedControl.
		/// </summary>
		LayoutEventArgs args;

		/// <summary>
		/// Holds the child whose PreferredDockSize must be kept as-is in the next pass; BuildLayout
		/// gives the rest of the parent to the other child.
		/// </summary>
		BinaryNode<LayoutList> splitNode;

		#endregion
		
		#region Ctor

		public DockLayout()
		{
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets the width of splitters.
		/// </summary>
		/// <value>The width of splitters.</value>
		public int SplitterWidth
		{
			get
			{
				return this.splitterWidth;
			}
			set
			{
				this.splitterWidth = value;
			}
		}

		public bool InLayoutProcess
		{
			get
			{
				return this.inLayoutProcess;
			}
		}
		#endregion
		
		#region LayoutEngine Members

		/// <summary>
		/// Returns false without touching anything when the client area is empty or below
		/// MIN_DOCK_SIZE. Otherwise it returns true, even when the root is a leaf and nothing is
		/// built.
		/// </summary>
		public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
		{
			this.dockContainer = container as DockSite;

			if (this.dockContainer.ClientRectangle.IsEmpty || this.dockContainer.ClientRectangle.Width < MIN_DOCK_SIZE || dockContainer.Height < MIN_DOCK_SIZE)
				return false;

			this.inLayoutProcess = true;

			// Only a root with children is laid out. Manager event processing is switched off on
			// the next line and layout is suspended, so presenters can be added and moved for the
			// whole pass; both are restored after BuildLayout.
			if (this.dockContainer != null && !this.dockContainer.RootNode.IsLeaf)
			{
				((DockingManager)this.dockContainer.DockingManager).ProcessEvents = false;
				this.dockContainer.SuspendLayout();


				this.args = layoutEventArgs;
				// Each pass re-adds one splitter per split through AddSplitter, so the old list is
				// emptied first to avoid stale rectangles.
				this.dockContainer.Splitters.Clear();

				// The root takes the whole client area. BuildLayout is given a child of the root
				// because it always lays out the passed node's parent.
				this.dockContainer.RootNode.Value.Bounds = this.dockContainer.ClientRectangle;
				this.BuildLayout(this.dockContainer.RootNode.Left != null ? this.dockContainer.RootNode.Left : this.dockContainer.RootNode.Right);

				this.dockContainer.ResumeLayout();
				((DockingManager)this.dockContainer.DockingManager).ProcessEvents = true;

				// The drag preference is consumed by this one pass; later layouts size the
				// children proportionally again.
				this.splitNode = null;

				this.dockContainer.OnPostLayout(new EventArgs());
			}

			this.inLayoutProcess = false;

			return true;

		}
		#endregion

		public BinaryNode<LayoutList> SplitNode
		{
			get
			{
				return this.splitNode;
			}
			set
			{
				this.splitNode = value;
			}
		}

		#region Implementation

		/// <summary>
		/// Lays out the two children of the passed node's parent, then recurses into each child.
		/// BuildToParentBounds first deals with a parent that lacks two built children and ends the
		/// call if it did. Otherwise both children are sized along the parent's orientation and
		/// placed with a splitter between them. Leaf children get presenters, and inner children
		/// are descended into through their first child.
		/// </summary>
		private void BuildLayout(BinaryNode<LayoutList> node)
		{
			if (node == null || node.Parent == null)
				return;

			LayoutList parentList = node.Parent.Value;
			// The sibling is the parent's left child whenever one exists, so the sibling is the
			// left or top child and otherSibling the other. The passed node only identifies the
			// parent.
			BinaryNode<LayoutList> sibling = node.Parent.Left != null ? node.Parent.Left : node.Parent.Right;

			if (this.BuildToParentBounds(node, node.Parent.Value))
				return;

			BinaryNode<LayoutList> otherSibling = node.Parent.Left == sibling ? node.Parent.Right : node.Parent.Left;

			// A horizontal parent splits its width: children sit side by side and the splitter
			// between them is vertical.
			if (parentList.Orientation == Orientation.Horizontal)
			{
				// The dragged child keeps its width. With a parent width of 500, splitterWidth 4
				// and a dragged width of 150, the other child gets 500 - (150 + 4) = 346. If the
				// dragged width reaches the parent width, each child gets half (250).
				if (sibling == this.splitNode)
				{
					otherSibling.Value.PreferredDockSize = new Size(parentList.Bounds.Width - (sibling.Value.PreferredDockSize.Width + this.splitterWidth), otherSibling.Value.PreferredDockSize.Height);
					if (parentList.Bounds.Width - sibling.Value.PreferredDockSize.Width <= 0)
					{
						sibling.Value.PreferredDockSize = new Size(parentList.Bounds.Width / 2, sibling.Value.PreferredDockSize.Height);
						otherSibling.Value.PreferredDockSize = new Size(parentList.Bounds.Width / 2, otherSibling.Value.PreferredDockSize.Height);
					}
				}
				else if (otherSibling == this.splitNode)
				{
					sibling.Value.PreferredDockSize = new Size(parentList.Bounds.Width - (otherSibling.Value.PreferredDockSize.Width + this.splitterWidth), sibling.Value.PreferredDockSize.Height);

					if (parentList.Bounds.Width - otherSibling.Value.PreferredDockSize.Width <= 0)
					{
						sibling.Value.PreferredDockSize = new Size(parentList.Bounds.Width / 2, sibling.Value.PreferredDockSize.Height);
						otherSibling.Value.PreferredDockSize = new Size(parentList.Bounds.Width / 2, otherSibling.Value.PreferredDockSize.Height);
					}
				}
				else if (!this.ResizeFromAffected(sibling, otherSibling, parentList.Orientation))
				{
					int leftSize = sibling.Value.PreferredDockSize.Width;
					int rightSize = otherSibling.Value.PreferredDockSize.Width;
					this.CalcSize(parentList.Bounds.Width - this.splitterWidth, ref leftSize, ref rightSize);
					sibling.Value.PreferredDockSize = new Size(leftSize, sibling.Value.PreferredDockSize.Height);
					otherSibling.Value.PreferredDockSize = new Size(rightSize, otherSibling.Value.PreferredDockSize.Height);
				}

				// The sibling starts at the parent's left edge. The other child starts after the
				// sibling width plus the gap, so a sibling 150 wide at x 0 puts the other child at
				// x 154.
				sibling.Value.Bounds = new Rectangle(parentList.Bounds.Left, parentList.Bounds.Top, sibling.Value.PreferredDockSize.Width, parentList.Bounds.Height);
				int nextRight = parentList.Bounds.Left + sibling.Value.PreferredDockSize.Width + this.splitterWidth;
				otherSibling.Value.Bounds = new Rectangle(nextRight, parentList.Bounds.Top, otherSibling.Value.PreferredDockSize.Width, parentList.Bounds.Height);

				// The splitter fills exactly the gap between the two children over their full
				// height and is tied to the parent node.
				this.AddSplitter(node.Parent, Orientation.Vertical, new Rectangle(otherSibling.Value.Bounds.Left - this.splitterWidth, sibling.Value.Bounds.Top, this.splitterWidth, sibling.Value.Bounds.Height));
			}
			else
			{
				// A vertical parent applies the same rules to heights, stacking the children top
				// to bottom with a horizontal splitter.
				if (sibling == this.splitNode)
				{
					otherSibling.Value.PreferredDockSize = new Size(otherSibling.Value.PreferredDockSize.Width, parentList.Bounds.Height - (sibling.Value.PreferredDockSize.Height + this.splitterWidth));
					if (parentList.Bounds.Height - sibling.Value.PreferredDockSize.Height <= 0)
					{
						sibling.Value.PreferredDockSize = new Size(sibling.Value.PreferredDockSize.Width, parentList.Bounds.Height / 2);
						otherSibling.Value.PreferredDockSize = new Size(otherSibling.Value.PreferredDockSize.Width, parentList.Bounds.Height / 2);
					}
				}
				else if (otherSibling == this.splitNode)
				{
					sibling.Value.PreferredDockSize = new Size(sibling.Value.PreferredDockSize.Width, parentList.Bounds.Height - (otherSibling.Value.PreferredDockSize.Height + this.splitterWidth));

					if (parentList.Bounds.Height - otherSibling.Value.PreferredDockSize.Height <= 0)
					{
						sibling.Value.PreferredDockSize = new Size(sibling.Value.PreferredDockSize.Width, parentList.Bounds.Height / 2);
						otherSibling.Value.PreferredDockSize = new Size(otherSibling.Value.PreferredDockSize.Width, parentList.Bounds.Height / 2);
					}
				}
				else
				{
					if (!this.ResizeFromAffected(sibling, otherSibling, parentList.Orientation))
					{
						int leftSize = sibling.Value.PreferredDockSize.Height;
						int rightSize = otherSibling.Value.PreferredDockSize.Height;
						this.CalcSize(parentList.Bounds.Height - this.splitterWidth, ref leftSize, ref rightSize);
						sibling.Value.PreferredDockSize = new Size(sibling.Value.PreferredDockSize.Width, leftSize);
						otherSibling.Value.PreferredDockSize = new Size(otherSibling.Value.PreferredDockSize.Width, rightSize);
					}
				}

				sibling.Value.Bounds = new Rectangle(parentList.Bounds.Left, parentList.Bounds.Top, parentList.Bounds.Width, sibling.Value.PreferredDockSize.Height);
				int nextTop = parentList.Bounds.Top + sibling.Value.PreferredDockSize.Height + this.splitterWidth;
				otherSibling.Value.Bounds = new Rectangle(parentList.Bounds.Left, nextTop, parentList.Bounds.Width, otherSibling.Value.PreferredDockSize.Height);

				this.AddSplitter(node.Parent, Orientation.Horizontal, new Rectangle(sibling.Value.Bounds.Left, otherSibling.Value.Bounds.Top - this.splitterWidth, sibling.Value.Bounds.Width, this.splitterWidth));
			}

			// Leaves are shown, and inner nodes recurse through their first child so that their
			// own two children are laid out.
			if (sibling.IsLeaf)
				this.ShowPresenter(sibling);
			else
				this.BuildLayout(sibling.Left != null ? sibling.Left : sibling.Right);

			if (otherSibling.IsLeaf)
				this.ShowPresenter(otherSibling);
			else
				this.BuildLayout(otherSibling.Left != null ? otherSibling.Left : otherSibling.Right);
		}

		/// <summary>
		/// Returns 25 (MIN_DOCK_SIZE / 2) whatever node or orientation is passed.
		/// </summary>
		private int GetMinSum(BinaryNode<LayoutList> node, Orientation orientation)
		{
			return MIN_DOCK_SIZE / 2;
		}

		/// <summary>
		/// Checks whether either child contains LayoutEventArgs.AffectedControl as an IDockable. If
		/// one does, has a presenter and the control has a non-empty size, that child keeps its
		/// preferred size and the other gets what remains of the parent's PreferredDockSize minus
		/// the splitter. Returns false when neither child qualifies, so BuildLayout falls back to
		/// CalcSize.
		/// </summary>
		private bool ResizeFromAffected(BinaryNode<LayoutList> leadNode, BinaryNode<LayoutList> followNode, Orientation orientation)
		{
			BinaryNode<LayoutList> affected = null;
			BinaryNode<LayoutList> other = null;

			if (leadNode.Value.Contains(this.args.AffectedControl as IDockable))
			{
				affected = leadNode;
				other = followNode;
			}
			else if (followNode.Value.Contains(this.args.AffectedControl as IDockable))
			{
				affected = followNode;
				other = leadNode;
			}

			if (affected != null && affected.Value.LayoutPresenter != null && !this.args.AffectedControl.Size.IsEmpty)
			{
				if (orientation == Orientation.Horizontal)
				{
					// With a parent preferred width of 400 and splitter 4: an affected width of
					// 300 passes (300 + 25 + 4 ≤ 400) and the other child gets 96. An affected
					// width of 390 fails, so the other child gets 25 and the affected child
					// shrinks to 400 - 29 = 371.
					if (affected.Value.PreferredDockSize.Width + this.GetMinSum(other, orientation) + this.splitterWidth <= affected.Parent.Value.PreferredDockSize.Width)
						other.Value.PreferredDockSize = new Size(affected.Parent.Value.PreferredDockSize.Width - (affected.Value.PreferredDockSize.Width + this.splitterWidth), other.Value.PreferredDockSize.Height);
					else
					{
						other.Value.PreferredDockSize = new Size(this.GetMinSum(other, orientation), other.Value.PreferredDockSize.Height);
						affected.Value.PreferredDockSize = new Size(affected.Parent.Value.PreferredDockSize.Width - (other.Value.PreferredDockSize.Width + this.splitterWidth), affected.Value.PreferredDockSize.Height);
					}
				}
				else
				{
					if (affected.Value.PreferredDockSize.Height + this.GetMinSum(other, orientation) + this.splitterWidth <= affected.Parent.Value.PreferredDockSize.Height)
						other.Value.PreferredDockSize = new Size(other.Value.PreferredDockSize.Width, affected.Parent.Value.PreferredDockSize.Height - (affected.Value.PreferredDockSize.Height + this.splitterWidth));
					else
					{
						other.Value.PreferredDockSize = new Size(other.Value.PreferredDockSize.Width, this.GetMinSum(other, orientation));
						affected.Value.PreferredDockSize = new Size(affected.Value.PreferredDockSize.Width, affected.Parent.Value.PreferredDockSize.Height - (other.Value.PreferredDockSize.Height + this.splitterWidth));
					}
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns true when it fully handled the parent, which makes BuildLayout return, and false
		/// only when the parent has two children that are both marked BuildList. A null node also
		/// returns true.
		/// </summary>
		private bool BuildToParentBounds(BinaryNode<LayoutList> node, LayoutList parentList)
		{
			if (node == null)
				return true;

			// With a single child, that child takes the parent's whole bounds. A leaf is shown or
			// hidden according to its BuildList, and an inner node is recursed into.
			if (node.Parent.Left == null || node.Parent.Right == null)
			{
				BinaryNode<LayoutList> leaf = node.Parent.Left != null ? node.Parent.Left : node.Parent.Right;
				leaf.Value.Bounds = parentList.Bounds;
				if (leaf.IsLeaf)
				{
					if (leaf.Value.BuildList)
						this.ShowPresenter(leaf);
					else
						this.HidePresenter(leaf);
				}
				else
					this.BuildLayout(leaf.Left != null ? leaf.Left : leaf.Right);
				return true;
			}
			else if (!node.Parent.Left.Value.BuildList && !node.Parent.Right.Value.BuildList)
			{
				if (node.Parent.Left.Value.LayoutPresenter != null)
				{
					this.HidePresenter(node.Parent.Left);
				}
				if (node.Parent.Right.Value.LayoutPresenter != null)
				{
					this.HidePresenter(node.Parent.Right);
				}
				if (node.Parent.Parent != null)
				{
					node.Parent.Value.BuildList = false;
					if (node.Parent.Parent.Left == node.Parent)
					{
						this.BuildToParentBounds(node.Parent.Parent.Right, node.Parent.Parent.Value);
					}
					else
					{
						this.BuildToParentBounds(node.Parent.Parent.Left, node.Parent.Parent.Value);
					}
				}

				return true;
			}
			else if (!node.Parent.Left.Value.BuildList)
			{
				if (node.Parent.Left.Value.LayoutPresenter != null)
				{
					this.HidePresenter(node.Parent.Left);
				}

				BinaryNode<LayoutList> leaf = node.Parent.Right;

				leaf.Value.Bounds = node.Parent.Value.Bounds;
				node.Parent.Value.BuildList = true;

				if (leaf.IsLeaf)
					this.ShowPresenter(leaf);
				else
					this.BuildLayout(leaf.Left != null ? leaf.Left : leaf.Right);

				return true;
			}
			else if (!node.Parent.Right.Value.BuildList)
			{
				if (node.Parent.Right.Value.LayoutPresenter != null)
				{
					this.HidePresenter(node.Parent.Right);
				}

				BinaryNode<LayoutList> leaf = node.Parent.Left;

				leaf.Value.Bounds = node.Parent.Value.Bounds;
				node.Parent.Value.BuildList = true;

				if (leaf.IsLeaf)
					this.ShowPresenter(leaf);
				else
					this.BuildLayout(leaf.Left != null ? leaf.Left : leaf.Right);

				return true;
			}

			return false;
		}

		/// <summary>
		/// Marks the leaf visible and built and creates its presenter on first use:
		/// DocumentPresenterControl for TabbedDocument, otherwise DockPresenterControl. On every
		/// call the presenter is then resized to the leaf's bounds, refreshed through Perform and
		/// made visible, and the active element is fitted inside it.
		/// </summary>
		private void ShowPresenter(BinaryNode<LayoutList> node)
		{
			node.Value.Visible = true;
			node.Value.BuildList = true;

			if (node.Value.LayoutPresenter == null)
			{
				RadControl ctrl;
				if (node.Value.DockState == DockState.TabbedDocument)
				{
					ctrl = new DocumentPresenterControl();
				}
				else
				{
					ctrl = new DockPresenterControl();
				}
                // The manager set through SetDockManager must be a DockingManager, because its
                // ThemeName is read for each new presenter.
                ctrl.ThemeName = (this.manager as DockingManager).ThemeName; 
				ISupportDockingInternal layoutSupport = ctrl as ISupportDockingInternal;
				if (layoutSupport != null)
				{
					layoutSupport.SetDockingSite(this.site);
					layoutSupport.SetDockManager(this.manager);
				}
				// The presenter is added to the dock site inside BeginInit and EndInit and is
				// initialized with the LayoutList only after that.
				ctrl.BeginInit();
				this.dockContainer.Controls.Add(ctrl);				
				ctrl.EndInit();

				if (node.Value.DockState == DockState.TabbedDocument)
				{
					(ctrl as DocumentPresenterControl).DocumentPresenterElement.Initialize(node.Value);
				}
				else
				{
					(ctrl as DockPresenterControl).DockPresenterElement.Initialize(node.Value);
				}				

				// The presenter is stored on the list, so later passes reuse it instead of
				// creating another one.
				node.Value.LayoutPresenter = ctrl as ILayoutPresenter;
			}

			node.Value.LayoutPresenter.Bounds = node.Value.Bounds;
			if (node.Value.LayoutPresenter is DockPresenterControl)
			{
				(node.Value.LayoutPresenter as DockPresenterControl).DockPresenterElement.Perform(node.Value);
			}
			else if (node.Value.LayoutPresenter is DocumentPresenterControl)
			{
				(node.Value.LayoutPresenter as DocumentPresenterControl).DocumentPresenterElement.Perform(node.Value, false);
			}

			// Non-document presenters have their caption set to the pinned state every pass.
			if (node.Value.DockState != DockState.TabbedDocument)
			{
				(node.Value.LayoutPresenter as DockPresenterControl).DockPresenterElement.CaptionElement.SetPinnedStateSafe(true);
			}

			node.Value.LayoutPresenter.Visible = true;
			Control activatedControl = node.Value.ActiveElement as Control;

			// The active element, when it is a Control, gets its DockPosition recomputed from its
			// place in the tree, is brought to front and is fitted to the presenter's client area.
			if (activatedControl != null)
			{
				node.Value.DockPosition = this.FixPosition(node);
				activatedControl.BringToFront();
				Rectangle clientBounds;
				if (node.Value.DockState == DockState.TabbedDocument)
				{
					clientBounds = (node.Value.LayoutPresenter as DocumentPresenterControl).DocumentPresenterElement.PresenterClientBounds;
				}
				else
				{
					clientBounds = (node.Value.LayoutPresenter as DockPresenterControl).DockPresenterElement.PresenterClientBounds;
				}
				// Bounds are only assigned for a positive client area. A collapsed presenter
				// leaves the control at its last bounds but hides it.
				if (clientBounds.Width > 0 && clientBounds.Height > 0)
				{
					activatedControl.Bounds = clientBounds;
				}
				activatedControl.Visible = clientBounds.Width > 0 && clientBounds.Height > 0;
			}
		}

		/// <summary>
		/// Hiding only makes the presenter invisible; it stays in the site's Controls and on the
		/// node, so ShowPresenter can reuse it.
		/// </summary>
		private void HidePresenter(BinaryNode<LayoutList> node)
		{
			if (node != null && node.Value.LayoutPresenter != null)
			{
				Control ctrl = node.Value.LayoutPresenter as Control;
				if (ctrl != null)
				{
					ctrl.Visible = false;
				}
			}
		}

		/// <summary>
		/// Derives the position from the node's place under its parent. The left child of a
		/// horizontal parent gives Left and the right child gives Right; a vertical parent gives
		/// Top or Bottom; a node without a parent gives Default.
		/// </summary>
		private DockPosition FixPosition(BinaryNode<LayoutList> node)
		{
			DockPosition position = DockPosition.Default;
			if (node.Parent != null)
			{
				if (node.Parent.Value.Orientation == Orientation.Horizontal)
				{
					if (node.Parent.Left == node)
						position = DockPosition.Left;
					else
						position = DockPosition.Right;
				}
				else
				{
					if (node.Parent.Left == node)
						position = DockPosition.Top;
					else
						position = DockPosition.Bottom;
				}
			}
			return position;
		}

		private void AddSplitter(BinaryNode<LayoutList> node, Orientation orientation, Rectangle bounds)
		{
			// The splitter records its parent node, orientation and rectangle in
			// DockSite.Splitters, which Layout empties at the start of every pass.
			DockSite.Splitter splitter = new DockSite.Splitter();
			splitter.SplitNode = node;
			splitter.Orientation = orientation;
			splitter.Rectangle = bounds;
			this.dockContainer.Splitters.Add(splitter);
		}

		/// <summary>
		/// Rescales left and right so they add up to length while keeping their ratio; when they
		/// already add up to it, they are left unchanged. For example, length 496 with 100 and 300
		/// gives 25%, so left becomes 124 and right 372. Truncation always moves the lost fraction
		/// to right.
		/// </summary>
		private void CalcSize(int length, ref int left, ref int right)
		{
			int current = left + right;
			if (length == current)
				return;

			double leftPercent = ((double)left / (double)current) * 100.0d;
			left = (int)((length * leftPercent) / 100.0d);

			right = length - left;
		}

		#endregion

		public override string ToString()
		{
			return base.ToString();
		}

		#region ISupportDockingInternal Members

		/// <summary>
		/// The manager is handed to every presenter created afterwards, and ShowPresenter reads its
		/// theme.
		/// </summary>
		public void SetDockManager(IDockManager manager)
		{
			this.manager = manager;
		}

		/// <summary>
		/// The site is handed to every presenter created afterwards.
		/// </summary>
		public void SetDockingSite(IDockingSite site)
		{
			this.site = site;
		}

		/// <summary>
		/// The remaining interface members have no effect here, and RaiseClosing always reports
		/// false.
		/// </summary>
		public void SetState(DockState state)
		{
		}

		public void RaiseActivated(object sender, EventArgs e)
		{
		}

		public void RaiseDeactivated(object sender, EventArgs e)
		{
		}

		public bool RaiseClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			return false;
		}

		public void RaiseClosed(object sender, EventArgs e)
		{
		}

		#endregion
	}
}
