// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
namespace Telerik.WinControls
{
    /// <summary>
    /// Accepts theme registrations; the stand-in applies no themes.
    /// </summary>
    public static class ThemeResolutionService
    {
        public static void RegisterThemeFromStorage(ThemeStorageType storageType, string location)
        {
        }
    }
}
