using System;
using System.Collections.Generic;
using System.ComponentModel;
using Telerik.WinControls.Docking.Enumerations;

namespace Telerik.WinControls.Docking
{
    public partial class DockSite
    {
        private bool tdiContainerVisible = false;

        /// <summary>
        /// Gets the tabbed documents of this site: a new collection each call.
        /// </summary>
        [Browsable(false)]
        public DockableWindowCollection Documents
        {
            get
            {
                // Leaves are walked in GetLeaves order. A window counts by its own DockState,
                // whatever list holds it.
                DockableWindowCollection documents = new DockableWindowCollection();
                foreach (BinaryNode<LayoutList> leaf in this.GetLeaves())
                {
                    foreach (IDockable dockable in leaf.Value)
                    {
                        if (dockable.DockState == DockState.TabbedDocument)
                        {
                            documents.Add(dockable);
                        }
                    }
                }

                return documents;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDockable ActiveDocument
        {
            // Returns the visible window of the first active document list. Failing that it
            // returns the first document list's visible window, and null when no such list shows
            // one.
            get
            {
                IDockable first = null;
                foreach (BinaryNode<LayoutList> leaf in this.GetLeaves())
                {
                    if (leaf.Value.DockState != DockState.TabbedDocument)
                    {
                        continue;
                    }

                    IDockable element = this.GetVisibleElement(leaf.Value);
                    if (element == null)
                    {
                        continue;
                    }

                    if (leaf.Value.LayoutPresenter != null && leaf.Value.LayoutPresenter.IsActive)
                    {
                        return element;
                    }

                    if (first == null)
                    {
                        first = element;
                    }
                }

                return first;
            }
            set
            {
                // A null window or one not in this site's tree is ignored without error.
                if (value != null && this.FindDockable(value, this.rootNode) != null)
                {
                    value.Activate();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the document area stays in the middle of the site when it has no documents.
        /// </summary>
        public bool TdiContainerVisible
        {
            get
            {
                return this.tdiContainerVisible;
            }
            set
            {
                // The field is set before GetDocumentNode and UpdateLayout run, so both see the
                // new value.
                this.tdiContainerVisible = value;
                if (value)
                {
                    this.GetDocumentNode();
                }

                this.UpdateLayout();
            }
        }

        /// <summary>
        /// Adds a window to the tabbed documents in the middle of the site.
        /// </summary>
        public void SetDocument(IDockable dockable)
        {
            if (dockable == null)
            {
                return;
            }

            // The old state is read before detaching; it picks RememberPlace and is reported in
            // StateChanged.
            DockState oldState = dockable.DockState;
            // A false result cancels the change, and the window stays where it was.
            if (!this.RaiseStateChanging(dockable, DockState.TabbedDocument))
            {
                return;
            }

            if (oldState == DockState.Docked)
            {
                // Only a docked window has its place recorded, and this must happen before
                // DetachDockable takes it out.
                this.RememberPlace(dockable);
            }

            // Detach, attach and add run under one suspension so the site is laid out once, by the
            // explicit UpdateLayout.
            this.SuspendLayout();
            this.DetachDockable(dockable);
            this.AttachDockable(dockable, DockState.TabbedDocument, DockPosition.Default);
            this.AddToList(this.GetDocumentNode().Value, dockable);
            this.ResumeLayout(false);
            this.UpdateLayout();
            // StateChanged fires only after the window is in the document list and the layout is
            // updated.
            this.RaiseStateChanged(dockable, DockState.TabbedDocument, oldState);
        }

        /// <summary>
        /// Closes a document: its Closing event can cancel, Closed follows once it is out of the site.
        /// </summary>
        public void CloseDocument(IDockable dockable)
        {
            if (dockable == null)
            {
                return;
            }

            // A window without ISupportDockingInternal is closed with no Closing or Closed events.
            ISupportDockingInternal support = dockable as ISupportDockingInternal;
            // True from RaiseClosing means a handler cancelled; the window stays.
            if (support != null && support.RaiseClosing(dockable, new CancelEventArgs()))
            {
                return;
            }

            // Closed is raised only after the window has left the site.
            this.Remove(dockable);

            if (support != null)
            {
                support.RaiseClosed(dockable, EventArgs.Empty);
            }
        }

        public void CloseAllDocuments()
        {
            this.CloseAllDocuments(null);
        }

        public void CloseAllDocuments(IDockable except)
        {
            // Documents returns a new collection, so closing windows does not shift this snapshot.
            // A cancelled close just leaves that window open.
            DockableWindowCollection documents = this.Documents;
            for (int i = 0; i < documents.Count; i++)
            {
                // Compared by reference; a null except closes every document.
                if (documents[i] != except)
                {
                    this.CloseDocument(documents[i]);
                }
            }
        }

        /// <summary>
        /// Closes every document; removeDocumentContainer also takes the emptied document area out of the site.
        /// </summary>
        public void CloseAllDocuments(bool removeDocumentContainer)
        {
            this.CloseAllDocuments(null);
            if (!removeDocumentContainer)
            {
                return;
            }

            this.SuspendLayout();
            foreach (BinaryNode<LayoutList> leaf in this.GetLeaves())
            {
                // Only tabbed lists that are now empty go. A list whose close was cancelled keeps
                // its window and stays.
                if (leaf.Value.DockState == DockState.TabbedDocument && leaf.Value.Count == 0)
                {
                    this.DisposePresenter(leaf.Value);
                    // The fill node is never removed; it is turned back into a docked list so the
                    // site keeps its middle node.
                    if (leaf == this.fillNode)
                    {
                        leaf.Value.DockState = DockState.Docked;
                    }
                    else
                    {
                        this.RemoveNode(leaf);
                    }
                }
            }

            this.ResumeLayout(false);
            this.UpdateLayout();
        }

        /// <summary>
        /// Unlike CloseDocument, no Closing or Closed events are raised, and nothing can cancel.
        /// </summary>
        public void RemoveDocument(IDockable dockable)
        {
            this.Remove(dockable);
        }

        /// <summary>
        /// Moves a document to a new group below its own; false when it is the only document there.
        /// </summary>
        public bool NewHorizontalTabGroup(IDockable dockable)
        {
            return this.NewTabGroup(dockable, DockPosition.Bottom);
        }

        /// <summary>
        /// Moves a document to a new group right of its own; false when it is the only document there.
        /// </summary>
        public bool NewVerticalTabGroup(IDockable dockable)
        {
            return this.NewTabGroup(dockable, DockPosition.Right);
        }

        public void MoveToNextTabGroup(IDockable dockable)
        {
            this.MoveToTabGroup(dockable, 1);
        }

        public void MoveToPreviousTabGroup(IDockable dockable)
        {
            this.MoveToTabGroup(dockable, -1);
        }

        /// <summary>
        /// Gets the commands a document's tab menu offers: closing it (and the others when there are others), the
        /// tool-window states for a tool window, a new group when its group has other documents, and the moves to
        /// the groups before and after its own.
        /// </summary>
        public TabbedDocumentContextCommandTypes GetTabbedDocumentContext(IDockable dockable)
        {
            // Close is always offered, even for a window not in this site.
            TabbedDocumentContextCommandTypes commands = TabbedDocumentContextCommandTypes.Close;
            BinaryNode<LayoutList> node = this.FindDockable(dockable, this.rootNode);
            if (node == null || dockable.DockState != DockState.TabbedDocument)
            {
                return commands;
            }

            // Counts documents across all groups, not just this window's.
            if (this.Documents.Count > 1)
            {
                commands |= TabbedDocumentContextCommandTypes.CloseAllButThis;
            }

            if (dockable.DockType == DockType.ToolWindow)
            {
                commands |= TabbedDocumentContextCommandTypes.ToolWindowCommands;
            }

            // A new group is offered only when the window's own list would keep at least one other
            // document.
            if (this.CountDocuments(node.Value) > 1)
            {
                commands |= TabbedDocumentContextCommandTypes.NewHorizontalTabGroup | TabbedDocumentContextCommandTypes.NewVerticalTabGroup;
            }

            List<BinaryNode<LayoutList>> groups = this.GetTabGroups();
            // Index is -1 when the window's list is not a document group; then neither move is
            // offered.
            int index = groups.IndexOf(node);
            if (index > 0)
            {
                commands |= TabbedDocumentContextCommandTypes.MoveToPreviousTabGroup;
            }

            if (index >= 0 && index < groups.Count - 1)
            {
                commands |= TabbedDocumentContextCommandTypes.MoveToNextTabGroup;
            }

            return commands;
        }

        private bool NewTabGroup(IDockable dockable, DockPosition position)
        {
            BinaryNode<LayoutList> node = this.FindDockable(dockable, this.rootNode);
            // Fewer than two documents would leave the old group empty, so nothing moves and false
            // is returned.
            if (node == null || dockable.DockState != DockState.TabbedDocument || this.CountDocuments(node.Value) < 2)
            {
                return false;
            }

            this.SuspendLayout();
            this.RemoveFromNode(node, dockable);
            BinaryNode<LayoutList> group = new BinaryNode<LayoutList>(this.CreateList(DockState.TabbedDocument));
            this.InsertBeside(node, group, position);
            this.AddToList(group.Value, dockable);
            this.ResumeLayout(false);
            this.UpdateLayout();
            // Activated after the layout update, so the new group is already in place.
            dockable.Activate();
            return true;
        }

        /// <summary>
        /// Moves a document to the group a step before or after its own; a group left empty leaves the site.
        /// </summary>
        private void MoveToTabGroup(IDockable dockable, int step)
        {
            BinaryNode<LayoutList> node = this.FindDockable(dockable, this.rootNode);
            List<BinaryNode<LayoutList>> groups = this.GetTabGroups();
            int index = groups.IndexOf(node);
            // Steps past either end do nothing; moves never wrap around.
            if (index < 0 || dockable.DockState != DockState.TabbedDocument || index + step < 0 || index + step >= groups.Count)
            {
                return;
            }

            BinaryNode<LayoutList> target = groups[index + step];
            this.SuspendLayout();
            // When the last item of the fill node moves out, the fill node passes to the target
            // before removal, so the middle stays with a group that still holds a document. Count
            // here includes every item in the list, not only documents.
            if (node == this.fillNode && node.Value.Count == 1)
            {
                this.fillNode = target;
            }

            this.RemoveFromNode(node, dockable);
            this.AddToList(target.Value, dockable);
            this.ResumeLayout(false);
            this.UpdateLayout();
            dockable.Activate();
        }

        /// <summary>
        /// Gets the document lists showing documents, in the order of the tree (left to right, top to bottom).
        /// </summary>
        private List<BinaryNode<LayoutList>> GetTabGroups()
        {
            List<BinaryNode<LayoutList>> groups = new List<BinaryNode<LayoutList>>();
            foreach (BinaryNode<LayoutList> leaf in this.GetLeaves())
            {
                // Lists with no documents are skipped, so an empty area kept by
                // TdiContainerVisible is never a move target.
                if (leaf.Value.DockState == DockState.TabbedDocument && this.CountDocuments(leaf.Value) > 0)
                {
                    groups.Add(leaf);
                }
            }

            return groups;
        }

        private int CountDocuments(LayoutList list)
        {
            int count = 0;
            foreach (IDockable dockable in list)
            {
                if (dockable.DockState == DockState.TabbedDocument)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Gets whether an empty document area stays shown: TdiContainerVisible keeps the middle one while no document is shown.
        /// </summary>
        private bool KeepsDocumentArea(BinaryNode<LayoutList> leaf)
        {
            // Documents walks every leaf on each call, so this costs a full tree walk.
            return this.tdiContainerVisible && leaf == this.fillNode && leaf.Value.DockState == DockState.TabbedDocument && this.Documents.Count == 0;
        }
    }
}
