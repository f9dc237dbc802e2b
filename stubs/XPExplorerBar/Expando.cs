// Small stand-in for the outside XPExplorerBar library, written for this project.
// Expando: a titled group. The header shows the title (and an optional TitleImage) in the
// header colours; the items stack below it. Clicking the header collapses or expands the
// group. Every group is drawn as a normal group: the Special* colours are only stored.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace XPExplorerBar
{
    public class Expando : Control, ISupportInitialize
    {
        private const int HeaderHeight = 25;
        private const int ItemsTop = 33;     // top of the first item
        private const int SidePad = 12;      // item margin on the left and on the right
        private const int ItemGap = 4;       // space between two items
        private const int BottomPad = 11;    // space below the last item

        private readonly HeaderSettings customHeaderSettings;
        private readonly ExpandoSettings customSettings;
        private readonly ItemCollection items;
        private bool animate;
        private bool autoLayout;
        private bool collapsed;
        private int expandedHeight = 100;
        private Image titleImage;
        private bool initializing;
        private bool arranging;
        private bool arrangeAgain;
        private bool ownVisible = true;
        private bool headerHot;
        private bool headerPressed;
        private Timer animationTimer;
        private int animationHeight = -1;    // height shown while animating, -1 otherwise

        public Expando()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            customHeaderSettings = new HeaderSettings(this);
            customSettings = new ExpandoSettings(this);
            items = new ItemCollection(this);
        }

        public HeaderSettings CustomHeaderSettings
        {
            get { return customHeaderSettings; }
        }

        public ExpandoSettings CustomSettings
        {
            get { return customSettings; }
        }

        public ItemCollection Items
        {
            get { return items; }
        }

        /// <summary>When true, collapsing and expanding slide the group instead of jumping.</summary>
        public bool Animate
        {
            get { return animate; }
            set { animate = value; }
        }

        /// <summary>When true, the items are stacked automatically and the height follows them.</summary>
        public bool AutoLayout
        {
            get { return autoLayout; }
            set
            {
                autoLayout = value;
                PerformLayout();
            }
        }

        /// <summary>Height of the group when expanded. With AutoLayout it is computed from the items.</summary>
        public int ExpandedHeight
        {
            get { return expandedHeight; }
            set
            {
                expandedHeight = Math.Max(HeaderHeight, value);
                PerformLayout();
            }
        }

        public bool Collapsed
        {
            get { return collapsed; }
            set
            {
                if (collapsed == value)
                    return;
                int from = Height;
                collapsed = value;
                if (animate && IsHandleCreated && Visible)
                {
                    animationHeight = from;
                    if (animationTimer == null)
                    {
                        animationTimer = new Timer();
                        animationTimer.Interval = 15;
                        animationTimer.Tick += AnimationStep;
                    }
                    animationTimer.Start();
                }
                else
                {
                    animationHeight = -1;
                }
                Invalidate();
                HeightChanged();
            }
        }

        /// <summary>Optional picture drawn at the left of the title.</summary>
        public Image TitleImage
        {
            get { return titleImage; }
            set
            {
                titleImage = value;
                Invalidate();
            }
        }

        void ISupportInitialize.BeginInit()
        {
            initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            initializing = false;
            PerformLayout();
            Invalidate(true);
        }

        /// <summary>The group places its items itself (see OnLayout); anchors and docking of the items are not applied.</summary>
        public override LayoutEngine LayoutEngine
        {
            get { return OwnLayout.Instance; }
        }

        /// <summary>Own visibility, independent of whether the parent is shown yet.</summary>
        internal bool OwnVisible
        {
            get { return ownVisible; }
        }

        /// <summary>The height the group wants when given this width.</summary>
        internal int HeightFor(int width)
        {
            if (animationHeight >= 0)
                return animationHeight;
            return collapsed ? HeaderHeight : ExpandedHeightFor(width);
        }

        private int ExpandedHeightFor(int width)
        {
            if (!autoLayout)
                return expandedHeight;
            int itemWidth = Math.Max(0, width - 2 * SidePad);
            int y = ItemsTop;
            bool any = false;
            foreach (Control item in items.Snapshot())
            {
                if (!IsShown(item))
                    continue;
                y += ItemHeight(item, itemWidth) + ItemGap;
                any = true;
            }
            return any ? y - ItemGap + BottomPad : HeaderHeight + BottomPad;
        }

        private static bool IsShown(Control item)
        {
            TaskItem task = item as TaskItem;
            if (task != null)
                return task.OwnVisible;
            return item.Visible || item.Parent == null || !item.Parent.Visible;
        }

        private static int ItemHeight(Control item, int width)
        {
            TaskItem task = item as TaskItem;
            return task != null ? task.HeightFor(width) : item.Height;
        }

        /// <summary>Called when something changed the height the group wants.</summary>
        internal void HeightChanged()
        {
            if (IsDisposed)
                return;
            PerformLayout();
            Invalidate();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (!initializing)
            {
                if (arranging)
                {
                    // Asked again while arranging (the pane resized us): arrange once more afterwards.
                    // (Mono does not even call OnLayout then; the width check below covers that.)
                    arrangeAgain = true;
                }
                else
                {
                    arranging = true;
                    try
                    {
                        for (int pass = 0; pass < 4; pass++)
                        {
                            arrangeAgain = false;
                            int width = Width;
                            ArrangeItems();
                            if (!arrangeAgain && Width == width)
                                break;
                        }
                    }
                    finally
                    {
                        arranging = false;
                    }
                }
            }
            base.OnLayout(levent);
        }

        private void ArrangeItems()
        {
            if (autoLayout)
            {
                int itemWidth = Math.Max(0, Width - 2 * SidePad);
                int y = ItemsTop;
                foreach (Control item in items.Snapshot())
                {
                    if (!IsShown(item))
                        continue;
                    int height = ItemHeight(item, itemWidth);
                    item.SetBounds(SidePad, y, itemWidth, height);
                    y += height + ItemGap;
                }
                expandedHeight = ExpandedHeightFor(Width);
            }

            int wanted = HeightFor(Width);
            if (Height == wanted)
                return;
            TaskPane pane = Parent as TaskPane;
            if (pane != null)
                pane.PerformLayout();   // the pane sets our bounds and moves the groups below
            else
                Height = wanted;
        }

        private void AnimationStep(object sender, EventArgs e)
        {
            int target = collapsed ? HeaderHeight : ExpandedHeightFor(Width);
            int distance = target - animationHeight;
            int step = Math.Max(6, Math.Abs(distance) / 3);
            if (Math.Abs(distance) <= step)
            {
                animationHeight = -1;
                animationTimer.Stop();
            }
            else
            {
                animationHeight += Math.Sign(distance) * step;
            }
            HeightChanged();
        }

        protected override void SetVisibleCore(bool value)
        {
            ownVisible = value;
            base.SetVisibleCore(value);
            if (Parent != null)
                Parent.PerformLayout();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            PerformLayout();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            items.Remember(e.Control);
            base.OnControlAdded(e);
            HeightChanged();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            items.Forget(e.Control);
            base.OnControlRemoved(e);
            HeightChanged();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            HeightChanged();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int width = Width;
            int height = Height;
            if (width <= 0 || height <= 0)
                return;

            // Body below the header.
            if (height > HeaderHeight)
            {
                Rectangle body = new Rectangle(0, HeaderHeight, width, height - HeaderHeight);
                using (SolidBrush brush = new SolidBrush(customSettings.NormalBackColor))
                    g.FillRectangle(brush, body);
                using (Pen pen = new Pen(customSettings.NormalBorderColor))
                    g.DrawRectangle(pen, 0, HeaderHeight - 1, width - 1, height - HeaderHeight);
            }

            // Header.
            Rectangle header = new Rectangle(0, 0, width, HeaderHeight);
            if (customHeaderSettings.TitleGradient)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(Rectangle.Inflate(header, 1, 1),
                    customHeaderSettings.NormalGradientStartColor, customHeaderSettings.NormalGradientEndColor,
                    LinearGradientMode.Horizontal))
                {
                    g.FillRectangle(brush, header);
                }
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(customHeaderSettings.NormalBackColor))
                    g.FillRectangle(brush, header);
            }
            using (Pen pen = new Pen(customHeaderSettings.NormalBorderColor))
                g.DrawRectangle(pen, 0, 0, width - 1, HeaderHeight - 1);

            int textLeft = 10;
            if (titleImage != null)
            {
                int imageHeight = Math.Min(titleImage.Height, HeaderHeight - 4);
                int imageWidth = titleImage.Height > 0 ? titleImage.Width * imageHeight / titleImage.Height : 0;
                g.DrawImage(titleImage, new Rectangle(6, (HeaderHeight - imageHeight) / 2, imageWidth, imageHeight));
                textLeft = 6 + imageWidth + 4;
            }

            Color titleColor = headerHot ? customHeaderSettings.NormalTitleHotColor : customHeaderSettings.NormalTitleColor;
            Rectangle titleArea = new Rectangle(textLeft, 0, Math.Max(0, width - textLeft - 24), HeaderHeight);
            using (Font bold = new Font(Font, FontStyle.Bold))
            {
                TextRenderer.DrawText(g, Text, bold, titleArea, titleColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine |
                    TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }

            DrawChevron(g, width - 14, HeaderHeight / 2, titleColor);
        }

        /// <summary>Double arrow at the right of the header: pointing up when expanded, down when collapsed.</summary>
        private void DrawChevron(Graphics g, int cx, int cy, Color color)
        {
            SmoothingMode old = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (Pen pen = new Pen(color, 1.6f))
            {
                int dir = collapsed ? 1 : -1;   // +1: arrow points down
                for (int i = 0; i < 2; i++)
                {
                    int tipY = cy + dir * (i * 4 - 2) + dir * 2;
                    int baseY = tipY - dir * 3;
                    g.DrawLines(pen, new[] { new Point(cx - 4, baseY), new Point(cx, tipY), new Point(cx + 4, baseY) });
                }
            }
            g.SmoothingMode = old;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            SetHeaderHot(e.Y >= 0 && e.Y < HeaderHeight);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetHeaderHot(false);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            headerPressed = e.Button == MouseButtons.Left && e.Y < HeaderHeight;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            bool click = headerPressed && e.Button == MouseButtons.Left &&
                         e.X >= 0 && e.X < Width && e.Y >= 0 && e.Y < HeaderHeight;
            headerPressed = false;
            if (click)
                Collapsed = !Collapsed;
        }

        private void SetHeaderHot(bool hot)
        {
            Cursor = hot ? Cursors.Hand : Cursors.Default;
            if (headerHot == hot)
                return;
            headerHot = hot;
            Invalidate(new Rectangle(0, 0, Width, HeaderHeight));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && animationTimer != null)
            {
                animationTimer.Stop();
                animationTimer.Dispose();
                animationTimer = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The items of a group, in display order. Adding or removing an item changes the
        /// group's children and re-lays out the group.
        /// </summary>
        public class ItemCollection : IEnumerable
        {
            private readonly Expando owner;
            private readonly List<Control> list = new List<Control>();

            internal ItemCollection(Expando owner)
            {
                this.owner = owner;
            }

            public void Add(Control value)
            {
                if (value == null)
                    return;
                Remember(value);
                owner.Controls.Add(value);   // OnControlAdded re-lays out the group
            }

            public void AddRange(Control[] value)
            {
                if (value == null)
                    return;
                foreach (Control item in value)
                    Add(item);
            }

            public void Remove(Control value)
            {
                if (value == null)
                    return;
                Forget(value);
                if (value.Parent == owner)
                    owner.Controls.Remove(value);   // OnControlRemoved re-lays out the group
            }

            /// <summary>Enumerates a copy, so the collection may change while it is walked.</summary>
            public IEnumerator GetEnumerator()
            {
                return Snapshot().GetEnumerator();
            }

            internal Control[] Snapshot()
            {
                lock (list)
                    return list.ToArray();
            }

            internal void Remember(Control item)
            {
                lock (list)
                {
                    if (!list.Contains(item))
                        list.Add(item);
                }
            }

            internal void Forget(Control item)
            {
                lock (list)
                    list.Remove(item);
            }
        }
    }
}
