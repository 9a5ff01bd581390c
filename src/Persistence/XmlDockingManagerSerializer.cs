using System.Xml.Serialization;
using Telerik.WinControls.Docking.Persistence;

namespace Microsoft.Xml.Serialization.GeneratedAssembly
{
    /// <summary>
    /// Writes and reads an XmlDockingManager as XML.
    /// </summary>
    public sealed class XmlDockingManagerSerializer : XmlSerializer
    {
        /// <summary>
        /// XmlSerializer maps XmlDockingManager by its public members and XML attributes.
        /// </summary>
        public XmlDockingManagerSerializer()
            : base(typeof(XmlDockingManager))
        {
        }
    }
}
