// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
// Design-time types: the theme designer is a separate program, so these only describe and show a note.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.Design
{
    /// <summary>
    /// Whether a type shows in the toolbox; nothing reads it here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RadToolboxItemAttribute : Attribute
    {
        public RadToolboxItemAttribute(bool toolboxItem)
        {
        }
    }
}

namespace Telerik.WinControls.Themes.Design
{
    /// <summary>
    /// Names the RadControlDesignTimeData type that describes a control to the theme designer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RadThemeDesignerDataAttribute : Attribute
    {
        public RadThemeDesignerDataAttribute(Type designTimeDataType)
        {
        }
    }

    /// <summary>
    /// A control to style (the element of its preview is not kept: nothing reads it).
    /// </summary>
    public class ControlStyleBuilderInfo
    {
        private Control control;

        public ControlStyleBuilderInfo(Control control, RadElement element)
        {
            this.control = control;
        }

        public Control Control
        {
            get
            {
                return this.control;
            }
        }
    }

    public class ControlStyleBuilderInfoList : List<ControlStyleBuilderInfo>
    {
    }

    /// <summary>
    /// Describes a control to the theme designer.
    /// </summary>
    public class RadControlDesignTimeData
    {
        public RadControlDesignTimeData()
        {
        }

        public RadControlDesignTimeData(string name)
        {
        }

        public virtual ControlStyleBuilderInfoList GetThemeDesignedControls(Control previewSurface)
        {
            return new ControlStyleBuilderInfoList();
        }
    }

    public interface IThemeBuilder
    {
        void InitializeThemeDesignerForControl(RadControl control);

        DialogResult ShowDialog();
    }

    public static class ThemeDesignerService
    {
        /// <summary>
        /// A plain dialog naming the control: the theme designer itself is a separate program.
        /// </summary>
        public static IThemeBuilder CreateDesignerInstance()
        {
            return new ThemeDesignerDialog();
        }

        private class ThemeDesignerDialog : Form, IThemeBuilder
        {
            private Label label;

            public ThemeDesignerDialog()
            {
                this.Text = "Theme Designer";
                this.ClientSize = new Size(360, 90);
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
                this.StartPosition = FormStartPosition.CenterScreen;
                this.MinimizeBox = false;
                this.MaximizeBox = false;
                this.ShowInTaskbar = false;

                this.label = new Label();
                this.label.Dock = DockStyle.Fill;
                this.label.TextAlign = ContentAlignment.MiddleCenter;
                this.label.Text = "The theme designer is a separate program.";
                this.Controls.Add(this.label);
            }

            public void InitializeThemeDesignerForControl(RadControl control)
            {
                this.label.Text = "The theme designer is a separate program." + Environment.NewLine +
                    "Control: " + control.GetType().Name + ", theme: " + (control.ThemeName ?? string.Empty);
            }
        }
    }
}
