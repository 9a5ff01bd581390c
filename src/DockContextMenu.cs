/*
 * Builds the right-click menu for one dockable window and turns the user's choice into docking
 * actions. The constructor creates a fixed set of items once, keeps them in a dictionary keyed by
 * name, and adds every one to the menu. Each time the menu opens, it binds to the window's current
 * DockingManager for localized texts, hides all items, and then shows and enables a subset. The
 * subset is the tabbed-document (TDI) layout for documents, or the tool-window layout otherwise.
 * Clicks either call a tab-group or close command on the primary DockSite, or report a requested
 * dock-state change through the manager.
 */
using System;
using System.Collections.Generic;
using Telerik.WinControls.UI;
using System.Windows.Forms;
using System.ComponentModel;

namespace Telerik.WinControls.Docking
{
    [ToolboxItem(false)]
    public class DockContextMenu : RadDropDownMenu, IDisposable
    {
        #region Fields

        /// <summary>
        /// The window every item acts on, fixed at construction; opening, building and clicking all
        /// read its DockState, DockType and DockManager.
        /// </summary>
        IDockable dockable;
        /// <summary>
        /// All items keyed by fixed names ("Close", "Floating", "Separator1" and so on); every
        /// build and click method looks items up by these keys, so a key renamed in
        /// InitializeContextMenu must be renamed everywhere.
        /// </summary>
        Dictionary<string, RadMenuItemBase> menus = new Dictionary<string, RadMenuItemBase>();
        /// <summary>
        /// Chooses which TDI layout BuildTdiContextMenu produces: DropContext shows only tab-group
        /// commands plus Cancel, TabContext shows close, dock-state and tab-group commands; any
        /// other value leaves the TDI menu empty.
        /// </summary>
        TdiContextMenuMode tdiMode;

        /// <summary>
        /// The manager whose LocalizationSettings this menu is subscribed to; null until the first
        /// opening, or when the window's manager is not a DockingManager.
        /// </summary>
        private DockingManager dockManager;

        /// <summary>
        /// Rebinds the menu to the window's current manager, called on each opening because the
        /// window's manager can differ from the one seen last time. When it is unchanged nothing
        /// happens, so texts are copied and the handler attached only once per manager.
        /// </summary>
        private void InitDockManager()
        {
            if (dockManager != dockable.DockManager)
            {
                if (dockManager != null)
                {
                    // Detaches from the previous manager first, so its settings no longer update
                    // this menu and no longer hold a reference to it.
                    dockManager.LocalizationSettings.PropertyChanged -=
                        new PropertyChangedEventHandler(LocalizationSettings_PropertyChanged);
                }
                // If the window's manager is not a DockingManager, the cast yields null and the
                // items keep their current texts.
                dockManager = dockable.DockManager as DockingManager;
                if (dockManager != null)
                {
                    //context menu localization
                    menus["Close"].Text = dockManager.LocalizationSettings.CloseText;
                    menus["CloseAll"].Text = dockManager.LocalizationSettings.CloseAllText;
                    menus["Floating"].Text = dockManager.LocalizationSettings.FloatingText;
                    menus["Dockable"].Text = dockManager.LocalizationSettings.DockableText;
                    menus["TabbedDocument"].Text = dockManager.LocalizationSettings.TabbedDocumentText;
                    menus["AutoHide"].Text = dockManager.LocalizationSettings.AutoHideText;
                    menus["Hide"].Text = dockManager.LocalizationSettings.HideText;
                    menus["HorizontalTabGroup"].Text = dockManager.LocalizationSettings.HorizontalTabGroupText;
                    menus["VerticalTabGroup"].Text = dockManager.LocalizationSettings.VerticalTabGroupText;
                    menus["MoveToPrevious"].Text = dockManager.LocalizationSettings.MoveToPreviousText;
                    menus["MoveToNext"].Text = dockManager.LocalizationSettings.MoveToNextText;
                    menus["Cancel"].Text = dockManager.LocalizationSettings.CancelText;
                    // Subscribing after the texts are copied keeps later changes flowing through
                    // LocalizationSettings_PropertyChanged.
                    dockManager.LocalizationSettings.PropertyChanged +=
                        new PropertyChangedEventHandler(LocalizationSettings_PropertyChanged);
                }
            }
        }
         
