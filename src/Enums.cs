using System;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// The states a dockable window can be in.
    /// </summary>
    [Flags]
    public enum DockState
    {
        /// <summary>
        /// Zero means no flag is set. With [Flags], HasFlag(Default) is true for every value, so
        /// test this member with == instead.
        /// </summary>
        Default = 0,
        Floating = 1,
        Docked = 2,
        TabbedDocument = 4,
        AutoHide = 8,
        Hidden = 16,
        /// <summary>
        /// Each value is its own bit, so states can be combined; a combined value no longer equals
        /// any single member.
        /// </summary>
        Undocked = 32
    }

    /// <summary>
    /// The side of a host a dockable window is docked to.
    /// </summary>
    public enum DockPosition
    {
        /// <summary>
        /// Default is 0, the value of an unset field. LayoutList starts both DockPosition and
        /// HidePosition here.
        /// </summary>
        Default,
        Left,
        Right,
        Top,
        Bottom,
        Fill
    }

    /// <summary>
    /// The kind of a dockable window.
    /// </summary>
    public enum DockType
    {
        ToolWindow,
        Document
    }

    /// <summary>
    /// The kind of a docking site.
    /// </summary>
    public enum DockingSiteType
    {
        PrimarySite,
        FloatingContainerSite
    }

    /// <summary>
    /// How many presenters a docking site shows and how they are arranged.
    /// </summary>
    public enum SiteComplexity
    {
        Plain,
        ComplexMultiple,
        ComplexPlanar
    }

    /// <summary>
    /// The kind of change made to a layout list.
    /// </summary>
    public enum LayoutListChangeType
    {
        Add,
        AddRange,
        Insert,
        Remove,
        RemoveAt,
        /// <summary>
        /// LayoutList raises this kind when ActiveElement changes to a non-null window, with the
        /// window in Context[0].
        /// </summary>
        ActiveElement,
        Clear
    }

    /// <summary>
    /// The mode in which the context menu of a tabbed document is shown.
    /// </summary>
    public enum TdiContextMenuMode
    {
        TabContext,
        DropContext
    }

    /// <summary>
    /// The docking guides to show while dragging.
    /// </summary>
    [Flags]
    public enum DockingGuidesType
    {
        NoGuides = 0,
        HostGuides = 1,
        TargetGuides = 2,
        /// <summary>
        /// This equals 3, both bits set. Test each bit with &amp; to accept either guide alone.
        /// </summary>
        HostAndTargetGuides = HostGuides | TargetGuides
    }

    /// <summary>
    /// The position of a docking guide.
    /// </summary>
    public enum DockingGuidesPosition
    {
        Left,
        Right,
        Top,
        Bottom,
        Center
    }

    /// <summary>
    /// The way the dragged window is hinted while dragging.
    /// </summary>
    public enum DockingHintsType
    {
        Default,
        HalftoneFrame,
        ReversibleFrame,
        ReversibleRectangle,
        TranslucentColorRectangle,
        TranslucentGhostRectangle
    }

    /// <summary>
    /// The animation used to show and hide an auto-hidden window.
    /// </summary>
    public enum AnimationType
    {
        Slide,
        ExpandCollapse,
        Roll,
        Blend
    }
}

namespace Telerik.WinControls.Docking.Enumerations
{
    /// <summary>
    /// The commands the context menu of a tabbed document offers.
    /// </summary>
    [Flags]
    public enum TabbedDocumentContextCommandTypes
    {
        /// <summary>
        /// There is no zero member, so an empty set has no name and ToString gives "0".
        /// </summary>
        Close = 1,
        CloseAllButThis = 2,
        ToolWindowCommands = 4,
        NewHorizontalTabGroup = 8,
        NewVerticalTabGroup = 16,
        MoveToPreviousTabGroup = 32,
        MoveToNextTabGroup = 64
    }
}
