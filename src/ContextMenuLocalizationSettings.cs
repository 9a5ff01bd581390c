/*
 * Holds the texts of the docking context menu, each starting from an English default. Each setter
 * stores the new text and then raises PropertyChanged with that property's name, so a menu
 * listening to this object can refresh its items. The ExpandableObjectConverter lets a property
 * grid expand the settings in place, so each text can be edited on its own.
 */
using System.ComponentModel;

namespace Telerik.WinControls.Docking
{
    /// <summary>
    /// The texts of the docking context menu, so that the menu can be localized.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ContextMenuLocalizationSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Each initial value must stay equal to the DefaultValue attribute of its property. A
        /// designer treats a text that matches its DefaultValue as unchanged and does not serialize
        /// it.
        /// </summary>
        private string closeText = "Close";
        private string closeAllText = "Close All But This";
        private string floatingText = "Floating";
        private string dockableText = "Dockable";
        private string tabbedDocumentText = "Tabbed Document";
        private string autoHideText = "Auto Hide";
        private string hideText = "Hide";
        private string horizontalTabGroupText = "New Horizontal Tab Group";
        private string verticalTabGroupText = "New Vertical Tab Group";
        private string moveToPreviousText = "Move to Previous Tab Group";
        private string moveToNextText = "Move to Next Tab Group";
        private string cancelText = "Cancel";

        /// <summary>
        /// Raised after any text is set. The event argument carries the property's name, for
        /// example "CancelText", and not the new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Must match the initializer of closeText. If the two differ, an untouched text counts as
        /// changed in the designer.
        /// </summary>
        [DefaultValue("Close")]
        public string CloseText
        {
            get
            {
                return this.closeText;
            }
            set
            {
                // No comparison or null check is made. Setting the same text again, or null, still
                // stores it and raises PropertyChanged.
                this.closeText = value;
                this.OnPropertyChanged("CloseText");
            }
        }

        [DefaultValue("Close All But This")]
        public string CloseAllText
        {
            get
            {
                return this.closeAllText;
            }
            set
            {
                this.closeAllText = value;
                // The name passed here is the property's name, not the field's. A listener that
                // switches on names must use CloseAllText.
                this.OnPropertyChanged("CloseAllText");
            }
        }

        [DefaultValue("Floating")]
        public string FloatingText
        {
            get
            {
                return this.floatingText;
            }
            set
            {
                this.floatingText = value;
                this.OnPropertyChanged("FloatingText");
            }
        }

        [DefaultValue("Dockable")]
        public string DockableText
        {
            get
            {
                return this.dockableText;
            }
            set
            {
                this.dockableText = value;
                this.OnPropertyChanged("DockableText");
            }
        }

        [DefaultValue("Tabbed Document")]
        public string TabbedDocumentText
        {
            get
            {
                return this.tabbedDocumentText;
            }
            set
            {
                this.tabbedDocumentText = value;
                this.OnPropertyChanged("TabbedDocumentText");
            }
        }

        [DefaultValue("Auto Hide")]
        public string AutoHideText
        {
            get
            {
                return this.autoHideText;
            }
            set
            {
                this.autoHideText = value;
                this.OnPropertyChanged("AutoHideText");
            }
        }

        [DefaultValue("Hide")]
        public string HideText
        {
            get
            {
                return this.hideText;
            }
            set
            {
                this.hideText = value;
                this.OnPropertyChanged("HideText");
            }
        }

        [DefaultValue("New Horizontal Tab Group")]
        public string HorizontalTabGroupText
        {
            get
            {
                return this.horizontalTabGroupText;
            }
            set
            {
                this.horizontalTabGroupText = value;
                this.OnPropertyChanged("HorizontalTabGroupText");
            }
        }

        [DefaultValue("New Vertical Tab Group")]
        public string VerticalTabGroupText
        {
            get
            {
                return this.verticalTabGroupText;
            }
            set
            {
                this.verticalTabGroupText = value;
                this.OnPropertyChanged("VerticalTabGroupText");
            }
        }

        [DefaultValue("Move to Previous Tab Group")]
        public string MoveToPreviousText
        {
            get
            {
                return this.moveToPreviousText;
            }
            set
            {
                this.moveToPreviousText = value;
                this.OnPropertyChanged("MoveToPreviousText");
            }
        }

        [DefaultValue("Move to Next Tab Group")]
        public string MoveToNextText
        {
            get
            {
                return this.moveToNextText;
            }
            set
            {
                this.moveToNextText = value;
                this.OnPropertyChanged("MoveToNextText");
            }
        }

        /// <summary>
        /// Like every other text here, this follows the same pattern: a field initializer, a
        /// matching DefaultValue and a setter that notifies.
        /// </summary>
        [DefaultValue("Cancel")]
        public string CancelText
        {
            get
            {
                return this.cancelText;
            }
            set
            {
                this.cancelText = value;
                this.OnPropertyChanged("CancelText");
            }
        }

        /// <summary>
        /// Virtual, so a subclass can react to any text change in one place. If an override skips
        /// the base call, the event is not raised.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The delegate is read into a local before the null check, so a handler removed
            // between the check and the call cannot make the call fail.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
