using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// A window (or a whole presenter's list of windows) the docking manager can dock, float and hide.
    /// </summary>
    public interface IDockable
    {
        /// <summary>
        /// For a LayoutList this is the site the list itself was given, not one taken from its
        /// windows.
        /// </summary>
        IDockingSite DockingSite { get; }

        IDockManager DockManager { get; }

        /// <summary>
        /// A [Flags] value; callers compare it to single states with ==, so a combined state
        /// matches none of them.
        /// </summary>
        DockState DockState { get; set; }

        DockPosition DockPosition { get; set; }

        DockType DockType { get; }

        string Text { get; }

        Image Image { get; }

        /// <summary>
        /// LayoutList makes a new Guid for each instance, so a rebuilt list gets a different ID.
        /// </summary>
        Guid ID { get; }

        string Description { get; }

        /// <summary>
        /// LayoutList returns Size.Empty, having no float size of its own.
        /// </summary>
        Size PreferredFloatSize { get; }

        /// <summary>
        /// For a LayoutList this is the presenter showing that list.
        /// </summary>
        ILayoutPresenter DefaultPresenter { get; }

        void Activate();
    }

    /// <summary>
    /// The docking manager as seen by the windows, presenters and sites.
    /// </summary>
    public interface IDockManager
    {
        /// <summary>
        /// Getters only; the manager decides these, and windows, presenters and sites can only read
        /// them.
        /// </summary>
        bool AllowDrag { get; }

        bool AllowDocking { get; }

        bool AllowFloating { get; }

        bool AllowHiding { get; }

        IDragManager DragManager { get; }

        IDockingSite PrimarySite { get; }

        /// <summary>
        /// Handlers get DockingChangedEventArgs with both the new and the old state.
        /// </summary>
        event DockingChangedEventHandler DockingStateChanged;

        void SetDock(IDockable dockable, DockPosition dockPosition);

        void SetDock(IDockable dockable, IDockable host, DockPosition dockPosition);

        void Float(IDockable dockable);

        void Hide(IDockable dockable);

        void Hide(IDockable dockable, bool autoHide);

        void Show(IDockable dockable);
    }

    /// <summary>
    /// A control that lays out dockable windows.
    /// </summary>
    public interface IDockingSite
    {
        DockingSiteType DockingSiteType { get; }

        /// <summary>
        /// FloatContainer hands out its DockSite as this interface, so the host is a control inside
        /// that form.
        /// </summary>
        Control Host { get; }

        Form HostForm { get; }

        IDockable Active { get; }

        /// <summary>
        /// FloatContainer closes once this count drops to zero after having held a window, and
        /// hides while every window in it is Hidden.
        /// </summary>
        DockableWindowCollection ManagedDockables { get; }

        void SetDock(IDockable dockable, DockPosition dockPosition);

        void SetDock(IDockable dockable, IDockable host, DockPosition dockPosition);

        void SetDocument(IDockable dockable);

        void Show(IDockable dockable);

        void Hide(IDockable dockable);

        void Hide(IDockable dockable, bool autoHide);

        void Remove(IDockable dockable);

        /// <summary>
        /// Leaves of the tree are the windows of one presenter; inner nodes hold the split between
        /// their children.
        /// </summary>
        void LoadState(BinaryNode<LayoutList> root);
    }

    /// <summary>
    /// A presenter showing the windows of one layout list.
    /// </summary>
    public interface ILayoutPresenter
    {
        Rectangle PresenterClientBounds { get; }

        Rectangle PresenterClientRectangle { get; }

        LayoutList LayoutList { get; }

        object LayoutPresenterSite { get; }

        bool IsActive { get; }

        Rectangle Bounds { get; set; }

        bool Visible { get; set; }

        bool Initialize(LayoutList list);

        bool Clear();

        void Activate();

        void Deactivate();
    }

    /// <summary>
    /// Internal notifications the docking engine sends to windows and presenters.
    /// </summary>
    public interface ISupportDockingInternal
    {
        void SetDockManager(IDockManager manager);

        void SetDockingSite(IDockingSite site);

        void SetState(DockState state);

        void RaiseActivated(object sender, EventArgs e);

        void RaiseDeactivated(object sender, EventArgs e);

        bool RaiseClosing(object sender, CancelEventArgs e);

        void RaiseClosed(object sender, EventArgs e);
    }

    /// <summary>
    /// The parts of a tool window presenter a window can show or hide.
    /// </summary>
    public interface IToolWindowLayoutController
    {
        bool CaptionVisible { get; }

        bool TabStripVisible { get; }

        bool CloseButtonVisible { get; }

        bool HideButtonVisible { get; }

        bool DropDownButtonVisible { get; }
    }

    /// <summary>
    /// Marks an object that controls its own layout.
    /// </summary>
    public interface ILayoutController
    {
    }

    /// <summary>
    /// An object that can be dragged by a drag manager.
    /// </summary>
    public interface IDraggable
    {
        /// <summary>
        /// LayoutList gives screen coordinates when its presenter is a Control with a parent, and
        /// its layout bounds otherwise.
        /// </summary>
        Rectangle DragableFrame { get; }

        /// <summary>
        /// LayoutList does nothing in this call or in OnDragEnded.
        /// </summary>
        void OnDragBegan();

        void OnDragEnded();
    }

    /// <summary>
    /// Drives a drag operation.
    /// </summary>
    public interface IDragManager : IDisposable
    {
        void BeginDrag(Point mousePosition, IDraggable draggedInstance, ILayoutPresenter presenter, bool immediateDrag);
    }

    /// <summary>
    /// An object a dragged instance can be dropped on.
    /// </summary>
    public interface IDropTarget
    {
    }

    /// <summary>
    /// An object a dragged window can be docked to.
    /// </summary>
    public interface IDockTarget
    {
        IDockManager DockManager { get; }

        IDockingSite DockingSite { get; }

        DockPosition DockPosition { get; }

        DockPosition GetSuggestedDockPosition(DockPosition dockPosition);
    }
}

namespace Telerik.WinControls.Docking.Assistance
{
    /// <summary>
    /// A dialog that lets the user pick one of the managed windows.
    /// </summary>
    public interface IDockableSelector
    {
        bool IsVisible { get; }

        void SetDockingManager(IDockManager manager);

        void ShowSelector(Form owner);

        void HideSelector(bool selectWindow);

        void OnSelectNextWindow();
    }
}
