// Stand-in for Telerik's presentation framework (Telerik.WinControls), not the real one.
// Design-time types: the theme designer is a separate program, so these only describe and show a note.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.Design
{
    /// <summary>
    /// Whether a type shows in the toolbox; recorded only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RadToolboxItemAttribute : Attribute
    {
        private bool toolboxItem;

        public RadToolboxItemAttribute(bool toolboxItem)
        {
            this.toolboxItem = toolboxItem;
        }

        public bool ToolboxItem
        {
            get
            {
                return this.toolboxItem;
            }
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
        private Type designTimeDataType;

        public RadThemeDesignerDataAttribute(Type designTimeDataType)
        {
            this.designTimeDataType = designTimeDataType;
        }

        public Type DesignTimeDataType
        {
            get
            {
                return this.designTimeDataType;
            }
        }
    }

    /// <summary>
    /// A control to style and the element of its preview.
    /// </summary>
    public class ControlStyleBuilderInfo
    {
        private Control control;
        private RadElement element;

        public ControlStyleBuilderInfo(Control control, RadElement element)
        {
            this.control = control;
            this.element = element;
        }

        public Control Control
        {
            get
            {
                return this.control;
            }
        }

        public RadElement Element
        {
            get
            {
                return this.element;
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
        private string name;

        public RadControlDesignTimeData()
        {
        }

        public RadControlDesignTimeData(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get
            {
                return this.name;
            }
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
