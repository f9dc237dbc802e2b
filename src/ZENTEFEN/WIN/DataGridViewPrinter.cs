namespace ZENTEFEN.WIN {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Drawing.Printing;
    using System.Collections.Generic;

    /// <summary>
    /// Class Name       : DataGridViewPrinter
    /// 
    /// Purpose          : Prints the content of a DataGridView on one or more pages
    /// 
    /// </summary>
    public class DataGridViewPrinter {

        private DataGridView theDataGridView; // The DataGridView Control which will be printed
        public PrintDocument thePrintDocument; // The PrintDocument which will be used to print
        private bool isCenterOnPage; // Determine if the report will be printed in the Top-Center of the page
        private bool isWithTitle; // Determine if the page contain title text
        private string theTitleText; // The title text, if IsWithTitle is true
        private Font theTitleFont; // The title text font, if IsWithTitle is true
        private Color theTitleColor; // The title text color, if IsWithTitle is true
        private bool isWithPaging; // determine if paging is used
        /// <summary>
        /// Static, so every instance shares the row position; SetVar resets it to 0.
        /// </summary>
        private static int currentRow; // A static parameter that keep track on which Row (in the DataGridView control) that should be printed
        /// <summary>
        /// Static and reset only by the constructor. DrawHeader increments it on every page, and
        /// SetVar leaves it alone, so numbering runs on across tables printed with one instance.
        /// </summary>
        private static int pageNumber;//numero pagine printate
        private float pageWidth; // Page width 
        private float pageHeight; // Page height
        private float leftMargin; // Left margin of the page, taken from PrintDocument 
        private float topMargin; // Top margin of the page, taken from PrintDocument
        private float rightMargin;
        private float bottomMargin;
        private float currentY; // A parameter used to keep track on padding the next printed object in the Y axes
        private float rowHeaderHeight; // Row header height
        private List<float> rowsHeight; // A float array that contain all Rows height, so it indicate also the number of Rows in the DataGridView that which be printed
        private List<float> columnsWidth; // A float array that contain all columns width, so it indicate also the number of column in the DataGridView that which be printed
        private float theDataGridViewWidth; // The DataGridView control width
        private List<int[]> mColumnPoints;
        private List<float> mColumnPointsWidth;
        private int mColumnPoint;

        private Color headerForeColor; // Header fore color
        private Color headerBackColor; // Header back color
        private Color rowForeColor; // Row fore color
        private Color rowBackColor; // Row back color
        private Color rowAlternatingBackColor; // Row alternating back color
        private Color rowLastBackColor; // Row last back color
        private Font headerFont; // Header font
        private Font rowFont; // Row font

        private float currentYHeaderTitle;

        private int samePageNum = 0;
        
        /// <summary>
        /// Class constructor taking the PrintDocument, Title Font and Title Color.
        /// </summary>
        /// <param name="aPrintDocument"></param>
        /// <param name="aTitleFont"></param>
        /// <param name="aTitleColor"></param>
        public DataGridViewPrinter(PrintDocument aPrintDocument, System.Drawing.Font aTitleFont, Color aTitleColor, string nome_farmacia) :
            this(aPrintDocument, aTitleFont, aTitleColor, new System.Drawing.Font("Arial", 8), new System.Drawing.Font("Arial", 8), Color.Black, Color.Silver, Color.Black, Color.White, Color.LightGray, Color.LightSlateGray, nome_farmacia) {
        }
        string farmaString = "";
        /// <summary>
        /// Second class constructor taking the PrintDocument, Title Font, Title Color,
        /// HeaderFont, RowFont, HeaderForeColor, HeaderBackColor, RowForeColor,
        /// RowBackColor and RowAlternatingColor.
        /// </summary>
        /// <param name="aPrintDocument"></param>
        /// <param name="aTitleFont"></param>
        /// <param name="aTitleColor"></param>
        /// <param name="aHeaderFont"></param>
        /// <param name="aRowFont"></param>
        /// <param name="aHeaderForeColor"></param>
        /// <param name="aHeaderBackColor"></param>
        /// <param name="aRowForeColor"></param>
        /// <param name="aRowBackColor"></param>
        /// <param name="aRowAlternatingBackColor"></param>
        public DataGridViewPrinter(PrintDocument aPrintDocument, System.Drawing.Font aTitleFont, Color aTitleColor, System.Drawing.Font aRowFont, System.Drawing.Font aHeaderFont, Color aHeaderForeColor, Color aHeaderBackColor, Color aRowForeColor, Color aRowBackColor, Color aRowAlternatingBackColor, Color aRowLastBackColor, string nome_farmacia) {
            thePrintDocument = aPrintDocument;

            theTitleFont = aTitleFont;
            theTitleColor = aTitleColor;
            rowFont = aRowFont;
            headerFont = aHeaderFont;

            headerForeColor = aHeaderForeColor;
            headerBackColor = aHeaderBackColor;
            rowForeColor = aRowForeColor;
            rowBackColor = aRowBackColor;
            rowAlternatingBackColor = aRowAlternatingBackColor;
            rowLastBackColor = aRowLastBackColor;
            farmaString = nome_farmacia;
            pageNumber = 0;
        }

        float padding_y = 3;
        float padding_x = 3;

        public void SetVar(DataGridView aDataGridView, bool CenterOnPage, bool WithTitle, string aTitleText, bool WithPaging) {
            theDataGridView = aDataGridView;
            isCenterOnPage = CenterOnPage;
            isWithTitle = WithTitle;
            theTitleText = aTitleText;
            isWithPaging = WithPaging;

            rowsHeight = new List<float>();
            columnsWidth = new List<float>();
            mColumnPoints = new List<int[]>();
            mColumnPointsWidth = new List<float>();

            //get page margins
            if (!thePrintDocument.DefaultPageSettings.Landscape) {
                pageWidth = thePrintDocument.DefaultPageSettings.PaperSize.Width;
                pageHeight = thePrintDocument.DefaultPageSettings.PaperSize.Height;
            }else {
                // In landscape the paper's height becomes the printed width, so the two sizes are
                // swapped.
                pageHeight = thePrintDocument.DefaultPageSettings.PaperSize.Width;
                pageWidth = thePrintDocument.DefaultPageSettings.PaperSize.Height;
            }
                // Left and top come from the printer's hard margins, the unprintable edge, not
                // from Margins.
                leftMargin = thePrintDocument.PrinterSettings.DefaultPageSettings.HardMarginX;
                topMargin = thePrintDocument.PrinterSettings.DefaultPageSettings.HardMarginY;
                // Margins are int hundredths of an inch, so the division truncates: a right margin
                // of 100 gives 33.
                rightMargin = thePrintDocument.PrinterSettings.DefaultPageSettings.Margins.Right / 3; //using Margins.Right because HardMarginX and Margins.Left are equal
                bottomMargin = thePrintDocument.PrinterSettings.DefaultPageSettings.Margins.Bottom / 3; //using Margins.Bottom because HardMarginY and Margins.Top are equal
     

            // Start at the top of the page
            currentRow = 0;
        }

        /// <summary>
        /// Calculate the entire DataGridView control (Columns Width & Rows Height)
        /// all in float.
        /// When calcolaOrientamento is set, returns whether the control is wider
        /// than the page.
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        private bool Calculate(Graphics g, bool not_calc, bool calcolaOrientamento) {
            if (!not_calc) {
                
                SizeF size = new SizeF();
                theDataGridViewWidth = 0;
                Font f;


                double theDataGridViewHeight = 0;
                double totalColumnsWidth = 0;
                for (int i = 0; i < theDataGridView.Columns.Count; i++) {

                    int cindex = get_displayed(theDataGridView.Columns, i);
                    f = headerFont;
                    size = g.MeasureString(theDataGridView.Columns[cindex].HeaderText.Contains("[")? theDataGridView.Columns[cindex].HeaderText.Replace("\n", " ").Replace("[", "\r\n[") : theDataGridView.Columns[cindex].HeaderText.Replace("\n", "\r\n"), f);
                    float theWidth = size.Width;
                    // The header band is twice the height of the tallest header text.
                    if (i == 0 || size.Height * 2 > rowHeaderHeight)
                        rowHeaderHeight = size.Height * 2;

                    foreach (DataGridViewRow GridRow in theDataGridView.Rows) {
                        f = rowFont;

                        ZENTEFEN.cellData dtv_tag = (ZENTEFEN.cellData)GridRow.Cells[cindex].Tag;
                        if(dtv_tag != null && dtv_tag.Livello == LivelloTabEnum.totale1) {
                            f = new Font(f.Name, f.Size, FontStyle.Bold);
                        }
                        if(GridRow.Cells[cindex].Value is Bitmap) {
                            Bitmap img = (Bitmap)GridRow.Cells[cindex].Value;
                            // Ten extra units around an image match the 2.5 inset on each side
                            // when it is drawn.
                            size = new SizeF(img.Size.Width + 10, img.Size.Height + 10);
                        } else {
                            size = g.MeasureString(Convert.ToString(GridRow.Cells[cindex].EditedFormattedValue), f);
                        }
                        if (f != rowFont)
                            f.Dispose();
                        // One entry per row, added on the first column: a row is as tall as its
                        // tallest visible cell.
                        if (i == 0)
                            rowsHeight.Add(size.Height + padding_y);
                        else if (theDataGridView.Columns[cindex].Visible && size.Height + padding_y > rowsHeight[GridRow.Index])
                            rowsHeight[GridRow.Index] = size.Height + padding_y;
                        theDataGridViewHeight += size.Height + padding_y;

                        if (size.Width > theWidth) {
                            // The wider cell gets padding_x here and again when the column width
                            // is stored: a header of 40 and a widest cell of 50 give theWidth 53
                            // and a stored width of 56.
                            theWidth = size.Width + padding_x;
                        }
                    }
                    // Only visible columns count toward the total used for the orientation test
                    // and the split, while columnsWidth keeps an entry for every column.
                    if (theDataGridView.Columns[cindex].Visible)
                        theDataGridViewWidth += theWidth + padding_x;
                    columnsWidth.Add(theWidth + padding_x);
                    totalColumnsWidth += theWidth + padding_x;
                }

                // Returns before any column block is built. The test compares against the full
                // paper width, without subtracting margins.
                if (calcolaOrientamento) {
                    if (theDataGridViewWidth > pageWidth) {
                        return true;
                    } else
                        return false;
                }


                // Start of the first block: the first visible column in display order.
                int initIndex = 0;
                for (int i = 0; i < theDataGridView.Columns.Count; i++) {
                    int thisIndex = get_displayed(theDataGridView.Columns, i);
                    if (theDataGridView.Columns[thisIndex].Visible) {
                        initIndex = i;
                        break;
                    }
                }

                int NColumns = theDataGridView.Columns.Count;
                // One past the last visible column; the block ranges use it as an exclusive end.
                for (int i = theDataGridView.Columns.Count - 1; i >= 0; i--) {

                    int thisIndex = get_displayed(theDataGridView.Columns, i);
                    if (theDataGridView.Columns[thisIndex].Visible) {
                        NColumns = i + 1;
                        break;
                    }
                }

                float tmpColumnsWidth = theDataGridViewWidth;
                float theBoundsWidth = (pageWidth) - leftMargin - rightMargin;
                int add_initIndex = 0;
                if (theDataGridViewWidth > theBoundsWidth) {
                    tmpColumnsWidth = 0;
                    for (int i = 0; i < theDataGridView.Columns.Count; i++) {
                        int thisIndex = get_displayed(theDataGridView.Columns, i);
                        if (theDataGridView.Columns[thisIndex].Visible) {
                            tmpColumnsWidth += columnsWidth[i];

                            if (tmpColumnsWidth > theBoundsWidth) {
                                tmpColumnsWidth -= columnsWidth[i];
                                // NColumns still holds the previous position plus one here, so the
                                // stored range ends just before the column that overflowed, which
                                // opens the next block.
                                mColumnPoints.Add(new int[] { initIndex, NColumns });
                                mColumnPointsWidth.Add(tmpColumnsWidth);
                                initIndex = i;

                                add_initIndex = 1;
                                tmpColumnsWidth = 0;
                            }
                        }
                        NColumns = i + 1;
                        // After a split, i is sent back so that display position 1 is counted
                        // first in the new block, then i jumps to initIndex - 1 so the loop
                        // resumes at the column that overflowed. Every block after the first
                        // therefore starts with the column at display position 1.
                        if (add_initIndex == 1 && initIndex != 0) {
                            i = 0;

                            add_initIndex = 2;
                        } else if (add_initIndex == 2) {
                            i = initIndex - 1;
                            add_initIndex = 0;
                        }
                    }
                }
                mColumnPoints.Add(new int[] { initIndex, NColumns });
                mColumnPointsWidth.Add(tmpColumnsWidth);

                this.mColumnPoint = 0;
            }

            return true;
        }

        /// <summary>
        /// Maps a display position to the index of the column whose DisplayIndex equals it; if none
        /// matches, the position itself is returned.
        /// </summary>
        int get_displayed(DataGridViewColumnCollection dataGridViewColumnCollection, int displayPosition) {
            for (int i = 0; i < dataGridViewColumnCollection.Count; i++) {
                if (theDataGridView.Columns[i].DisplayIndex == displayPosition) return i;
            }
            return displayPosition;
        }

        /// <summary>
        /// This function draw the DataGridView Header only
        /// </summary>
        /// <param name="g"></param>
        private void DrawHeader(Graphics g, int headerPageNum) {
            currentY = topMargin;
            
                if (farmaString != "") {                    
                    StringFormat aStringFormat = new StringFormat();
                    aStringFormat.Trimming = StringTrimming.Word;
                    aStringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit | StringFormatFlags.NoClip;
                    aStringFormat.Alignment = StringAlignment.Near;
                    // The shop name uses half the title size: a 12 pt title gives 6 pt. currentY
                    // is not advanced for it.
                    Font farmaFont = new Font(theTitleFont.Name, theTitleFont.Size - (theTitleFont.Size * 50 / 100), FontStyle.Regular);
                    RectangleF aRectangle = new RectangleF(leftMargin, topMargin, pageWidth - rightMargin- leftMargin,  g.MeasureString(farmaString, farmaFont).Height);
                    g.DrawString(farmaString , farmaFont, Brushes.Black, aRectangle, aStringFormat);
                    farmaFont.Dispose();
                }
                if (isWithPaging) {
                    pageNumber++;
                    string pageString = "Pagina " + pageNumber.ToString();
                    StringFormat aStringFormat = new StringFormat();
                    aStringFormat.Trimming = StringTrimming.Word;
                    aStringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit | StringFormatFlags.NoClip;
                    aStringFormat.Alignment = StringAlignment.Far;
                    Font font = new System.Drawing.Font("Microsoft Sans Serif", 8, FontStyle.Regular, GraphicsUnit.Point);
                    // The page number sits at the bottom edge of the paper, yet currentY still
                    // moves down by its height, leaving that much space at the top.
                    RectangleF aRectangle = new RectangleF(leftMargin, pageHeight - g.MeasureString(pageString, font).Height, pageWidth - rightMargin- leftMargin, g.MeasureString(pageString, font).Height);
                    g.DrawString(pageString, font, Brushes.Black, aRectangle, aStringFormat);
                    currentY += g.MeasureString(pageString, font).Height;
                    font.Dispose();
                }



                // Draw the datagridview header
                StringFormat format = new StringFormat();

                if (isWithTitle) {
                    StringFormat aStringFormat = new StringFormat();
                    aStringFormat.Trimming = StringTrimming.Word;
                    aStringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit | StringFormatFlags.NoClip;
                    aStringFormat.Alignment = StringAlignment.Center;
                    RectangleF aRectangle = new RectangleF(leftMargin, currentY, pageWidth - rightMargin- leftMargin, g.MeasureString(theTitleText, theTitleFont).Height);
                    // The title is not drawn here. Its position is saved and its height reserved,
                    // and printTitle draws it once the page's rows are done.
                    currentYHeaderTitle = currentY;
                currentY += g.MeasureString(theTitleText, theTitleFont).Height;
            }


            float tmpWidth = leftMargin;
            // Centres the current column block: with bounds of 774 and a block of 600, the start
            // shifts right by 87.
            if (isCenterOnPage)
                tmpWidth = tmpWidth + (pageWidth - rightMargin- leftMargin - mColumnPointsWidth[mColumnPoint]) / 2;

            //Start drawing the Headers

            Brush HeaderForeBrush = new SolidBrush(headerForeColor);
            Brush HeaderBackBrush = new SolidBrush(headerBackColor);
            Pen TheLinePen = new Pen(theDataGridView.GridColor, 1);

            Font f = headerFont;

            RectangleF rect = new RectangleF(tmpWidth, currentY, mColumnPointsWidth[mColumnPoint], rowHeaderHeight);

            g.FillRectangle(HeaderBackBrush, rect);

            StringFormat stringFormat = new StringFormat();
            stringFormat.Trimming = StringTrimming.Word;
            stringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit | StringFormatFlags.NoClip;
            int initIndex = 0;
            // For blocks after the first, the first pass switches i to display position 1 and a
            // later pass jumps to initIndex - 1 to resume the block range, following the same column
            // order built in Calculate.
            for (int i = (int)mColumnPoints[mColumnPoint].GetValue(0); i < (int)mColumnPoints[mColumnPoint].GetValue(1); i++) {
                
                if (mColumnPoint > 0 && initIndex == 0) {
                    initIndex = i;
                    i = 1;
                } else if (mColumnPoint > 0 && i == 2)
                    i = initIndex - 1;

                int thisIndex = get_displayed(theDataGridView.Columns, i);

                if (theDataGridView.Columns[thisIndex].Visible) {
                    float theWidth = columnsWidth[i];

                    if (theDataGridView.Columns[thisIndex].HeaderCell.Style.Alignment.ToString().Contains("Right"))
                        stringFormat.Alignment = StringAlignment.Far;
                    else if (theDataGridView.Columns[thisIndex].HeaderCell.Style.Alignment.ToString().Contains("Center"))
                        stringFormat.Alignment = StringAlignment.Center;
                    else
                        stringFormat.Alignment = StringAlignment.Near;

                    rect = new RectangleF(tmpWidth, currentY, theWidth, rowHeaderHeight);
                   
                    string headerText = "";

                    // Same transform as in Calculate, so the drawn text matches its measured
                    // width: "Qta\nvend [pz]" becomes "Qta vend \r\n[pz]".
                    headerText = (theDataGridView.Columns[thisIndex].HeaderText.Contains("[") ? theDataGridView.Columns[thisIndex].HeaderText.Replace("\n", " ").Replace("[", "\r\n[") : theDataGridView.Columns[thisIndex].HeaderText.Replace("\n", "\r\n"));

                    g.DrawString(headerText, f, HeaderForeBrush, rect, stringFormat);

                    if (theDataGridView.ColumnHeadersBorderStyle != DataGridViewHeaderBorderStyle.None)
                        g.DrawRectangle(TheLinePen, tmpWidth, currentY, theWidth, rowHeaderHeight);

                    tmpWidth = tmpWidth + theWidth;
                }

                initIndex++;
            }
            currentY = currentY + rowHeaderHeight;
        }

        /// <summary>
        /// This function print the datagridview rows that fit in page bounds,
        /// if the rows cann't be fit in the margin, this function return false
        /// to make a new page and recall this function again to compleate the
        /// other datagridview rows.
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        private bool DrawRows(Graphics g, int headerPageNum) {
            //Draw Rows
            Pen TheLinePen = new Pen(theDataGridView.GridColor, 1);
            Brush RowForeBrush;
            Brush RowBackBrush;
            Brush RowAlternatingBackBrush;
            Brush RowLastBackBrush;
            StringFormat stringFormat = new StringFormat();
            stringFormat.Trimming = StringTrimming.Word;
            stringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;

            while (currentRow < theDataGridView.Rows.Count) {
                if (theDataGridView.Rows[currentRow].Visible) {
                    Font TheCurrentFont = rowFont;
                    RowForeBrush = new SolidBrush(rowForeColor);
                    RowBackBrush = new SolidBrush(rowBackColor);
                    RowAlternatingBackBrush = new SolidBrush(rowAlternatingBackColor);

                    // The second cell's Tag decides whether the whole row is a total row; a grid
                    // with one column uses its only cell.
                    ZENTEFEN.cellData dtv_tag = (ZENTEFEN.cellData)theDataGridView.Rows[currentRow].Cells[theDataGridView.Columns.Count > 1 ? 1 : 0].Tag;

                    if (dtv_tag != null && dtv_tag.Livello == LivelloTabEnum.totale1) {
                        RowBackBrush.Dispose();
                        RowAlternatingBackBrush.Dispose();
                        RowBackBrush = new SolidBrush(rowLastBackColor);
                        RowAlternatingBackBrush = RowBackBrush;
                        TheCurrentFont = new Font(TheCurrentFont.Name, TheCurrentFont.Size, FontStyle.Bold);
                    }

                    float tmpWidth = leftMargin;

                    if (isCenterOnPage)
                        tmpWidth = tmpWidth + (pageWidth - rightMargin- leftMargin - mColumnPointsWidth[mColumnPoint]) / 2;

                    RectangleF r = new RectangleF(tmpWidth, currentY, mColumnPointsWidth[mColumnPoint], rowsHeight[currentRow]);

                    // Uses the parity of the grid row index, not of printed rows, so hidden rows
                    // still shift the alternating colours.
                    if (theDataGridView.Rows[currentRow].Index % 2 == 0) {
                        g.FillRectangle(RowBackBrush, r);
                    }else
                        g.FillRectangle(RowAlternatingBackBrush, r);
               


                    int initIndex = 0;
                    // Same reordering as in DrawHeader: on blocks after the first, display
                    // position 1 is drawn first, then the block range resumes.
                    for (int i = (int) mColumnPoints[mColumnPoint].GetValue(0) ; i < (int) mColumnPoints[mColumnPoint].GetValue(1); i++) {
                        if(mColumnPoint > 0 && initIndex == 0) {
                            initIndex = i;
                            i = 1;
                        }else if (mColumnPoint > 0 && i == 2)
                            i = initIndex - 1;
                        int j = get_displayed(theDataGridView.Columns, i);
                         
                        if (theDataGridView.Columns[j].Visible) {
                            if (theDataGridView.Rows[currentRow].Cells[j].Style.Alignment.ToString().Contains("Right"))
                                stringFormat.Alignment = StringAlignment.Far;
                            else if (theDataGridView.Rows[currentRow].Cells[j].Style.Alignment.ToString().Contains("Center"))
                                stringFormat.Alignment = StringAlignment.Center;
                            else
                                stringFormat.Alignment = StringAlignment.Near;

                            float targetcolumnWidth = columnsWidth[i];
                             r = new RectangleF(tmpWidth, currentY + 1, targetcolumnWidth, rowsHeight[currentRow]);
                            stringFormat.LineAlignment = StringAlignment.Center;
                            if (theDataGridView.Rows[currentRow].Cells[j].Value is Bitmap) {
                                g.DrawImage((Bitmap)theDataGridView.Rows[currentRow].Cells[j].Value, new RectangleF(r.X + 2.5f, r.Y + 2.5f, r.Width - 5, r.Height - 5));
                            } else {
                                // A styled cell paints its own back colour over the row
                                // background.
                                if (theDataGridView.Rows[currentRow].Cells[j].HasStyle) {
                                    Brush back_col = new SolidBrush(theDataGridView.Rows[currentRow].Cells[j].Style.BackColor);
                                    g.FillRectangle(back_col, new RectangleF(r.X, r.Y, r.Width, r.Height));
                                    back_col.Dispose();
                                }
                                // The row fore colour is used when the cell has no fore colour of
                                // its own, the row has no tag, or the tag is a link; otherwise the
                                // cell's own fore colour applies.
                                Brush foreBrush = (theDataGridView.Rows[currentRow].Cells[j].Style.ForeColor.IsEmpty || dtv_tag == null || dtv_tag.isLink ? RowForeBrush : new SolidBrush(theDataGridView.Rows[currentRow].Cells[j].Style.ForeColor));
                                g.DrawString(Convert.ToString(theDataGridView.Rows[currentRow].Cells[j].EditedFormattedValue), TheCurrentFont, foreBrush, r, stringFormat);
                                if (foreBrush != RowForeBrush)
                                    foreBrush.Dispose();
                            }

                            if (theDataGridView.CellBorderStyle != DataGridViewCellBorderStyle.None)
                                g.DrawRectangle(TheLinePen, tmpWidth, currentY, targetcolumnWidth, rowsHeight[currentRow]);

                            tmpWidth = tmpWidth + targetcolumnWidth;
                        }

                        initIndex++;
                    }
                    currentY = currentY + rowsHeight[currentRow];
                    RowForeBrush.Dispose();
                    RowBackBrush.Dispose();
                    RowAlternatingBackBrush.Dispose();
                    if (TheCurrentFont != rowFont)
                        TheCurrentFont.Dispose();


                    // The check runs after the row is drawn: when the next row would cross the
                    // limit, it starts a new page.
                    if (currentRow + 1 < theDataGridView.Rows.Count && currentY + rowsHeight[currentRow + 1] > pageHeight - topMargin - bottomMargin) {
                        currentRow++;





                        printTitle(g, headerPageNum, true);


                        // A next row exists here: more rows still exist, so return TRUE.
                        return true;
                    }
                }

                currentRow++;
            }

            // All rows of one column block print before the next block starts again from row 0, so
            // a wide table comes out block by block rather than row by row.
            currentRow = 0;
            mColumnPoint++;
            // Returns false only after the last block, and resets mColumnPoint to 0 so the
            // instance can print again.
            if (mColumnPoint == mColumnPoints.Count) {
                mColumnPoint = 0;
                printTitle(g, headerPageNum, false);
                return false;
            }

        
            printTitle(g, headerPageNum, true);


            return true;

        }

        private void printTitle(Graphics g, int headerPageNum, bool scriviNumero) {
          

            if (isWithTitle) {
                StringFormat aStringFormat = new StringFormat();
                aStringFormat.Trimming = StringTrimming.Word;
                aStringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit | StringFormatFlags.NoClip;
                aStringFormat.Alignment = StringAlignment.Center;
                RectangleF aRectangle = new RectangleF(leftMargin, currentYHeaderTitle, pageWidth - rightMargin- leftMargin, g.MeasureString(theTitleText, theTitleFont).Height);
                string tmp;
                if (scriviNumero) {
                    tmp = theTitleText;
                } else {
                    tmp = theTitleText;
                }
                g.DrawString(tmp, theTitleFont, new SolidBrush(theTitleColor), aRectangle, aStringFormat);
            }
        }

        public bool calcolaOrientamento() {
            return true;
        }

        /// <summary>
        /// This function is used to print the control whether it is on
        /// single page or multipage. Just set the graphics on the Print function,
        /// call this function recursively until it return false which indicate that,
        /// all rows are printed.
        /// 
        /// This function return false, when all DataGridView Controll's rows are printed,
        /// so it's better to be called inside a do/while loop, and checked for the return
        /// values to exit the loop.
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public bool DrawDataGridView(DataGridView dtv, Graphics g, bool samePage, string titolo) {
            try {

                // The first call for a table must pass samePage false, which resets the state and
                // measures the grid; later pages pass true.
                if (!samePage) {
                    samePageNum = 0;
                    SetVar(dtv, true, true, titolo, true);
                } else {
                    samePageNum++;
                }
                // With samePage true, measuring is skipped and the widths and blocks from the
                // first page are reused.
                Calculate(g, samePage, false);
                DrawHeader(g, samePageNum);
                return DrawRows(g, samePageNum);

            } catch (Exception ex) {
                // Any exception shows a message box and returns false, which ends the caller's
                // page loop.
                MessageBox.Show("Operation failed: " + ex.Message.ToString(), Application.ProductName + " - Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Resets the shared row position through SetVar and leaves the column blocks unbuilt, so
        /// printing must start afterwards with samePage false.
        /// </summary>
        public bool CalcolaOrientamento(DataGridView dtv, Graphics g, string titolo) {
            samePageNum = 0;
            SetVar(dtv, true, true, titolo, true);
            return Calculate(g, false, true);
        }
    }
}
