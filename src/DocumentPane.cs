/*
 * Implements a docking window of document type that can be linked to an MDI child form. Activate
 * makes the pane the active element of its presenter, focuses it and activates the linked child
 * form on the parent form. The DockState setter turns requested state changes into calls on the
 * docking manager. The Text setter also renames and re-lays out the pane's document tab.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Permissions;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using Telerik.WinControls;
using Telerik.WinControls.Layouts;
using Telerik.WinControls.Docking;
using System.Reflection;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.Docking
{    
    [ToolboxItem(false)]
    [Designer("System.Windows.Forms.Design.UserControlDocumentDesigner, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.ComponentModel.Design.IRootDesigner))]
    [Designer("Telerik.WinControls.Docking.Design.LayoutElementDesigner, Telerik.WinControls.UI.Design, Version=2010.2.10.0713, Culture=neutral, PublicKeyToken=bf4391287131aaeb")]
    public class DocumentPane : DockWindow
    {
        /// <summary>
        /// MDI child form linked to this pane, set only through MdiChildInternal; the public
        /// MdiChild is read-only.
        /// </summary>
        Form mdiChild;

        static DocumentPane()
        {
        }

        public DocumentPane()
        {
            this.BackColor = SystemColors.ControlDark;
            this.text = "Document";
        }

        public override void Activate()
        {
            // When the manager is a DockingManager with ProcessEvents off, activation stops here
            // and OnActivated is not raised.
            if (this.manager != null && this.manager is DockingManager)
            {
                if (!((DockingManager)this.manager).ProcessEvents)
                {
                    return;
                }
                // An auto-hidden pane is first activated through the manager.
                if (this.DockState == DockState.AutoHide)
                {
                    ((DockingManager)this.manager).ActivateContent(this);
                }
            }
            if (this.DefaultPresenter != null)
            {
                // The pane becomes the presenter's active element before the presenter is
                // activated, and the presenter is then passed to the dock site's Deactivate.
                this.DefaultPresenter.LayoutList.ActiveElement = this;
                this.DefaultPresenter.Activate();
                DockSite dockSite = this.DockingSite as DockSite;
                if (dockSite != null)
                    dockSite.Deactivate(this.DefaultPresenter, true);
            }
            this.Focus();
            //Activate the child form
            if (mdiChild != null)
            {
                Form parent = this.FindForm();
                if (parent != null && !parent.Disposing && !parent.IsDisposed)
                {
                    // Form's non-public ActivateMdiChild is found by reflection and called with
                    // the linked child. If the parent form is missing or disposing, or the method
                    // is not found, this step is skipped.
                    MethodInfo info = parent.GetType().GetMethod("ActivateMdiChild", BindingFlags.NonPublic | BindingFlags.ExactBinding | BindingFlags.Instance);
                    if (info != null)
                        info.Invoke(parent, new object[] { mdiChild });
                }
            }
            OnActivated(new EventArgs());
        }

        internal Form MdiChildInternal
        {
            get { return mdiChild; }
            set { mdiChild = value; }
        }

        [Browsable(false)]
        public Form MdiChild
        {
            get { return mdiChild; }
        }

        [Category("Docking")]
        public DockState DockState
        {
            get
            {
                return dockState;
            }
            set
            {
                // Setting the current state again is ignored, and so is Floating while in design
                // mode.
                if (dockState == value || (this.DesignMode && value == DockState.Floating))
                    return;

                // Leaving Hidden or AutoHide for Docked or Default only calls Show.
                if ((this.dockState == DockState.Hidden || this.dockState == DockState.AutoHide) &&
                    (value == DockState.Docked || value == DockState.Default))
                {
                    this.Show();
                }
                else if (dockState == DockState.Docked &&
                         (value == DockState.Hidden || value == DockState.AutoHide))
                {
                    if (this.DockManager != null)
                        this.DockManager.Hide(this, value == DockState.AutoHide);
                }
                else if (this.dockState == DockState.TabbedDocument && 
                    value == DockState.AutoHide)
                {
                    if (this.DesignMode)
                    {
                        throw new NotSupportedException("This is not valid state for tabbed document container.");
                    }
                }

                else if (this.dockState == DockState.AutoHide && 
                    value == DockState.TabbedDocument)
                {
                    if (this.DesignMode)
                    {
                        throw new NotSupportedException("This is not valid state for DocumentPane.");
                    }
                }
                else
                {
                    // The field is assigned only here, when there is no manager. In every other
                    // branch the new state is handled through manager calls.
                    if (manager == null)
                    {
                        dockState = value;
                        return;
                    }

                    switch (value)
                    {                    
                        case DockState.Floating:
                            this.DockManager.Float(this);
                            break;
                        case DockState.Docked:
                            this.DockManager.SetDock(this, this.DockPosition);
                            break;
                        // Combined flag values need no action.
                        case DockState.Floating | DockState.Docked:
                            break;
                        case DockState.Floating | DockState.TabbedDocument:                            
                            break;
                        case DockState.Docked | DockState.TabbedDocument:                            
                            break;
                        case DockState.Floating | DockState.Docked | DockState.TabbedDocument:
                            break;
                        case DockState.AutoHide:
                            this.DockManager.Hide(this, true);
                            break;
                        case DockState.Hidden:
                            this.DockManager.Hide(this);
                            break;
                        case DockState.TabbedDocument:
                            //dock to the primary document container
                            this.DockManager.PrimarySite.SetDocument(this);
                            break;
                        case DockState.Default:
                            this.DockManager.SetDock(this, this.DockPosition);
                            break;
                    }
                }
            }
        }

        [Browsable(false)]
        public override DockType DockType
        {
            get
            {
                return DockType.Document;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]              
        public override string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;

                // The matching tab is renamed only when the default presenter is a
                // DocumentPresenterControl that holds a tab for this pane. The tab strip is then
                // laid out again for that tab.
                if (DefaultPresenter != null)
                {
                    DocumentPresenterControl c = DefaultPresenter as DocumentPresenterControl;

                    if (c != null)
                    {
                        DockableTab tab = c.DocumentPresenterElement.GetTabByElement(this);
                        if (tab != null)
                        {
                            tab.Text = this.text;
                            c.DocumentPresenterElement.TabStripElement.PerformLayoutCore(tab);                            
                        }                        
                    }         
                }
            }
        }
    }
}
