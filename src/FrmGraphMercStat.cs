/*
 * Shows statistics tables read from the server, one tab per table, each with an optional chart
 * panel on its right. Once the form is shown, calcolaPeriodo may read progress, then a global
 * header, then for each table a header, column headings and rows through cn. Each table is built
 * into grid cells by creaCella, and a Tabella goes to LTabelle and a TabInfo to infoForm.LstTab in
 * the same order; tables without rows are skipped in both. The connection lock is released after
 * the read or on error. Search, printing and the full chart window act on the selected tab, found
 * by index in LTabelle; CSV export writes every table.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ZENTEFEN;
using ZENTEFEN.WIN;
using ZedGraph;
using static ZENTEFEN.GesData;

namespace LordeLor
{
    /// <summary>
    /// Statistiche per sottogruppi: ogni tabella in una scheda, con accanto il grafico delle sue
    /// colonne. Le tabelle (LTabelle) e le loro TabInfo (infoForm.LstTab) hanno lo stesso indice,
    /// come le legge FrmTabConfrontoMerc.
    /// </summary>
    public class FrmGraphMercStat : FrmStdStat
    {
        /// <summary>
        /// Filled in the same order as TbcMain's tab pages, so a tab index is also an index here
        /// (see gridCorrente).
        /// </summary>
        public Tabelle LTabelle = new Tabelle();
        /// <summary>
        /// Decides when server progress is read: once before all tables for layout, before each
        /// table for righe, never for other values.
        /// </summary>
        private zentefen.TipoProgressione progressione;
        private TabControl TbcMain;
        /// <summary>
        /// Cells matching the current search. They are built on the first search and reset to null
        /// when the text or the tab changes; posizioneTrovata is the index of the next one to
        /// select.
        /// </summary>
        private List<DataGridViewCell> celleTrovate;
        private int posizioneTrovata;
        /// <summary>
        /// Carries the printer's result from one page call to the next, so drawing resumes where
        /// the previous page stopped.
        /// </summary>
        private bool samePage;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Only stores the progress mode and builds the tab control; nothing is read from the
        /// server until the form is shown.
        /// </summary>
        public FrmGraphMercStat(win_zentefen conn, FormMain fm, zentefen.TipoProgressione progressione, string idConfronto, string idData, periodi periodo, string paramQuery, string stringQuery)
            : base(conn, fm, idConfronto, idData, periodo, paramQuery, stringQuery)
        {
            this.progressione = progressione;
            InitializeComponent();
        }

        /// <summary>
        /// Reading starts only once the form is visible, so the progress bar and labels updated
        /// through DoEvents can be seen.
        /// </summary>
        private void FrmGraphMercStat_Shown(object sender, EventArgs e)
        {
            calcolaPeriodo();
        }

        /// <summary>
        /// Legge la risposta del server e rilascia il lock preso da chi l'ha chiesta
        /// </summary>
        protected override void calcolaPeriodo()
        {
            // The lock is released on a successful read and also on a communication error. On
            // error the form closes through errorMainClose and the current thread's message loop
            // is ended.
            try
            {
                formSetup();
                lblProgress.Text = "Recupero dati";
                if (progressione == zentefen.TipoProgressione.layout)
                {
                    visualizzaProgressione();
                }
                visualizzaTabelle();
                cn.RlsLock();
                fineLettura();
            }
            catch (Exception exc)
            {
                MessageBox.Show("Errore di comunicazione con il server.\n\nDescrizione: " + exc.Message,
                    "Errore di comunicazione", MessageBoxButtons.OK, MessageBoxIcon.Error);
                cn.RlsLock();
                errorMainClose();
                Application.ExitThread();
                return;
            }
            // Reached only after a successful read: no tab means no table was sent or every table
            // had zero rows.
            if (TbcMain.TabCount == 0)
            {
                MessageBox.Show("Dati non presenti per il periodo \"" + Text + "\"", "Dati non presenti",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
            }
        }

        /// <summary>
        /// Legge l'avanzamento fino a 100
        /// </summary>
        private void visualizzaProgressione()
        {
            // Polls the server until it reports exactly 100, pumping messages with DoEvents
            // between reads so the bar repaints.
            int prog = 0;
            progressBar1.Visible = true;
            progressBar1.Maximum = 100;
            lblProgress.Visible = true;
            while (prog != 100)
            {
                prog = cn.leggiAvanzamento();
                progressBar1.Value = prog;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Legge l'intestazione delle tabelle e ogni tabella: intestazione, colonne e righe. Una
        /// tabella senza righe non ha colonne e non viene visualizzata.
        /// </summary>
        private void visualizzaTabelle()
        {
            // Global header fields by position: [0] number of tables, [1] title, [2] period text,
            // [3] a button string. That string is passed to impostaPulsanti and also searched for
            // "Grafico" to disable the chart button.
            string[] hTabs = cn.leggiTabsHeader();
            impostaPulsanti(hTabs[3]);
            infoForm.TitleBar = hTabs[1];
            infoForm.Periodo = hTabs[2];
            Text = hTabs[1] + " - " + hTabs[2];
            lblProg.Text = hTabs[1];
            lblInfo.Text = "Periodo: " + hTabs[2];
            lblData.Text = Text;
            lblData.Visible = true;

            // With zero tables the loop is skipped and calcolaPeriodo then reports missing data.
            int numTabs = Convert.ToInt32(hTabs[0]);
            if (numTabs == 0)
            {
                lblInfo.Text = "Dati statistici non esistenti";
            }
            for (int t = 0; t < numTabs; t++)
            {
                if (progressione == zentefen.TipoProgressione.righe)
                {
                    visualizzaProgressione();
                }
                // Per-table header fields: [0] row count, [1] title, [2] "1" when comparison is
                // active, [3] the list of chart columns.
                string[] h = cn.leggiTabsHeader();
                int righe = Convert.ToInt32(h[0]);
                lblProgress.Text = h[1];
                // A table with no rows is skipped before its column headings are read, and it gets
                // no Tabella, TabInfo or tab.
                if (righe == 0)
                {
                    continue;
                }
                // Senza la chiave nascosta in testa ("x") la descrizione fa anche da chiave, cosi'
                // la colonna 0 e' sempre la chiave e le colonne dei grafici contano da li'
                string[][] col = cn.leggiIntestazioneColonne();
                // col[0] holds the column types and col[1] the names; without a key, types c,i,f
                // become x,c,i,f.
                bool chiave = col[0][0] == "x";
                List<string> tipi = new List<string>(col[0]);
                List<string> nomi = new List<string>(col[1]);
                if (!chiave)
                {
                    tipi.Insert(0, "x");
                    nomi.Insert(0, "descrizione");
                }

                // Added before the rows are read, together with the TabInfo below, so both lists
                // grow in step.
                Tabella tab = LTabelle.Add(new Tabella(), FrmGetPer.DataSelez);
                tab.TitoloTab = h[1];
                TabInfo ti = new TabInfo(h[1]);
                ti.ConfrontoAttivo = (h[2] == "1");
                ti.stringaGrafici = h[3];
                // The same "Grafico" test on the global header applies to every table of this
                // form.
                ti.GraficoDisabilitato = hTabs[3].Contains("Grafico");
                // The tab page's Tag is where TbcMain_SelectedIndexChanged, visualizzaGrafico and
                // printing titles find this table's TabInfo.
                tab.Tab.Tag = ti;
                infoForm.LstTab.Add(ti);

                DataGridView dg = tab.Grid;
                dg.BackgroundColor = fm.Uc.SfondoParteBiancaTabella.Colore;
                dg.RowHeadersVisible = false;
                dg.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
                dg.CellClick += new DataGridViewCellEventHandler(grid_CellClick);
                for (int c = 0; c < tipi.Count; c++)
                {
                    // "$Titolo[Sub]$[Gruppo]$[V]" diventa "Titolo[Sub]\n[Gruppo]" come nelle altre tabelle
                    string nome = nomi[c].EndsWith("|x") ? nomi[c].Remove(nomi[c].Length - 2) : nomi[c];
                    if (nome.StartsWith("$"))
                    {
                        string[] parti = nome.Substring(1).Split(new string[] { "$[" }, StringSplitOptions.None);
                        nome = parti[0] + "\n[" + parti[1].TrimEnd(']') + "]";
                    }
                    DataGridViewTextBoxColumn colonna = new DataGridViewTextBoxColumn();
                    colonna.Name = nome;
                    colonna.HeaderText = nome;
                    // Key columns (type "x") and a column named REORDER stay in the grid but are
                    // hidden, which also keeps them out of CSV export and search.
                    colonna.Visible = tipi[c] != "x" && nome != "REORDER";
                    colonna.SortMode = DataGridViewColumnSortMode.NotSortable;
                    colonna.HeaderCell.Style.Alignment = tipi[c] == "c" ? DataGridViewContentAlignment.MiddleLeft : DataGridViewContentAlignment.MiddleRight;
                    dg.Columns.Add(colonna);
                }

                progressBar1.Maximum = righe;
                progressBar1.Visible = true;
                // Rows are collected and added in a single AddRange after the read, while the bar
                // advances per row.
                Font grassetto = new Font(dg.Font, FontStyle.Bold);
                List<DataGridViewRow> lstRighe = new List<DataGridViewRow>();
                for (int r = 0; r < righe; r++)
                {
                    // riga[0] is the row level, and cells follow from riga[1], one per entry of
                    // tipi. Without a key, the description is duplicated to fill the inserted key
                    // column: level,Desc,5 becomes level,Desc,Desc,5.
                    List<string> riga = new List<string>(cn.leggiRiga());
                    if (!chiave)
                    {
                        riga.Insert(1, riga[1]);
                    }
                    int livello = Convert.ToInt32(riga[0]);
                    DataGridViewRow row = new DataGridViewRow();
                    for (int c = 0; c < tipi.Count; c++)
                    {
                        row.Cells.Add(creaCella(tipi[c], riga[c + 1], livello));
                    }
                    // Level 0 rows are shown in bold.
                    if (livello == 0)
                    {
                        row.DefaultCellStyle.Font = grassetto;
                    }
                    lstRighe.Add(row);
                    progressBar1.Value = r + 1;
                    Application.DoEvents();
                }
                dg.Rows.AddRange(lstRighe.ToArray());

                // Colonne dei grafici "nome:col|nome:col", col contato dalla chiave (0)
                if (h[3].Length > 0)
                {
                    // Splitting on both ':' and '|' gives name,column pairs. "Sales:2|Margin:4"
                    // gives GraphInfo(Sales, 3) and GraphInfo(Margin, 5), matching the NumCol - 1
                    // lookups into grid columns. A trailing unpaired item is ignored by the g + 1
                    // test.
                    string[] graf = h[3].Split(new char[] { ':', '|' });
                    for (int g = 0; g + 1 < graf.Length; g += 2)
                    {
                        ti.lstGraph.Add(new GraphInfo(graf[g], Convert.ToInt32(graf[g + 1]) + 1));
                    }
                }
                TbcMain.TabPages.Add(tab.Tab);
                if (ti.HasGraph)
                {
                    aggiungiGrafico(tab, ti);
                }
                dg.AutoResizeColumns();
            }
            // Sets the chart button and clears the search for whichever tab is selected once
            // loading ends.
            TbcMain_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Mette accanto alla tabella il grafico delle sue colonne, con una tendina per sceglierle
        /// </summary>
        private void aggiungiGrafico(Tabella tab, TabInfo ti)
        {
            ZedGraphControl z = new ZedGraphControl();
            z.Dock = DockStyle.Fill;
            // Come in FormGrafico: barre di scorrimento ferme (Mono)
            z.IsAutoScrollRange = true;
            ComboBox cbGrafici = new ComboBox();
            cbGrafici.DropDownStyle = ComboBoxStyle.DropDownList;
            cbGrafici.Dock = DockStyle.Top;
            // Items follow ti.lstGraph order, so the combo's SelectedIndex indexes lstGraph
            // directly.
            foreach (GraphInfo gi in ti.lstGraph)
            {
                cbGrafici.Items.Add(tab.Grid.Columns[gi.NumCol - 1].HeaderText.Replace("\n", " "));
            }
            Panel pnl = new Panel();
            pnl.Dock = DockStyle.Right;
            // The chart panel starts at two fifths of the tab control's width; the splitter lets
            // the user resize it.
            pnl.Width = TbcMain.Width * 2 / 5;
            pnl.Controls.Add(z);
            pnl.Controls.Add(cbGrafici);
            Splitter spl = new Splitter();
            spl.Dock = DockStyle.Right;
            tab.Tab.Controls.Add(spl);
            tab.Tab.Controls.Add(pnl);
            // The handler captures z, tab and ti, so each tab redraws only its own chart, in the
            // format stored in that column's GraphInfo.Tipo.
            cbGrafici.SelectedIndexChanged += delegate
            {
                GraphInfo gi = ti.lstGraph[cbGrafici.SelectedIndex];
                FormGrafico.disegnaGrafico(z, tab.Grid, gi, gi.Tipo, ti.TitoloTab + "\r\n" + cbGrafici.Text, fm.Uc);
            };
            // Selecting the first item raises the handler and draws the first chart at once, so
            // ti.lstGraph needs at least one entry here.
            cbGrafici.SelectedIndex = 0;
        }

        /// <summary>
        /// Crea la cella di una colonna di tipo tipo dal testo letto: "|RGB(r,g,b)" colora lo
        /// sfondo, "$query$p1$...$[tooltip]$testo" e' un collegamento, "@testo[tooltip]" un tooltip.
        /// </summary>
        private DataGridViewCell creaCella(string tipo, string testo, int livello)
        {
            // cd travels with the cell as its Tag. It carries the level, type, numeric value,
            // image source text and link data used by charts, CSV export and clicks.
            cellData cd = new cellData(livello, tipo);
            // Le colonne che FrmTabConfrontoMerc riporta nel confronto
            cd.Confronto = "xcif%".Contains(tipo);
            // Greedy match: it spans from the first '[' to the last ']' in the text.
            Regex regTooltip = new Regex("\\[.*\\]");
            string tooltip = "";

            string[] rgb = null;
            // The colour suffix is cut off first, so link and tooltip parsing never see it;
            // "12|RGB(255,0,0)" leaves "12" and rgb 255, 0, 0.
            if (testo.Contains("|RGB("))
            {
                rgb = testo.Substring(testo.IndexOf("|RGB(") + 5).TrimEnd(')').Split(',');
                testo = testo.Remove(testo.IndexOf("|RGB("));
            }
            if (testo.StartsWith("$"))
            {
                // The text after '$' is split on '$', '|' and '#'. p[0] is the query, the last
                // item is the shown text, and the item before it may carry a [tooltip] that is cut
                // out. Every item between first and last is a parameter: "$Q$a$b[tip]$Text" gives
                // query Q, parameters a and b, tooltip tip, text Text. With fewer than three items
                // the text stays as it is.
                string[] p = testo.Substring(1).Split(new char[] { '$', '|', '#' });
                if (p.Length > 2)
                {
                    Match m = regTooltip.Match(p[p.Length - 2]);
                    if (m.Success)
                    {
                        tooltip = m.Value.Trim('[', ']');
                        p[p.Length - 2] = p[p.Length - 2].Replace(m.Value, "");
                    }
                    cd.isLink = true;
                    cd.linkQuery = p[0];
                    cd.linkParam = new string[p.Length - 2];
                    Array.Copy(p, 1, cd.linkParam, 0, p.Length - 2);
                    testo = p[p.Length - 1];
                }
            }
            if (testo.StartsWith("@"))
            {
                // Only the part before any further '@', '|' or '#' is kept; "@Name[hint]" shows
                // Name with tooltip hint.
                testo = testo.Substring(1).Split(new char[] { '@', '|', '#' })[0];
                Match m = regTooltip.Match(testo);
                if (m.Success)
                {
                    tooltip = m.Value.Trim('[', ']');
                    testo = testo.Replace(m.Value, "");
                }
            }

            DataGridViewCell cella;
            // Image cells are used only for non-empty t, g and m values; empty ones stay text so
            // "n.d." or a blank can be shown.
            if ((tipo == "t" || tipo == "g" || tipo == "m") && testo != "")
                cella = new DataGridViewImageCell();
            else
                cella = new DataGridViewTextBoxCell();
            cella.Tag = cd;
            cella.ToolTipText = tooltip;
            double v;
            // Parsed the Italian way through FormGrafico.numero, which ignores a '%' sign.
            bool numerico = FormGrafico.numero(testo, out v);
            switch (tipo)
            {
                case "i":
                case "f":
                case "%":
                    // For "%" columns the sign is appended only to numeric text, so "12,5" shows
                    // as "12,5%" and non-numbers are shown unchanged.
                    cella.Value = testo + (tipo == "%" && numerico ? "%" : "");
                    cella.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                    if (numerico && v < 0)
                    {
                        cella.Style.ForeColor = Color.Red;
                    }
                    // valore_f is what FormGrafico charts when the cell text does not parse as a
                    // number; non-numbers store 0.
                    cd.valore_f = numerico ? (float)v : 0f;
                    break;
                case "t":
                case "g":
                case "m":
                    // Il testo resta in dati_graf per il CSV
                    cd.dati_graf = testo;
                    cella.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    if (testo == "")
                        cella.Value = tipo == "g" ? "n.d." : "";
                    else if (tipo == "g")
                        FrmTabStatUnic.stampa_grafico_cella(new string[] { "", testo }, new DataGridViewCell[] { cella }, 1, cd);
                    else if (tipo == "m")
                        FrmTabStatUnic.stampa_minsan_cella(new string[] { "", testo }, new DataGridViewCell[] { cella }, 1, cd);
                    else if (testo.Trim() == "1")
                        cella.Value = global::LordeLor.Properties.Resources.fverde;
                    else if (testo.Trim() == "-1")
                        cella.Value = global::LordeLor.Properties.Resources.frossa;
                    else
                        cella.Value = global::LordeLor.Properties.Resources.fgiallo;
                    break;
                default:
                    cella.Value = testo;
                    break;
            }
            // Only links with visible text get the blue underlined style.
            if (cd.isLink && testo != "")
            {
                cella.Style.ForeColor = Color.Blue;
                cella.Style.Font = new Font(TbcMain.Font, FontStyle.Underline);
            }
            if (rgb != null)
            {
                cella.Style.BackColor = Color.FromArgb(int.Parse(rgb[0]), int.Parse(rgb[1]), int.Parse(rgb[2]));
            }
            return cella;
        }

        /// <summary>
        /// Un collegamento apre la sua statistica come fa FormMain.nuovaQuery
        /// </summary>
        private void grid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on header cells give negative row or column indices.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            // Every cell in these grids comes from creaCella, so each one has a cellData Tag.
            cellData cd = (cellData)((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex].Tag;
            if (cd.isLink)
            {
                // Il lock passa alla finestra nuova, che lo rilascia dopo la lettura
                cn.AcqLock();
                // BeginInvoke queues nuovaQuery on FormMain's thread, so this click handler
                // returns before the new window is built.
                fm.BeginInvoke(new Action<string, object[]>(fm.nuovaQuery), cd.linkQuery, cd.linkParam);
            }
        }

        private void TbcMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switching tabs discards the previous matches, so the next search scans the newly
            // shown grid.
            celleTrovate = null;
            if (TbcMain.SelectedTab != null)
            {
                TabInfo ti = (TabInfo)TbcMain.SelectedTab.Tag;
                btnGrafico.Enabled = ti.HasGraph && !ti.GraficoDisabilitato;
            }
        }

        private DataGridView gridCorrente()
        {
            // Relies on tab page i showing LTabelle[i].
            return LTabelle[TbcMain.SelectedIndex].Grid;
        }

        protected override void visualizzaGrafico()
        {
            try
            {
                // Invoke runs nuovoGrafico on FormMain's thread and waits for it; any exception is
                // caught here and this form is left as it is.
                fm.Invoke(new Action<DataGridView, FormInfo>(fm.nuovoGrafico), gridCorrente(),
                    infoForm.GenSingoloFormInfo((TabInfo)TbcMain.SelectedTab.Tag));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Scrive ogni tabella: titolo, intestazioni e righe delle colonne visibili
        /// </summary>
        protected override void scriviCSV(string filename)
        {
            // Fields are separated by the current culture's list separator.
            string sep = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            string testo = "";
            foreach (Tabella tab in LTabelle)
            {
                testo += "\"" + tab.TitoloTab + "\"\r\n";
                foreach (DataGridViewColumn dvc in tab.Grid.Columns)
                {
                    if (dvc.Visible)
                        testo += "\"" + dvc.HeaderText.Replace("\r", "").Replace("\n", " ") + "\"" + sep;
                }
                // Each line is built with a separator after every field, and TrimEnd drops the
                // last one before the line break.
                testo = testo.TrimEnd(sep[0]) + "\r\n";
                foreach (DataGridViewRow dgvr in tab.Grid.Rows)
                {
                    foreach (DataGridViewCell dgvc in dgvr.Cells)
                    {
                        if (dgvc.OwningColumn.Visible)
                            testo += "\"" + (dgvc is DataGridViewImageCell ? ((cellData)dgvc.Tag).dati_graf : dgvc.Value.ToString()) + "\"" + sep;
                    }
                    testo = testo.TrimEnd(sep[0]) + "\r\n";
                }
                // Two blank lines separate consecutive tables.
                testo += "\r\n\r\n";
            }
            try
            {
                // The whole file is built in memory and written in one call; a write failure is
                // shown in a message box, not thrown.
                File.WriteAllText(filename, testo);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Errore di scrittura file csv.\nDescrizione: " + ex.Message, "Errore scrittura",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public override void printDocument1_BeginPrint(PrintDocument printDocument1)
        {
            // Each print job restarts page counting and starts a fresh pass over the grid.
            currentPage = 1;
            samePage = false;
            dataGridViewPrinter = new DataGridViewPrinter(printDocument1, new Font("Arial", 12, FontStyle.Bold), Color.Black, nome_farmacia);
        }

        /// <summary>
        /// Stampa la tabella della scheda corrente; le pagine prima di FromPage vengono disegnate e
        /// cancellate perche' la paginazione resti allineata
        /// </summary>
        public override bool printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            bool altraPagina;
            while (true)
            {
                // The value DrawDataGridView returns is passed back in on the next call and also
                // becomes this page's result.
                samePage = dataGridViewPrinter.DrawDataGridView(gridCorrente(), e.Graphics, samePage, infoForm.TitleBar + "\r\n" + TbcMain.SelectedTab.Text + "\r\n" + lblInfo.Text);
                altraPagina = samePage;
                // Pages before FromPage are drawn and then wiped so the grid advances. With
                // FromPage 3, pages 1 and 2 are drawn and cleared and page 3 prints on this sheet.
                // With ToPage 0 the loop stops after the first draw.
                if (currentPage >= e.PageSettings.PrinterSettings.FromPage || e.PageSettings.PrinterSettings.ToPage == 0)
                    break;
                currentPage++;
                e.Graphics.Clear(Color.White);
            }
            // Reaching ToPage ends the job even when the grid has more to print.
            if (currentPage >= e.PageSettings.PrinterSettings.ToPage && e.PageSettings.PrinterSettings.ToPage != 0)
            {
                altraPagina = false;
            }
            currentPage++;
            return altraPagina;
        }

        protected override bool meglioOrizzontale()
        {
            // Lays the grid out on a throwaway 1x1 bitmap, with the same font and titles as real
            // printing, to choose the orientation before the job starts.
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                DataGridViewPrinter prova = new DataGridViewPrinter(new PrintDocument(), new Font("Arial", 12, FontStyle.Bold), Color.Black, nome_farmacia);
                return prova.CalcolaOrientamento(gridCorrente(), g, infoForm.TitleBar + "\r\n" + TbcMain.SelectedTab.Text + "\r\n" + lblInfo.Text);
            }
        }

        /// <summary>
        /// Seleziona via via le celle visibili della tabella corrente che contengono str,
        /// ricominciando dall'inizio dopo l'ultima
        /// </summary>
        protected override bool cercaStringa(string str)
        {
            // An empty string selects nothing and reports no match.
            if (str == "")
            {
                return false;
            }
            DataGridView dg = gridCorrente();
            dg.ClearSelection();
            // The match list is built once per search text and tab; each later call selects the
            // next cell in it.
            if (celleTrovate == null)
            {
                posizioneTrovata = 0;
                celleTrovate = new List<DataGridViewCell>();
                foreach (DataGridViewRow r in dg.Rows)
                {
                    foreach (DataGridViewCell c in r.Cells)
                    {
                        // Matching ignores case and checks only string values in visible columns,
                        // so image cells and hidden key columns are skipped.
                        if (c.OwningColumn.Visible && c.Value is string && c.Value.ToString().ToUpper().Contains(str.ToUpper()))
                            celleTrovate.Add(c);
                    }
                }
            }
            else if (posizioneTrovata >= celleTrovate.Count)
            {
                // After the last match the next call wraps to the first one and says so in
                // lblCercaStatus.
                posizioneTrovata = 0;
                lblCercaStatus.Text = "Raggiunta la fine della tabella, ricomincio dall'inizio";
            }
            else
            {
                lblCercaStatus.Text = "";
            }
            if (celleTrovate.Count == 0)
            {
                return false;
            }
            celleTrovate[posizioneTrovata].Selected = true;
            // Setting FirstDisplayedCell scrolls the grid so the match is in view.
            dg.FirstDisplayedCell = celleTrovate[posizioneTrovata];
            posizioneTrovata++;
            return true;
        }

        protected override bool cercaTxtChanged(string str)
        {
            celleTrovate = null;
            // Typing restarts the search: an empty box counts as success without searching,
            // otherwise the first match is selected at once.
            return str == "" || cercaStringa(str);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            TbcMain = new TabControl();
            TbcMain.Dock = DockStyle.Fill;
            TbcMain.Multiline = true;
            TbcMain.SelectedIndexChanged += new EventHandler(TbcMain_SelectedIndexChanged);
            pnlMain.Controls.Add(TbcMain);
            Shown += new EventHandler(FrmGraphMercStat_Shown);
        }
    }
}