        #endregion

        #region Construction

        /// <summary>
        /// Items are created here, but texts are localized only when the menu first opens, since
        /// that is when the manager is read.
        /// </summary>
        public DockContextMenu(IDockable dockable)
        {
            this.dockable = dockable;
            InitializeContextMenu();
        }

        #endregion

        #region Override properties
        /// <summary>
        /// Reports the plain drop-down menu's theme class so this menu is styled like any
        /// RadDropDownMenu; assignments are ignored.
        /// </summary>
        public override string ThemeClassName
        {
            get
            {
                return "Telerik.WinControls.UI.RadDropDownMenu";
            }
            set
            {
            }
        }
        #endregion

        /// <summary>
        /// Set before opening the menu to select the TDI layout; it has no effect on the
        /// tool-window layout.
        /// </summary>
        public TdiContextMenuMode TdiContextMenuMode
        {
            get
            {
                return tdiMode;
            }
            set
            {
                tdiMode = value;
            }
        }

        public IDockable DockWindow
        {
            get
            {
                return this.dockable;
            }
        }

        /// <summary>
        /// Returns the item stored under name, or null when the key is unknown or the entry is a
        /// separator, since a separator does not cast to DockMenuItem.
        /// </summary>
        public DockMenuItem GetDefaultItem(string name)
        {
            if (this.menus.ContainsKey(name))
            {
                return this.menus[name] as DockMenuItem;
            }
            else return null;
        }

