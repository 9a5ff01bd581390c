/*
 * xUnit tests that drive a docking manager on a shown form through ShownForm (its Manager, Panel,
 * Pump and Click) and check how tabbed documents behave: tabs and activation, the presenter's
 * close button, list and tab menu, closing and removing documents, where the document area comes
 * back, tab groups and MDI children. Small helpers at the top create a document, reach its
 * presenter and tab strip, search the element tree, click entries of pop-up menus through
 * reflection, and count visible document presenters. Each test builds its own ShownForm in a using
 * block and calls shown.Pump() after a change and before reading layout, visibility or activation.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WinControls.Docking.Enumerations;
using Telerik.WinControls.UI;
using Xunit;

namespace Telerik.WinControls.Docking.Tests
{
    public class DocumentTests
    {
        /// <summary>
        /// Creates a pane with the given text, adds it as a tabbed document through the manager,
        /// and pumps before returning, so callers can read its presenter's bounds and tabs right
        /// away.
        /// </summary>
        private static DocumentPane Document(ShownForm shown, string text)
        {
            DocumentPane document = new DocumentPane();
            document.Text = text;
            shown.Manager.SetDocument(document);
            shown.Pump();
            return document;
        }

        /// <summary>
        /// The cast throws InvalidCastException when the default presenter is of another type, so
        /// call this only for windows shown in the document area.
        /// </summary>
        private static DocumentPresenterControl Presenter(DockWindow window)
        {
            return (DocumentPresenterControl)window.DefaultPresenter;
        }

        /// <summary>
        /// Tab items are in the order the strip shows them, which is why tests below pick a
        /// document by index, such as Items[1].
        /// </summary>
        private static RadTabStripElement Tabs(DockWindow window)
        {
            return Presenter(window).DocumentPresenterElement.TabStripElement;
        }

        /// <summary>
        /// Depth-first search that checks the element itself before its children and returns the
        /// first match in that order, or null when no element in the subtree has the class. A
        /// button found this way stays valid for later visibility checks.
        /// </summary>
        private static RadElement Find(RadElement element, string className)
        {
            if (element.Class == className)
            {
                return element;
            }

            foreach (RadElement child in element.Children)
            {
                RadElement found = Find(child, className);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>Clicks the entry of a shown pop-up (of a DockContextMenu or a drop-down button); false when it has none.</summary>
        private static bool Pick(object owner, string text)
        {
            // GetField with NonPublic | Instance does not return private fields declared on a base
            // class, so for anything that is a RadDropDownMenu the field is looked up on that
            // type; any other owner's own runtime type must declare the field.
            Type type = owner is RadDropDownMenu ? typeof(RadDropDownMenu) : owner.GetType();
            // If no field of that name exists, GetField returns null and the GetValue call throws
            // NullReferenceException rather than returning false.
            ContextMenuStrip popup = (ContextMenuStrip)type.GetField("popup", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
            foreach (ToolStripItem item in popup.Items)
            {
                // Only an enabled entry with exactly this text counts; a hidden-menu or disabled
                // case falls through to false, which the tab-menu test relies on.
                if (item.Text == text && item.Enabled)
                {
                    // The pop-up is closed on both paths, so no menu stays open for the next step
                    // of a test.
                    popup.Close();
                    item.PerformClick();
                    return true;
                }
            }

            popup.Close();
            return false;
        }

        /// <summary>
        /// Counts only direct child controls of the primary site that are visible
        /// DocumentPresenterControls. Each tab group is one such presenter, and an empty document
        /// area kept on screen counts as one as well.
        /// </summary>
        private static int ShownDocumentPresenters(ShownForm shown)
        {
            int count = 0;
            foreach (Control control in ((Control)shown.Manager.PrimarySite).Controls)
            {
                if (control is DocumentPresenterControl && control.Visible)
                {
                    count++;
                }
            }

            return count;
        }

        [Fact]
        public void DocumentsShowATabEachAndTheClickedOneIsShownInBold()
        {
            using (ShownForm shown = new ShownForm())
            {
                // The panel becomes the third tab after being docked left, so all three windows
                // share one tab strip and the last one added is the active document.
                DocumentPane first = Document(shown, "One");
                DocumentPane second = Document(shown, "Two");
                DockPanel panel = shown.Panel("Panel");
                shown.Manager.SetDock(panel, DockPosition.Left);
                panel.DockState = DockState.TabbedDocument;
                shown.Pump();

                Assert.Equal(3, Tabs(first).Items.Count);
                Assert.Equal(new IDockable[] { first, second, panel }, shown.Manager.Documents.Cast<IDockable>());
                Assert.Same(panel, shown.Manager.ActiveDocument);

                // A left click on the first tab makes it the active document, shows its content,
                // hides the panel's, and marks only the active tab in bold.
                ShownForm.Click(Presenter(first), Tabs(first).Items[0], MouseButtons.Left);
                shown.Pump();
                Assert.Same(first, shown.Manager.ActiveDocument);
                Assert.True(first.Visible && !panel.Visible);
                Assert.True(Tabs(first).Items[0].Font.Bold && !Tabs(first).Items[2].Font.Bold);

                // Setting ActiveDocument in code switches the shown content just as a click does.
                shown.Manager.ActiveDocument = second;
                shown.Pump();
                Assert.True(second.Visible && !first.Visible);
            }
        }

        [Fact]
        public void APressInADocumentsContentActivatesTheDocument()
        {
            using (ShownForm shown = new ShownForm())
            {
                DocumentPane document = Document(shown, "One");
                document.Controls.Add(new TextBox());
                DockPanel panel = shown.Panel("Panel");
                shown.Manager.SetDock(panel, DockPosition.Left);
                // The panel is activated first so the check below shows activation moving from the
                // panel's presenter to the document's.
                panel.Activate();

                // Mono tells the TextBox's parent of a press in it with WM_PARENTNOTIFY
                Message press = Message.Create(document.Handle, 0x0210, (IntPtr)WindowMessages.WM_LBUTTONDOWN, IntPtr.Zero);
                // Control.WndProc is protected, so reflection delivers the message straight to the
                // document pane, synchronously, as if it had been sent.
                typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(document, new object[] { press });
                Assert.True(Presenter(document).IsActive);
                Assert.False(panel.DefaultPresenter.IsActive);
            }
        }

        [Fact]
        public void PresenterButtonsAndMouseCloseListHideAndOfferTheTabMenu()
        {
            using (ShownForm shown = new ShownForm())
            {
                DocumentPane first = Document(shown, "One");
                DocumentPane second = Document(shown, "Two");
                DocumentPane third = Document(shown, "Three");
                // The Closing handler cancels while this flag is true, so the first click on the
                // close button must leave all three documents in place.
                bool cancel = true;
                int closed = 0;
                third.Closing += delegate(object sender, System.ComponentModel.CancelEventArgs e) { e.Cancel = cancel; };
                third.Closed += delegate { closed++; };

                DocumentPresenterControl presenter = Presenter(first);
                // The close button acts on the active document, which is third because it was
                // added last.
                RadElement close = Find(presenter.RootElement, "DockPresenterCaptionButtonClose");
                ShownForm.Click(presenter, close, MouseButtons.Left);
                Assert.Equal(3, shown.Manager.Documents.Count);
                cancel = false;
                ShownForm.Click(presenter, close, MouseButtons.Left);
                shown.Pump();
                Assert.Equal(new IDockable[] { first, second }, shown.Manager.Documents.Cast<IDockable>());
                Assert.Equal(1, closed);

                // The drop-down list shows an entry per open document; choosing "One" activates
                // the first document.
                RadDropDownButtonElement list = presenter.DocumentPresenterElement.ActiveItemsDropDownButton;
                ShownForm.Click(presenter, list, MouseButtons.Left);
                Assert.True(Pick(list, "One"));
                shown.Pump();
                Assert.Same(first, shown.Manager.ActiveDocument);

                // A right click on a tab opens the dock context menu in tab-context mode, where
                // "Close All But This" leaves only that document.
                ShownForm.Click(presenter, Tabs(first).Items[0], MouseButtons.Right);
                Assert.Equal(TdiContextMenuMode.TabContext, first.DockContextMenu.TdiContextMenuMode);
                Assert.True(Pick(first.DockContextMenu, "Close All But This"));
                Assert.Equal(new IDockable[] { first }, shown.Manager.Documents.Cast<IDockable>());

                // With the TDI context menu turned off, the right click offers no enabled "Close"
                // entry, so Pick returns false.
                shown.Manager.TdiContextMenuVisible = false;
                ShownForm.Click(presenter, Tabs(first).Items[0], MouseButtons.Right);
                Assert.False(Pick(first.DockContextMenu, "Close"));

                // Both presenter buttons collapse once their manager switches are off.
                shown.Manager.TdiCloseButtonVisible = false;
                shown.Manager.TdiActiveMenuVisible = false;
                shown.Pump();
                Assert.Equal(ElementVisibility.Collapsed, close.Visibility);
                Assert.Equal(ElementVisibility.Collapsed, list.Visibility);

                // A middle click on a tab closes that document, leaving it hidden and the document
                // list empty.
                ShownForm.Click(presenter, Tabs(first).Items[0], MouseButtons.Middle);
                shown.Pump();
                Assert.Equal(DockState.Hidden, first.DockState);
                Assert.Empty(shown.Manager.Documents);
            }
        }

        [Fact]
        public void CloseAndRemoveTakeDocumentsOutAndTheEmptyAreaStaysUntilRemoved()
        {
            using (ShownForm shown = new ShownForm())
            {
                // With the container kept visible, one empty document presenter shows before any
                // document is added.
                shown.Manager.TdiContainerVisible = true;
                shown.Pump();
                Assert.Equal(1, ShownDocumentPresenters(shown));

                DocumentPane first = Document(shown, "One");
                DocumentPane second = Document(shown, "Two");
                DocumentPane third = Document(shown, "Three");
                // Passing a document keeps that one and closes the rest.
                shown.Manager.CloseAllDocuments(second);
                Assert.Equal(new IDockable[] { second }, shown.Manager.Documents.Cast<IDockable>());

                // Removing takes the document out of the site entirely, so its DockingSite is
                // null; a closed pane can still be added back with SetDocument.
                shown.Manager.RemoveDocument(second);
                Assert.Null(second.DockingSite);
                shown.Manager.SetDocument(first);
                shown.Manager.CloseDocument(first);
                Assert.Empty(shown.Manager.Documents);

                shown.Manager.SetDocument(third);
                // A save and load round trip through a temporary file runs before the closing
                // checks below.
                string file = Path.GetTempFileName();
                shown.Manager.SaveXML(file);
                shown.Manager.LoadXML(file);
                File.Delete(file);
                // Without an argument the documents close but the empty area stays; passing true
                // removes the area too, leaving no document presenter.
                shown.Manager.CloseAllDocuments();
                shown.Pump();
                Assert.Equal(1, ShownDocumentPresenters(shown));

                shown.Manager.CloseAllDocuments(true);
                shown.Pump();
                Assert.Equal(0, ShownDocumentPresenters(shown));
            }
        }

        [Fact]
        public void ADocumentAfterTheAreaWasRemovedComesBackInTheMiddle()
        {
            using (ShownForm shown = new ShownForm())
            {
                // Panels on both sides make the middle area distinct from the form's edges, so
                // equal bounds show the new document returns to the same middle spot.
                shown.Manager.SetDock(shown.Panel("Left"), DockPosition.Left);
                shown.Manager.SetDock(shown.Panel("Right"), DockPosition.Right);
                Rectangle area = Presenter(Document(shown, "One")).Bounds;
                shown.Manager.CloseAllDocuments(true);
                shown.Pump();

                Assert.Equal(area, Presenter(Document(shown, "Two")).Bounds);
            }
        }

        [Fact]
        public void AfterTheLastDocumentClosedAndAWindowDockedTheAreaComesBackBesideItsNeighbourAtItsSize()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockPanel explorer = shown.Panel("Explorer");
                shown.Manager.SetDock(explorer, DockPosition.Left);
                shown.Manager.SetDock(shown.Panel("Output"), DockPosition.Bottom);
                DocumentPane alpha = Document(shown, "Alpha");
                // Bounds are read before the document closes, so the checks below compare against
                // the layout with the area still present.
                Rectangle explorerBounds = ((Control)explorer.DefaultPresenter).Bounds;
                Rectangle area = Presenter(alpha).Bounds;
                shown.Manager.CloseDocument(alpha);
                shown.Pump();

                DockPanel epsilon = shown.Panel("Epsilon");
                // Epsilon is docked right while no document area exists, so the returning area has
                // to fit between the explorer and Epsilon.
                shown.Manager.SetDock(epsilon, DockPosition.Right);
                shown.Pump();
                Rectangle beta = Presenter(Document(shown, "Beta")).Bounds;

                Assert.Equal(explorerBounds, ((Control)explorer.DefaultPresenter).Bounds);
                // The area keeps its old X, Y and height, and its width now ends 4 pixels before
                // Epsilon's presenter; for example with area.X 200 and Epsilon's Left 600 the
                // expected width is 396, while the explorer's bounds stay unchanged.
                Assert.Equal(new Rectangle(area.X, area.Y, ((Control)epsilon.DefaultPresenter).Left - 4 - area.X, area.Height), beta);
            }
        }

        [Fact]
        public void AToolWindowDockedToFillAmongDocumentsIsATabbedDocument()
        {
            using (ShownForm shown = new ShownForm())
            {
                DocumentPane document = Document(shown, "One");
                DockPanel panel = shown.Panel("Panel");
                // Docking to Fill while a document is shown turns the tool window into a tab after
                // the existing document.
                shown.Manager.SetDock(panel, DockPosition.Fill);

                Assert.Equal(new IDockable[] { document, panel }, shown.Manager.Documents.Cast<IDockable>());
            }
        }

        [Fact]
        public void NewTabGroupsSplitTheDocumentsAndAnEmptiedGroupGoes()
        {
            using (ShownForm shown = new ShownForm())
            {
                DocumentPane first = Document(shown, "One");
                DocumentPane second = Document(shown, "Two");
                DocumentPane third = Document(shown, "Three");

                // The call returns true and moves second into a group to the right; second then
                // sits alone in its group, and the horizontal request for it returns false.
                Assert.True(shown.Manager.NewVerticalTabGroup(second));
                shown.Pump();
                Assert.False(shown.Manager.NewHorizontalTabGroup(second));
                Assert.True(Presenter(second).Left > Presenter(first).Right);

                // Third's group still holds first and third, so Items[1] is third; the left click
                // activates it before the right click opens its tab menu.
                ShownForm.Click(Presenter(third), Tabs(third).Items[1], MouseButtons.Left);
                ShownForm.Click(Presenter(third), Tabs(third).Items[1], MouseButtons.Right);
                Assert.True(Pick(third.DockContextMenu, "New Horizontal Tab Group"));
                shown.Pump();
                // The horizontal group for third goes below first's group, giving three visible
                // presenters.
                Assert.True(Presenter(third).Top > Presenter(first).Bottom);
                Assert.Equal(3, ShownDocumentPresenters(shown));

                // Third joins second's group and its own emptied group goes away, leaving two
                // presenters.
                shown.Manager.MoveToNextTabGroup(third);
                shown.Pump();
                Assert.Same(Presenter(second), Presenter(third));
                Assert.Equal(2, ShownDocumentPresenters(shown));

                ShownForm.Click(Presenter(third), Tabs(third).Items[1], MouseButtons.Right);
                Assert.True(Pick(third.DockContextMenu, "Move to Previous Tab Group"));
                shown.Pump();
                Assert.Same(Presenter(first), Presenter(third));
            }
        }

        [Fact]
        public void AToolWindowMadeATabbedDocumentFromItsMenuDocksBackFromIt()
        {
            using (ShownForm shown = new ShownForm())
            {
                DocumentPane document = Document(shown, "One");
                DockPanel panel = shown.Panel("Panel");
                DockPanel tools = shown.Panel("Tools");
                shown.Manager.SetDock(panel, DockPosition.Left);
                // Filling into the panel puts tools in the same presenter as the panel, which is
                // where the panel returns below.
                shown.Manager.SetDock(tools, panel, DockPosition.Fill);
                shown.Pump();

                panel.DockContextMenu.Show(new Point(100, 100));
                // The tool window's menu entry turns the panel into a tab in the document's
                // presenter.
                Assert.True(Pick(panel.DockContextMenu, "Tabbed Document"));
                shown.Pump();
                Assert.Equal(new IDockable[] { document, panel }, shown.Manager.Documents.Cast<IDockable>());
                Assert.Same(Presenter(document), panel.DefaultPresenter);

                ShownForm.Click(Presenter(panel), Tabs(panel).Items[1], MouseButtons.Right);
                // From its tab menu, "Dockable" docks the panel back into tools' presenter at the
                // left edge, left of the document area.
                Assert.True(Pick(panel.DockContextMenu, "Dockable"));
                shown.Pump();
                Assert.Equal(DockState.Docked, panel.DockState);
                Assert.Same(tools.DefaultPresenter, panel.DefaultPresenter);
                Assert.Equal(0, ((Control)panel.DefaultPresenter).Left);
                Assert.True(((Control)panel.DefaultPresenter).Right <= Presenter(document).Left);
            }
        }

        [Fact]
        public void ACancelledChangeToTabbedDocumentLeavesADocumentPaneDocked()
        {
            using (ShownForm shown = new ShownForm())
            {
                DocumentPane document = new DocumentPane();
                // The document pane is docked like a tool window first, so its old state is Docked
                // when the change is requested.
                shown.Manager.SetDock(document, DockPosition.Left);
                DockState old = DockState.Default;
                // The handler records the old state and cancels every change, so the pane must
                // stay docked and never reach the document list.
                shown.Manager.DockingStateChanging += delegate(object sender, DockingChangingEventArgs e) { old = e.OldDockState; e.Cancel = true; };

                document.DockState = DockState.TabbedDocument;
                Assert.Equal(DockState.Docked, old);
                Assert.Equal(DockState.Docked, document.DockState);
                Assert.Empty(shown.Manager.Documents);
            }
        }

        [Fact]
        public void MdiChildrenBecomeDocumentsWhileAutoDetected()
        {
            using (ShownForm shown = new ShownForm())
            {
                shown.Form.IsMdiContainer = true;
                int activated = 0;
                shown.Manager.MdiChildActivate += delegate { activated++; };
                // With auto detection on, each MDI child shown becomes a document pane in order
                // and raises MdiChildActivate once, two events for two children.
                shown.Manager.AutoDetectMdiChildForms = true;
                Form first = new Form();
                Form second = new Form();
                foreach (Form child in new Form[] { first, second })
                {
                    child.MdiParent = shown.Form;
                    child.Controls.Add(new TextBox());
                    child.Show();
                    shown.Pump();
                }

                Assert.Equal(new Form[] { first, second }, shown.Manager.MdiChildren);
                DocumentPane pane = (DocumentPane)shown.Manager.Documents[0];
                Assert.Same(first, pane.MdiChild);
                Assert.Equal(2, activated);

                // Activating the first child through the manager selects its pane and raises the
                // event a third time; the child's TextBox now lives in the pane.
                shown.Manager.ActivateMdiChild(first);
                shown.Pump();
                Assert.Same(first, shown.Manager.ActiveMdiChild);
                Assert.Same(pane, shown.Manager.ActiveDocument);
                Assert.True(pane.Controls[0] is TextBox && pane.Controls[0].Visible);
                Assert.Equal(3, activated);

                // Turning detection off removes the documents and puts the TextBox back into the
                // form.
                shown.Manager.AutoDetectMdiChildForms = false;
                Assert.Empty(shown.Manager.Documents);
                Assert.True(first.Controls[0] is TextBox);
            }
        }

        [Fact]
        public void TabMenuCommandsFollowTheDocumentAndItsGroups()
        {
            using (ShownForm shown = new ShownForm())
            {
                DockSite site = (DockSite)shown.Manager.PrimarySite;
                DocumentPane first = Document(shown, "One");
                // A lone document offers only Close.
                Assert.Equal(TabbedDocumentContextCommandTypes.Close, site.GetTabbedDocumentContext(first));

                DocumentPane second = Document(shown, "Two");
                DockPanel panel = shown.Panel("Panel");
                // The panel as a third tab also gets the tool-window commands, and with several
                // tabs, "Close All But This" and both new-group commands appear.
                shown.Manager.SetDocument(panel);
                TabbedDocumentContextCommandTypes newGroups = TabbedDocumentContextCommandTypes.NewHorizontalTabGroup | TabbedDocumentContextCommandTypes.NewVerticalTabGroup;
                Assert.Equal(TabbedDocumentContextCommandTypes.Close | TabbedDocumentContextCommandTypes.CloseAllButThis | TabbedDocumentContextCommandTypes.ToolWindowCommands | newGroups, site.GetTabbedDocumentContext(panel));

                // After the split, first shares its group with the panel and so keeps the
                // new-group commands and can move next; second is alone in the last group, so it
                // can only close or move to the previous group.
                shown.Manager.NewVerticalTabGroup(second);
                Assert.Equal(TabbedDocumentContextCommandTypes.Close | TabbedDocumentContextCommandTypes.CloseAllButThis | newGroups | TabbedDocumentContextCommandTypes.MoveToNextTabGroup, site.GetTabbedDocumentContext(first));
                Assert.Equal(TabbedDocumentContextCommandTypes.Close | TabbedDocumentContextCommandTypes.CloseAllButThis | TabbedDocumentContextCommandTypes.MoveToPreviousTabGroup, site.GetTabbedDocumentContext(second));
            }
        }

        [Fact]
        public void MovesStopAtTheFirstAndLastGroupAndKeepTheGroupOrder()
        {
            using (ShownForm shown = new ShownForm())
            {
                DocumentPane first = Document(shown, "One");
                DocumentPane second = Document(shown, "Two");
                DocumentPane third = Document(shown, "Three");
                // Although third's group is made first, second's new group lands between first's
                // and third's, as the next check shows.
                shown.Manager.NewVerticalTabGroup(third);
                shown.Manager.NewVerticalTabGroup(second);
                shown.Pump();
                Assert.True(Presenter(first).Right < Presenter(second).Left && Presenter(second).Right < Presenter(third).Left);

                // Moving the first group's document back and the last group's document on changes
                // nothing, so three presenters remain.
                shown.Manager.MoveToPreviousTabGroup(first);
                shown.Manager.MoveToNextTabGroup(third);
                shown.Pump();
                Assert.Equal(3, ShownDocumentPresenters(shown));

                // Emptying first's and then third's group by moving their documents into second's
                // group removes both, leaving one presenter.
                shown.Manager.MoveToNextTabGroup(first);
                shown.Pump();
                Assert.Same(Presenter(second), Presenter(first));
                shown.Manager.MoveToPreviousTabGroup(third);
                shown.Pump();
                Assert.Same(Presenter(second), Presenter(third));
                Assert.Equal(1, ShownDocumentPresenters(shown));
            }
        }
    }
}
