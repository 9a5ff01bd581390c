// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
// A plain element tree: each element has bounds in its parent's coordinates, lays its children out,
// paints itself then its children, and receives the mouse input its RadControl routes to it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Telerik.WinControls.Layouts;

namespace Telerik.WinControls
{
    /// <summary>
    /// The tree an element belongs to: gives the RadControl hosting it.
    /// </summary>
    public class ElementTree
    {
        private RadControl control;

        internal ElementTree(RadControl control)
        {
            this.control = control;
        }

        public RadControl Control
        {
            get
            {
                return this.control;
            }
        }

        /// <summary>
        /// Counts bounds changes, so a layout pass can tell whether it settled.
        /// </summary>
        internal int BoundsChanges;
    }

    /// <summary>
    /// The children of an element: adding one sets its Parent (and so its ElementTree).
    /// </summary>
    public class RadElementCollection : Collection<RadElement>
    {
        private RadElement owner;

        internal RadElementCollection(RadElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, RadElement item)
        {
            if (item.Parent != null && item.Parent != this.owner)
            {
                item.Parent.Children.Remove(item);
            }

            base.InsertItem(index, item);
            item.SetParent(this.owner);
            item.EnsureChildElements();
            this.owner.InvalidateLayout();
        }

        protected override void RemoveItem(int index)
        {
            RadElement item = this[index];
            base.RemoveItem(index);
            item.SetParent(null);
            this.owner.InvalidateLayout();
        }

        protected override void SetItem(int index, RadElement item)
        {
            RadElement old = this[index];
            base.SetItem(index, item);
            old.SetParent(null);
            item.SetParent(this.owner);
            item.EnsureChildElements();
            this.owner.InvalidateLayout();
        }

        protected override void ClearItems()
        {
            List<RadElement> old = new List<RadElement>(this);
            base.ClearItems();
            foreach (RadElement item in old)
            {
                item.SetParent(null);
            }

            this.owner.InvalidateLayout();
        }
    }

    /// <summary>
    /// An element of the tree. Bounds are in the parent's coordinates. By default an element lays its children
    /// out over its bounds minus Padding (each minus its Margin): a child with AutoSize off keeps its Size, a child
    /// whose AutoSizeMode is Auto takes its preferred size at its Alignment, any other child fills the room.
    /// </summary>
    public class RadElement : IDisposable
    {
        private RadElementCollection children;
        private RadElement parent;
        private ElementTree elementTree;
        private Rectangle bounds;
        private ElementVisibility visibility = ElementVisibility.Visible;
        private bool autoSize = true;
        private RadAutoSizeMode autoSizeMode = RadAutoSizeMode.Default;
        private ContentAlignment alignment = ContentAlignment.TopLeft;
        private Padding margin = Padding.Empty;
        private Padding padding = Padding.Empty;
        private Size minSize = Size.Empty;
        private Size maxSize = Size.Empty;
        private string className = string.Empty;
        private string name = string.Empty;
        private Color backColor = Color.Empty;
        private Color foreColor = Color.Empty;
        private Font font;
        private bool enabled = true;
        private object tag;
        private bool isMouseOver;
        private bool clipDrawing;
        private bool childElementsCreated;
        private int layoutSuspendCount;
        private bool disposed;

        public RadElement()
        {
            this.children = new RadElementCollection(this);
        }

        #region Events

        public event MouseEventHandler MouseDown;

        public event MouseEventHandler MouseUp;

        public event MouseEventHandler MouseMove;

        public event EventHandler Click;

        #endregion

        #region Tree

        public RadElementCollection Children
        {
            get
            {
                return this.children;
            }
        }

        public RadElement Parent
        {
            get
            {
                return this.parent;
            }
        }

        public ElementTree ElementTree
        {
            get
            {
                RadElement element = this;
                while (element.parent != null)
                {
                    element = element.parent;
                }

                return element.elementTree;
            }
        }

        public bool DesignMode
        {
            get
            {
                ElementTree tree = this.ElementTree;
                return tree != null && tree.Control.Site != null && tree.Control.Site.DesignMode;
            }
        }

