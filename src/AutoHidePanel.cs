/*
 * Shows one auto-hidden tab's content in a panel that slides out from a side of its parent, with a
 * 4-pixel resize strip on the inner edge. The Tab setter moves the content into this panel and
 * parks the previous tab's content in an invisible child control. The content sits over a
 * caption-only presenter and is laid out inside that presenter's client bounds. Mouse down, move
 * and up on the strip run a drag that draws a halftone bar on the parent, resizes the panel on
 * release and stores the new size on the content. The Dock side also selects the animation flags,
 * the painted border lines and which edge holds the strip.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Telerik.WinControls.Docking
{
    [ToolboxItem(false)]
    public class AutoHidePanel : Control
    {
        /// <summary>
        /// Thickness of the resize strip. OnLayout reserves it from the presenter's bounds, and
        /// mouse hit tests and the drag bar use the same width.
        /// </summary>
        private const int SPLITTER_SIZE = 4;
        Size gripSize = new Size(SPLITTER_SIZE, SPLITTER_SIZE);

        private int beginSplitterDistance;
        /// <summary>
        /// -1 means no drag bar is currently drawn on the parent. DrawSplitBar only redraws the
        /// earlier bar when this holds a real position.
        /// </summary>
        private int lastSplitterDistance = -1;
        /// <summary>
        /// Current drag position, in parent client coordinates along the axis that the Dock side
        /// resizes.
        /// </summary>
        private int splitterDistance = -1;

        /// <summary>
        /// The side is stored here rather than in the base Dock, and the overridden Dock property
        /// reads and writes only this field.
        /// </summary>
        private DockStyle autoHideDock;
        private bool resizing;
        private bool active;
        /// <summary>
        /// Invisible child that holds the content of a tab that has been replaced, so that content
        /// stays parented here but is not shown.
        /// </summary>
        private Control hiddenCtrl;

        private DockingManager dockManager;
        public DockingManager DockManager
        {
            get { return dockManager; }
            set { dockManager = value; }
        }

        private DockPresenterControl presenter;
        public DockPresenterControl Presenter
        {
            get { return presenter; }
        }


        private AutoHideTab tab;
        private bool animate = true;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public AutoHidePanel()
        {
            hiddenCtrl = new Control();
            hiddenCtrl.Visible = false;
            this.Controls.Add(hiddenCtrl);

            autoHideDock = DockStyle.Bottom;
            // The panel starts with empty bounds and the Bottom side until a tab and size are
            // applied.
            this.Bounds = Rectangle.Empty;
            presenter = new DockPresenterControl();
            presenter.BeginInit();
            // The presenter shows no tab strip and an unpinned caption, because the panel holds
            // exactly one content at a time.
            presenter.DockPresenterElement.TabStripVisible = false;
            presenter.DockPresenterElement.CaptionElement.SetPinnedStateSafe(false);
            this.Controls.Add(presenter);
            presenter.EndInit();
            this.BackColor = presenter.BackColor;
            SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public bool Animate
        {
            get
            {
                return animate;
            }
            set
            {
                animate = value;
            }
        }

        internal bool Active
        {
            get
            {
                return active;
            }
            set
            {                
                this.active = value;
                
                if (this.active)
                {
                    this.Presenter.Activate();
                    if (this.tab != null)
                    {
                        IDockable dockable = this.tab.Content as IDockable;                        
                        if (dockable != null && dockable.DockingSite != null)
                            ((DockSite)dockable.DockingSite).Deactivate(true);
                    }
                    
                }
                else
                    this.Presenter.Deactivate();
            }
        }

        public AutoHideTab Tab
        {
            get
            {
                return tab;
            }
            set
            {
                // A null value is ignored and the current tab is kept.
                if (value != null)
                {
                    if (tab == value)
                    {    
                        // Assigning the current tab again only reinitializes the presenter from
                        // the tab's layout list.
                        presenter.DockPresenterElement.AutoHideInitialize(tab.LayoutList);                        
                    }
                    else
                    {
                        // The outgoing content is moved to the hidden child only if it is still
                        // parented to this panel. Content already moved elsewhere is left alone.
                        if (tab != null && tab.Content.Parent == this)
                            hiddenCtrl.Controls.Add(tab.Content);

                        tab = value;
                        this.Controls.Add(tab.Content);
                        // Dock is cleared because OnLayout sets the content's bounds to the
                        // presenter's client bounds.
                        tab.Content.Dock = DockStyle.None;
                        value.Content.Visible = true;
                        // Only IDockable content becomes the active element of the tab's layout
                        // list and supplies the caption text. Other content is shown without
                        // updating the presenter.
                        if (tab.Content is IDockable)
                        {
                            tab.LayoutList.ActiveElement = (IDockable)tab.Content;
                            presenter.DockPresenterElement.AutoHideInitialize(tab.LayoutList);
                            presenter.DockPresenterElement.CaptionElement.Text = ((IDockable)tab.Content).Text;
                        }
                    }                   
                }
            }
        }                

        internal bool IsResizing
        {
            get
            {
                return resizing;
            }
        }

        public override DockStyle Dock
        {
            get
            {
                return autoHideDock;
            }
            set
            {
                // Fill and None throw, because the panel must slide from one edge and the layout
                // and splitter code handle only the four sides.
                if ((value == DockStyle.Fill) || (value == DockStyle.None))
                {
                    throw new Exception("Invalid DockStyle for AutoHidePanel");
                }
                this.autoHideDock = value;
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Mono's layout of the parent docks a control by its (here overridden) Dock: the container sets the bounds
            if (specified != BoundsSpecified.None)
            {
                base.SetBoundsCore(x, y, width, height, specified);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // hidden until a tab shows it (else Mono docks it as a 1-pixel row); not hidden before its window exists,
            // or Mono places the window's content wrongly at its first show
            base.OnHandleCreated(e);
            this.Visible = false;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            // The strip is reserved on the side that faces the parent's centre. For Bottom and
            // Right the presenter is shifted past it; for Top and Left it is cut from the far end.
            // For example, Bottom with a 200x150 client area gives a presenter at (0, 4) sized
            // 200x146.
            if (tab != null)
            {
                Rectangle rect = this.ClientRectangle;
                if (autoHideDock == DockStyle.Bottom)
                {
                    rect.Y += SPLITTER_SIZE;
                    rect.Height -= SPLITTER_SIZE;
                }
                else if (autoHideDock == DockStyle.Right)
                {
                    rect.X += SPLITTER_SIZE;
                    rect.Width -= SPLITTER_SIZE;
                }
                else if (autoHideDock == DockStyle.Top)
                {
                    rect.Height -= SPLITTER_SIZE;
                }
                else if (autoHideDock == DockStyle.Left)
                {
                    rect.Width -= SPLITTER_SIZE;
                }
                presenter.Bounds = rect;
                this.tab.Content.Visible = true;
                tab.Content.Bounds = presenter.DockPresenterElement.PresenterClientBounds;
            }
            base.OnLayout(levent);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // With fixed splitters no drag can start, and the move and up handlers also return
            // early.
            if (dockManager.FixedSplitters)
                return;

            if (e.Button == MouseButtons.Left)
            {
                // A press counts only on the grip strip. For example, with Left docking and Width
                // 200, only X of 196 or more starts a drag, while with Right docking only X of 4
                // or less does.
                switch (Dock)
                {
                    case DockStyle.Left:
                        if (e.X < Width - gripSize.Width) return;
                        break;
                    case DockStyle.Right:
                        if (e.X > gripSize.Width) return;
                        break;
                    case DockStyle.Top:
                        if (e.Y < Height - gripSize.Height) return;
                        break;
                    case DockStyle.Bottom:
                        if (e.Y > gripSize.Height) return;
                        break;
                }

                if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                {
                    // The start is taken from the screen cursor in parent client coordinates, the
                    // same space that CalcSplitRectangle and UpdateBoundsFromSplitter use.
                    beginSplitterDistance = Parent.PointToClient(Control.MousePosition).X;
                }
                else if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
                {
                    beginSplitterDistance = Parent.PointToClient(Control.MousePosition).Y;
                }
                splitterDistance = beginSplitterDistance;
                resizing = true;
            }
        }

        internal Control.ControlCollection HiddenControls
        {
            get
            {
                return hiddenCtrl.Controls;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dockManager.FixedSplitters)
                return;
            if (e.Button == MouseButtons.Left)
            {
                if (resizing)
                {
                    int newSplitterDistance = splitterDistance;
                    if (Dock == DockStyle.Left || Dock == DockStyle.Right)
                    {
                        newSplitterDistance = Parent.PointToClient(Control.MousePosition).X;
                    }
                    else if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
                    {
                        newSplitterDistance = Parent.PointToClient(Control.MousePosition).Y;
                    }

                    // shrink is positive when the drag makes the panel smaller. For Left and Top
                    // that means moving toward lower coordinates; for Right and Bottom, toward
                    // higher ones.
                    int contentSize = (Dock == DockStyle.Left || Dock == DockStyle.Right) ? this.Tab.Content.Size.Width : this.Tab.Content.Size.Height;
                    int shrink = (Dock == DockStyle.Left || Dock == DockStyle.Top) ? beginSplitterDistance - newSplitterDistance : newSplitterDistance - beginSplitterDistance;
                    // A shrink that would push DockWindow content below its MinSize keeps the
                    // previous position. For example, Bottom with begin 300 and new 340 gives
                    // shrink 40; a content height of 146 less 40 is 106, so a MinSize of 120
                    // rejects the move.
                    if (shrink > 0 && this.Tab.Content is DockWindow && ((DockWindow)this.Tab.Content).MinSize > contentSize - shrink)
                    {
                        newSplitterDistance = splitterDistance;
                    }

                    splitterDistance = newSplitterDistance;
                    DrawSplitBar();
                }
            }
            // The split cursor is set only while the pointer is over the grip strip. OnMouseUp and
            // OnMouseLeave set the arrow again.
            switch (Dock)
            {
                case DockStyle.Left:
                    if (e.X <= Width && e.X >= Width - gripSize.Width)
                    {
                        Cursor = Cursors.VSplit;
                    }
                    break;
                case DockStyle.Right:
                    if (e.X <= gripSize.Width && e.X >= 0)
                    {
                        Cursor = Cursors.VSplit;
                    }
                    break;
                case DockStyle.Top:
                    if (e.Y <= Height && e.Y >= Height - gripSize.Height)
                    {
                        Cursor = Cursors.HSplit;
                    }
                    break;
                case DockStyle.Bottom:
                    if (e.Y >= 0 && e.Y <= gripSize.Height)
                    {
                        Cursor = Cursors.HSplit;
                    }
                    break;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (dockManager.FixedSplitters)
                return;
            Cursor = Cursors.Arrow;
            if (!resizing)
                return;
            // resizing is cleared before DrawSplitBar, so that call only redraws the last bar and
            // resets lastSplitterDistance to -1.
            resizing = false;
            DrawSplitBar();
            UpdateBoundsFromSplitter();
            if (tab != null)
            {
                ((DockWindow)tab.Content).AutoHideSize = this.Size;
            }
        }

        private const uint WM_PRINT = 0x0317;
        private const uint WM_PRINTCLIENT = 0x0318;
        private const uint WM_MOUSEACTIVATE = 0x0021;

        private const long PRF_CHECKVISIBLE = 0x00000001L;
        private const long PRF_NONCLIENT = 0x00000002L;
        private const long PRF_CLIENT = 0x00000004L;
        private const long PRF_ERASEBKGND = 0x00000008L;
        private const long PRF_CHILDREN = 0x00000010L;
        private const long PRF_OWNED = 0x00000020L;

        protected override void WndProc(ref Message m)
        {
            // Any request to render the panel into a device context is rewritten to draw its
            // client area and child controls, whatever flags the sender passed.
            if (m.Msg == (int)WM_PRINT || m.Msg == (int)WM_PRINTCLIENT)
            {
                m.LParam = (IntPtr)(PRF_CLIENT | PRF_CHILDREN);
            }
            else if (m.Msg == (int)WM_MOUSEACTIVATE && this.Tab != null)
            {                
                // Activation is raised only when the press lands on the tab content. Presses on
                // the strip or the caption area leave Active unchanged.
                if (this.Tab.Content.Bounds.Contains(this.PointToClient(Control.MousePosition)) == true)
                {
                    Active = true;
                    if (Activate != null) Activate(this, new EventArgs());
                }
            }

            base.WndProc(ref m);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Raised from WndProc after a mouse press on the tab content has made the panel active.
        /// </summary>
        internal event EventHandler Activate;

        /// <summary>
        /// Bit flags in the layout of the Win32 AnimateWindow flags; direction bits combine with
        /// one effect bit and the hide or activate bits.
        /// </summary>
        [Flags()]
        internal enum AnimateWindowFlags : int
        {
            AW_HOR_POSITIVE = 0x00000001,
            AW_HOR_NEGATIVE = 0x00000002,
            AW_VER_POSITIVE = 0x00000004,
            AW_VER_NEGATIVE = 0x00000008,
            AW_CENTER = 0x00000010,

            AW_HIDE = 0x00010000,
            AW_ACTIVATE = 0x00020000,
            AW_SLIDE = 0x00040000,
            AW_BLEND = 0x00080000
        }

        internal virtual int GetAnimationFlags(bool showing)
        {
            // Hiding on an OS whose major version is 6 or later uses Blend. Every other case uses
            // Slide.
            if (showing == false && System.Environment.OSVersion.Version.Major >= 6)
            {
                return (int)GetAnimationFlags(Dock, AnimationType.Blend, showing);
            }
            else
                return (int)GetAnimationFlags(Dock, AnimationType.Slide, showing);
        }

        internal virtual AnimateWindowFlags GetAnimationFlags(DockStyle hideStyle, AnimationType animationType, bool showing)
        {
            // Roll leaves no effect bit, so the result carries only the direction and, when
            // hiding, AW_HIDE.
            AnimateWindowFlags retVal = 0;
            switch (animationType)
            {
                case AnimationType.Slide:
                    retVal = AnimateWindowFlags.AW_SLIDE;
                    break;
                case AnimationType.ExpandCollapse:
                    retVal = AnimateWindowFlags.AW_CENTER;
                    break;
                case AnimationType.Roll:
                    break;
                case AnimationType.Blend:
                    retVal = AnimateWindowFlags.AW_BLEND;
                    break;
            }

            if (showing)
            {
                // Showing moves away from the docked edge. For example, a Bottom slide gives
                // AW_SLIDE | AW_VER_NEGATIVE, which is 0x40008.
                switch (hideStyle)
                {
                    case DockStyle.Left:
                        return retVal | AnimateWindowFlags.AW_HOR_POSITIVE;
                    case DockStyle.Top:
                        return retVal | AnimateWindowFlags.AW_VER_POSITIVE;
                    case DockStyle.Right:
                        return retVal | AnimateWindowFlags.AW_HOR_NEGATIVE;
                    case DockStyle.Bottom:
                        return retVal | AnimateWindowFlags.AW_VER_NEGATIVE;
                    default:
                        return retVal;
                }
            }
            else
            {
                // Hiding reverses the direction, back toward the docked edge. For example, a
                // Bottom blend gives AW_BLEND | AW_HIDE | AW_VER_POSITIVE, which is 0x90004.
                retVal |= AnimateWindowFlags.AW_HIDE;
                switch (hideStyle)
                {
                    case DockStyle.Left:
                        return retVal | AnimateWindowFlags.AW_HOR_NEGATIVE;
                    case DockStyle.Top:
                        return retVal | AnimateWindowFlags.AW_VER_NEGATIVE;
                    case DockStyle.Right:
                        return retVal | AnimateWindowFlags.AW_HOR_POSITIVE;
                    case DockStyle.Bottom:
                        return retVal | AnimateWindowFlags.AW_VER_POSITIVE;
                    default:
                        return retVal;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // Border lines go on the inner edge: one light line for Bottom and Right, and a dark
            // plus a darker line for Top and Left.
            if (Dock == DockStyle.Bottom)
                g.DrawLine(SystemPens.ControlLightLight, 0, 1, ClientRectangle.Right, 1);
            else if (Dock == DockStyle.Right)
                g.DrawLine(SystemPens.ControlLightLight, 1, 0, 1, ClientRectangle.Bottom);
            else if (Dock == DockStyle.Top)
            {
                g.DrawLine(SystemPens.ControlDark, 0, ClientRectangle.Height - 2, ClientRectangle.Right, ClientRectangle.Height - 2);
                g.DrawLine(SystemPens.ControlDarkDark, 0, ClientRectangle.Height - 1, ClientRectangle.Right, ClientRectangle.Height - 1);
            }
            else if (Dock == DockStyle.Left)
            {
                g.DrawLine(SystemPens.ControlDark, ClientRectangle.Width - 2, 0, ClientRectangle.Width - 2, ClientRectangle.Bottom);
                g.DrawLine(SystemPens.ControlDarkDark, ClientRectangle.Width - 1, 0, ClientRectangle.Width - 1, ClientRectangle.Bottom);
            }
            base.OnPaint(e);
        }

        public void Show()
        {
            // The panel is brought above its siblings, and the presenter is sent behind the
            // content inside the panel so the content is drawn over it.
            this.BringToFront();
            presenter.DockPresenterElement.CaptionElement.SetPinnedStateSafe(false);
            presenter.SendToBack();
            this.Visible = true;
            this.Refresh();
        }

        public void Hide()
        {
            this.Visible = false;            
        }

        private void DrawSplitBar()
        {
            // The bar at the earlier position is drawn again before the new one is drawn. During a
            // drag the new position is remembered for the next call.
            if (lastSplitterDistance != -1)
            {
                TelerikPaintHelper.DrawHalftoneLine(this.Parent, CalcSplitRectangle(lastSplitterDistance));
            }
            if (resizing)
            {
                TelerikPaintHelper.DrawHalftoneLine(this.Parent, CalcSplitRectangle(splitterDistance));
                lastSplitterDistance = splitterDistance;
            }
            else
            {
                lastSplitterDistance = -1;
            }
        }

        private Rectangle CalcSplitRectangle(int splitterDistance)
        {
            // The bar is a 4-pixel line in parent coordinates at the given position, spanning the
            // panel's height for Left and Right or its width for Top and Bottom.
            if (Dock == DockStyle.Left || Dock == DockStyle.Right)
            {
                return new Rectangle(splitterDistance, Top, SPLITTER_SIZE, Height);
            }
            else if (Dock == DockStyle.Top || Dock == DockStyle.Bottom)
            {
                return new Rectangle(Left, splitterDistance, Width, SPLITTER_SIZE);
            }
            else
                return Rectangle.Empty;
        }

        private void UpdateBoundsFromSplitter()
        {
            // The start-to-end drag delta moves the inner edge. For example, Bottom with begin 300
            // and end 260 moves Top up by 40 and adds 40 to Height. For Right, Left moves by begin
            // minus end and Width grows by the same amount.
            switch (Dock)
            {
                case DockStyle.Bottom:
                    Bounds = new Rectangle(Left, Top - (beginSplitterDistance - splitterDistance), Width, Height + (beginSplitterDistance - splitterDistance));
                    break;
                case DockStyle.Left:
                    Width = Width + (splitterDistance - beginSplitterDistance);
                    break;
                case DockStyle.Right:
                    Bounds = new Rectangle(Left - (beginSplitterDistance - splitterDistance), Top, Width + (beginSplitterDistance - splitterDistance), Height);
                    break;
                case DockStyle.Top:
                    Height = Height + (splitterDistance - beginSplitterDistance);
                    break;
            }
        }
    }
}
