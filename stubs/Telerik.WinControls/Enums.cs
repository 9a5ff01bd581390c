// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
namespace Telerik.WinControls
{
    /// <summary>
    /// How an element shows: Hidden keeps its room in the layout, Collapsed takes none.
    /// </summary>
    public enum ElementVisibility
    {
        Visible,
        Hidden,
        Collapsed
    }

    /// <summary>
    /// How a layout sizes an element: FitToAvailableSize fills the room given, Auto takes the preferred size.
    /// </summary>
    public enum RadAutoSizeMode
    {
        Default,
        Auto,
        FitToAvailableSize,
        WrapAroundChildren
    }

    /// <summary>
    /// When an item raises Click: on the button's release or on its press.
    /// </summary>
    public enum ClickMode
    {
        Release,
        Press
    }

    /// <summary>
    /// Which children GetChildren lists.
    /// </summary>
    public enum ChildrenListOptions
    {
        ShowNonVisibleItems = 1
    }

    /// <summary>
    /// How GetRegionFromBmp reads the transparent colour.
    /// </summary>
    public enum TransparencyMode
    {
        ZeroBased
    }

    /// <summary>
    /// The change a RadItemCollection reports through ItemsChanged.
    /// </summary>
    public enum ItemsChangeOperation
    {
        Inserted,
        Removed,
        Set,
        Cleared
    }

    /// <summary>
    /// Where a registered theme is stored.
    /// </summary>
    public enum ThemeStorageType
    {
        Resource,
        Assembly
    }
}
