// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
using System.Drawing;
using System.IO;
using System.Reflection;
using Telerik.WinControls.UI;

namespace Telerik.WinControls
{
    public static class TelerikHelper
    {
        /// <summary>
        /// A hidden RadShimControl showing the bitmap (a plain highlight-coloured shim when null).
        /// </summary>
        public static RadShimControl CreateOutlineForm1(Bitmap image)
        {
            RadShimControl form = new RadShimControl();
            if (image != null)
            {
                form.BackgroundImage = image;
                form.Size = image.Size;
            }

            return form;
        }

        /// <summary>
        /// The manifest resource stream of that name, or null.
        /// </summary>
        public static Stream GetStreamFromResource(Assembly assembly, string resourceName)
        {
            return assembly.GetManifestResourceStream(resourceName);
        }
    }
}