        /// <summary>
        /// Nothing in this stub reads this type, since the stub applies no themes; in Telerik the
        /// type it gives decides which theme styles the element takes.
        /// </summary>
        protected virtual Type ThemeEffectiveType
        {
            get
            {
                return this.GetType();
            }
        }

        public IEnumerable<RadElement> GetChildren(ChildrenListOptions options)
        {
            List<RadElement> result = new List<RadElement>();
            foreach (RadElement child in this.children)
            {
                if ((options & ChildrenListOptions.ShowNonVisibleItems) != 0 ||
                    child.Visibility != ElementVisibility.Collapsed)
                {
                    result.Add(child);
                }
            }

            return result;
        }

        /// <summary>
        /// Called once, when the element is first parented (or made the root of a RadControl).
        /// </summary>
        protected virtual void CreateChildElements()
        {
        }

        internal void EnsureChildElements()
        {
            if (!this.childElementsCreated)
            {
                this.childElementsCreated = true;
                this.CreateChildElements();
            }
        }

        internal void SetParent(RadElement newParent)
        {
            this.parent = newParent;
        }

        internal void SetElementTree(ElementTree tree)
        {
            this.elementTree = tree;
        }

        internal RadControl HostControl
        {
            get
            {
                ElementTree tree = this.ElementTree;
                return tree != null ? tree.Control : null;
            }
        }

        #endregion

        #region Appearance properties

