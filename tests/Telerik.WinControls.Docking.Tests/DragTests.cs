/*
 * Exercises drag-and-dock by driving the manager's DragDockManager directly instead of using real
 * mouse input. The helpers place the cursor and pass the same screen point to BeginDrag, Drag and
 * EndDrag. They pump messages after each step so the ghost and guide forms are shown and laid out
 * before a test reads them. Ghost and guide windows are found by scanning Application.OpenForms
 * for visible forms with a given type name. Each test builds its own ShownForm in a using block
 * and ends any drag it starts, by dropping or by CancelDrag, so no drag state or guide window
 * carries into the next test.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Telerik.WinControls.Docking.Tests
{
    public class DragTests
    {
        /// <summary>
        /// Casts to the concrete manager because the tests call BeginDrag, Drag, EndDrag,
        /// CancelDrag and Dragging on it.
        /// </summary>
        private static DragDockManager Dragger(ShownForm shown)
        {
            return (DragDockManager)shown.Manager.DragManager;
        }

        private static Control Presenter(DockPanel panel)
        {
            return (Control)panel.DefaultPresenter;
        }

        /// <summary>
        /// Converts the client area to screen coordinates. Guide and ghost forms are top-level, so
        /// their Bounds are already in screen coordinates and can be compared with this directly.
        /// </summary>
        private static Rectangle ScreenBounds(Control control)
        {
            return control.RectangleToScreen(control.ClientRectangle);
        }

        private static Point Center(Rectangle rectangle)
        {
            // Integer division rounds odd sizes down: a 101-wide rectangle at X = 0 has its centre
            // at X = 50.
            return new Point(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
        }

        /// <summary>
        /// byCaption picks what is dragged: the presenter's LayoutList (the whole presenter, as a
        /// caption drag) or the single panel (as a tab drag). The press point is 30 pixels right of
        /// and 5 pixels below the presenter's top-left corner on screen.
        /// </summary>
        private static void BeginDrag(ShownForm shown, DockPanel panel, bool byCaption)
        {
            ILayoutPresenter presenter = (ILayoutPresenter)panel.DefaultPresenter;
            Point start = ScreenBounds(Presenter(panel)).Location + new Size(30, 5);
            // The cursor is moved to the press point so that code reading Cursor.Position sees the
            // same point that is passed to BeginDrag.
            Cursor.Position = start;
            Dragger(shown).BeginDrag(start, byCaption ? (IDraggable)presenter.LayoutList : panel, presenter, false);
        }

        private static void MoveTo(ShownForm shown, Point point)
        {
            Cursor.Position = point;
            Dragger(shown).Drag(point);
            // Pumping lets the ghost and guide forms that Drag shows or moves reach their final
            // bounds before the caller inspects them.
            shown.Pump();
        }

        private static void DropAt(ShownForm shown, Point point)
        {
            // Moving first means the manager has tracked the pointer to the drop point before
            // EndDrag receives that same point.
            MoveTo(shown, point);
            Dragger(shown).EndDrag(point);
            shown.Pump();
        }

        private static List<Form> Shown(string typeName)
        {
            List<Form> forms = new List<Form>();
            // OpenForms also lists hidden forms, so only visible ones are kept; GetType().Name is
            // the class name without its namespace.
            foreach (Form form in Application.OpenForms)
            {
                if (form.Visible && form.GetType().Name == typeName)
                {
                    forms.Add(form);
                }
            }

            return forms;
        }

        private static Form CenterGuide()
        {
            // Picks the centre guide as the visible guide form that is 88 pixels wide. Find
            // returns null when no such guide is showing, so callers then fail with a
            // NullReferenceException.
            return Shown("DockingGuidesForm").Find(delegate(Form form) { return form.Width == 88; });
        }

        [Fact]
        public void DraggingACaptionMovesATranslucentGhostOfThePresenterWithThePointer()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                // The opacity is later read back from the ghost and compared to three decimal
                // places.
                shown.Manager.DragDockOpacity = 0.7;
                shown.Pump();
                Rectangle presenter = ScreenBounds(Presenter(output));

                BeginDrag(shown, output, true);
                // The pointer moves from the press offset (30,5) to (130,95), a delta of (100,90).
                // The assertion expects the ghost, sized like the presenter, at the presenter's
                // origin plus (101,91).
                MoveTo(shown, presenter.Location + new Size(130, 95));

                // Index 0 takes the first visible shim form and throws if none is shown.
                Form ghost = Shown("RadShimControl")[0];
                Assert.Equal(0.7, ghost.Opacity, 3);
                Assert.Equal(new Rectangle(presenter.X + 101, presenter.Y + 91, presenter.Width, presenter.Height), ghost.Bounds);
                Dragger(shown).CancelDrag();
            }
        }

        [Fact]
        public void AClickOnACaptionLeavesTheNextGhostNoFreedImage()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                DocumentPane document = new DocumentPane();
                shown.Manager.SetDock(output, DockPosition.Bottom);
                shown.Manager.SetDocument(document);
                shown.Pump();

                // A press followed by a release with no movement, then a second drag of the
                // document pane. Reading Width on a disposed GDI+ image throws, so the loop below
                // fails if any form still holds an image that the first click freed.
                BeginDrag(shown, output, true);
                Dragger(shown).EndDrag(Cursor.Position);
                Dragger(shown).BeginDrag(Cursor.Position, document, false);
                MoveTo(shown, Cursor.Position + new Size(100, 100));

                foreach (Form form in Application.OpenForms)
                {
                    Assert.True(form.BackgroundImage == null || form.BackgroundImage.Width > 0);
                }

                Dragger(shown).CancelDrag();
                // the dragged document lets the mouse go
                Assert.False(document.Capture);
            }
        }

        [Fact]
        public void OverAPresenterTheEdgeGuidesShowAtTheSiteAndTheCenterGuideOverThePresenter()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                DockPanel tools = shown.Panel("Tools");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                shown.Manager.SetDock(tools, DockPosition.Left);
                shown.Pump();

                BeginDrag(shown, output, true);
                MoveTo(shown, ScreenBounds(Presenter(tools)).Location + new Size(20, 20));

                List<Form> guides = Shown("DockingGuidesForm");
                // Five visible guide forms are expected. The 88-wide centre guide must be centred
                // on the tools presenter, and every guide must lie inside the primary site's
                // screen rectangle.
                Assert.Equal(5, guides.Count);
                Assert.Equal(Center(ScreenBounds(Presenter(tools))), Center(CenterGuide().Bounds));
                Rectangle site = ScreenBounds((Control)shown.Manager.PrimarySite);
                foreach (Form guide in guides)
                {
                    Assert.True(site.Contains(guide.Bounds));
                }

                // Shown counts only visible forms, so after cancelling and pumping, the guides
                // must be hidden or closed.
                Dragger(shown).CancelDrag();
                shown.Pump();
                Assert.Empty(Shown("DockingGuidesForm"));
            }
        }

        [Fact]
        public void OverAFloatingFormAboveTheSiteTheCenterGuideShowsOverTheFloatingPresenter()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                DockPanel tools = shown.Panel("Tools");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                shown.Manager.SetDock(tools, DockPosition.Left);
                // Tools floats at (300,380) with size 300x150, over the main site, and the pointer
                // is then moved to that floating presenter's centre.
                shown.Manager.Float(tools, new Rectangle(300, 380, 300, 150));
                shown.Pump();

                BeginDrag(shown, output, true);
                MoveTo(shown, Center(ScreenBounds(Presenter(tools))));

                Assert.Equal(Center(ScreenBounds(Presenter(tools))), Center(CenterGuide().Bounds));
                Dragger(shown).CancelDrag();
            }
        }

        [Fact]
        public void ChangingTheThemeReloadsTheImageOfTheShownGuides()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                shown.Pump();

                BeginDrag(shown, output, true);
                MoveTo(shown, Center(ScreenBounds(Presenter(output))));
                // There is no pump between the two reads, so the guide image must be replaced
                // inside the ThemeName setter itself. NotSame compares the two references.
                Image before = CenterGuide().BackgroundImage;
                shown.Manager.ThemeName = "Desert";
                Image after = CenterGuide().BackgroundImage;
                Dragger(shown).CancelDrag();

                Assert.NotSame(before, after);
            }
        }

        [Fact]
        public void DroppingACaptionOnAnEdgeGuideDocksTheWholePresenterAtThatEdge()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                DockPanel find = shown.Panel("Find");
                DockPanel tools = shown.Panel("Tools");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                // Find is tabbed into output's presenter, so a caption drag of output carries both
                // panels.
                shown.Manager.SetDock(find, output, DockPosition.Fill);
                shown.Manager.SetDock(tools, DockPosition.Left);
                shown.Pump();

                BeginDrag(shown, output, true);
                MoveTo(shown, Center(ScreenBounds(Presenter(tools))));
                // The right edge guide is taken as the 32-wide guide whose Left is beyond 700.
                // This relies on the shown form's size putting only that edge guide past that X.
                Form right = Shown("DockingGuidesForm").Find(delegate(Form form) { return form.Width == 32 && form.Left > 700; });
                DropAt(shown, Center(right.Bounds));

                Control site = (Control)shown.Manager.PrimarySite;
                // The whole presenter moved: find still shares output's presenter, that
                // presenter's right edge meets the site's client width, and it spans the full
                // client height.
                Assert.Same(output.DefaultPresenter, find.DefaultPresenter);
                Assert.Equal(site.ClientSize.Width, Presenter(find).Right);
                Assert.Equal(site.ClientSize.Height, Presenter(find).Height);
                Assert.Equal(DockState.Docked, output.DockState);
            }
        }

        [Fact]
        public void DroppingATabOnTheCenterGuidesMiddleTabsThatWindowAloneIntoTheTarget()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                DockPanel find = shown.Panel("Find");
                DockPanel tools = shown.Panel("Tools");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                shown.Manager.SetDock(find, output, DockPosition.Fill);
                shown.Manager.SetDock(tools, DockPosition.Left);
                shown.Pump();

                // A tab drag (byCaption false) moves find alone and leaves output in its
                // presenter.
                BeginDrag(shown, find, false);
                MoveTo(shown, Center(ScreenBounds(Presenter(tools))));
                DropAt(shown, Center(CenterGuide().Bounds));

                Assert.Same(tools.DefaultPresenter, find.DefaultPresenter);
                Assert.NotSame(output.DefaultPresenter, find.DefaultPresenter);
                // The tools presenter now lists two entries, tools and find.
                Assert.Equal(2, ((ILayoutPresenter)tools.DefaultPresenter).LayoutList.Count);
            }
        }

        [Fact]
        public void EachSideButtonOfTheCenterGuideDocksBesideTheTargetAndItsCornersDoNot()
        {
            // These are offsets from the centre guide's top-left corner. The first four are
            // checked against beside in the order left of, right of, above and below the target;
            // for example (14,43) must leave output left of tools. The last, (2,2), is a corner
            // and is expected to float output instead of docking it.
            Size[] buttons = { new Size(14, 43), new Size(74, 43), new Size(43, 14), new Size(43, 74), new Size(2, 2) };
            for (int i = 0; i < buttons.Length; i++)
            {
                // Each button gets a fresh form so every drop starts from the same layout.
                using (ShownForm shown = new ShownForm())
                {
                    DockPanel output = shown.Panel("Output");
                    DockPanel tools = shown.Panel("Tools");
                    shown.Manager.SetDock(output, DockPosition.Bottom);
                    shown.Manager.SetDock(tools, DockPosition.Left);
                    shown.Pump();

                    BeginDrag(shown, output, false);
                    MoveTo(shown, Center(ScreenBounds(Presenter(tools))));
                    DropAt(shown, CenterGuide().Location + buttons[i]);

                    Rectangle moved = ScreenBounds(Presenter(output));
                    Rectangle target = ScreenBounds(Presenter(tools));
                    // Each entry requires the two presenters not to overlap on that axis, with
                    // only touching edges allowed.
                    bool[] beside = { moved.Right <= target.Left, moved.Left >= target.Right, moved.Bottom <= target.Top, moved.Top >= target.Bottom };
                    if (i < 4)
                    {
                        Assert.True(beside[i], "button " + i);
                        Assert.Equal(DockState.Docked, output.DockState);
                    }
                    else
                    {
                        Assert.Equal(DockState.Floating, output.DockState);
                    }
                }
            }
        }

        [Fact]
        public void ReleasingAwayFromTheGuidesFloatsTheWindowWhereTheGhostIs()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                DockPanel find = shown.Panel("Find");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                shown.Manager.SetDock(find, output, DockPosition.Fill);
                shown.Pump();
                Rectangle presenter = ScreenBounds(Presenter(output));

                BeginDrag(shown, output, true);
                // Press at (30,5) and release at (330,5) give a delta of (300,0). The float form
                // is expected at the presenter's origin plus (301,1), the same extra pixel seen on
                // the ghost in the first test. Find floats too, since it shares the presenter.
                DropAt(shown, presenter.Location + new Size(330, 5));

                Assert.Equal(DockState.Floating, output.DockState);
                Assert.Equal(DockState.Floating, find.DockState);
                Assert.Same(output.DefaultPresenter, find.DefaultPresenter);
                Assert.Equal(new Point(presenter.X + 301, presenter.Y + 1), output.FindForm().Location);
            }
        }

        [Fact]
        public void EscapeCancelsTheDragAndNothingMoves()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                DockPanel tools = shown.Panel("Tools");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                shown.Manager.SetDock(tools, DockPosition.Left);
                shown.Pump();
                Rectangle before = Presenter(output).Bounds;

                BeginDrag(shown, output, true);
                MoveTo(shown, Center(ScreenBounds(Presenter(tools))));
                // Escape is fed straight to the manager's PreFilterMessage, as an application
                // message loop would. The EndDrag that follows must then drop nothing, because the
                // drag is already cancelled.
                Message escape = Message.Create(shown.Form.Handle, WindowMessages.WM_KEYDOWN, (System.IntPtr)Keys.Escape, System.IntPtr.Zero);
                ((IMessageFilter)Dragger(shown)).PreFilterMessage(ref escape);
                Dragger(shown).EndDrag(Cursor.Position);
                shown.Pump();

                Assert.False(Dragger(shown).Dragging);
                Assert.Empty(Shown("RadShimControl"));
                Assert.Empty(Shown("DockingGuidesForm"));
                // Bounds are compared in parent coordinates to show that the presenter kept its
                // place.
                Assert.Equal(before, Presenter(output).Bounds);
                Assert.Equal(DockState.Docked, output.DockState);
            }
        }

        [Fact]
        public void AllowDragFalseStartsNoDragFromTheCaption()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                shown.Pump();
                // (30,5) is in the presenter's client coordinates and is passed to its OnMouseDown
                // through ShownForm.Mouse.
                Point press = new Point(30, 5);

                // AllowDrag is read at mouse-down. The same press succeeds once it is true again,
                // which shows that nothing else is blocking the drag.
                shown.Manager.AllowDrag = false;
                ShownForm.Mouse(Presenter(output), "OnMouseDown", press, MouseButtons.Left);
                Assert.False(Dragger(shown).Dragging);

                shown.Manager.AllowDrag = true;
                ShownForm.Mouse(Presenter(output), "OnMouseDown", press, MouseButtons.Left);
                Assert.True(Dragger(shown).Dragging);
                Dragger(shown).CancelDrag();
            }
        }

        [Fact]
        public void WithoutDockingGuidesNoGuideShowsAndTheDropFloats()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel output = shown.Panel("Output");
                DockPanel tools = shown.Panel("Tools");
                shown.Manager.SetDock(output, DockPosition.Bottom);
                shown.Manager.SetDock(tools, DockPosition.Left);
                // Guides are turned off before the drag starts, so a drop over the tools
                // presenter's centre floats output instead of docking it.
                shown.Manager.EnableDockingGuides = false;
                shown.Pump();

                BeginDrag(shown, output, false);
                DropAt(shown, Center(ScreenBounds(Presenter(tools))));

                Assert.Empty(Shown("DockingGuidesForm"));
                Assert.Equal(DockState.Floating, output.DockState);
            }
        }
    }
}