        //remove Event hooks, clear colleciotns
        protected override void Dispose(bool disposing)
        {
            // Unhooks each item's Click and empties the dictionary so no item still calls back
            // into this menu.
            foreach (RadMenuItemBase menuItem in menus.Values)
            {
                menuItem.Click -= new EventHandler(Current_Click);
            }
            menus.Clear();
            // Detaches from the manager's settings, otherwise their PropertyChanged event would
            // keep this disposed menu reachable.
            if (dockManager != null)
            {
                dockManager.LocalizationSettings.PropertyChanged -=
                    new PropertyChangedEventHandler(LocalizationSettings_PropertyChanged);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rebuilds the whole menu right before it is shown, so visibility, enabled and checked
        /// states always match the window's current state.
        /// </summary>
        protected override void OnDropDownOpening(CancelEventArgs args)
        {
            // Layout is suspended while many items change visibility and resumed with a layout
            // pass afterwards, so the menu is measured once.
            RootElement.SuspendLayout();
            this.InitDockManager();
            // A window of DockType Document gets the TDI menu even when it is not tabbed; any
            // other window gets it only while its state is TabbedDocument.
            if (this.dockable.DockType == DockType.Document || this.dockable.DockState == DockState.TabbedDocument)
            {
                BuildTdiContextMenu();
            }
            else
            {
                BuildToolWindowContextMenu();
            }
            RootElement.ResumeLayout(true);
            base.OnDropDownOpening(args);
        }

        #region Initialization

        /// <summary>
        /// Creates every possible item once; later builds only toggle visibility, enabled and
        /// checked states and never add or remove items.
        /// </summary>
        private void InitializeContextMenu()
        {
            // The DockState given to each item is what Current_Click reports as the target state;
            // Close and the tab-group commands carry TabbedDocument but are dispatched by name
            // before that path is reached.
            menus["Close"] = new DockMenuItem(DockState.TabbedDocument, "Close");
            menus["CloseAll"] = new DockMenuItem(DockState.TabbedDocument, "Close All But This");

            // Separators are stored under keys too, so the build methods can show or hide them
            // like any other item.
            menus["Separator1"] = new Telerik.WinControls.UI.RadMenuSeparatorItem();

            menus["Floating"] = new DockMenuItem(DockState.Floating, "Floating");
            menus["Dockable"] = new DockMenuItem(DockState.Docked, "Dockable");
            menus["TabbedDocument"] = new DockMenuItem(DockState.TabbedDocument, "Tabbed Document");
            menus["AutoHide"] = new DockMenuItem(DockState.AutoHide, "Auto Hide");
            menus["Hide"] = new DockMenuItem(DockState.Hidden, "Hide");

            menus["Separator2"] = new Telerik.WinControls.UI.RadMenuSeparatorItem();

            menus["HorizontalTabGroup"] = new DockMenuItem(DockState.TabbedDocument, "New Horizontal Tab Group");
            menus["VerticalTabGroup"] = new DockMenuItem(DockState.TabbedDocument, "New Vertical Tab Group");

            menus["Separator3"] = new Telerik.WinControls.UI.RadMenuSeparatorItem();

            menus["MoveToPrevious"] = new DockMenuItem(DockState.TabbedDocument, "Move to Previous Tab Group");
            menus["MoveToNext"] = new DockMenuItem(DockState.TabbedDocument, "Move to Next Tab Group");

            menus["Separator4"] = new Telerik.WinControls.UI.RadMenuSeparatorItem();

            // Cancel carries DockState.Default, which Current_Click treats as "no state change",
            // so clicking it only closes the menu.
            menus["Cancel"] = new DockMenuItem(DockState.Default, "Cancel");

            // Every entry, separators included, is added to Items and gets the same Click handler,
            // which later works out which item was clicked.
            foreach (RadMenuItemBase menuItem in menus.Values)
            {
                menuItem.TextImageRelation = TextImageRelation.ImageBeforeText;
                this.Items.Add(menuItem);
                menuItem.Click += new EventHandler(Current_Click);
            }
        }

        #endregion

        #region LocalizationSettings Changed Handling

        /// <summary>
        /// Keeps an already-bound menu in step with localization edits, updating only the item
        /// whose text property changed.
        /// </summary>
        private void LocalizationSettings_PropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            if (this.dockManager != null)
            {
                // Property names not listed here are ignored, so a new text property needs its own
                // case.
                switch (e.PropertyName)
                {
                    case "AutoHideText":
                        this.menus["AutoHide"].Text = this.dockManager.LocalizationSettings.AutoHideText;
                        break;
                    case "CancelText":
                        this.menus["Cancel"].Text = this.dockManager.LocalizationSettings.CancelText;
                        break;
                    case "CloseAllText":
                        this.menus["CloseAll"].Text = this.dockManager.LocalizationSettings.CloseAllText;
                        break;
                    case "CloseText":
                        this.menus["Close"].Text = this.dockManager.LocalizationSettings.CloseText;
                        break;
                    case "DockableText":
                        this.menus["Dockable"].Text = this.dockManager.LocalizationSettings.DockableText;
                        break;
                    case "FloatingText":
                        this.menus["Floating"].Text = this.dockManager.LocalizationSettings.FloatingText;
                        break;
                    case "HideText":
                        this.menus["Hide"].Text = this.dockManager.LocalizationSettings.HideText;
                        break;
                    case "HorizontalTabGroupText":
                        this.menus["HorizontalTabGroup"].Text = this.dockManager.LocalizationSettings.HorizontalTabGroupText;
                        break;
                    case "MoveToNextText":
                        this.menus["MoveToNext"].Text = this.dockManager.LocalizationSettings.MoveToNextText;
                        break;
                    case "MoveToPreviousText":
                        this.menus["MoveToPrevious"].Text = this.dockManager.LocalizationSettings.MoveToPreviousText;
                        break;
                    case "TabbedDocumentText":
                        this.menus["TabbedDocument"].Text = this.dockManager.LocalizationSettings.TabbedDocumentText;
                        break;
                    case "VerticalTabGroupText":
                        this.menus["VerticalTabGroup"].Text = this.dockManager.LocalizationSettings.VerticalTabGroupText;
                        break;
                }
            }
        }

        #endregion

        #region Menu Building

        /// <summary>
        /// Resets every item to collapsed and unchecked, so each build starts clean and shows only
        /// what it turns back on.
        /// </summary>
        private void HideAllItems()
        {
            foreach (RadMenuItemBase menuItem in menus.Values)
            {
                menuItem.Visibility = ElementVisibility.Collapsed;
                DockMenuItem dmi = menuItem as DockMenuItem;
                if (dmi != null)
                {
                    dmi.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Shows the five dock-state items. Their enabled flags come first from DockStateEnabled,
        /// then from the manager's Allow flags, then from the current state, and last from the
        /// hosting site. Each item is checked when its flag is set in the window's DockState.
        /// </summary>
        private void BuildToolWindowContextMenu()
        {
            HideAllItems();
            // Example: for a window in AutoHide, DockStateEnabled gives Docked|AutoHide|Hidden, so
            // Floating and TabbedDocument start disabled.
            DockState enabledStates = DockStateEnabled(this.dockable);
            this.menus["Floating"].Visibility = ElementVisibility.Visible;
            this.menus["Floating"].Enabled = (enabledStates & DockState.Floating) == DockState.Floating;
            (this.menus["Floating"] as DockMenuItem).IsChecked = (this.dockable.DockState & DockState.Floating) == DockState.Floating;
            this.menus["Dockable"].Visibility = ElementVisibility.Visible;
            this.menus["Dockable"].Enabled = (enabledStates & DockState.Docked) == DockState.Docked;
            (this.menus["Dockable"] as DockMenuItem).IsChecked = (this.dockable.DockState & DockState.Docked) == DockState.Docked;
            this.menus["TabbedDocument"].Visibility = ElementVisibility.Visible;
            this.menus["TabbedDocument"].Enabled = (enabledStates & DockState.TabbedDocument) == DockState.TabbedDocument;
            (this.menus["TabbedDocument"] as DockMenuItem).IsChecked = (this.dockable.DockState & DockState.TabbedDocument) == DockState.TabbedDocument;
            this.menus["AutoHide"].Visibility = ElementVisibility.Visible;
            this.menus["AutoHide"].Enabled = (enabledStates & DockState.AutoHide) == DockState.AutoHide;
            (this.menus["AutoHide"] as DockMenuItem).IsChecked = (this.dockable.DockState & DockState.AutoHide) == DockState.AutoHide;
            this.menus["Hide"].Visibility = ElementVisibility.Visible;
            this.menus["Hide"].Enabled = (enabledStates & DockState.Hidden) == DockState.Hidden;
            (this.menus["Hide"] as DockMenuItem).IsChecked = (this.dockable.DockState & DockState.Hidden) == DockState.Hidden;

            // These assignments replace the enabled values just computed for AutoHide, Dockable,
            // Floating and Hide; only TabbedDocument keeps its DockStateEnabled result.
            this.menus["AutoHide"].Enabled = this.dockable.DockManager.AllowHiding;
            this.menus["Dockable"].Enabled = this.dockable.DockManager.AllowDocking;
            this.menus["Floating"].Enabled = this.dockable.DockManager.AllowFloating;
            this.menus["Hide"].Enabled = this.dockable.DockManager.AllowHiding;

            // Further narrows the choices for the current state; Hidden and any unlisted state
            // leave them unchanged.
            switch (this.dockable.DockState)
            {
                // Example: a Floating window allowed everything by the manager ends with Floating,
                // Dockable and TabbedDocument enabled, AutoHide and Hide disabled, and Floating
                // checked.
                case DockState.Floating:
                    this.menus["AutoHide"].Enabled = false;
                    this.menus["Hide"].Enabled = false;
                    (this.menus["AutoHide"] as DockMenuItem).IsChecked = false;
                    break;
                case DockState.Docked:
                    (this.menus["Dockable"] as DockMenuItem).IsChecked = true;
                    break;
                case DockState.TabbedDocument:
                    this.menus["AutoHide"].Enabled = false;
                    (this.menus["TabbedDocument"] as DockMenuItem).IsChecked = true;
                    break;
                // An auto-hidden window can only go back to Dockable or Hide here, as long as the
                // manager allows docking and hiding.
                case DockState.AutoHide:
                    this.menus["Floating"].Enabled = false;
                    this.menus["AutoHide"].Enabled = false;
                    this.menus["TabbedDocument"].Enabled = false;
                    (this.menus["AutoHide"] as DockMenuItem).IsChecked = true;
                    break;
                case DockState.Hidden:
                    break;
            }

            // AutoHide stays enabled only if it already is and the window is not inside a floating
            // container site; a window with no site is not blocked by this step.
            this.menus["AutoHide"].Enabled &= this.dockable.DockingSite == null || 
                !(this.dockable.DockingSite.DockingSiteType == DockingSiteType.FloatingContainerSite);
        }

        /// <summary>
        /// Shows the items the primary DockSite reports for this window, arranged by tdiMode. It
        /// requires the manager to be a DockingManager and its PrimarySite a DockSite.
        /// </summary>
        private void BuildTdiContextMenu()
        {
            HideAllItems();
            // With the TDI menu switched off, the method leaves every item collapsed, so the menu
            // opens empty.
            if (!(this.dockable.DockManager as DockingManager).TdiContextMenuVisible) return;
            // A flag set from the site; each bit decides whether one command, or a group of
            // commands, is shown.
            Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes commands =
                (this.dockable.DockManager.PrimarySite as DockSite).GetTabbedDocumentContext(dockable);

            // DropContext layout: tab-group creation, an optional separator, move commands, then a
            // separator and Cancel.
            if (this.tdiMode == TdiContextMenuMode.DropContext)
            {
                if ((commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.NewHorizontalTabGroup)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.NewHorizontalTabGroup)
                {
                    this.menus["HorizontalTabGroup"].Visibility = ElementVisibility.Visible;
                }
                if ((commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.NewVerticalTabGroup)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.NewVerticalTabGroup)
                {
                    this.menus["VerticalTabGroup"].Visibility = ElementVisibility.Visible;
                }
                // Separator3 appears only when at least one move command follows it; the Count
                // check holds as long as the dictionary is filled, which it is from construction
                // until Dispose.
                if ((menus.Count > 0)
                    && ((commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.MoveToPreviousTabGroup)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.MoveToPreviousTabGroup
                    || (commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.MoveToNextTabGroup)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.MoveToNextTabGroup))
                {
                    this.menus["Separator3"].Visibility = ElementVisibility.Visible;
                }
                if ((commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.MoveToPreviousTabGroup)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.MoveToPreviousTabGroup)
                {
                    this.menus["MoveToPrevious"].Visibility = ElementVisibility.Visible;
                }
                if ((commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.MoveToNextTabGroup)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.MoveToNextTabGroup)
                {
                    this.menus["MoveToNext"].Visibility = ElementVisibility.Visible;
                }
                // Separator4 and Cancel are shown in every DropContext build, whatever the site
                // allowed.
                if (this.menus.Count > 0)
                {
                    this.menus["Separator4"].Visibility = ElementVisibility.Visible;
                }
                this.menus["Cancel"].Visibility = ElementVisibility.Visible;
            }
            else if (this.tdiMode == TdiContextMenuMode.TabContext)
            {
                // TabContext layout: Close and CloseAll, then the dock-state items if the site
                // allows tool-window commands, then the tab-group and move commands, each group
                // preceded by its separator.
                if ((commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.Close)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.Close)
                {
                    this.menus["Close"].Visibility = ElementVisibility.Visible;
                }
                if ((commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.CloseAllButThis)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.CloseAllButThis)
                {
                    this.menus["CloseAll"].Visibility = ElementVisibility.Visible;
                }
                // Separator1 requires every bit of ToolWindowCommands, the same test that guards
                // the block after it, so it appears exactly when that block does.
                if ((menus.Count > 0)
                    && ((commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.ToolWindowCommands)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.ToolWindowCommands))
                {
                    this.menus["Separator1"].Visibility = ElementVisibility.Visible;
                }
                // Unlike the tool-window build, only DockStateEnabled and the window's DockState
                // decide enabled and checked here; the manager's Allow flags and the
                // state-specific rules are not applied.
                if ((commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.ToolWindowCommands)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.ToolWindowCommands)
                {
                    DockState enabledStates = DockStateEnabled(this.dockable);
                    this.menus["Floating"].Visibility = ElementVisibility.Visible;
                    this.menus["Floating"].Enabled = (enabledStates & DockState.Floating) == DockState.Floating;
                    (this.menus["Floating"] as DockMenuItem).IsChecked = (this.dockable.DockState & DockState.Floating) == DockState.Floating;
                    this.menus["Dockable"].Visibility = ElementVisibility.Visible;
                    this.menus["Dockable"].Enabled = (enabledStates & DockState.Docked) == DockState.Docked;
                    (this.menus["Dockable"] as DockMenuItem).IsChecked = (this.dockable.DockState & DockState.Docked) == DockState.Docked;
                    this.menus["TabbedDocument"].Visibility = ElementVisibility.Visible;
                    this.menus["TabbedDocument"].Enabled = (enabledStates & DockState.TabbedDocument) == DockState.TabbedDocument;
                    (this.menus["TabbedDocument"] as DockMenuItem).IsChecked = (this.dockable.DockState & DockState.TabbedDocument) == DockState.TabbedDocument;
                    this.menus["AutoHide"].Visibility = ElementVisibility.Visible;
                    this.menus["AutoHide"].Enabled = (enabledStates & DockState.AutoHide) == DockState.AutoHide;
                    (this.menus["AutoHide"] as DockMenuItem).IsChecked = (this.dockable.DockState & DockState.AutoHide) == DockState.AutoHide;
                    this.menus["Hide"].Visibility = ElementVisibility.Visible;
                    this.menus["Hide"].Enabled = (enabledStates & DockState.Hidden) == DockState.Hidden;
                    (this.menus["Hide"] as DockMenuItem).IsChecked = (this.dockable.DockState & DockState.Hidden) == DockState.Hidden;
                }
                // Separator2 appears when either new-tab-group command will be shown below it.
                if ((menus.Count > 0)
                    && ((commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.NewHorizontalTabGroup)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.NewHorizontalTabGroup
                    || (commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.NewVerticalTabGroup)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.NewVerticalTabGroup))
                {
                    this.menus["Separator2"].Visibility = ElementVisibility.Visible;
                }
                if ((commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.NewHorizontalTabGroup)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.NewHorizontalTabGroup)
                {
                    this.menus["HorizontalTabGroup"].Visibility = ElementVisibility.Visible;
                }
                if ((commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.NewVerticalTabGroup)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.NewVerticalTabGroup)
                {
                    this.menus["VerticalTabGroup"].Visibility = ElementVisibility.Visible;
                }
                if ((menus.Count > 0)
                    && ((commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.MoveToPreviousTabGroup)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.MoveToPreviousTabGroup
                    || (commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.MoveToNextTabGroup)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.MoveToNextTabGroup))
                {
                    this.menus["Separator3"].Visibility = ElementVisibility.Visible;
                }
                if ((commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.MoveToPreviousTabGroup)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.MoveToPreviousTabGroup)
                {
                    this.menus["MoveToPrevious"].Visibility = ElementVisibility.Visible;
                }
                if ((commands & Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.MoveToNextTabGroup)
                    == Telerik.WinControls.Docking.Enumerations.TabbedDocumentContextCommandTypes.MoveToNextTabGroup)
                {
                    this.menus["MoveToNext"].Visibility = ElementVisibility.Visible;
                }
            }
        }

        /// <summary>
        /// Maps the window's current state to the set of states offered as targets, as a combined
        /// flag. A Floating or TabbedDocument window cannot go to AutoHide, an AutoHide window can
        /// only go to Docked, AutoHide or Hidden, and the others allow all five. An unlisted state
        /// returns Default.
        /// </summary>
        private DockState DockStateEnabled(IDockable window)
        {
            DockState enabled = DockState.Default;
            switch (window.DockState)
            {
                case DockState.Floating:
                    enabled = DockState.Floating | DockState.Docked
                        | DockState.TabbedDocument | DockState.Hidden;
                    break;
                case DockState.Docked:
                    enabled = DockState.Floating | DockState.Docked
                        | DockState.TabbedDocument | DockState.AutoHide | DockState.Hidden;
                    break;
                case DockState.TabbedDocument:
                    enabled = DockState.Floating | DockState.Docked
                        | DockState.TabbedDocument | DockState.Hidden;
                    break;
                case DockState.AutoHide:
                    enabled = DockState.Docked | DockState.AutoHide | DockState.Hidden;
                    break;
                case DockState.Hidden:
                    enabled = DockState.Floating | DockState.Docked
                        | DockState.TabbedDocument | DockState.AutoHide | DockState.Hidden;
                    break;
                case DockState.Default:
                    enabled = DockState.Floating | DockState.Docked
                        | DockState.TabbedDocument | DockState.AutoHide | DockState.Hidden;
                    break;
            }
            return enabled;
        }
        #endregion

        #region Actions

        /// <summary>
        /// Handles clicks for every item. The clicked item is first found by name: tab-group, move
        /// and close commands go to the primary DockSite and end there. Any other DockMenuItem with
        /// a real target state raises a docking-state change through the manager.
        /// </summary>
        private void Current_Click(object sender, EventArgs e)
        {
            RadMenuItem rmi = sender as RadMenuItem;
            if (rmi != null)
            {
                string currentItemName = string.Empty;
                // Reverse lookup by reference, because items carry no key; an item that is not
                // found leaves the name empty, which matches no case.
                foreach (string key in this.menus.Keys)
                {
                    if (menus[key] == rmi)
                    {
                        currentItemName = key;
                        break;
                    }
                }
                // These commands act only when the window has a manager and cast PrimarySite to
                // DockSite; without a manager the click is dropped.
                switch (currentItemName)
                {
                    case "HorizontalTabGroup":
                        if (this.dockable.DockManager != null)
                        {
                            (this.dockable.DockManager.PrimarySite as DockSite).NewHorizontalTabGroup(this.dockable);
                        }
                        // Returning here keeps these commands from also reaching the dock-state
                        // path below, even though their items carry a DockState.
                        return;
                    case "VerticalTabGroup":
                        if (this.dockable.DockManager != null)
                        {
                            (this.dockable.DockManager.PrimarySite as DockSite).NewVerticalTabGroup(this.dockable);
                        }
                        return;
                    case "Close":
                        if (this.dockable.DockManager != null)
                        {
                            (this.dockable.DockManager.PrimarySite as DockSite).CloseDocument(this.dockable);
                        }
                        return;
                    case "CloseAll":
                        if (this.dockable.DockManager != null)
                        {
                            (this.dockable.DockManager.PrimarySite as DockSite).CloseAllDocuments(this.dockable);
                        }
                        return;
                    case "MoveToPrevious":
                        if (this.dockable.DockManager != null)
                        {
                            (this.dockable.DockManager.PrimarySite as DockSite).MoveToPreviousTabGroup(this.dockable);
                        }
                        return;
                    case "MoveToNext":
                        if (this.dockable.DockManager != null)
                        {
                            (this.dockable.DockManager.PrimarySite as DockSite).MoveToNextTabGroup(this.dockable);
                        }
                        return;
                }
            }
            // Senders that are not DockMenuItem, and items with DockState.Default such as Cancel,
            // raise nothing.
            if (this.dockable != null
                && sender is DockMenuItem
                && (sender as DockMenuItem).DockState != DockState.Default)
            {
                // The arguments carry the requested state first and the window's current state
                // second, so handlers can see both the old and the new state.
                DockingChangedEventArgs args = new DockingChangedEventArgs(
                (sender as DockMenuItem).DockState,
                this.dockable.DockState,
                this.dockable);
                (this.dockable.DockManager as DockingManager).CallDockingStateChanged(
                    this.dockable, args);
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Does the same cleanup as Dispose(bool) when called through the IDisposable interface.
        /// </summary>
        void IDisposable.Dispose()
        {
            foreach (RadMenuItemBase menuItem in menus.Values)
            {
                menuItem.Click -= new EventHandler(Current_Click);
            }
            menus.Clear();
            if (dockManager != null)
            {
                dockManager.LocalizationSettings.PropertyChanged -=
                    new PropertyChangedEventHandler(LocalizationSettings_PropertyChanged);
            }
            // The parameterless base Dispose also runs, so any cleanup in Dispose(bool) overrides
            // takes place there too.
            base.Dispose();
        }
        #endregion
    }
}