        /// <summary>
        /// The value is only stored: no theme selector matches on it here, as Telerik's theme
        /// styles do.
        /// </summary>
        public string Class
        {
            get
            {
                return this.className;
            }
            set
            {
                this.className = value;
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        public object Tag
        {
            get
            {
                return this.tag;
            }
            set
            {
                this.tag = value;
            }
        }

        public Color BackColor
        {
            get
            {
                return this.backColor;
            }
            set
            {
                this.backColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// The element's own fore colour or, when not set, its parent's (the control's at the root).
        /// </summary>
        public Color ForeColor
        {
            get
            {
                if (!this.foreColor.IsEmpty)
                {
                    return this.foreColor;
                }

                if (this.parent != null)
                {
                    return this.parent.ForeColor;
                }

                RadControl control = this.HostControl;
                return control != null ? control.ForeColor : SystemColors.ControlText;
            }
            set
            {
                this.foreColor = value;
                this.Invalidate();
            }
        }

        internal Color LocalForeColor
        {
            get
            {
                return this.foreColor;
            }
        }

        /// <summary>
        /// The element's own font or, when not set, its parent's (the control's at the root).
        /// </summary>
        public Font Font
        {
            get
            {
                if (this.font != null)
                {
                    return this.font;
                }

                if (this.parent != null)
                {
                    return this.parent.Font;
                }

                RadControl control = this.HostControl;
                return control != null ? control.Font : Control.DefaultFont;
            }
            set
            {
                this.font = value;
                this.InvalidateLayout();
            }
        }

        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                this.enabled = value;
                this.Invalidate();
            }
        }

        internal bool IsEnabledInTree
        {
            get
            {
                for (RadElement element = this; element != null; element = element.parent)
                {
                    if (!element.enabled)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public bool IsMouseOver
        {
            get
            {
                return this.isMouseOver;
            }
        }

        internal void SetMouseOver(bool value)
        {
            if (this.isMouseOver != value)
            {
                this.isMouseOver = value;
                this.OnMouseOverChanged();
            }
        }

        internal virtual void OnMouseOverChanged()
        {
        }

        public bool ClipDrawing
        {
            get
            {
                return this.clipDrawing;
            }
            set
            {
                this.clipDrawing = value;
                this.Invalidate();
            }
        }

        #endregion

        #region Layout properties

        public ElementVisibility Visibility
        {
            get
            {
                return this.visibility;
            }
            set
            {
                if (this.visibility != value)
                {
                    this.visibility = value;
                    this.InvalidateLayout();
                }
            }
        }

        public bool Visible
        {
            get
            {
                return this.visibility == ElementVisibility.Visible;
            }
            set
            {
                this.Visibility = value ? ElementVisibility.Visible : ElementVisibility.Collapsed;
            }
        }

        public bool AutoSize
        {
            get
            {
                return this.autoSize;
            }
            set
            {
                this.autoSize = value;
                this.InvalidateLayout();
            }
        }

        public RadAutoSizeMode AutoSizeMode
        {
            get
            {
                return this.autoSizeMode;
            }
            set
            {
                this.autoSizeMode = value;
                this.InvalidateLayout();
            }
        }

        public ContentAlignment Alignment
        {
            get
            {
                return this.alignment;
            }
            set
            {
                this.alignment = value;
                this.InvalidateLayout();
            }
        }

        public Padding Margin
        {
            get
            {
                return this.margin;
            }
            set
            {
                this.margin = value;
                this.InvalidateLayout();
            }
        }

        public Padding Padding
        {
            get
            {
                return this.padding;
            }
            set
            {
                this.padding = value;
                this.InvalidateLayout();
            }
        }

        public Size MinSize
        {
            get
            {
                return this.minSize;
            }
            set
            {
                this.minSize = value;
                this.InvalidateLayout();
            }
        }

        public Size MaxSize
        {
            get
            {
                return this.maxSize;
            }
            set
            {
                this.maxSize = value;
                this.InvalidateLayout();
            }
        }

        #endregion

        #region Bounds

        public Rectangle Bounds
        {
            get
            {
                return this.bounds;
            }
            set
            {
                this.SetBounds(value);
            }
        }

        public Size Size
        {
            get
            {
                return this.bounds.Size;
            }
            set
            {
                this.SetBounds(new Rectangle(this.bounds.Location, value));
            }
        }

        public Point Location
        {
            get
            {
                return this.bounds.Location;
            }
            set
            {
                this.SetBounds(new Rectangle(value, this.bounds.Size));
            }
        }

        public Size FullSize
        {
            get
            {
                return new Size(this.bounds.Width + this.margin.Horizontal, this.bounds.Height + this.margin.Vertical);
            }
        }

        /// <summary>
        /// The element's rectangle in its parent's coordinates.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                return this.bounds;
            }
        }

        /// <summary>
        /// The element's rectangle with its Margin, in its parent's coordinates.
        /// </summary>
        public Rectangle FullBoundingRectangle
        {
            get
            {
                return new Rectangle(
                    this.bounds.X - this.margin.Left,
                    this.bounds.Y - this.margin.Top,
                    this.bounds.Width + this.margin.Horizontal,
                    this.bounds.Height + this.margin.Vertical);
            }
        }

        /// <summary>
        /// Sets the bounds, in the parent's coordinates. Inside a LayoutPanel the X is taken from the edge
        /// the horizontal Alignment names: a right-aligned element counts X from the panel's right edge
        /// (0 puts it flush right, negative moves it left), a centred one from the centred position.
        /// </summary>
        public void SetBounds(Rectangle value)
        {
            if (this.parent is LayoutPanel)
            {
                int parentWidth = this.parent.bounds.Width;
                switch (this.alignment)
                {
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        value.X = parentWidth - value.Width + value.X;
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        value.X = (parentWidth - value.Width) / 2 + value.X;
                        break;
                }
            }

            this.SetBoundsCore(value);
        }

        internal void SetBoundsCore(Rectangle value)
        {
            if (value.Width < 0)
            {
                value.Width = 0;
            }

            if (value.Height < 0)
            {
                value.Height = 0;
            }

            if (this.bounds == value)
            {
                return;
            }

            this.bounds = value;
            ElementTree tree = this.ElementTree;
            if (tree != null)
            {
                tree.BoundsChanges++;
            }

            this.InvalidateLayout();
        }

        /// <summary>
        /// The element's top-left corner in the hosting control's coordinates.
        /// </summary>
        public Point LocationToControl()
        {
            RadControl control = this.HostControl;
            if (control != null)
            {
                control.EnsureElementLayout();
            }

            Point location = Point.Empty;
            for (RadElement element = this; element != null; element = element.parent)
            {
                location.Offset(element.bounds.Location);
            }

            return location;
        }

        /// <summary>
        /// Converts a screen point to the coordinates of this element's parent, those of Bounds and
        /// BoundingRectangle, so that BoundingRectangle.Contains(PointFromScreen(p)) hit-tests the element.
        /// </summary>
        public Point PointFromScreen(Point point)
        {
            RadControl control = this.HostControl;
            if (control == null)
            {
                return point;
            }

            Point client = control.PointToClient(point);
            Point origin = this.parent != null ? this.parent.LocationToControl() : Point.Empty;
            return new Point(client.X - origin.X, client.Y - origin.Y);
        }

        #endregion

        #region Layout

        public void SuspendLayout()
        {
            this.layoutSuspendCount++;
        }

        public void ResumeLayout(bool performLayout)
        {
            if (this.layoutSuspendCount > 0)
            {
                this.layoutSuspendCount--;
            }

            if (this.layoutSuspendCount == 0 && performLayout)
            {
                this.PerformLayout();
            }
        }

        /// <summary>
        /// Lays the hosting control's tree out now.
        /// </summary>
        public void PerformLayout()
        {
            if (this.layoutSuspendCount > 0)
            {
                return;
            }

            RadControl control = this.HostControl;
            if (control != null)
            {
                control.LayoutElements();
            }
        }

        internal void InvalidateLayout()
        {
            RadControl control = this.HostControl;
            if (control != null)
            {
                control.InvalidateElementLayout();
            }
        }

        internal void Invalidate()
        {
            RadControl control = this.HostControl;
            if (control != null)
            {
                control.Invalidate();
            }
        }

        /// <summary>
        /// The element's bounds minus its Padding, in its own coordinates.
        /// </summary>
        internal Rectangle ClientRectangle
        {
            get
            {
                return new Rectangle(
                    this.padding.Left,
                    this.padding.Top,
                    Math.Max(0, this.bounds.Width - this.padding.Horizontal),
                    Math.Max(0, this.bounds.Height - this.padding.Vertical));
            }
        }

        /// <summary>
        /// The size the element wants: its Size when AutoSize is off, else GetPreferredSizeCore within MinSize and MaxSize.
        /// </summary>
        public Size GetPreferredSize(Size proposedSize)
        {
            if (!this.autoSize)
            {
                return this.bounds.Size;
            }

            return TelerikLayoutEngine.CheckSize(this.GetPreferredSizeCore(proposedSize), this.maxSize, this.minSize);
        }

        /// <summary>
        /// By default the largest preferred size of the children (with their margins), plus Padding.
        /// </summary>
        public virtual Size GetPreferredSizeCore(Size proposedSize)
        {
            Size available = new Size(
                Math.Max(0, proposedSize.Width - this.padding.Horizontal),
                Math.Max(0, proposedSize.Height - this.padding.Vertical));
            int width = 0;
            int height = 0;
            foreach (RadElement child in this.children)
            {
                if (child.Visibility == ElementVisibility.Collapsed)
                {
                    continue;
                }

                Size size = child.GetPreferredSize(available);
                width = Math.Max(width, size.Width + child.Margin.Horizontal);
                height = Math.Max(height, size.Height + child.Margin.Vertical);
            }

            return new Size(width + this.padding.Horizontal, height + this.padding.Vertical);
        }

        /// <summary>
        /// Sets the children's bounds (see the class summary). The children then lay out their own children.
        /// </summary>
        public virtual void PerformLayoutCore(RadElement affectedElement)
        {
            Rectangle client = this.ClientRectangle;
            foreach (RadElement child in this.children)
            {
                if (child.Visibility == ElementVisibility.Collapsed)
                {
                    continue;
                }

                Padding childMargin = child.Margin;
                Rectangle room = new Rectangle(
                    client.X + childMargin.Left,
                    client.Y + childMargin.Top,
                    Math.Max(0, client.Width - childMargin.Horizontal),
                    Math.Max(0, client.Height - childMargin.Vertical));

                if (!child.AutoSize)
                {
                    room.Size = child.Size;
                }
                else if (child.AutoSizeMode == RadAutoSizeMode.Auto)
                {
                    Size size = child.GetPreferredSize(room.Size);
                    size.Width = Math.Min(size.Width, room.Width);
                    size.Height = Math.Min(size.Height, room.Height);
                    room = AlignRectangle(size, room, child.Alignment);
                }

                // A WrapAroundChildren child is not sized to its content here but fills the room
                // like any other mode besides Auto, whereas Telerik sizes such an element around
                // its children.
                child.SetBoundsCore(room);
            }
        }

        internal static Rectangle AlignRectangle(Size size, Rectangle room, ContentAlignment alignment)
        {
            int x = room.X;
            int y = room.Y;
            switch (alignment)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    x = room.X + (room.Width - size.Width) / 2;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    x = room.Right - size.Width;
                    break;
            }

            switch (alignment)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    y = room.Y + (room.Height - size.Height) / 2;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    y = room.Bottom - size.Height;
                    break;
            }

            return new Rectangle(new Point(x, y), size);
        }

        /// <summary>
        /// Lays this element's children out, then theirs.
        /// </summary>
        internal void LayoutTree()
        {
            if (this.visibility == ElementVisibility.Collapsed)
            {
                return;
            }

            this.PerformLayoutCore(this);
            foreach (RadElement child in new List<RadElement>(this.children))
            {
                child.LayoutTree();
            }
        }

        #endregion

        #region Painting

        internal void Paint(Graphics graphics)
        {
            if (this.visibility != ElementVisibility.Visible || this.bounds.Width <= 0 || this.bounds.Height <= 0)
            {
                return;
            }

            GraphicsState state = graphics.Save();
            graphics.TranslateTransform(this.bounds.X, this.bounds.Y);
            if (this.clipDrawing)
            {
                graphics.IntersectClip(new Rectangle(Point.Empty, this.bounds.Size));
            }

            this.PaintSelf(graphics);
            foreach (RadElement child in this.children)
            {
                child.Paint(graphics);
            }

            graphics.Restore(state);
        }

        /// <summary>
        /// Paints the element itself (its children paint after it); the graphics origin is the element's top-left corner.
        /// </summary>
        protected virtual void PaintSelf(Graphics graphics)
        {
        }

        #endregion

        #region Mouse input

        /// <summary>
        /// The deepest visible element under the point, given in this element's parent's coordinates.
        /// </summary>
        internal RadElement HitTest(Point point)
        {
            if (this.visibility != ElementVisibility.Visible || !this.bounds.Contains(point))
            {
                return null;
            }

            Point local = new Point(point.X - this.bounds.X, point.Y - this.bounds.Y);
            for (int i = this.children.Count - 1; i >= 0; i--)
            {
                RadElement hit = this.children[i].HitTest(local);
                if (hit != null)
                {
                    return hit;
                }
            }

            return this;
        }

        internal virtual ClickMode GetClickMode()
        {
            return ClickMode.Release;
        }

        internal void CallMouseDown(MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }

        internal void CallMouseUp(MouseEventArgs e)
        {
            this.OnMouseUp(e);
        }

        internal void CallMouseMove(MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        internal void PerformClick()
        {
            this.OnClick(EventArgs.Empty);
        }

        /// <summary>
        /// Raised for the element under the pointer and then each of its ancestors; coordinates are the control's.
        /// </summary>
        protected virtual void OnMouseDown(MouseEventArgs e)
        {
            MouseEventHandler handler = this.MouseDown;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnMouseUp(MouseEventArgs e)
        {
            MouseEventHandler handler = this.MouseUp;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnMouseMove(MouseEventArgs e)
        {
            MouseEventHandler handler = this.MouseMove;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnClick(EventArgs e)
        {
            EventHandler handler = this.Click;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            if (this.disposed)
            {
                return;
            }

            this.disposed = true;
            foreach (RadElement child in new List<RadElement>(this.children))
            {
                child.Dispose();
            }

            this.DisposeManagedResources();
        }

        protected virtual void DisposeManagedResources()
        {
        }

        #endregion
    }
}
