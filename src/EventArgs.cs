/*
 * Delegates for the docking events, and two argument classes that carry a window, the state it
 * leaves and the state it takes. DockingChangedEventArgs reports a change;
 * DockingChangingEventArgs derives from CancelEventArgs, so a handler can set Cancel. Each class
 * sets its three values only in its constructor and exposes them read-only.
 */
using System;
using System.ComponentModel;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// Signature of the DockingStateChanged event that IDockManager declares.
    /// </summary>
    public delegate void DockingChangedEventHandler(object sender, DockingChangedEventArgs e);

    public delegate void DockingChangingEventHandler(object sender, DockingChangingEventArgs e);

    public delegate void DockTabChangedEventHandler(object sender, DockTabChangedEventArgs e);

    public delegate void DockTabChangingEventHandler(object sender, DockTabChangingEventArgs e);

    /// <summary>
    /// LayoutList raises its ActiveElementChanged event through this delegate.
    /// </summary>
    public delegate void LayoutListEventHandler(object sender, LayoutListEventArgs e);

    public delegate void AutoHideTabGroupHandler(object sender, AutoHideTabGroupEventArgs e);

    /// <summary>
    /// Data of the DockingStateChanged event: the new and the old state of a window.
    /// </summary>
    public class DockingChangedEventArgs : EventArgs
    {
        private DockState newState;
        private DockState oldState;
        private IDockable dockable;

        /// <summary>
        /// The new state comes before the old one; both are DockState, so swapped arguments still
        /// compile.
        /// </summary>
        public DockingChangedEventArgs(DockState newState, DockState oldState, IDockable dockable)
        {
            this.newState = newState;
            this.oldState = oldState;
            this.dockable = dockable;
        }

        /// <summary>
        /// Gets the new state.
        /// </summary>
        public DockState DockState
        {
            get
            {
                return this.newState;
            }
        }

        /// <summary>
        /// The state the window held before this change.
        /// </summary>
        public DockState OldDockState
        {
            get
            {
                return this.oldState;
            }
        }

        public IDockable Dockable
        {
            get
            {
                return this.dockable;
            }
        }
    }

    /// <summary>
    /// Data of the DockingStateChanging event: the state a window is about to take; can be cancelled.
    /// </summary>
    public class DockingChangingEventArgs : CancelEventArgs
    {
        private DockState newState;
        private DockState oldState;
        private IDockable dockable;

        /// <summary>
        /// Same argument order as DockingChangedEventArgs: new state first, then old.
        /// </summary>
        public DockingChangingEventArgs(DockState newState, DockState oldState, IDockable dockable)
        {
            this.newState = newState;
            this.oldState = oldState;
            this.dockable = dockable;
        }

        /// <summary>
        /// Gets the new state.
        /// </summary>
        public DockState DockState
        {
            get
            {
                return this.newState;
            }
        }

        /// <summary>
        /// The state being left.
        /// </summary>
        public DockState OldDockState
        {
            get
            {
                return this.oldState;
            }
        }

        /// <summary>
        /// The window whose state changes, stored as given with no null check.
        /// </summary>
        public IDockable Dockable
        {
            get
            {
                return this.dockable;
            }
        }
    }
}
