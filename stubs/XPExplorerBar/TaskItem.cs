// Small stand-in for the outside XPExplorerBar library, written for this project.
// TaskItem: a link-like entry of an Expando. Draws an optional 16 px image and its text in
// LinkColor (HotLinkColor and underlined under the mouse, grey when disabled); a left click
// raises Click, a right click shows the ContextMenuStrip (handled by Control).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace XPExplorerBar
{
    public class TaskItem : Control
    {
        private const int ImageSize = 16;
        private const int ImageGap = 4;

        private readonly TaskItemSettings customSettings;
        private Image image;
        private ContentAlignment textAlign = ContentAlignment.TopLeft;
        private bool ownVisible = true;
        private bool hot;
        private bool pressed;

        public TaskItem()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
                     ControlStyles.SupportsTransparentBackColor, true);
            // Click is raised by OnMouseUp for the left button only, so a right click that opens
            // the context menu does not also run the Click handler.
            SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, false);
            customSettings = new TaskItemSettings(this);
            BackColor = Color.Transparent;   // shows the body colour of the group
            Cursor = Cursors.Hand;
        }

        protected override Size DefaultSize
        {
            get { return new Size(123, 16); }
        }

        public TaskItemSettings CustomSettings
        {
            get { return customSettings; }
        }

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                NeedsRelayout();
            }
        }

        public ContentAlignment TextAlign
        {
            get { return textAlign; }
            set
            {
                textAlign = value;
                Invalidate();
            }
        }

        /// <summary>Kept for the designer code; it has no effect on this control.</summary>
        public bool UseVisualStyleBackColor { get; set; }

        /// <summary>
        /// Unlike Control.Visible, which reads false whenever a parent is hidden, this keeps the
        /// value last passed to SetVisibleCore, so it still says whether the item itself is meant
        /// to be shown while its parent is hidden.
        /// </summary>
        internal bool OwnVisible
        {
            get { return ownVisible; }
        }

        private int TextLeft
        {
            get { return image != null ? ImageSize + ImageGap : 0; }
        }

        /// <summary>Height needed to show the whole (wrapped) text at this width.</summary>
        internal int HeightFor(int width)
        {
            int textWidth = Math.Max(1, width - TextLeft);
            Size text = TextRenderer.MeasureText(Text ?? "", Font, new Size(textWidth, 10000),
                TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl | TextFormatFlags.NoPadding);
            int height = Math.Max(text.Height + 2, image != null ? ImageSize : 0);
            return Math.Max(16, height);
        }

        /// <summary>Tells the group that the space this item needs may have changed.</summary>
        private void NeedsRelayout()
        {
            Expando group = Parent as Expando;
            if (group != null)
                group.HeightChanged();
            Invalidate();
        }

        protected override void SetVisibleCore(bool value)
        {
            ownVisible = value;
            base.SetVisibleCore(value);
            Expando group = Parent as Expando;
            if (group != null)
                group.HeightChanged();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            NeedsRelayout();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            NeedsRelayout();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Invalidate();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Color back = BackColor;
            if (back.A < 255)
            {
                // Transparent: use the body colour of the group (or the parent's colour).
                Expando group = Parent as Expando;
                if (group != null)
                    back = group.CustomSettings.NormalBackColor;
                else if (Parent != null)
                    back = Parent.BackColor;
            }
            using (SolidBrush brush = new SolidBrush(back))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            bool enabled = Enabled;

            if (image != null)
            {
                Rectangle imageArea = new Rectangle(0, 0, ImageSize, ImageSize);
                if (enabled)
                    g.DrawImage(image, imageArea);
                else
                {
                    using (Bitmap small = new Bitmap(image, ImageSize, ImageSize))
                        ControlPaint.DrawImageDisabled(g, small, 0, 0, Color.Transparent);
                }
            }

            Color color = !enabled ? SystemColors.GrayText : (hot ? customSettings.HotLinkColor : customSettings.LinkColor);
            Rectangle textArea = new Rectangle(TextLeft, 0, Math.Max(0, Width - TextLeft), Height);
            TextFormatFlags flags = TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix |
                                    TextFormatFlags.TextBoxControl | TextFormatFlags.NoPadding |
                                    AlignmentFlags(textAlign);
            if (hot && enabled)
            {
                using (Font underlined = new Font(Font, Font.Style | FontStyle.Underline))
                    TextRenderer.DrawText(g, Text, underlined, textArea, color, flags);
            }
            else
            {
                TextRenderer.DrawText(g, Text, Font, textArea, color, flags);
            }

            if (Focused && ShowFocusCues)
                ControlPaint.DrawFocusRectangle(g, ClientRectangle);
        }

        private static TextFormatFlags AlignmentFlags(ContentAlignment align)
        {
            TextFormatFlags flags = TextFormatFlags.Left;
            switch (align)
            {
                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:
                    flags = TextFormatFlags.HorizontalCenter;
                    break;
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:
                    flags = TextFormatFlags.Right;
                    break;
            }
            switch (align)
            {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    flags |= TextFormatFlags.VerticalCenter;
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    flags |= TextFormatFlags.Bottom;
                    break;
            }
            return flags;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            hot = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hot = false;
            pressed = false;
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            pressed = e.Button == MouseButtons.Left;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            bool click = pressed && e.Button == MouseButtons.Left && ClientRectangle.Contains(e.Location);
            pressed = false;
            base.OnMouseUp(e);
            if (click && Enabled)
                OnClick(EventArgs.Empty);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Space)
                OnClick(EventArgs.Empty);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }
    }
}
