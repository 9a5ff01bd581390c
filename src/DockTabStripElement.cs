/*
 * Tab strip element that swallows mouse-down: the override neither acts nor calls the base.
 */
using Telerik.WinControls.UI;
using System.Windows.Forms;

namespace Telerik.WinControls.Docking
{
    class DockTabStripElement : RadTabStripElement
    {
        public DockTabStripElement()
        { 
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
        }
    }
}
