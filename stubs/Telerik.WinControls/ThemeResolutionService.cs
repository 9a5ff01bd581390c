// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
using System.Collections.Generic;

namespace Telerik.WinControls
{
    /// <summary>
    /// Records theme registrations; the stand-in applies no themes.
    /// </summary>
    public static class ThemeResolutionService
    {
        private static readonly List<string> registeredThemes = new List<string>();

        public static void RegisterThemeFromStorage(ThemeStorageType storageType, string location)
        {
            lock (registeredThemes)
            {
                registeredThemes.Add(storageType + ":" + location);
            }
        }
    }
}
