using System.IO;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// Gives access to the binary resources embedded in the docking assembly.
    /// </summary>
    internal static class Resource
    {
        private const string RESOURCE_PREFIX = "Telerik.WinControls.Docking.Resources.";

        /// <summary>
        /// Gets the bytes of the cursor shown while a document is dragged.
        /// </summary>
        internal static byte[] DocumentValid
        {
            get
            {
                return GetBytes("DocumentValid.cur");
            }
        }

        private static byte[] GetBytes(string fileName)
        {
            using (Stream stream = typeof(Resource).Assembly.GetManifestResourceStream(RESOURCE_PREFIX + fileName))
            {
                if (stream == null)
                {
                    // A resource name that is not found gives null, not an exception.
                    return null;
                }

                byte[] bytes = new byte[stream.Length];
                int read = 0;
                // Read may return fewer bytes than asked, so it loops; a stream that ends early
                // leaves the rest of the array zero.
                while (read < bytes.Length)
                {
                    int count = stream.Read(bytes, read, bytes.Length - read);
                    if (count <= 0)
                    {
                        break;
                    }
                    read += count;
                }

                return bytes;
            }
        }
    }
}
