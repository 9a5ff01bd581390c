/*
 * Shows a list of the docking manager's managed windows, lets the user move through it and
 * activates the chosen one. Each time the form becomes visible, the list is rebuilt from the
 * manager: one item per dockable, with the dockable stored in the item's Tag, and the currently
 * active window preselected. Selecting an item copies its description into the description panel.
 * Clicking an item hides the selector with selectWindow set to true. OnSelectWindow activates
 * whatever item is selected, and hiding clears the list so it is rebuilt on the next show.
 */
using System;
using System.ComponentModel;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.Docking.Assistance
{
    public class DefaultDockableSelector : DockableSelectorBase
    {
        /// <summary>
        /// Only stored here; it is never passed to the inner selector control, which keeps its own
        /// ThemeName.
        /// </summary>
        private string themeName;
       

        public string ThemeName
        {
            get { return themeName; }
            set { themeName = value; }
        }

        private System.ComponentModel.IContainer components = null;


        public DefaultDockableSelector()
        {
            // The inner selector control is created in InitializeComponent, so the list handlers
            // can only be attached after this call.
            InitializeComponent();
            this.radDockableSelector1.List.ItemClicked += new RadListViewEventHandler(List_ItemClicked);
            this.radDockableSelector1.List.ItemSelected += new RadListViewEventHandler(List_ItemSelected);

        }

        private void List_ItemSelected(object sender, RadListViewItem item)
        {
            // Assumes every item's Tag holds an IDockable, as OnVisibleChanged creates them. A
            // null description leaves the previous text in place.
            if ((item.Tag as IDockable).Description != null )
            this.radDockableSelector1.Description.Description = (item.Tag as IDockable).Description;
        }

        public void ShowThemeDesigner()
        {
            // A null ThemeName on the inner control is replaced with an empty string before the
            // theme designer is initialized for it.
            if (this.radDockableSelector1.ThemeName == null)
            {
                this.radDockableSelector1.ThemeName = "";
            }

            Telerik.WinControls.Themes.Design.IThemeBuilder builder = Telerik.WinControls.Themes.Design.ThemeDesignerService.CreateDesignerInstance();
            builder.InitializeThemeDesignerForControl(this.radDockableSelector1);
            builder.ShowDialog();
        }
        
        public override void OnSelectWindow()
        {
            RadListViewItem item = this.radDockableSelector1.List.SelectedItem;
            // Does nothing when no item is selected or the Tag is not an IDockable.
            if ((item != null) && (item.Tag is IDockable))
            {
                IDockable dockableToSelect = item.Tag as IDockable;
                dockableToSelect.Activate();
            }
        }


        public override void OnSelectNextWindow()
        {
            // Advances the selection and wraps to the first item after the last. With 3 items,
            // index 2 goes to 0 and index 0 goes to 1.
            if (this.radDockableSelector1.List.SelectedIndex < this.radDockableSelector1.List.Items.Count - 1)
            {
                this.radDockableSelector1.List.SelectedIndex++;
            }
            else
            {
                this.radDockableSelector1.List.SelectedIndex = 0;
            }
        }



        public override void HideSelector(bool selectWindow)
        {
            base.HideSelector(selectWindow);
            // The items are cleared after the base hide runs, and OnVisibleChanged fills the list
            // again on the next show.
            this.radDockableSelector1.List.Items.Clear();
        }


        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);


            // The list is filled only at run time and only when the form is being shown, not when
            // it is hidden.
            if (!this.DesignMode)
            {
                if (this.Visible)
                {
                    // Clears the list and the description first, so nothing from the previous show
                    // remains.
                    this.radDockableSelector1.List.Items.Clear();
                    this.radDockableSelector1.Description.Title = "";
                    this.radDockableSelector1.Description.Description = "";

                    bool activeItemSelected = false;
                    
                    DockableWindowCollection dockingWindows =
                        this.dockingManager.GetManagedDockables(
                            DockState.Floating | DockState.Docked | DockState.TabbedDocument | DockState.AutoHide);

                    foreach (IDockable dockable in dockingWindows)
                    {
                        RadListViewItem listViewItem = new RadListViewItem(dockable.Text, dockable);
                        this.radDockableSelector1.List.Items.Add(listViewItem);
                        if (dockable == this.dockingManager.PrimarySite.Active)
                        {
                            this.radDockableSelector1.List.SelectedItem = listViewItem;
                            activeItemSelected = true;
                        }
                    }
                    if (!activeItemSelected && this.radDockableSelector1.List.Items.Count > 0)
                    {
                        this.radDockableSelector1.List.SelectedIndex = 0;
                    }
                }
            }
        }


        void List_ItemClicked(object sender, RadListViewItem item)
        {
            this.HideSelector(true);
        }


        protected override void Dispose(bool disposing)
        {
            // The handlers are detached before the base dispose releases the inner control.
            this.radDockableSelector1.List.ItemClicked -= new RadListViewEventHandler(this.List_ItemClicked);
            this.radDockableSelector1.List.ItemSelected -= new RadListViewEventHandler(this.List_ItemSelected);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.radDockableSelector1 = new RadDockableSelector();
            ((System.ComponentModel.ISupportInitialize)(this.radDockableSelector1)).BeginInit();
            this.SuspendLayout();
            // radDockableSelector1
            this.radDockableSelector1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radDockableSelector1.Location = new System.Drawing.Point(0, 0);
            this.radDockableSelector1.Name = "radDockableSelector1";
            this.radDockableSelector1.Size = new System.Drawing.Size(335, 274);
            this.radDockableSelector1.TabIndex = 0;
            this.radDockableSelector1.Text = "radDockableSelector1";
            this.radDockableSelector1.ThemeName = "ControlDefault";
            // DefaultDockableSelector
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(335, 274);
            this.Controls.Add(this.radDockableSelector1);
            this.Name = "DefaultDockableSelector";
            this.Text = "DefaultIDockableSelector";
            ((System.ComponentModel.ISupportInitialize)(this.radDockableSelector1)).EndInit();
            this.ResumeLayout(false);

        }

        private RadDockableSelector radDockableSelector1;
        #endregion
    }
}
