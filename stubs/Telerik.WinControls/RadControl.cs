// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    /// <summary>
    /// The root of a RadControl's element tree; it covers the control's client area.
    /// </summary>
    public class RootRadElement : RadElement
    {
    }

    /// <summary>
    /// A control hosting an element tree: it lays the tree out over its client area, paints it, and routes
    /// the mouse to the deepest element under the pointer, then to that element's ancestors.
    /// </summary>
    public class RadControl : Control, ISupportInitialize
    {
        private const int MAX_LAYOUT_PASSES = 4;

        private RootRadElement rootElement;
        private string themeName;
        private string themeClassName;
        private bool layoutDirty = true;
        private bool inLayout;
        private RadElement pressedElement;
        private List<RadElement> mouseOverElements = new List<RadElement>();

        public RadControl()
        {
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);

            this.rootElement = new RootRadElement();
            this.rootElement.SetElementTree(new ElementTree(this));
            this.rootElement.EnsureChildElements();
            this.InitializeRootElement(this.rootElement);
            this.CreateChildItems(this.rootElement);
        }

        public RootRadElement RootElement
        {
            get
            {
                return this.rootElement;
            }
        }

        /// <summary>
        /// Occurs when ThemeName changes.
        /// </summary>
        public event EventHandler ThemeNameChanged;

        /// <summary>
        /// Recorded and announced by ThemeNameChanged only: the stand-in has no themes.
        /// </summary>
        public string ThemeName
        {
            get
            {
                return this.themeName;
            }
            set
            {
                if (this.themeName != value)
                {
                    this.themeName = value;
                    EventHandler handler = this.ThemeNameChanged;
                    if (handler != null)
                    {
                        handler(this, EventArgs.Empty);
                    }
                }
            }
        }

        public virtual string ThemeClassName
        {
            get
            {
                return this.themeClassName != null ? this.themeClassName : this.GetType().FullName;
            }
            set
            {
                this.themeClassName = value;
            }
        }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
            this.InvalidateElementLayout();
        }

        /// <summary>
        /// Nothing in this stub reads the result, so overriding it changes nothing; in Telerik's
        /// RadControl it chooses between the measure-and-arrange layout and the older one.
        /// </summary>
        protected virtual bool GetUseNewLayout()
        {
            return true;
        }

        protected virtual void InitializeRootElement(RootRadElement rootElement)
        {
        }

        protected virtual void CreateChildItems(RadElement parent)
        {
        }

        #region Layout

        internal void InvalidateElementLayout()
        {
            if (this.inLayout)
            {
                return;
            }

            this.layoutDirty = true;
            this.Invalidate();
        }

        internal void EnsureElementLayout()
        {
            if (this.layoutDirty && !this.inLayout)
            {
                this.LayoutElements();
            }
        }

        /// <summary>
        /// Lays the tree out over the client area, repeating (a few times at most) while bounds still change:
        /// some preferred sizes are read from the bounds the previous pass gave.
        /// </summary>
        internal void LayoutElements()
        {
            if (this.inLayout)
            {
                return;
            }

            this.inLayout = true;
            try
            {
                ElementTree tree = this.rootElement.ElementTree;
                for (int pass = 0; pass < MAX_LAYOUT_PASSES; pass++)
                {
                    int changes = tree.BoundsChanges;
                    this.rootElement.SetBoundsCore(this.ClientRectangle);
                    this.rootElement.LayoutTree();
                    if (tree.BoundsChanges == changes)
                    {
                        break;
                    }
                }

                this.layoutDirty = false;
            }
            finally
            {
                this.inLayout = false;
            }

            this.Invalidate();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.LayoutElements();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            this.InvalidateElementLayout();
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            this.EnsureElementLayout();
            this.rootElement.Paint(e.Graphics);
        }

        #endregion

        #region Mouse

        private static List<RadElement> GetChain(RadElement element)
        {
            List<RadElement> chain = new List<RadElement>();
            for (RadElement current = element; current != null; current = current.Parent)
            {
                chain.Add(current);
            }

            return chain;
        }

        private RadElement HitTestElement(Point point)
        {
            this.EnsureElementLayout();
            return this.rootElement.HitTest(point);
        }

        private void UpdateMouseOver(RadElement hit)
        {
            List<RadElement> chain = hit != null ? GetChain(hit) : new List<RadElement>();
            foreach (RadElement element in this.mouseOverElements)
            {
                if (!chain.Contains(element))
                {
                    element.SetMouseOver(false);
                }
            }

            for (int i = chain.Count - 1; i >= 0; i--)
            {
                chain[i].SetMouseOver(true);
            }

            this.mouseOverElements = chain;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            RadElement target = this.HitTestElement(e.Location);
            if (target == null)
            {
                target = this.rootElement;
            }

            this.pressedElement = target;
            List<RadElement> chain = GetChain(target);
            foreach (RadElement element in chain)
            {
                element.CallMouseDown(e);
            }

            if (e.Button == MouseButtons.Left)
            {
                foreach (RadElement element in chain)
                {
                    if (element.GetClickMode() == ClickMode.Press && element.IsEnabledInTree)
                    {
                        element.PerformClick();
                    }
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            RadElement hit = this.HitTestElement(e.Location);
            this.UpdateMouseOver(hit);

            RadElement target = this.pressedElement != null && e.Button != MouseButtons.None ? this.pressedElement : hit;
            if (target == null)
            {
                target = this.rootElement;
            }

            foreach (RadElement element in GetChain(target))
            {
                element.CallMouseMove(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            RadElement hit = this.HitTestElement(e.Location);
            RadElement pressed = this.pressedElement;
            this.pressedElement = null;

            RadElement target = pressed != null ? pressed : hit;
            if (target == null)
            {
                target = this.rootElement;
            }

            List<RadElement> chain = GetChain(target);
            foreach (RadElement element in chain)
            {
                element.CallMouseUp(e);
            }

            if (e.Button == MouseButtons.Left && pressed != null && hit != null)
            {
                List<RadElement> hitChain = GetChain(hit);
                foreach (RadElement element in chain)
                {
                    if (hitChain.Contains(element) && element.GetClickMode() == ClickMode.Release && element.IsEnabledInTree)
                    {
                        element.PerformClick();
                    }
                }
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.UpdateMouseOver(null);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.rootElement.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
