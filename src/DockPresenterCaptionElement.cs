/*
 * Draws the caption bar of a tool window presenter and turns clicks on it into docking actions.
 * CreateChildElements builds a fill, a border, a text and three CaptionButtons, and
 * PerformLayoutCore then places the visible buttons from the right edge leftwards. Each button
 * acts on the window that the owner's LayoutList reports as active, or else on the first window in
 * that list. The pinned flag, set only through SetPinnedStateSafe, picks the pin button's glyph
 * and decides whether a click sends the window to auto-hide or docks the auto-hidden windows back.
 * Activate and Deactivate recolour the caption with the system caption colours.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// The caption of a tool window presenter: the active window's text and the drop-down, pin (auto-hide)
    /// and close buttons.
    /// </summary>
    public class DockPresenterCaptionElement : RadItem
    {
        /// <summary>
        /// The caption is never shorter than MIN_CAPTION_HEIGHT. BUTTON_SPACING is the gap between
        /// buttons and to the right edge, and TEXT_INDENT is the text's left offset.
        /// </summary>
        private const int MIN_CAPTION_HEIGHT = 20;
        private const int BUTTON_SPACING = 2;
        private const int TEXT_INDENT = 4;

        /// <summary>
        /// The pin button shows the first glyph while the window is docked and the second while it
        /// is auto-hidden.
        /// </summary>
        private const string PINNED_GLYPH = "\u22A5";
        private const string UNPINNED_GLYPH = "\u22A2";
        private const string DROP_DOWN_GLYPH = "\u25BE";

        private DockPresenterElement owner;
        private FillPrimitive fill;
        private BorderPrimitive border;
        private TextPrimitive textPrimitive;
        private CaptionButton dropDownButton;
        private CaptionButton hideButton;
        private CaptionButton closeButton;
        /// <summary>
        /// True while the presenter's window is docked. Only SetPinnedStateSafe changes it.
        /// </summary>
        private bool pinned = true;

        /// <summary>
        /// The owner supplies the LayoutList in which the buttons look for the window to act on.
        /// </summary>
        public DockPresenterCaptionElement(DockPresenterElement owner)
        {
            this.owner = owner;
        }

        protected override void CreateChildElements()
        {
            base.CreateChildElements();

            this.fill = new FillPrimitive();
            this.fill.Class = "DockPresenterCaptionFill";
            this.fill.AutoSizeMode = RadAutoSizeMode.FitToAvailableSize;
            this.Children.Add(this.fill);

            this.border = new BorderPrimitive();
            this.border.Class = "DockPresenterCaptionBorder";
            this.border.AutoSizeMode = RadAutoSizeMode.FitToAvailableSize;
            this.Children.Add(this.border);

            this.textPrimitive = new TextPrimitive();
            this.textPrimitive.Class = "DockPresenterCaptionText";
            this.textPrimitive.Alignment = ContentAlignment.MiddleLeft;
            // Copies any text set before the children existed. The Text setter skips the primitive
            // while it is still null.
            this.textPrimitive.Text = this.Text;
            this.Children.Add(this.textPrimitive);

            this.dropDownButton = this.CreateButton("DockPresenterCaptionDropDown", DROP_DOWN_GLYPH);
            this.dropDownButton.Click += new EventHandler(this.dropDownButton_Click);

            // Reads pinned so that a state set through SetPinnedStateSafe before the children were
            // built still gets the right glyph.
            this.hideButton = this.CreateButton("DockPresenterCaptionButtonHide", this.pinned ? PINNED_GLYPH : UNPINNED_GLYPH);
            this.hideButton.Click += new EventHandler(this.hideButton_Click);

            this.closeButton = this.CreateButton("DockPresenterCaptionButtonClose", CaptionButton.CLOSE_GLYPH);
            this.closeButton.Click += new EventHandler(this.closeButton_Click);

            // Starts in the inactive colours. Deactivate works here because fill is now set.
            this.Deactivate();
        }

        private CaptionButton CreateButton(string className, string glyph)
        {
            CaptionButton button = new CaptionButton();
            button.Class = className;
            button.Text = glyph;
            // on press: the caption's MouseDown starts a drag that captures the mouse, so no release reaches the button
            button.ClickMode = ClickMode.Press;
            button.Alignment = ContentAlignment.MiddleRight;
            this.Children.Add(button);
            return button;
        }

        protected override void DisposeManagedResources()
        {
            // The three buttons are created together, so one check covers all of them. They are
            // null when CreateChildElements never ran.
            if (this.dropDownButton != null)
            {
                this.dropDownButton.Click -= new EventHandler(this.dropDownButton_Click);
                this.hideButton.Click -= new EventHandler(this.hideButton_Click);
                this.closeButton.Click -= new EventHandler(this.closeButton_Click);
            }

            base.DisposeManagedResources();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the caption text.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                if (this.textPrimitive != null)
                {
                    this.textPrimitive.Text = value;
                }
            }
        }

        /// <summary>
        /// These getters read the buttons directly, so they expect the child elements to have been
        /// created.
        /// </summary>
        public bool CloseButtonVisible
        {
            get
            {
                return this.closeButton.Visibility == ElementVisibility.Visible;
            }
            set
            {
                this.SetButtonVisible(this.closeButton, value);
            }
        }

        public bool HideButtonVisible
        {
            get
            {
                return this.hideButton.Visibility == ElementVisibility.Visible;
            }
            set
            {
                this.SetButtonVisible(this.hideButton, value);
            }
        }

        public bool DropDownButtonVisible
        {
            get
            {
                return this.dropDownButton.Visibility == ElementVisibility.Visible;
            }
            set
            {
                this.SetButtonVisible(this.dropDownButton, value);
            }
        }

        /// <summary>
        /// Uses Collapsed rather than Hidden, because PerformLayoutCore skips only collapsed
        /// buttons and the text then takes their room. Layout runs only when the visibility
        /// actually changes.
        /// </summary>
        private void SetButtonVisible(CaptionButton button, bool visible)
        {
            ElementVisibility visibility = visible ? ElementVisibility.Visible : ElementVisibility.Collapsed;
            if (button.Visibility != visibility)
            {
                button.Visibility = visibility;
                this.PerformLayout();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the caption as the one of the active presenter.
        /// </summary>
        public void Activate()
        {
            // Before the children exist this returns at once, and the colours are not remembered
            // for later.
            if (this.fill == null)
            {
                return;
            }

            this.fill.BackColor = SystemColors.ActiveCaption;
            this.textPrimitive.ForeColor = SystemColors.ActiveCaptionText;
        }

        /// <summary>
        /// Shows the caption as the one of an inactive presenter.
        /// </summary>
        public void Deactivate()
        {
            if (this.fill == null)
            {
                return;
            }

            this.fill.BackColor = SystemColors.InactiveCaption;
            this.textPrimitive.ForeColor = SystemColors.InactiveCaptionText;
        }

        /// <summary>
        /// Sets whether the pin button shows a docked (pinned) or an auto-hidden window, without acting on it.
        /// </summary>
        public void SetPinnedStateSafe(bool pinned)
        {
            // The flag is stored even when the button is missing, and it only changes the glyph;
            // nothing is docked or hidden here.
            this.pinned = pinned;
            if (this.hideButton != null)
            {
                this.hideButton.Text = pinned ? PINNED_GLYPH : UNPINNED_GLYPH;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // activating the window (not only the presenter) deactivates the other presenters
            IDockable dockable = this.GetActiveDockable();
            if (dockable != null)
            {
                dockable.Activate();
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Returns null when there is no owner or no list. Otherwise it returns the active window
        /// or, failing that, the first one.
        /// </summary>
        private IDockable GetActiveDockable()
        {
            LayoutList list = this.owner != null ? this.owner.LayoutList : null;
            return list != null ? list.GetActiveOrFirst() : null;
        }

        #endregion

        #region Layout

        public override Size GetPreferredSizeCore(Size proposedSize)
        {
            // Uses the text height plus 4, but never less than 20. For example, a text 13.2 high
            // rounds up to 14, and 14 + 4 = 18 gives 20; a text 19 high gives 23. The width is
            // always the proposed width.
            int height = MIN_CAPTION_HEIGHT;
            if (this.textPrimitive != null)
            {
                height = Math.Max(height, Size.Ceiling(this.textPrimitive.GetTextSize()).Height + 4);
            }

            return new Size(proposedSize.Width, height);
        }

        public override void PerformLayoutCore(RadElement affectedElement)
        {
            Rectangle bounds = new Rectangle(Point.Empty, this.Size);

            this.fill.SetBounds(bounds);
            this.border.SetBounds(bounds);

            // Walks the buttons in the order close, pin, drop-down, giving each its MinSize.
            // Example for a caption 100 by 20: close at X 82, pin at 64, drop-down at 46, all at
            // top 2; right ends at 44, so the text gets X 4 and width 40.
            int right = bounds.Right - BUTTON_SPACING;
            CaptionButton[] buttons = new CaptionButton[] { this.closeButton, this.hideButton, this.dropDownButton };
            foreach (CaptionButton button in buttons)
            {
                if (button.Visibility == ElementVisibility.Collapsed)
                {
                    continue;
                }

                Size size = button.MinSize;
                // Centres the button vertically. The top is clamped at zero when the caption is
                // lower than the button.
                int top = Math.Max(0, (bounds.Height - size.Height) / 2);
                right -= size.Width;
                button.SetBounds(new Rectangle(right, top, size.Width, size.Height));
                right -= BUTTON_SPACING;
            }

            // The text ends where the leftmost visible button begins. Its width drops to zero when
            // the buttons take the whole caption.
            this.textPrimitive.SetBounds(new Rectangle(TEXT_INDENT, 0, Math.Max(0, right - TEXT_INDENT), bounds.Height));
        }

        #endregion

        #region Button handlers

        private void closeButton_Click(object sender, EventArgs e)
        {
            IDockable dockable = this.GetActiveDockable();
            if (dockable == null || dockable.DockManager == null)
            {
                return;
            }

            ISupportDockingInternal support = dockable as ISupportDockingInternal;
            // A true result from RaiseClosing stops the close before anything is hidden.
            if (support != null && support.RaiseClosing(dockable, new CancelEventArgs()))
            {
                return;
            }

            dockable.DockManager.Hide(dockable);
            // Closed is raised only if Hide really left the window in the Hidden state.
            if (support != null && dockable.DockState == DockState.Hidden)
            {
                support.RaiseClosed(dockable, EventArgs.Empty);
            }
        }

        private void hideButton_Click(object sender, EventArgs e)
        {
            IDockable dockable = this.GetActiveDockable();
            if (dockable == null || dockable.DockManager == null)
            {
                return;
            }

            // When pinned, the active window is passed to Hide with true, the request that sends
            // it to auto-hide.
            if (this.pinned)
            {
                dockable.DockManager.Hide(dockable, true);
                return;
            }

            // dock the auto-hidden windows of this presenter back
            List<IDockable> windows = new List<IDockable>(this.owner.LayoutList);
            foreach (IDockable window in windows)
            {
                if (window.DockState == DockState.AutoHide && window.DockManager != null)
                {
                    window.DockManager.Show(window);
                }
            }
        }

        private void dropDownButton_Click(object sender, EventArgs e)
        {
            IDockable dockable = this.GetActiveDockable();
            if (dockable == null)
            {
                return;
            }

            DockWindow window = dockable as DockWindow;
            // A DockWindow uses its own DockContextMenu, and when that is null no menu is shown.
            // Any other dockable gets a new menu built for it.
            DockContextMenu menu = window != null ? window.DockContextMenu : new DockContextMenu(dockable);
            if (menu == null)
            {
                return;
            }

            // The menu opens at the cursor when the caption is not hosted in a control. Otherwise
            // it opens just below the drop-down button's left edge, converted to screen
            // coordinates.
            Point location = Control.MousePosition;
            if (this.ElementTree != null && this.ElementTree.Control != null)
            {
                Point buttonLocation = this.dropDownButton.LocationToControl();
                location = this.ElementTree.Control.PointToScreen(
                    new Point(buttonLocation.X, buttonLocation.Y + this.dropDownButton.Size.Height));
            }

            menu.Show(location);
        }

        #endregion
    }
}
