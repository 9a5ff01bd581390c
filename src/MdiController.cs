using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// Implements all necessary logic for MdiParent processing.
    /// </summary>
    internal class MdiController : IDisposable, ISupportInitialize
    {
        Form form;
        MdiClient mdiClient;
        DockingManager manager;
        Rectangle prevRect;
        bool tdiContainer = true;

        /// <summary>
        /// Controls if MDI Child docking is TDI style (tab page container).
        ///     <para>True when MDI Child always docks to the DockingManager surface</para>
        ///     <para>False when MDI Child can be never docked to the DockingManager surface</para>
        /// </summary>
        public bool IsTdiContainer
        {
            get { return tdiContainer; }
            set { tdiContainer = value; }
        }

        /// <summary>
        /// Gets the MdiClient used by the current MdiParent form.
        /// </summary>
        public MdiClient MdiClient
        {
            get { return mdiClient; }
        }

        /// <summary>
        /// Hides the MdiClient inside of the MdiParent Form.
        /// </summary>
        public void HideMdiClient()
        {
            this.prevRect = mdiClient.Bounds; //Set the next posssible state
            // The client is shrunk to zero rather than hidden; IsVisible treats these zero bounds
            // as hidden.
            mdiClient.SetBounds(0, 0, 0, 0); //PostionControl out of the screen
        }

        /// <summary>
        /// Gets whether the current MdiClient is visible.
        /// </summary>
        public bool IsVisible
        {
            // Rectangle.IsEmpty is true only when location and size are all zero, which is what
            // HideMdiClient sets.
            get { return !mdiClient.Bounds.IsEmpty; }
        }

        /// <summary>
        /// Shows the MdiClient inside of the MdiParent Form.
        /// </summary>
        public void ShowMdiClient()
        {
            // SetBounds is skipped when the stored bounds are already applied.
            if (prevRect != mdiClient.Bounds)
            {
                mdiClient.SetBounds(prevRect.Left, prevRect.Top, prevRect.Width, prevRect.Height);
            }
        }

        #region [Ctor]
        /// <summary>
        /// Builds new instance of this controller.
        /// </summary>
        /// <param name="manager"></param>
        public MdiController(DockingManager manager)
        {
            this.manager = manager;
            UnWireEvents();
            // FindForm returns null while the manager is not yet on a form; EndInit looks again in
            // that case.
            form = this.manager.FindForm();
            WireEvents();
            InitMdiClient();
        }

        /// <summary>
        /// Initialized the MdiClient from the MdiParent form.
        /// </summary>
        private void InitMdiClient()
        {
            if (form != null)
            {
                // Only the first MdiClient is taken; a form that is not an MDI container has none,
                // and mdiClient stays null.
                for (int i = 0; i < form.Controls.Count; i++)
                    if (form.Controls[i] is MdiClient)
                    {
                        mdiClient = (MdiClient)form.Controls[i];
                        break;
                    }
            }

            if (mdiClient != null)
            {
                // A docked control has its bounds set by layout, so docking is turned off to keep
                // the zero bounds and later explicit bounds in force.
                mdiClient.Dock = DockStyle.None;
                HideMdiClient();
            }
        }

        /// <summary>
        /// Removes all hooks to events.
        /// </summary>
        private void UnWireEvents()
        {
            if (form != null)
            {
                form.MdiChildActivate -= new EventHandler(form_MdiChildActivate);

                form.ControlAdded -= new ControlEventHandler(form_ControlAdded);
                form.ControlRemoved -= new ControlEventHandler(form_ControlRemoved);
            }
        }

        /// <summary>
        /// Hooks up the useful events.
        /// </summary>
        private void WireEvents()
        {
            if (form != null)
            {
                form.MdiChildActivate += new EventHandler(form_MdiChildActivate);

                form.ControlAdded += new ControlEventHandler(form_ControlAdded);
                form.ControlRemoved += new ControlEventHandler(form_ControlRemoved);
            }
        }

        void form_ControlRemoved(object sender, ControlEventArgs e)
        {
            
        }

        void form_ControlAdded(object sender, ControlEventArgs e)
        {
        }

        /// <summary>
        /// Process the logic for MdiChild mirroring as a Document window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void form_MdiChildActivate(object sender, EventArgs e)
        {
            // ActiveMdiChild is null when no child is active; the manager is then not notified.
            Form mdiChild = this.form.ActiveMdiChild;
            if (mdiChild != null)
                manager.OnMdiChildActivateInternal(mdiChild, e);

            // A child already mirrored by a DocumentPane gets no second pane.
            for (int i = 0; i < manager.Documents.Count; i++)
            {
                if (manager.Documents[i] is DocumentPane && ((DocumentPane)manager.Documents[i]).MdiChildInternal == mdiChild)
                    return;
            }

            if (mdiChild != null && !mdiChild.IsDisposed)
            {
                // Borderless and filled, the child's look merges into the document window.
                mdiChild.FormBorderStyle = FormBorderStyle.None;
                mdiChild.Dock = DockStyle.Fill;

                DocumentPane documentPane = new DocumentPane();
                documentPane.Text = mdiChild.Text;
                manager.SetDocument(documentPane);
                documentPane.MdiChildInternal = mdiChild;

                //Reparent the form to the document content...
                if (this.tdiContainer) //...for TDI docking style
                {
                    // Adding a control to a new parent removes it from mdiChild.Controls, so index
                    // 0 is always the next one and the loop ends once the child is empty.
                    while (mdiChild.Controls.Count > 0)
                        documentPane.Controls.Add(mdiChild.Controls[0]);
                }//...for MDI docking style
                else
                {
                    // The presenter bounds shifted by the manager's location place the MdiClient
                    // over the document area. Example: bounds (10,30,400,300) with the manager at
                    // (5,60) give (15,90,400,300).
                    Rectangle mdiClientRectangle = documentPane.DefaultPresenter.PresenterClientBounds;
                    mdiClientRectangle.Offset(manager.Left, manager.Top);
                    mdiClient.Bounds = mdiClientRectangle;
                    mdiClient.BringToFront();
                }
            }
        }
        #endregion

        #region [Methods]
        /// <summary>
        /// Disposes this controller and all the associated resourses.
        /// </summary>
        public void Dispose()
        {
            // The loop runs backwards because RemoveDocument shrinks Documents, and a forward loop
            // would skip the entry after each removal.
            for (int i = manager.Documents.Count - 1; i >= 0; i--)
            {
                if (manager.Documents[i] is DocumentPane && ((DocumentPane)manager.Documents[i]).MdiChildInternal != null)
                {
                    DocumentPane documentPane = (DocumentPane)manager.Documents[i];
                    //The controls moved to the document go back to their form
                    while (documentPane.Controls.Count > 0)
                        documentPane.MdiChildInternal.Controls.Add(documentPane.Controls[0]);
                    manager.RemoveDocument(documentPane);
                }
            }

            // Handlers are unhooked while form is still set. After this the manager reference is
            // gone, so the controller is not used again.
            UnWireEvents();
            form = null;
            mdiClient = null;
            manager = null;
        }
        #endregion

        #region ISupportInitialize Members

        public void BeginInit()
        {
           
        }

        public void EndInit()
        {
            // Only when construction found no form; the manager may be placed on a form once
            // initialization ends.
            if (this.form == null)
            {
                // Unhooking first keeps the handlers from being attached twice to the same form.
                this.UnWireEvents();
                this.form = manager.FindForm();
                this.WireEvents();
                this.InitMdiClient();
            }
        }

        #endregion
    }
}
