/*
 * Tests the window selector that lists a docking manager's windows. Each test uses Open to build a
 * shown form with one docked panel and one document, then shows the selector over that form. It
 * then checks which list item is selected, and which window the manager's primary site reports as
 * active once the selector hides. The tests expect HideSelector(true) to activate the selected
 * window and HideSelector(false) to leave the active one in place.
 */
using Telerik.WinControls.Docking.Assistance;
using Telerik.WinControls.UI;
using Xunit;

namespace Telerik.WinControls.Docking.Tests
{
    public class NavigatorTests
    {
        private static DefaultDockableSelector Open(ShownForm shown)
        {
            DockPanel panel = shown.Panel("Output");
            panel.Description = "Build output";
            shown.Manager.SetDock(panel, DockPosition.Left);
            DocumentPane document = new DocumentPane();
            document.Text = "Program.cs";
            document.Description = "The program";
            shown.Manager.SetDocument(document);
            // Pump runs pending messages so the docking layout and activation settle before the
            // selector reads which window is active.
            shown.Pump();

            DefaultDockableSelector selector = new DefaultDockableSelector();
            // Set before ShowSelector so the shown list reflects this manager's windows.
            selector.SetDockingManager(shown.Manager);
            selector.ShowSelector(shown.Form);
            shown.Pump();
            return selector;
        }

        private static RadDockableSelector Content(DefaultDockableSelector selector)
        {
            // The cast relies on the selector's inner control being its first child, and throws if
            // another control comes first.
            return (RadDockableSelector)selector.Controls[0];
        }

        [Fact]
        public void OpeningListsEveryWindowWithTheActiveOneSelected()
        {
            using (ShownForm shown = new ShownForm())
            using (DefaultDockableSelector selector = Open(shown))
            {
                RadListViewElement list = Content(selector).List;
                IDockable active = shown.Manager.PrimarySite.Active;

                // Two items: the Output panel and the Program.cs document added in Open.
                Assert.Equal(2, list.Items.Count);
                Assert.Same(active, list.SelectedItem.Tag);
                // The description element shows the active window's Description text, either
                // "Build output" or "The program".
                Assert.Equal(active.Description, Content(selector).Description.Description);
            }
        }

        [Fact]
        public void OpeningSelectsTheActiveWindowWhenItFloats()
        {
            using (ShownForm shown = new ShownForm())
            using (DefaultDockableSelector selector = Open(shown))
            {
                // Hides without activating, so reopening below must read the active window again
                // instead of keeping the old selection.
                selector.HideSelector(false);
                DockPanel floating = shown.Panel("Floating");
                shown.Manager.SetDock(floating, DockPosition.Right);
                // Floating moves the panel off the primary site, so this checks that the selection
                // follows the activated window even there.
                shown.Manager.Float(floating);
                floating.Activate();

                selector.ShowSelector(shown.Form);
                Assert.Same(floating, Content(selector).List.SelectedItem.Tag);
            }
        }

        [Fact]
        public void NextWrapsToTheFirstAndClosingActivatesTheSelectedWindow()
        {
            using (ShownForm shown = new ShownForm())
            using (DefaultDockableSelector selector = Open(shown))
            {
                RadListViewElement list = Content(selector).List;
                // The expected index wraps around. With 2 items and index 1 selected, (1 + 1) % 2
                // = 0, the first item.
                int next = (list.SelectedIndex + 1) % list.Items.Count;
                selector.OnSelectNextWindow();
                Assert.Equal(next, list.SelectedIndex);
                IDockable selected = (IDockable)list.SelectedItem.Tag;
                // Moving the selection alone does not activate the window.
                Assert.NotSame(selected, shown.Manager.PrimarySite.Active);

                // True commits the selection, and Pump lets the activation finish before the
                // assertions.
                selector.HideSelector(true);
                shown.Pump();

                Assert.False(selector.IsVisible);
                Assert.Same(selected, shown.Manager.PrimarySite.Active);
            }
        }

        [Fact]
        public void ClosingWithoutSelectingLeavesTheActiveWindow()
        {
            using (ShownForm shown = new ShownForm())
            using (DefaultDockableSelector selector = Open(shown))
            {
                IDockable active = shown.Manager.PrimarySite.Active;
                selector.OnSelectNextWindow();

                // False discards the selection made by OnSelectNextWindow just above.
                selector.HideSelector(false);
                shown.Pump();

                Assert.False(selector.IsVisible);
                Assert.Same(active, shown.Manager.PrimarySite.Active);
            }
        }
    }
}
