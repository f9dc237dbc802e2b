// Small stand-in for the outside XPExplorerBar library, written for this project.
// TaskPane: a scrollable panel with a gradient background that stacks its Expandos
// vertically, each as wide as the pane less a 12 px margin on both sides.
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
    public class TaskPane : ScrollableControl, ISupportInitialize
    {
        private const int Border = 12;   // space around the groups
        private const int Gap = 12;      // space between two groups

        // On Mono the scroll bars of a ScrollableControl lie inside ClientSize; on .NET they do not.
        private static readonly bool ScrollBarInsideClient = Type.GetType("Mono.Runtime") != null;

        private readonly TaskPaneSettings customSettings;
        private readonly ExpandoCollection expandos;
        private bool initializing;
        private bool arranging;

        public TaskPane()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            customSettings = new TaskPaneSettings(this);
            expandos = new ExpandoCollection(this);
        }

        /// <summary>Kept for the designer code; this stand-in does not let the user drag groups.</summary>
        public bool AllowExpandoDragging { get; set; }

        public TaskPaneSettings CustomSettings
        {
            get { return customSettings; }
        }

        public ExpandoCollection Expandos
        {
            get { return expandos; }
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

        /// <summary>The pane places its groups itself (see OnLayout); anchors and docking of the groups are not applied.</summary>
        public override LayoutEngine LayoutEngine
        {
            get { return OwnLayout.Instance; }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (!initializing && !arranging)
            {
                arranging = true;
                try
                {
                    // A change of the scroll range may move the scroll position or show the
                    // scroll bar; place the groups again then.
                    for (int pass = 0; pass < 4; pass++)
                    {
                        Point before = AutoScrollPosition;
                        bool barBefore = VerticalScroll.Visible;
                        ArrangeExpandos();
                        if (AutoScrollPosition == before && VerticalScroll.Visible == barBefore)
                            break;
                    }
                }
                finally
                {
                    arranging = false;
                }
            }
            base.OnLayout(levent);
        }

        private void ArrangeExpandos()
        {
            Point scroll = AutoScrollPosition;
            int clientWidth = ClientSize.Width;
            if (ScrollBarInsideClient && VerticalScroll.Visible)
                clientWidth -= SystemInformation.VerticalScrollBarWidth;
            int width = Math.Max(0, clientWidth - 2 * Border);
            int y = Border;
            foreach (Expando expando in expandos.Snapshot())
            {
                if (!expando.OwnVisible)
                    continue;
                int height = expando.HeightFor(width);
                expando.SetBounds(Border + scroll.X, y + scroll.Y, width, height);
                y += height + Gap;
            }
            Size content = new Size(0, y - Gap + Border);
            if (AutoScroll && AutoScrollMinSize != content)
                AutoScrollMinSize = content;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            PerformLayout();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Rectangle area = ClientRectangle;
            if (area.Width <= 0 || area.Height <= 0)
                return;
            // The brush is one pixel larger than the area so the far edge does not wrap to the start colour.
            Rectangle brushArea = Rectangle.Inflate(area, 1, 1);
            using (LinearGradientBrush brush = new LinearGradientBrush(brushArea,
                customSettings.GradientStartColor, customSettings.GradientEndColor, customSettings.GradientDirection))
            {
                e.Graphics.FillRectangle(brush, area);
            }
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            Invalidate();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            expandos.Forget(e.Control as Expando);
            base.OnControlRemoved(e);
            PerformLayout();
        }

        /// <summary>The groups of a TaskPane, in display order.</summary>
        public class ExpandoCollection : IEnumerable
        {
            private readonly TaskPane owner;
            private readonly List<Expando> list = new List<Expando>();

            internal ExpandoCollection(TaskPane owner)
            {
                this.owner = owner;
            }

            public void AddRange(Expando[] value)
            {
                if (value == null)
                    return;
                foreach (Expando expando in value)
                {
                    if (expando == null)
                        continue;
                    lock (list)
                    {
                        if (list.Contains(expando))
                            continue;
                        list.Add(expando);
                    }
                    owner.Controls.Add(expando);
                }
                owner.PerformLayout();
            }

            /// <summary>Enumerates a copy, so the collection may change while it is walked.</summary>
            public IEnumerator GetEnumerator()
            {
                return Snapshot().GetEnumerator();
            }

            internal Expando[] Snapshot()
            {
                lock (list)
                    return list.ToArray();
            }

            internal void Forget(Expando expando)
            {
                if (expando == null)
                    return;
                lock (list)
                    list.Remove(expando);
            }
        }
    }

    /// <summary>Layout engine that leaves the children where the container's own OnLayout put them.</summary>
    internal sealed class OwnLayout : LayoutEngine
    {
        internal static readonly OwnLayout Instance = new OwnLayout();

        public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
        {
            return false;
        }
    }
}
