// Small stand-in for the outside XPExplorerBar library, written for this project.
// The colour settings objects exposed by TaskPane, Expando and TaskItem. Every change
// repaints the control that owns the settings.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace XPExplorerBar
{
    /// <summary>Stores a changed setting and repaints the control that owns the settings.</summary>
    internal static class SettingChange
    {
        internal static void Set<T>(Control owner, ref T field, T value)
        {
            if (Equals(field, value))
                return;
            field = value;
            if (owner != null && !owner.IsDisposed)
                owner.Invalidate(true);
        }
    }

    /// <summary>Background of a TaskPane.</summary>
    public class TaskPaneSettings
    {
        private Color gradientStartColor = Color.FromArgb(123, 162, 231);
        private Color gradientEndColor = Color.FromArgb(99, 117, 214);
        private LinearGradientMode gradientDirection = LinearGradientMode.Vertical;
        private readonly Control owner;

        internal TaskPaneSettings(Control owner)
        {
            this.owner = owner;
        }

        public Color GradientStartColor
        {
            get { return gradientStartColor; }
            set { SettingChange.Set(owner, ref gradientStartColor, value); }
        }

        public Color GradientEndColor
        {
            get { return gradientEndColor; }
            set { SettingChange.Set(owner, ref gradientEndColor, value); }
        }

        public LinearGradientMode GradientDirection
        {
            get { return gradientDirection; }
            set { SettingChange.Set(owner, ref gradientDirection, value); }
        }
    }

    /// <summary>Body (item area) colours of an Expando.</summary>
    public class ExpandoSettings
    {
        private Color normalBackColor = Color.FromArgb(214, 223, 247);
        private Color normalBorderColor = Color.White;
        private Color specialBackColor = Color.FromArgb(239, 243, 255);
        private Color specialBorderColor = Color.White;

        private readonly Control owner;

        internal ExpandoSettings(Control owner)
        {
            this.owner = owner;
        }

        public Color NormalBackColor
        {
            get { return normalBackColor; }
            set { SettingChange.Set(owner, ref normalBackColor, value); }
        }

        public Color NormalBorderColor
        {
            get { return normalBorderColor; }
            set { SettingChange.Set(owner, ref normalBorderColor, value); }
        }

        public Color SpecialBackColor
        {
            get { return specialBackColor; }
            set { SettingChange.Set(owner, ref specialBackColor, value); }
        }

        public Color SpecialBorderColor
        {
            get { return specialBorderColor; }
            set { SettingChange.Set(owner, ref specialBorderColor, value); }
        }
    }

    /// <summary>Header (title bar) colours of an Expando.</summary>
    public class HeaderSettings
    {
        private Color normalBackColor = Color.FromArgb(198, 211, 247);
        private Color normalBorderColor = Color.White;
        private Color normalGradientStartColor = Color.White;
        private Color normalGradientEndColor = Color.FromArgb(198, 211, 247);
        private Color normalTitleColor = Color.FromArgb(33, 93, 198);
        private Color normalTitleHotColor = Color.FromArgb(66, 142, 255);
        private Color specialBackColor = Color.FromArgb(33, 93, 198);
        private Color specialBorderColor = Color.White;
        private Color specialGradientStartColor = Color.FromArgb(0, 73, 181);
        private Color specialGradientEndColor = Color.FromArgb(40, 91, 197);
        private Color specialTitleColor = Color.White;
        private Color specialTitleHotColor = Color.FromArgb(66, 142, 255);
        private bool titleGradient = true;
        private readonly Control owner;

        internal HeaderSettings(Control owner)
        {
            this.owner = owner;
        }

        public Color NormalBackColor { get { return normalBackColor; } set { SettingChange.Set(owner, ref normalBackColor, value); } }
        public Color NormalBorderColor { get { return normalBorderColor; } set { SettingChange.Set(owner, ref normalBorderColor, value); } }
        public Color NormalGradientStartColor { get { return normalGradientStartColor; } set { SettingChange.Set(owner, ref normalGradientStartColor, value); } }
        public Color NormalGradientEndColor { get { return normalGradientEndColor; } set { SettingChange.Set(owner, ref normalGradientEndColor, value); } }
        public Color NormalTitleColor { get { return normalTitleColor; } set { SettingChange.Set(owner, ref normalTitleColor, value); } }
        public Color NormalTitleHotColor { get { return normalTitleHotColor; } set { SettingChange.Set(owner, ref normalTitleHotColor, value); } }
        public Color SpecialBackColor { get { return specialBackColor; } set { SettingChange.Set(owner, ref specialBackColor, value); } }
        public Color SpecialBorderColor { get { return specialBorderColor; } set { SettingChange.Set(owner, ref specialBorderColor, value); } }
        public Color SpecialGradientStartColor { get { return specialGradientStartColor; } set { SettingChange.Set(owner, ref specialGradientStartColor, value); } }
        public Color SpecialGradientEndColor { get { return specialGradientEndColor; } set { SettingChange.Set(owner, ref specialGradientEndColor, value); } }
        public Color SpecialTitleColor { get { return specialTitleColor; } set { SettingChange.Set(owner, ref specialTitleColor, value); } }
        public Color SpecialTitleHotColor { get { return specialTitleHotColor; } set { SettingChange.Set(owner, ref specialTitleHotColor, value); } }

        /// <summary>True: the header is filled with the gradient colours; false: with NormalBackColor.</summary>
        public bool TitleGradient
        {
            get { return titleGradient; }
            set { SettingChange.Set(owner, ref titleGradient, value); }
        }
    }

    /// <summary>Link colours of a TaskItem.</summary>
    public class TaskItemSettings
    {
        private Color linkColor = Color.FromArgb(33, 93, 198);
        private Color hotLinkColor = Color.FromArgb(66, 142, 255);

        private readonly Control owner;

        internal TaskItemSettings(Control owner)
        {
            this.owner = owner;
        }

        public Color LinkColor { get { return linkColor; } set { SettingChange.Set(owner, ref linkColor, value); } }
        public Color HotLinkColor { get { return hotLinkColor; } set { SettingChange.Set(owner, ref hotLinkColor, value); } }
    }
}
