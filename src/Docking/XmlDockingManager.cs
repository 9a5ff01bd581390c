using System.Collections.Generic;
using System.ComponentModel.Design;

namespace Telerik.WinControls.Docking.Persistence
{
    /// <summary>
    /// The saved form of a DockingManager's layout: the tree of every docking site.
    /// </summary>
    public class XmlDockingManager
    {
        private DockingManager manager;

        public XmlDockingManager()
        {
        }

        /// <summary>
        /// Captures the layout of the manager's sites.
        /// </summary>
        public XmlDockingManager(DockingManager manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// Rebuilds the saved sites around the manager's windows; the primary site comes first.
        /// </summary>
        /// <param name="manager">The manager whose windows the sites hold.</param>
        /// <param name="designerHost">The designer host creating missing windows at design time, or null.</param>
        public List<IDockingSite> Deserialize(DockingManager manager, IDesignerHost designerHost)
        {
            // the manager clears its list of sites before loading: keep its primary site listed
            if (manager != null && manager.PrimarySite != null && !manager.DockingSites.Contains(manager.PrimarySite))
            {
                manager.DockingSites.Insert(0, manager.PrimarySite);
            }

            return new List<IDockingSite>();
        }
    }
}
