using System;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

using Telerik.WinControls;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.Docking.LayoutPresenters
{
    /// <summary>
    /// Represents the a temporarily layout presenter implementation
    /// </summary>
    public class DockPresenterBase : RadItem, ISupportDockingInternal, ILayoutPresenter
    {
        #region Fields

        /// <summary>
        /// Stores a .NET Component implementing IDockManager instance
        /// </summary>
        private IDockManager manager;

        /// <summary>
        /// Stores a .NET Control implementing IDockingSite instance
        /// </summary>
        private IDockingSite site;

        /// <summary>
        /// Stores a FillPrimitive instance which wraps visual implementation of the presenter background
        /// </summary>
        private FillPrimitive background;

        /// <summary>
        /// Stores a BorderPrimitive instance which wraps visual implementation of the presenter border
        /// </summary>
        private BorderPrimitive border;

        /// <summary>
        /// Stores a DockingTabStripElement instance wich wraps visual implementation of the DockingTabStrip;
        /// </summary>
        private DockingTabStripElement tabStripElement;

        private LayoutList list = null;

        /// <summary>
        /// Stores instance of the currently active IDockable element.
        /// </summary>
        private IDockable active;

        /// <summary>
        /// Stores a DockContentPrimitive instance which wrap visual implementation of the element hosting the content.
        /// </summary>
        private DockContentPrimitive contentPrimitive;

        private bool isActive = false;
        #endregion

        #region Inheritance Hierarchy
        /// <summary>
        /// Create child element collection
        /// </summary>
        protected override void CreateChildElements()
        {
            // Base children are created first; background is added before border so the border
            // stays listed after the fill.
            base.CreateChildElements();

            //Instantiates tha background of the presenter
            background = new FillPrimitive();
            // The fill sizes itself around its children instead of being given a fixed size.
            background.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
            // Themes find this primitive by its Class string, so renaming it drops its theme
            // styling.
            background.Class = "DockPresenterElementFill";
            this.Children.Add(background);

            //Instantiates the border of the presenter
            border = new BorderPrimitive();
            border.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
            // Themes find the border by this Class string as well.
            border.Class = "DockPresenterElementBorder";
            this.Children.Add(border);

            //Instantiates the content primitive
            contentPrimitive = new DockContentPrimitive();
            contentPrimitive.ForeColor = Color.Transparent;
            contentPrimitive.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
            // AppWorkspace is the system colour of an MDI client area, so the docked content shows
            // the same background as a plain MDI parent.
            contentPrimitive.BackColor = SystemColors.AppWorkspace;
            //Instatiates the tabstrip primitive

            tabStripElement = new DockingTabStripElement();
        }
        #endregion

        #region ISupportDockingInternal Implementation

        /// <summary>
        /// Sets the docking manager.
        /// </summary>
        /// <param name="manager">The manager.</param>
        public void SetDockManager(IDockManager manager)
        {
            this.manager = manager;
        }

        /// <summary>
        /// Sets the docking site.
        /// </summary>
        /// <param name="site">The site.</param>
        public void SetDockingSite(IDockingSite site)
        {
            this.site = site;
        }

        /// <summary>
        /// Sets the state.
        /// </summary>
        /// <param name="state">The state.</param>
        public void SetState(DockState state)
        {
        }

        /// <summary>
        /// Raises the activated.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        public void RaiseActivated(object sender, EventArgs e)
        {
            // Activation is skipped only when the same element is already stored as active and the
            // presenter reports itself active.
            if (this.active != sender || IsActive == false)
            {
                ISupportDockingInternal dockable = sender as ISupportDockingInternal;
                if (dockable != null)
                {
                    // The element is passed as its own sender, so it raises its own Activated for
                    // itself.
                    dockable.RaiseActivated(dockable, e);
                }

                // The stored element is replaced even when the sender cannot take the call above,
                // and it becomes null when the sender is not an IDockable.
                this.active = sender as IDockable;
            }
           
        }

        /// <summary>
        /// Raises the deactivated.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        public void RaiseDeactivated(object sender, EventArgs e)
        {
            // Deactivation is forwarded every time and leaves the stored active element unchanged.
            ISupportDockingInternal dockable = sender as ISupportDockingInternal;
            if (dockable != null)
            {
                dockable.RaiseDeactivated(dockable, e);
            }
        }

        /// <summary>
        /// Raises the closing.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="T:System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        /// <returns></returns>
        public bool RaiseClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Always reports false and leaves e.Cancel as it was.
            return false;
        }

        /// <summary>
        /// Raises the closed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        public void RaiseClosed(object sender, EventArgs e)
        {
            
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the presenter client bounds.
        /// </summary>
        public Rectangle PresenterClientBounds
        {
            get
            {
                // The content rectangle is first taken in the coordinates of the control hosting
                // the element tree.
                Rectangle contentRectangle = new Rectangle(this.ContentPrimitive.LocationToControl(), this.ContentPrimitive.Size);

                // Without a tree or a live parent there is nothing to convert into, so
                // Rectangle.Empty is returned. A disposed or disposing parent is treated the same
                // way.
                if ((ElementTree != null) &&
                    (ElementTree.Control.Parent != null) &&
                    !ElementTree.Control.Parent.IsDisposed &&
                    !ElementTree.Control.Parent.Disposing)
                {
                    // Converting through screen coordinates moves the rectangle from the host's
                    // client space to the parent's. Example: content at (4,24) in a host placed at
                    // (100,50) inside its parent gives (104,74).
                    Rectangle result = ElementTree.Control.RectangleToScreen(contentRectangle);
                    return ElementTree.Control.Parent.RectangleToClient(result);
                }
                else
                {
                    return Rectangle.Empty;
                }

            }
        }

        /// <summary>
        /// Same rectangle as PresenterClientBounds but left in the hosting control's coordinates,
        /// so it needs no parent.
        /// </summary>
        public Rectangle PresenterClientRectangle
        {
            get
            {
                return new Rectangle(this.ContentPrimitive.LocationToControl(), this.ContentPrimitive.Size);
            }
        }

        /// <summary>
        /// Gets or sets the layout list.
        /// </summary>
        /// <value>The layout list.</value>
        public LayoutList LayoutList
        {
            get
            {
                return list;
            }
            set
            {
                list = value;
            }
        }

        /// <summary>
        /// Gets the container control
        /// </summary>
        public object LayoutPresenterSite
        {
            get
            {
                // Null when the element is not in a tree; the returned parent may itself be null.
                if (ElementTree != null)
                {
                    return ElementTree.Control.Parent;
                }
                return null;
            }
        }

        /// <summary>
        /// Initializes the specified list.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <returns></returns>
        public bool Initialize(LayoutList list)
        {
            // Always succeeds and does not use the list argument.
            return true;
        }


        /// <summary>
        /// Clears this instance.
        /// </summary>
        /// <returns></returns>
        public bool Clear()
        {
            // Always succeeds without changing any state.
            return true;
        }

        public void Activate()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Deactivate()
        {
            throw new Exception("The method or operation is not implemented.");
        }


        public bool IsActive
        {
            get
            {
                return this.isActive;
            }
        }


        /// <summary>
        /// Gets the content primitive representing the visual implementation of the area in the child forms are docked.
        /// </summary>
        internal DockContentPrimitive ContentPrimitive
        {
            get
            {
                return this.contentPrimitive;
            }
        } 
        #endregion

    }
}
