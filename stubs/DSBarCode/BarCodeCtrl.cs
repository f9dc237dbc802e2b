// Small stand-in for the outside DSBarCode library, written for this project.
// BarCodeCtrl draws a code as Code 39 bars. A code of exactly nine digits (an Italian
// MINSAN / AIC code) is drawn as Code 32, the pharmaceutical form of Code 39: the number
// written in base 32 with six Code 39 characters. Any other text is drawn as plain Code 39
// (upper case; characters Code 39 lacks are left out).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DSBarCode
{
    public class BarCodeCtrl : Control
    {
        /// <summary>Vertical placement of the bar block inside the given rectangle.</summary>
        public enum AlignType
        {
            TOP,
            CENTER,
            BOTTOM
        }

        private const string Code39Chars = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%*";

        // Code 39 patterns: nine elements per character (bar, space, bar, ... bar), 'w' = wide, 'n' = narrow.
        private static readonly string[] Code39Patterns =
        {
            "nnnwwnwnn", "wnnwnnnnw", "nnwwnnnnw", "wnwwnnnnn", "nnnwwnnnw", // 0-4
            "wnnwwnnnn", "nnwwwnnnn", "nnnwnnwnw", "wnnwnnwnn", "nnwwnnwnn", // 5-9
            "wnnnnwnnw", "nnwnnwnnw", "wnwnnwnnn", "nnnnwwnnw", "wnnnwwnnn", // A-E
            "nnwnwwnnn", "nnnnnwwnw", "wnnnnwwnn", "nnwnnwwnn", "nnnnwwwnn", // F-J
            "wnnnnnnww", "nnwnnnnww", "wnwnnnnwn", "nnnnwnnww", "wnnnwnnwn", // K-O
            "nnwnwnnwn", "nnnnnnwww", "wnnnnnwwn", "nnwnnnwwn", "nnnnwnwwn", // P-T
            "wwnnnnnnw", "nwwnnnnnw", "wwwnnnnnn", "nwnnwnnnw", "wwnnwnnnn", // U-Y
            "nwwnwnnnn", "nwnnnnwnw", "wwnnnnwnn", "nwwnnnwnn", "nwnwnwnnn", // Z - . space $
            "nwnwnnnwn", "nwnnnwnwn", "nnnwnwnwn", "nwnnwnwnn"               // / + % *
        };

        private const string Code32Digits = "0123456789BCDFGHJKLMNPQRSTUVWXYZ";

        private AlignType vertAlign = AlignType.CENTER;
        private bool showHeader = true;
        private bool showFooter = true;
        private string barCode = "";

        public AlignType VertAlign
        {
            get { return vertAlign; }
            set { vertAlign = value; Invalidate(); }
        }

        /// <summary>When true, the header text is written above the bars.</summary>
        public bool ShowHeader
        {
            get { return showHeader; }
            set { showHeader = value; Invalidate(); }
        }

        /// <summary>When true, the readable code (and the footer text) is written below the bars.</summary>
        public bool ShowFooter
        {
            get { return showFooter; }
            set { showFooter = value; Invalidate(); }
        }

        /// <summary>The code drawn when the control paints itself.</summary>
        public string BarCode
        {
            get { return barCode; }
            set { barCode = value ?? ""; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            stampa_bar_explorer(ref g, PointF.Empty, ClientSize, Font, barCode, "", ForeColor, ForeColor, "", Font, Font);
        }

        /// <summary>
        /// Draws <paramref name="code"/> (or BarCode when it is empty) as bars into the rectangle
        /// at <paramref name="location"/> of <paramref name="size"/>. With ShowHeader the header
        /// text is written above the bars; with ShowFooter the readable code and the footer text
        /// are written below them. The bar block is centred horizontally and placed vertically
        /// by VertAlign; the bars take all the height the texts leave free.
        /// </summary>
        public void stampa_bar_explorer(ref Graphics g, PointF location, SizeF size, Font codeFont, string code,
            string headerText, Color barColor, Color textColor, string footerText, Font headerFont, Font footerFont)
        {
            if (g == null || size.Width <= 0 || size.Height <= 0)
                return;
            if (string.IsNullOrEmpty(code))
                code = barCode;
            if (string.IsNullOrEmpty(code))
                return;

            string readable;
            string symbols = Symbols(code, out readable);
            List<bool> wide = new List<bool>();      // element widths, alternating bar / space
            foreach (char c in symbols)
            {
                if (wide.Count > 0)
                    wide.Add(false);                 // narrow gap between characters
                foreach (char w in Code39Patterns[Code39Chars.IndexOf(c)])
                    wide.Add(w == 'w');
            }

            // Text lines.
            bool header = showHeader && !string.IsNullOrEmpty(headerText) && headerFont != null;
            bool footerCode = showFooter && codeFont != null;
            bool footerLine = showFooter && !string.IsNullOrEmpty(footerText) && footerFont != null;
            float headerHeight = header ? headerFont.GetHeight(g) : 0f;
            float footerHeight = (footerCode ? codeFont.GetHeight(g) : 0f) + (footerLine ? footerFont.GetHeight(g) : 0f);
            float barHeight = Math.Max(1f, size.Height - headerHeight - footerHeight);

            // Element widths: whole pixels when they fit (sharp bars), otherwise scaled to fit.
            int narrowCount = 0, wideCount = 0;
            foreach (bool w in wide)
            {
                if (w) wideCount++; else narrowCount++;
            }
            float narrow = 0f, wideWidth = 0f;
            for (int n = 20; n >= 1 && narrow == 0f; n--)
            {
                foreach (int w in new[] { 3 * n, (5 * n) / 2, 2 * n })
                {
                    if (w > n && narrowCount * n + wideCount * w <= size.Width)
                    {
                        narrow = n;
                        wideWidth = w;
                        break;
                    }
                }
            }
            if (narrow == 0f)
            {
                narrow = size.Width / (narrowCount + 2f * wideCount);
                wideWidth = 2f * narrow;
            }
            float total = narrowCount * narrow + wideCount * wideWidth;

            float blockHeight = headerHeight + barHeight + footerHeight;
            float top = location.Y;
            if (vertAlign == AlignType.CENTER)
                top += (size.Height - blockHeight) / 2f;
            else if (vertAlign == AlignType.BOTTOM)
                top += size.Height - blockHeight;
            float left = location.X + (size.Width - total) / 2f;
            if (narrow == Math.Floor(narrow))
                left = (float)Math.Floor(left);   // whole-pixel widths: start on a whole pixel too

            SmoothingMode oldSmoothing = g.SmoothingMode;
            PixelOffsetMode oldOffset = g.PixelOffsetMode;
            g.SmoothingMode = SmoothingMode.None;
            g.PixelOffsetMode = PixelOffsetMode.None;
            try
            {
                using (StringFormat centred = new StringFormat { Alignment = StringAlignment.Center })
                using (SolidBrush textBrush = new SolidBrush(textColor))
                using (SolidBrush barBrush = new SolidBrush(barColor))
                {
                    float y = top;
                    if (header)
                    {
                        g.DrawString(headerText, headerFont, textBrush, new RectangleF(location.X, y, size.Width, headerHeight), centred);
                        y += headerHeight;
                    }

                    float x = left;
                    for (int i = 0; i < wide.Count; i++)
                    {
                        float w = wide[i] ? wideWidth : narrow;
                        if (i % 2 == 0)   // even elements are bars (the gaps between characters are odd)
                        {
                            float x0 = Pixel(x), x1 = Pixel(x + w);
                            g.FillRectangle(barBrush, x0, Pixel(y), Math.Max(1f, x1 - x0), Pixel(barHeight));
                        }
                        x += w;
                    }
                    y += barHeight;

                    if (footerCode)
                    {
                        float h = codeFont.GetHeight(g);
                        g.DrawString(readable, codeFont, textBrush, new RectangleF(location.X, y, size.Width, h), centred);
                        y += h;
                    }
                    if (footerLine)
                        g.DrawString(footerText, footerFont, textBrush, new RectangleF(location.X, y, size.Width, footerFont.GetHeight(g)), centred);
                }
            }
            finally
            {
                g.SmoothingMode = oldSmoothing;
                g.PixelOffsetMode = oldOffset;
            }
        }

        private static float Pixel(float value)
        {
            return (float)Math.Floor(value + 0.5f);
        }

        /// <summary>The Code 39 characters to draw, with start and stop '*', and the readable text.</summary>
        private static string Symbols(string code, out string readable)
        {
            string text = code.Trim();
            bool nineDigits = text.Length == 9;
            foreach (char c in text)
            {
                if (c < '0' || c > '9')
                    nineDigits = false;
            }

            string data;
            if (nineDigits)
            {
                // Code 32: the nine-digit number in base 32, six characters.
                long value = long.Parse(text);
                char[] digits = new char[6];
                for (int i = 5; i >= 0; i--)
                {
                    digits[i] = Code32Digits[(int)(value % 32)];
                    value /= 32;
                }
                data = new string(digits);
                readable = "A" + text;
            }
            else
            {
                System.Text.StringBuilder kept = new System.Text.StringBuilder();
                foreach (char c in text.ToUpperInvariant())
                {
                    if (c != '*' && Code39Chars.IndexOf(c) >= 0)
                        kept.Append(c);
                }
                data = kept.ToString();
                readable = data;
            }
            return "*" + data + "*";
        }
    }
}
