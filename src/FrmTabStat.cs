/*
 * Loads a statistics report from the server connection and shows one tab page per table, then lets
 * the user explore it. When the form is shown, calcolaPeriodo reads the general header, then each
 * table's header, column header and rows through the overridable leggi* methods. It builds a
 * DataGridView for each table and releases the connection lock. Changing tab binds currentDg and
 * rebuilds the column-group buttons, whose clicks decide which columns are visible. Selection
 * sums, sorting, link clicks, search, CSV export and printing all work on these grids, reading the
 * cellData in each cell's Tag and the level in each row's Tag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ZENTEFEN;
using static ZENTEFEN.GesData;
using ZENTEFEN.WIN;
using LordeLor.Properties;

namespace LordeLor
{
    /// <summary>
    /// Finestra di statistiche a tabelle: legge dal server (attraverso i metodi leggi*, che le
    /// finestre di confronto sostituiscono) una scheda per tabella, con i pulsanti dei gruppi di
    /// colonne, l'ordinamento, le somme della selezione, i collegamenti, la ricerca, il CSV e la
    /// stampa.
    /// </summary>
    public class FrmTabStat : FrmStdStat
    {
        /// <summary>
        /// Matches the signature of fm.nuovaQuery, which newThreadNuovaQuery calls through
        /// fm.Invoke so the linked statistic opens on fm's thread.
        /// </summary>
        public delegate void frmNuovaQuery(string query, string[] param);
        /// <summary>
        /// Matches fm.nuovoGrafico, which visualizzaGrafico invokes with the selected grid and the
        /// FormInfo of that tab.
        /// </summary>
        public delegate void frmNuovoGraficoDelegate(DataGridView dg, FormInfo fi);

        /// <summary>
        /// Decides when server progress is polled: layout polls once before any table, righe polls
        /// before each table, and any other value never polls.
        /// </summary>
        protected zentefen.TipoProgressione progressione;
        /// <summary>
        /// Number of tables announced by the general header; tables with zero rows count here but
        /// never get a visible tab.
        /// </summary>
        protected int numTabs;
        /// <summary>
        /// Every table read, including those with no rows; CSV export walks this list rather than
        /// the visible tabs.
        /// </summary>
        public Tabelle LTabelle = new Tabelle();
        /// <summary>
        /// Grid of the selected tab, set by tbcMain_SelectedIndexChanged; the column-button code
        /// reads and changes the visibility of its columns.
        /// </summary>
        protected DataGridView currentDg;

        /// <summary>
        /// Group buttons in display order; each Tag is the List&lt;int&gt; of header column indices
        /// the button controls. They stay here even after being moved into the combo box, because
        /// visualizzaColonne still reads their text and Tag.
        /// </summary>
        protected List<Button> lstButton = new List<Button>();
        /// <summary>
        /// Sub-column buttons; which of them are highlighted decides the contents of listSubSelect.
        /// </summary>
        protected List<Button> lstButtonSub = new List<Button>();
        /// <summary>
        /// Names of the sub-column buttons, in the same order as lstButtonSub.
        /// </summary>
        protected List<string> lstButtonSubStr = new List<string>();
        /// <summary>
        /// Header column indices of every highlighted sub-column button, rebuilt on each sub-button
        /// click; empty until the first one.
        /// </summary>
        private List<int> listSubSelect = new List<int>();
        /// <summary>
        /// Panels for the group buttons and sub-column buttons, created by visualizzaPulsanti and
        /// disposed by cancellaPulsanti; each is null when the tab has no such buttons.
        /// </summary>
        private Panel pnl;
        private Panel pnlSub;
        /// <summary>
        /// True when the group buttons would reach below btnVisMain and the combo box cb replaced
        /// them; visualizzaColonne then follows cb's selection instead of button colours.
        /// </summary>
        private bool sfora = false;
        private ComboBox cb;

        /// <summary>
        /// Aggregate shown in the status bar; its item index is used directly as the index into the
        /// results array in grid_SelectionChanged, so the items must stay in that order.
        /// </summary>
        protected ToolStripComboBox combo_tooltip_sum = new ToolStripComboBox();
        /// <summary>
        /// Single status label that grid_SelectionChanged rewrites on every selection change.
        /// </summary>
        private ToolStripStatusLabel lblSomme = new ToolStripStatusLabel();
        /// <summary>
        /// Columns hidden through the header menu's Nascondi item, shared by all grids of the form;
        /// visualizzaColonne empties it.
        /// </summary>
        private List<DataGridViewColumn> dg_hide_cols = new List<DataGridViewColumn>();

        /// <summary>
        /// Orientation worked out by fakePd_PrintPage; it stays true until a preview has actually
        /// been drawn.
        /// </summary>
        protected bool sceltoOrizzontale = true;
        /// <summary>
        /// Passed to the grid printer and returned by it from page to page; the returned value
        /// tells whether more pages follow. printDocument1_BeginPrint resets it.
        /// </summary>
        protected bool samePage = false;
        /// <summary>
        /// Printer used only to measure the orientation in meglioOrizzontale, separate from the one
        /// used for real printing.
        /// </summary>
        protected DataGridViewPrinter fakeDataGridViewPrinter;

        #region Variabili Cerca
        /// <summary>
        /// Cells matching the current search text, built by the first search and set back to null
        /// whenever the text changes.
        /// </summary>
        protected List<DataGridViewCell> celleTrovate;
        /// <summary>
        /// Index in celleTrovate of the next match to select.
        /// </summary>
        protected int posizioneTrovata;
        /// <summary>
        /// True once the scan for the current text found at least one cell.
        /// </summary>
        protected bool trovatoQualcosa;
        #endregion

        /// <summary>
        /// progressione is stored for calcolaPeriodo; the sum combo stays hidden until reading has
        /// finished and its items exist.
        /// </summary>
        public FrmTabStat(win_zentefen conn, FormMain fm, zentefen.TipoProgressione progressione, string idConfronto, string idData,
            periodi periodo, string paramQuery, string stringQuery)
            : base(conn, fm, idConfronto, idData, periodo, paramQuery, stringQuery)
        {
            this.progressione = progressione;
            InitializeComponent();
            combo_tooltip_sum.Visible = false;
        }

        #region Legge comunicazione con il server
        /// <summary>
        /// Reads the general header; visualizzaTabellaV2 uses its first four fields. All reads from
        /// the connection in this class go through these leggi* methods, so an override must return
        /// items in the order the server sends them.
        /// </summary>
        protected virtual string[] leggiTabsHeader()
        {
            return cn.leggiTabsHeader();
        }

        /// <summary>
        /// Il server manda l'intestazione di ogni tabella come quella generale.
        /// </summary>
        protected virtual string[] leggiTabHeader()
        {
            return cn.leggiTabsHeader();
        }

        /// <summary>
        /// Returns the column header as two arrays: [0] holds the column types, such as c, i, f, %,
        /// t, g, m or x, and [1] holds the column names.
        /// </summary>
        protected virtual string[][] leggiIntestazioneColonne()
        {
            return cn.leggiIntestazioneColonne();
        }

        /// <summary>
        /// One row: field 0 is the row level (0 for total rows) and the other fields follow the
        /// column header; an empty array is skipped by the reader.
        /// </summary>
        protected virtual string[] leggiRiga()
        {
            return cn.leggiRiga();
        }

        /// <summary>
        /// Server progress as a percentage; visualizzaProgressione keeps polling until it reads
        /// 100.
        /// </summary>
        protected virtual int leggiAvanzamento()
        {
            return cn.leggiAvanzamento();
        }
        #endregion

        #region Lettura
        /// <summary>
        /// Loading starts only once the form is on screen, so the progress bar and DoEvents calls
        /// during reading have a visible window to update.
        /// </summary>
        private void FrmTabStat_Shown(object sender, EventArgs e)
        {
            // Il cambio di scheda e' agganciato dopo la lettura e chiamato una volta a mano per
            // legare currentDg alla prima scheda.
            TbcMain.SelectedIndexChanged += new EventHandler(this.tbcMain_SelectedIndexChanged);
            calcolaPeriodo();
            // Mono non manda a CellClick i click sulle intestazioni delle colonne.
            foreach (Tabella t in LTabelle)
            {
                // Added after calcolaPeriodo has filled LTabelle, so every grid gets them,
                // including grids of tables with no rows.
                t.Grid.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(grid_ColumnHeaderMouseClick);
                if (sottoMono)
                    t.Grid.MouseClick += new MouseEventHandler(grid_MouseClick);
            }
            // Needs no sender or arguments, because the handler reads only TbcMain.
            tbcMain_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Hides the tab control until at least one table has rows; the bordered panel shows in its
        /// place meanwhile.
        /// </summary>
        protected override void formSetup()
        {
            base.formSetup();
            TbcMain.Visible = false;
            panelTabs.BorderStyle = BorderStyle.FixedSingle;
            panelTabs.BackColor = fm.Uc.SfondoFinestra.Colore;
        }

        /// <summary>
        /// Legge tutta la risposta e rilascia il lock preso prima dell'invio.
        /// </summary>
        protected override void calcolaPeriodo()
        {
            try
            {
                // While running is true, link and header clicks are ignored, because the DoEvents
                // calls inside the read loops can dispatch them.
                running = true;
                formSetup();
                lblProgress.Text = "Recupero dati";
                if (progressione == zentefen.TipoProgressione.layout)
                {
                    visualizzaProgressione();
                }
                // Drops the tables of any earlier load, so LTabelle and the tab pages reflect only
                // this response.
                rmTab();
                visualizzaTabellaV2();
                // Released right after the whole response has been read, before the status-bar
                // setup below.
                cn.RlsLock();
                // visualizzaTabellaV2 closes the form when no table had rows; this check stops
                // before touching the form's controls after that.
                if (IsDisposed)
                    return;
                running = false;
                this.Cursor = Cursors.Default;

                fineLettura();

                // The item order is the index order of the results in grid_SelectionChanged: 0
                // sum, 1 mean, 2 weighted mean, 3 standard deviation, 4 value per piece, 5
                // percentage.
                combo_tooltip_sum.Items.Clear();
                combo_tooltip_sum.Items.Add("Somma");
                combo_tooltip_sum.Items.Add("Media");
                combo_tooltip_sum.Items.Add("Media Ponderata");
                combo_tooltip_sum.Items.Add("Deviazione Standard");
                combo_tooltip_sum.Items.Add("Valore per pezzo");
                combo_tooltip_sum.Items.Add("Percentuale per valore");
                combo_tooltip_sum.Visible = true;
                // Setting the index before attaching the handler avoids a recalculation while
                // nothing is selected.
                combo_tooltip_sum.SelectedIndex = 0;
                combo_tooltip_sum.DropDownStyle = ComboBoxStyle.DropDownList;
                combo_tooltip_sum.FlatStyle = FlatStyle.Flat;
                combo_tooltip_sum.AutoSize = true;
                combo_tooltip_sum.SelectedIndexChanged += new EventHandler(combo_tooltip_sum_SelectedIndexChanged);
                statusStrip1.Items.Add(combo_tooltip_sum);
            }
            catch (Exception ex)
            {
                // On any failure the lock is released and, after errorMainClose,
                // Application.ExitThread ends the message loop of this thread.
                MessageBox.Show("Errore di comunicazione con il server.\n\nDescrizione: " + ex.Message,
                    "Errore di comunicazione", MessageBoxButtons.OK, MessageBoxIcon.Error);

                cn.RlsLock();
                errorMainClose();
                Application.ExitThread();
            }
        }

        /// <summary>
        /// Legge l'avanzamento del server finche' non arriva a 100.
        /// </summary>
        protected void visualizzaProgressione()
        {
            // Polling stops only when the server returns exactly 100; a value outside 0..100 makes
            // ProgressBar.Value throw, which ends in the catch below.
            int prog = 0;
            try
            {
                progressBar1.Visible = true;
                progressBar1.Maximum = 100;
                lblProgress.Visible = true;
                while (prog != 100)
                {
                    prog = leggiAvanzamento();
                    progressBar1.Value = prog;
                    // Lets the window repaint and handle input between polls.
                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Errore di comunicazione con il server.\n\nDescrizione: " + ex.Message,
                    "Errore di comunicazione", MessageBoxButtons.OK, MessageBoxIcon.Error);

                cn.RlsLock();
                errorMainClose();
                Application.ExitThread();
            }
        }

        protected void rmTab()
        {
            while (LTabelle.Count != 0)
            {
                TbcMain.Controls.Remove(LTabelle[0].Tab);
                LTabelle.Remove(LTabelle[0]);
            }
        }

        /// <summary>
        /// infoForm.TitleBar also becomes the first line of the printed page header.
        /// </summary>
        protected void setupForm(string titolo, string periodo)
        {
            infoForm.TitleBar = titolo;
            infoForm.Periodo = periodo;
            Text = titolo + " - " + periodo;
            lblInfo.Text = "Periodo: " + periodo;

            lblProg.Text = titolo;
            lblData.Text = Text;
            lblData.Visible = true;
        }

        /// <summary>
        /// Legge l'intestazione generale e poi, per ogni tabella, intestazione, colonne e righe,
        /// nell'ordine in cui il server le manda. Ogni tabella diventa una scheda: la colonna 0 e'
        /// la chiave nascosta, la descrizione va nell'intestazione di riga, l'ultima colonna
        /// (REORDER) tiene l'ordine di lettura.
        /// </summary>
        public virtual void visualizzaTabellaV2()
        {
            // Both patterns are greedy. In "$A[s]$[g]$[V]", regexGruppo matches "$[g]$[V]", and
            // regex applied to "A[s]" matches "[s]".
            Regex regex = new Regex("\\[.*\\]");
            Regex regexGruppo = new Regex("\\$\\[.*\\]");
            // These styles are shared by every cell of this load; a cell that needs its own
            // background gets a copy (see the RGB step).
            Font font = new Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            DataGridViewCellStyle stNormale = new DataGridViewCellStyle() { Font = font, Padding = new Padding(4, 0, 4, 0) };
            DataGridViewCellStyle stTotale = new DataGridViewCellStyle(stNormale) { Font = new Font(font, FontStyle.Bold) };
            DataGridViewCellStyle stIntTotale = new DataGridViewCellStyle(stTotale) { Padding = new Padding(0, 4, 0, 4) };
            DataGridViewCellStyle stLinkIntTotale = new DataGridViewCellStyle(stIntTotale) { Font = new Font(font, FontStyle.Bold | FontStyle.Underline) };
            DataGridViewCellStyle stIntestazione = new DataGridViewCellStyle(stNormale) { BackColor = fm.Uc.SfondoPrimaColonna.Colore, Padding = new Padding(0, 4, 0, 4) };
            DataGridViewCellStyle stLinkIntestazione = new DataGridViewCellStyle(stIntestazione) { ForeColor = Color.Blue, Font = new Font(font, FontStyle.Underline) };
            DataGridViewCellStyle stChar = new DataGridViewCellStyle() { Alignment = DataGridViewContentAlignment.MiddleLeft };
            DataGridViewCellStyle stNum = new DataGridViewCellStyle() { Alignment = DataGridViewContentAlignment.MiddleRight };
            DataGridViewCellStyle stRosso = new DataGridViewCellStyle(stNum) { ForeColor = Color.Red };
            DataGridViewCellStyle stLink1 = new DataGridViewCellStyle() { ForeColor = Color.Blue, Font = new Font(font, FontStyle.Underline) };
            DataGridViewCellStyle stLink = new DataGridViewCellStyle(stLink1) { Font = new Font(font, FontStyle.Bold | FontStyle.Underline) };

            // [0] tabelle, [1] titolo, [2] periodo, [3] pulsanti da disabilitare
            string[] inf_gen_tabs = leggiTabsHeader();
            // Disables the buttons named in field 3; the same field also sets GraficoDisabilitato
            // for every table below.
            impostaPulsanti(inf_gen_tabs[3]);
            setupForm(inf_gen_tabs[1], inf_gen_tabs[2]);
            numTabs = Convert.ToInt32(inf_gen_tabs[0]);

            // Header, columns and rows of one table are read before the next table's header,
            // following the order the server sends them.
            for (int iTab = 0; iTab < numTabs; iTab++)
            {
                if (progressione == zentefen.TipoProgressione.righe)
                    visualizzaProgressione();

                // [0] righe, [1] titolo, [2] "1" se confrontabile, [3] grafici "nome:col|...",
                // [4] ordine dei pulsanti "a|b"
                string[] inf_gen_tab = leggiTabHeader();
                string titolo = inf_gen_tab[1];
                // Declared row count; it bounds the read loop, but empty records are skipped.
                int righe = Convert.ToInt32(inf_gen_tab[0]);
                lblProgress.Text = titolo;

                Tabella tabella = LTabelle.Add(new Tabella(), FrmGetPer.DataSelez);
                tabella.TitoloTab = titolo;
                DataGridView grid = tabella.Grid;
                grid.SelectionChanged += new EventHandler(grid_SelectionChanged);
                grid.CellMouseEnter += new DataGridViewCellEventHandler(grid_CellMouseEnter);
                grid.CellMouseLeave += new DataGridViewCellEventHandler(grid_CellMouseLeave);
                grid.CellClick += new DataGridViewCellEventHandler(grid_CellClick);
                grid.BackgroundColor = fm.Uc.SfondoParteBiancaTabella.Colore;
                // A non-null Tag marks the grid as sortable, and grid_ColumnHeaderMouseClick
                // checks for it.
                if (ordinamento_colonne)
                    grid.Tag = true;
                tabella.Tab.BackColor = fm.Uc.SfondoFinestra.Colore;

                TabInfo ti = new TabInfo(titolo);
                ti.ConfrontoAttivo = (inf_gen_tab[2] == "1");
                ti.stringaGrafici = inf_gen_tab[3];
                // The chart button stays disabled on every tab when the general list of disabled
                // buttons contains "Grafico".
                ti.GraficoDisabilitato = inf_gen_tabs[3].Contains("Grafico");
                if (inf_gen_tab[3].Length > 0)
                {
                    // For "Vendite:3|Pezzi:5" the split gives {Vendite, 3, Pezzi, 5}, so two
                    // GraphInfo entries result, for header columns 3 and 5.
                    string[] colsGrafici = inf_gen_tab[3].Split(new char[] { ':', '|' });
                    for (int i = 0; i < colsGrafici.Length; i += 2)
                        ti.lstGraph.Add(new GraphInfo(colsGrafici[i], Convert.ToInt32(colsGrafici[i + 1])));
                }
                // The fifth field is optional: a shorter header or an empty field leaves
                // PulsantiOrdine unset.
                if (inf_gen_tab.Length >= 5 && inf_gen_tab[4] != "")
                    ti.PulsantiOrdine = inf_gen_tab[4].Split('|');
                // The TabInfo stored on the page's Tag is what tab change, charts and the column
                // buttons read back.
                tabella.Tab.Tag = ti;
                infoForm.LstTab.Add(ti);

                // A table with no rows reads no column header and no rows, and its page is never
                // added to TbcMain.
                if (righe != 0)
                {
                    string[][] intestazione = leggiIntestazioneColonne();
                    string[][] dati = intestazione;
                    // Senza la chiave "x" in testa si aggiunge una colonna chiave nascosta.
                    if (intestazione[0][0] != "x")
                    {
                        // Types {c, i} with names {Prodotto, Qta} become {x, c, i} and
                        // {descrizione, Prodotto, Qta}. Column 0 is then a hidden key, Prodotto
                        // titles the row headers and Qta is the first visible column.
                        dati = new string[2][];
                        dati[0] = new string[intestazione[0].Length + 1];
                        dati[1] = new string[intestazione[0].Length + 1];
                        dati[0][0] = "x";
                        dati[1][0] = "descrizione";
                        Array.Copy(intestazione[0], 0, dati[0], 1, intestazione[0].Length);
                        Array.Copy(intestazione[1], 0, dati[1], 1, intestazione[1].Length);
                    }

                    for (int l = 0; l < dati[0].Length; l++)
                    {
                        // La colonna 1, la descrizione, e' l'intestazione delle righe.
                        if (l == 1)
                        {
                            grid.TopLeftHeaderCell.Value = dati[1][l];
                            continue;
                        }
                        string nome = dati[1][l];
                        // A name ending in "|x" marks a column that must not be sorted; those two
                        // characters are dropped from the title.
                        bool ordinabile = !nome.EndsWith("|x");
                        if (!ordinabile)
                            nome = nome.Remove(nome.Length - 2);
                        DataGridViewColumn col = new DataGridViewTextBoxColumn();
                        // Column 0 and every column of type x start hidden.
                        col.Visible = (l != 0 && dati[0][l] != "x");
                        // "$titolo[sub]$[gruppo]$[V]": pulsante del gruppo, pulsante della
                        // sottocolonna, visibile all'inizio solo con V.
                        Match match = regexGruppo.Match(nome);
                        if (nome.StartsWith("$") && match.Success)
                        {
                            // For "$Vendite[Qta]$[Anno]$[V]": the match is "$[Anno]$[V]",
                            // titoloCol is "Vendite[Qta]" and the sub-button is "Qta". parti is
                            // {"$[Anno", "V]"}, so the group is "Anno", the header text is
                            // "Vendite[Qta]\n[Anno]" and the column stays visible.
                            string titoloCol = nome.Remove(match.Index).TrimStart('$');
                            Match matchSub = regex.Match(titoloCol);
                            if (matchSub.Success)
                                aggiungiColonna(ti.PulsantiSubColonne, matchSub.Value.Replace("[", "").Replace("]", ""), l);
                            string[] parti = match.Value.Split(new string[] { "]$[" }, StringSplitOptions.None);
                            string gruppo = parti[0].Replace("$[", "").Replace("]", "");
                            // Hashtable enumeration has no fixed order, so the first appearance of
                            // each group is recorded to keep the column order for the buttons.
                            if (ti.PulsantiColonne[gruppo] == null)
                                ti.OrdinePulsantiColonne.Add(gruppo);
                            // Button lists hold header indices l; the matching grid column is l -
                            // 1, because the description column is never added to the grid.
                            aggiungiColonna(ti.PulsantiColonne, gruppo, l);
                            nome = titoloCol + "\n[" + gruppo + "]";
                            if (parti[1].Replace("$[", "").Replace("]", "") != "V")
                                col.Visible = false;
                        }
                        col.Name = nome;
                        // A column named REORDER by the server is hidden like the one appended
                        // below.
                        if (nome == "REORDER")
                            col.Visible = false;
                        // Type c headers align left; all other types align right.
                        col.HeaderCell.Style.Alignment = (dati[0][l] == "c") ? DataGridViewContentAlignment.MiddleLeft : DataGridViewContentAlignment.MiddleRight;
                        // Programmatic leaves sorting to OrdinaColonna. Chart columns (g), "|x"
                        // columns, and every column when ordinamento_colonne is off cannot be
                        // sorted.
                        col.SortMode = (ordinamento_colonne && dati[0][l] != "g" && ordinabile) ? DataGridViewColumnSortMode.Programmatic : DataGridViewColumnSortMode.NotSortable;
                        // Each column gets its own header menu, so Nascondi knows which column to
                        // hide.
                        col.HeaderCell.ContextMenuStrip = generaColMenu(col);
                        grid.Columns.Add(col);
                    }
                    // Added last, so OrdinaColonna finds it at Columns.Count - 1; it holds each
                    // row's read position.
                    DataGridViewColumn dvc = new DataGridViewTextBoxColumn();
                    dvc.Name = "REORDER";
                    dvc.HeaderCell.Style.BackColor = fm.Uc.SfondoPrimaRigaTabella.Colore;
                    dvc.SortMode = DataGridViewColumnSortMode.Programmatic;
                    dvc.Visible = false;
                    grid.Columns.Add(dvc);

                    // With righe = 1 Maximum is 1; the values set below run from 0 to righe - 1,
                    // inside the range.
                    progressBar1.Maximum = (righe > 1) ? righe - 1 : 1;
                    List<DataGridViewRow> lstRighe = new List<DataGridViewRow>();
                    for (int m = 0; m < righe; m++)
                    {
                        string[] record = leggiRiga();
                        // A record with no fields adds no row, so the grid can end up with fewer
                        // rows than righe.
                        if (record.Length == 0)
                            continue;
                        // Senza la chiave il campo 1 si ripete: {a,b,c} diventa {a,b,b,c}.
                        if (record.Length - 1 != dati[0].Length)
                        {
                            // Matches the header built above: the repeated field fills both the
                            // hidden key and the row header.
                            string[] tmp = new string[record.Length + 1];
                            tmp[0] = record[0];
                            tmp[1] = record[1];
                            Array.Copy(record, 1, tmp, 2, record.Length - 1);
                            record = tmp;
                        }
                        progressBar1.Visible = true;
                        progressBar1.Value = m;
                        // Keeps the window responsive between rows while the lock is held.
                        Application.DoEvents();

                        // Level 0 marks total rows: they are bold here and hidden while the grid
                        // is sorted.
                        int livello = Convert.ToInt32(record[0]);
                        DataGridViewRow riga = new DataGridViewRow();
                        riga.Tag = livello;
                        riga.Height = 28;
                        riga.DefaultCellStyle = (livello == 0) ? stTotale : stNormale;
                        // One slot per record field: slot k - 1 holds field k and the last slot
                        // holds the REORDER cell. Slot 1 is the row header and is removed before
                        // the cells are added.
                        DataGridViewCell[] celle = new DataGridViewCell[record.Length];
                        for (int k = 1; k < record.Length; k++)
                        {
                            // Field k takes the type of header column k - 1, because field 0 is
                            // the level.
                            string tipo = dati[0][k - 1];
                            string testo = record[k];
                            DataGridViewCell cella;
                            if (k == 2)
                            {
                                cella = riga.HeaderCell;
                                if (testo != "")
                                    cella.Style = (livello == 0) ? stIntTotale : stIntestazione;
                            }
                            // Una cella di tendenza mostra la freccia anche se vuota (gialla).
                            else if ((tipo == "g" || tipo == "t" || tipo == "m") && (testo != "" || tipo == "t"))
                                cella = new DataGridViewImageCell();
                            else
                                cella = new DataGridViewTextBoxCell();
                            // The row header is stored at slot 1 like the other cells, so it also
                            // carries a cellData and can be a link.
                            celle[k - 1] = cella;
                            cellData cd = new cellData(livello, tipo);
                            cella.Tag = cd;

                            // "|RGB(r,g,b)" colora lo sfondo della cella.
                            string[] rgb = null;
                            // For "12|RGB(255,0,0)" the colour parts are {255, 0, 0} and the text
                            // becomes "12". This runs before link and tooltip parsing.
                            if (testo.Contains("|RGB("))
                            {
                                rgb = testo.Substring(testo.IndexOf("|RGB(") + 5).Replace(")", "").Split(',');
                                testo = testo.Substring(0, testo.IndexOf("|RGB("));
                            }
                            // dati_graf keeps the chart text without the colour suffix; CSV export
                            // writes it in place of the cell value.
                            if (tipo == "g" || tipo == "m")
                                cd.dati_graf = testo;
                            // "$query$param...$[tooltip]$testo": collegamento a un'altra statistica.
                            if (testo.StartsWith("$"))
                            {
                                // For "$q$p1$p2[tip]$Testo" the parts are {q, p1, p2[tip], Testo}.
                                // That gives query q, parameters {p1, p2}, tooltip tip from the
                                // next-to-last part and shown text Testo. Two parts or fewer leave
                                // the text unchanged and make no link.
                                string[] parti = testo.Substring(1).Split(new char[] { '$', '|', '#' });
                                if (parti.Length > 2)
                                {
                                    cd.isLink = true;
                                    cd.linkQuery = parti[0];
                                    cd.linkParam = new string[parti.Length - 2];
                                    Match matchTip = regex.Match(parti[parti.Length - 2]);
                                    if (matchTip.Success)
                                    {
                                        cella.ToolTipText = matchTip.Value.Replace("[", "").Replace("]", "");
                                        parti[parti.Length - 2] = parti[parti.Length - 2].Replace(matchTip.Value, "");
                                    }
                                    Array.Copy(parti, 1, cd.linkParam, 0, parti.Length - 2);
                                    testo = parti[parti.Length - 1];
                                }
                            }
                            // "@testo[tooltip]|[peso]"
                            if (testo.StartsWith("@"))
                            {
                                // For "@Testo[tip]|[peso]" the parts are {Testo[tip], [peso]};
                                // only the first part is used, giving tooltip tip and text Testo.
                                string[] parti = testo.Substring(1).Split(new char[] { '@', '|', '#' });
                                Match matchTip = regex.Match(parti[0]);
                                if (matchTip.Success)
                                {
                                    cella.ToolTipText = matchTip.Value.Replace("[", "").Replace("]", "");
                                    parti[0] = parti[0].Replace(matchTip.Value, "");
                                }
                                testo = parti[0];
                            }
                            // The cleaned text goes back into record, which is passed whole to the
                            // chart-cell helpers below.
                            record[k] = testo;

                            // TryParse leaves valore at 0 on failure, so text that is not numeric
                            // counts as 0 in sums and sorting.
                            float valore = 0;
                            switch (tipo)
                            {
                                case "i":
                                case "f":
                                case "%":
                                    // For type % the text "12" shows as "12%"; text that does not
                                    // parse, such as "n.d.", is shown as it is.
                                    cella.Value = testo + ((tipo == "%" && float.TryParse(testo, out valore)) ? "%" : "");
                                    cella.Style = stNum;
                                    // The value is parsed again without the % sign, and a negative
                                    // value turns the cell red.
                                    if (float.TryParse(cella.Value.ToString().Replace("%", ""), out valore) && valore < 0)
                                        cella.Style = stRosso;
                                    cd.valore_f = valore;
                                    break;
                                case "t":
                                    cella.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                                    // A trimmed "1" shows fverde, "-1" shows frossa, and anything
                                    // else, empty text included, shows fgiallo.
                                    if (testo.Trim() == "1")
                                        cella.Value = Resources.fverde;
                                    else if (testo.Trim() == "-1")
                                        cella.Value = Resources.frossa;
                                    else
                                        cella.Value = Resources.fgiallo;
                                    break;
                                case "g":
                                case "m":
                                    // Empty chart text has a text cell, chosen above, showing
                                    // "n.d." for g and nothing for m.
                                    if (testo == "")
                                    {
                                        cella.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
                                        cella.Value = (tipo == "g") ? "n.d." : "";
                                    }
                                    else if (tipo == "g")
                                        FrmTabStatUnic.stampa_grafico_cella(record, celle, k, cd);
                                    else
                                        FrmTabStatUnic.stampa_minsan_cella(record, celle, k, cd);
                                    break;
                                default:
                                    cella.Value = testo;
                                    // The row header keeps the style set when k was 2.
                                    if (k != 2)
                                        cella.Style = stChar;
                                    break;
                            }
                            // A link style replaces the type style, red for negatives included;
                            // level-1 rows get the non-bold link style.
                            if (cd.isLink && testo != "")
                            {
                                if (k == 2)
                                    cella.Style = (livello == 0) ? stLinkIntTotale : stLinkIntestazione;
                                else
                                    cella.Style = (livello == 1) ? stLink1 : stLink;
                            }
                            if (rgb != null)
                            {
                                // The copy stops shared styles such as stNum from colouring every
                                // cell that uses them.
                                cella.Style = new DataGridViewCellStyle(cella.Style);
                                cella.Style.BackColor = Color.FromArgb(int.Parse(rgb[0]), int.Parse(rgb[1]), int.Parse(rgb[2]));
                            }
                        }
                        // Ultima cella: la posizione di lettura, per la colonna REORDER.
                        cellData cdOrdine = new cellData(LivelloTabEnum.x, 'f');
                        cdOrdine.valore_f = m;
                        // The read position m lets REORDER restore the original order when sorting
                        // returns to none.
                        celle[record.Length - 1] = new DataGridViewTextBoxCell() { Value = m.ToString(), Tag = cdOrdine };
                        // La cella 1 e' l'intestazione della riga, non una colonna.
                        List<DataGridViewCell> celleRiga = new List<DataGridViewCell>(celle);
                        celleRiga.RemoveAt(1);
                        riga.Cells.AddRange(celleRiga.ToArray());
                        lstRighe.Add(riga);
                    }
                    // All rows are added in one call after the table has been read.
                    grid.Rows.AddRange(lstRighe.ToArray());
                    grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
                    // Only tables with rows get a page, so TbcMain.TabCount can be lower than
                    // numTabs.
                    TbcMain.TabPages.Add(tabella.Tab);
                    grid.AutoResizeColumns();
                    // Widens the row headers to fit the longest description.
                    grid.AutoResizeRowHeadersWidth(DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders);
                }
            }
            if (numTabs == 0)
            {
                lblInfo.Text = "Dati statistici non esistenti";
            }
            // The border of the empty panel is removed once a tab exists.
            if (TbcMain.TabCount > 0)
            {
                TbcMain.Visible = true;
                panelTabs.BorderStyle = BorderStyle.None;
                TbcMain.SelectTab(0);
            }
            pnlOp.Enabled = true;
            progressBar1.Visible = false;
            lblProgress.Visible = false;

            // A response in which no table had rows closes the form; calcolaPeriodo then sees
            // IsDisposed and stops.
            if (TbcMain.TabCount == 0)
            {
                if (infoForm.IdConfronto == "Confronto")
                {
                    MessageBox.Show("E' stato selezionato lo stesso periodo di partenza. Operazione annullata.", "Errore di impostazione date",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    MessageBox.Show("Dati non presenti per il periodo \"" + this.Text + "\"", "Dati non presenti",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                Close();
            }
        }

        /// <summary>
        /// Hashtable returns null for a missing key, which creates the list on first use: adding
        /// columns 3 and 5 to "Anno" gives {3, 5}.
        /// </summary>
        private static void aggiungiColonna(Hashtable pulsanti, string nome, int colonna)
        {
            if (pulsanti[nome] == null)
                pulsanti[nome] = new List<int>();
            ((List<int>)pulsanti[nome]).Add(colonna);
        }
        #endregion

        #region Pulsanti delle colonne
        /// <summary>
        /// Lega currentDg alla scheda scelta e ricrea i pulsanti delle sue colonne.
        /// </summary>
        protected virtual void tbcMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The search text is emptied, because a search list built for one tab does not fit
                // another.
                txtCerca.Text = "";
                cancellaPulsanti();
                TabInfo ti = (TabInfo)TbcMain.SelectedTab.Tag;
                // The chart button needs charts declared for this table and no general disabling.
                btnGrafico.Enabled = ti.HasGraph && !ti.GraficoDisabilitato;
                // The grid is taken as the page's first control, as printing, charts and search
                // also do.
                currentDg = (DataGridView)TbcMain.SelectedTab.Controls[0];
                // btnSel -1 keeps the highlighting derived from the columns' current visibility.
                visualizzaPulsanti(ti.PulsantiColonne, ti.OrdinePulsantiColonne, ti.PulsantiOrdine, ti.PulsantiSubColonne, -1);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Disposing a panel also disposes the buttons it contains; visualizzaPulsanti then starts
        /// new button lists.
        /// </summary>
        protected void cancellaPulsanti()
        {
            foreach (Panel p in new Panel[] { pnl, pnlSub })
            {
                if (p != null)
                {
                    p.Hide();
                    p.Dispose();
                }
            }
            pnl = null;
            pnlSub = null;
        }

        /// <summary>
        /// Crea sotto btnConfronto i pulsanti delle sottocolonne e poi quelli dei gruppi: prima
        /// quelli in pulsOrd, poi gli altri nell'ordine di ordineCol. Se arrivano oltre btnVisMain
        /// diventano un elenco a discesa. btnSel, se non e' -1, e' il pulsante da riselezionare.
        /// Gli indici delle colonne, come GraphInfo.NumCol, sono quelli dell'intestazione, che
        /// conta la descrizione: nella griglia la colonna e' indice - 1.
        /// </summary>
        protected void visualizzaPulsanti(Hashtable pulsCol, List<string> ordineCol, string[] pulsOrd, Hashtable pulsColSub, int btnSel)
        {
            try
            {
                lstButtonSub = new List<Button>();
                lstButtonSubStr = new List<string>();
                lstButton = new List<Button>();
                sfora = false;
                // Sub-column buttons come first, above the group buttons.
                if (pulsColSub.Count > 0)
                {
                    pnlSub = new Panel();
                    // The sub-column panel sits 15 points below btnConfronto; the group panel goes
                    // right under it, or in that same place when there is none.
                    pnlSub.Location = new Point(4, btnConfronto.Location.Y + btnConfronto.Size.Height + 15);
                    pnlSub.Size = new Size(pnlOp.Size.Width - 4, 1);
                    pnlOp.Controls.Add(pnlSub);
                    Label lbl = new Label();
                    lbl.Text = "Colonne (ctrl+click per selezionare piu' colonne):";
                    lbl.Location = new Point(0, 2);
                    lbl.Height = 43;
                    pnlSub.Controls.Add(lbl);
                    // The panel starts as tall as the label, and stampaPulsante adds 36 points per
                    // button.
                    pnlSub.Size = new Size(pnlSub.Size.Width, lbl.Height + 4);
                    int i = 0;
                    // Sub-buttons follow the Hashtable's key order, which is not fixed.
                    foreach (string nome in pulsColSub.Keys)
                    {
                        Button b = stampaPulsante(pulsColSub, lbl, i, nome, pnlSub);
                        b.Click += new EventHandler(rdbTmpSub_Click);
                        lstButtonSub.Add(b);
                        lstButtonSubStr.Add(nome);
                        i++;
                    }
                }
                if (pulsCol.Count > 0)
                {
                    pnl = new Panel();
                    if (pnlSub != null)
                        pnl.Location = new Point(4, pnlSub.Location.Y + pnlSub.Size.Height + 2);
                    else
                        pnl.Location = new Point(4, btnConfronto.Location.Y + btnConfronto.Size.Height + 15);
                    pnl.Size = new Size(pnlOp.Size.Width - 4, 10);
                    pnlOp.Controls.Add(pnl);
                    Label lblGruppi = new Label();
                    // Only the exact type FrmTabConfronto, not a subclass, gets the comparison
                    // label when there are no sub-buttons.
                    if (pulsColSub.Count > 0 || GetType() == typeof(FrmTabConfronto))
                        lblGruppi.Text = "Tipo confronto (ctrl+click per selezionare piu' colonne):";
                    else
                        lblGruppi.Text = "Colonne (ctrl+click per selezionare piu' colonne):";
                    lblGruppi.Height = 43;
                    lblGruppi.Location = new Point(0, 2);
                    pnl.Controls.Add(lblGruppi);
                    pnl.Size = new Size(pnl.Size.Width, lblGruppi.Size.Height + 40);

                    // Names listed in pulsOrd come first, then the other groups in first-seen
                    // order; names without columns are skipped below.
                    List<string> nomi = new List<string>();
                    if (pulsOrd != null)
                        nomi.AddRange(pulsOrd);
                    foreach (string nome in ordineCol)
                    {
                        if (!nomi.Contains(nome))
                            nomi.Add(nome);
                    }
                    for (int i = 0; i < nomi.Count; i++)
                    {
                        if (pulsCol[nomi[i]] == null)
                            continue;
                        // The row comes from lstButton.Count rather than i, so skipped names leave
                        // no gap.
                        Button pulsante = stampaPulsante(pulsCol, lblGruppi, lstButton.Count, nomi[i], pnl);
                        pulsante.Click += new EventHandler(rdbTmp_Click);
                        // Un pulsante evidenziato ha tutte le colonne visibili.
                        if (pulsante.BackColor == fm.Uc.SfondoExplorerMenu.Colore)
                            infoForm.pulsanteSelezionato = nomi[i];
                        lstButton.Add(pulsante);
                    }
                    // Example: a panel at y 200 with a 43-point label plus 40, and six buttons of
                    // 36, is 299 tall. It overflows when btnVisMain is above y 499.
                    if (pnl.Location.Y + pnl.Height > btnVisMain.Location.Y)
                    {
                        sfora = true;
                        cb = new ComboBox();
                        cb.DropDownStyle = ComboBoxStyle.DropDownList;
                        cb.Location = new Point(0, lblGruppi.Size.Height + 2);
                        cb.Size = new Size(pnl.Size.Width, cb.Height);
                        cb.DropDownWidth = pnl.Size.Width + 50;
                        cb.SelectedIndexChanged += new EventHandler(this.cb_SelectedIndexChanged);
                        // The panel shrinks to the label plus the combo box, since the buttons
                        // leave it.
                        pnl.Size = new Size(pnl.Width, cb.Size.Height + lblGruppi.Size.Height);
                        pnl.Controls.Add(cb);
                        // I pulsanti restano in lstButton: visualizzaColonne ne legge testo e Tag.
                        foreach (Button b in lstButton)
                        {
                            cb.Items.Add(b.Text);
                            pnl.Controls.Remove(b);
                        }
                    }
                }
                if (pulsColSub.Count > 0)
                {
                    // When sub-buttons exist, the first is selected after every rebuild; without
                    // Ctrl held this clears the other highlights, and it calls visualizzaColonne.
                    rdbTmpSub_Click(lstButtonSub[0], null);
                }
                if (sfora)
                {
                    // Setting SelectedIndex raises cb_SelectedIndexChanged, which applies
                    // visibility; btnSel indexes cb.Items and lstButton alike, since both follow
                    // the same order.
                    cb.SelectedIndex = (btnSel >= 0 && btnSel < cb.Items.Count) ? btnSel : 0;
                }
                else if (btnSel >= 0 && btnSel < lstButton.Count)
                {
                    // A simulated click re-applies the highlight and column visibility of the
                    // remembered button.
                    rdbTmp_Click(lstButton[btnSel], null);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Errore lettura dati.\n\nDescrizione: " + ex.Message, "Errore lettura dati",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

                cn.RlsLock();
                errorMainClose();
                Application.ExitThread();
            }
        }

        /// <summary>
        /// Applies visibility for the chosen group name, then records that name as the selected
        /// button.
        /// </summary>
        void cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            visualizzaColonne();
            infoForm.pulsanteSelezionato = cb.SelectedItem.ToString();
        }

        /// <summary>
        /// Pulsante alto 36 punti alla riga i sotto l'etichetta, evidenziato se tutte le sue
        /// colonne sono visibili; il Tag tiene gli indici delle colonne.
        /// </summary>
        private Button stampaPulsante(Hashtable pulsCol, Label lbl, int i, string nome, Panel pnlLoc)
        {
            Button pulsante = new Button();
            bool tuttiVisibili = true;
            pulsante.FlatStyle = FlatStyle.Flat;
            pulsante.Padding = new Padding(0);
            pulsante.Size = new Size(pnlLoc.Size.Width + 2, 36);
            // The button is highlighted only when every one of its columns is visible; the grid
            // column is the header index minus one.
            foreach (int colInd in (List<int>)pulsCol[nome])
            {
                if (!currentDg.Columns[colInd - 1].Visible)
                    tuttiVisibili = false;
            }
            pulsante.BackColor = tuttiVisibili ? fm.Uc.SfondoExplorerMenu.Colore : fm.Uc.SfondoFinestra.Colore;
            pulsante.Text = nome;
            // Rows are 37 points apart: with a 43-point label, row 2 sits at 2 + 74 + 43 = 119.
            pulsante.Location = new Point(0, 2 + ((pulsante.Size.Height + 1) * i) + lbl.Size.Height);
            pulsante.MaximumSize = new Size(pnlLoc.Size.Width, pulsante.Size.Height);
            pnlLoc.Size = new Size(pnlLoc.Size.Width, pnlLoc.Size.Height + pulsante.Size.Height);
            pulsante.Tag = pulsCol[nome];
            pnlLoc.Controls.Add(pulsante);
            return pulsante;
        }

        /// <summary>
        /// Without Ctrl only the clicked sub-button stays highlighted; with Ctrl it is added. A
        /// click never removes a highlight, and Ctrl combined with another modifier counts as no
        /// Ctrl.
        /// </summary>
        private void rdbTmpSub_Click(object button, EventArgs p)
        {
            Button my_button = (Button)button;
            listSubSelect.Clear();
            if (Control.ModifierKeys != Keys.Control)
            {
                foreach (Button b in lstButtonSub)
                    b.BackColor = fm.Uc.SfondoFinestra.Colore;
            }
            my_button.BackColor = fm.Uc.SfondoExplorerMenu.Colore;
            // listSubSelect is rebuilt from every highlighted sub-button, not only the clicked
            // one.
            foreach (Button b in lstButtonSub)
            {
                if (b.BackColor == fm.Uc.SfondoExplorerMenu.Colore)
                    listSubSelect.AddRange((List<int>)b.Tag);
            }
            visualizzaColonne();
        }

        /// <summary>
        /// Follows the same highlighting rule as the sub-buttons; the text of the button clicked
        /// last becomes infoForm.pulsanteSelezionato.
        /// </summary>
        private void rdbTmp_Click(object button, EventArgs p)
        {
            Button my_button = (Button)button;
            if (Control.ModifierKeys != Keys.Control)
            {
                foreach (Button b in lstButton)
                    b.BackColor = fm.Uc.SfondoFinestra.Colore;
            }
            my_button.BackColor = fm.Uc.SfondoExplorerMenu.Colore;
            visualizzaColonne();
            infoForm.pulsanteSelezionato = my_button.Text;
        }

        /// <summary>
        /// Una colonna dei pulsanti e' visibile se la sua sottocolonna e' scelta (quando ce ne
        /// sono) e se il suo pulsante e' evidenziato, o scelto nell'elenco.
        /// </summary>
        protected virtual void visualizzaColonne()
        {
            // After this, Scopri tutto only brings back columns hidden since the last button
            // change.
            dg_hide_cols.Clear();
            foreach (Button b in lstButton)
            {
                foreach (int colInd in (List<int>)b.Tag)
                {
                    // With no sub-buttons every column counts as selected.
                    bool selezionata = lstButtonSub.Count == 0 || listSubSelect.Contains(colInd);
                    if (selezionata && sfora)
                        currentDg.Columns[colInd - 1].Visible = object.Equals(cb.SelectedItem, b.Text);
                    else
                        currentDg.Columns[colInd - 1].Visible = selezionata && b.BackColor == fm.Uc.SfondoExplorerMenu.Colore;
                }
            }
        }

        /// <summary>
        /// Nascondi hides this column and remembers it; Scopri tutto shows every remembered column,
        /// whichever grid it belongs to.
        /// </summary>
        protected ContextMenuStrip generaColMenu(DataGridViewColumn dvc)
        {
            ContextMenuStrip textMenu = new ContextMenuStrip();
            ToolStripMenuItem mnuItem = new ToolStripMenuItem();
            mnuItem.Text = "Nascondi";
            mnuItem.Tag = dvc;
            mnuItem.Click += new EventHandler(this.menuTmp_Click);
            textMenu.Items.Add(mnuItem);

            mnuItem = new ToolStripMenuItem();
            mnuItem.Text = "Scopri tutto";
            mnuItem.Click += new EventHandler(this.menuTmpScopri_Click);
            textMenu.Items.Add(mnuItem);
            return textMenu;
        }

        void menuTmpScopri_Click(object sender, EventArgs e)
        {
            foreach (DataGridViewColumn dvc in dg_hide_cols)
                dvc.Visible = true;
            dg_hide_cols.Clear();
        }

        void menuTmp_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mnu = (ToolStripMenuItem)sender;
            ((DataGridViewColumn)mnu.Tag).Visible = false;
            dg_hide_cols.Add((DataGridViewColumn)mnu.Tag);
        }
        #endregion

        #region Gestione Grid
        void combo_tooltip_sum_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Recomputes the status text for the current selection with the new aggregate.
            if (currentDg != null)
                grid_SelectionChanged(currentDg, null);
        }

        /// <summary>
        /// Mostra nella barra di stato, per ogni colonna visibile con celle numeriche selezionate, il valore
        /// scelto in combo_tooltip_sum: somma, media, media ponderata (pesi nella prima colonna
        /// selezionata), deviazione standard, valore per pezzo (somma della colonna / somma della
        /// prima colonna, per esempio valore / pezzi) o la somma in percentuale di quella della
        /// prima colonna.
        /// </summary>
        protected void grid_SelectionChanged(object sender, EventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            // Values are grouped by grid column, then by row. SortedList orders columns by index,
            // so Values[0] is the leftmost selected numeric column and supplies the weights.
            SortedList<int, Dictionary<int, float>> colonne = new SortedList<int, Dictionary<int, float>>();
            foreach (DataGridViewCell c in dg.SelectedCells)
            {
                cellData cd = c.Tag as cellData;
                // Only visible cells of types i, f and % count, using the value parsed at load
                // time, or 0 if the text did not parse.
                if (cd != null && c.Visible && (cd.Tipo == 'i' || cd.Tipo == 'f' || cd.Tipo == '%'))
                {
                    if (!colonne.ContainsKey(c.ColumnIndex))
                        colonne[c.ColumnIndex] = new Dictionary<int, float>();
                    colonne[c.ColumnIndex][c.RowIndex] = cd.valore_f;
                }
            }
            string testo = "";
            if (colonne.Count > 0)
            {
                // Rows r0 and r1 are selected in Pezzi {2, 3} and Valore {10, 30}, so the weights
                // are {2, 3} and sommaPesi is 5. For Valore: sum 40, mean 20, weighted (20 + 90) /
                // 5 = 22, deviation sqrt(200 / 2) = 10, per piece 40 / 5 = 8, percentage 800.
                // Pezzi itself gives 1 and 100.
                Dictionary<int, float> pesi = colonne.Values[0];
                float sommaPesi = 0;
                foreach (float v in pesi.Values)
                    sommaPesi += v;
                // Until an aggregate is chosen, the sum is shown.
                int modo = (combo_tooltip_sum.SelectedIndex < 0) ? 0 : combo_tooltip_sum.SelectedIndex;
                foreach (KeyValuePair<int, Dictionary<int, float>> col in colonne)
                {
                    float somma = 0, ponderata = 0, pesoTot = 0, scarti = 0;
                    foreach (KeyValuePair<int, float> v in col.Value)
                    {
                        somma += v.Value;
                        // Rows missing from the weight column are left out of the weighted mean
                        // but kept in the sum.
                        if (pesi.ContainsKey(v.Key))
                        {
                            ponderata += v.Value * pesi[v.Key];
                            pesoTot += pesi[v.Key];
                        }
                    }
                    // The deviation below divides by the count, not by the count minus one.
                    float media = somma / col.Value.Count;
                    foreach (float v in col.Value.Values)
                        scarti += (v - media) * (v - media);
                    float[] risultati = { somma, media, ponderata / pesoTot, (float)Math.Sqrt(scarti / col.Value.Count), somma / sommaPesi, somma / sommaPesi * 100 };
                    // N2 gives two decimals in the current culture, and newlines in group headers
                    // become spaces.
                    testo += dg.Columns[col.Key].HeaderText.Replace("\n", " ") + ": " + risultati[modo].ToString("N2") + "   ";
                }
            }
            // Una sola etichetta: la barra di stato non cambia elementi mentre si dispone.
            lblSomme.Text = testo;
        }

        /// <summary>
        /// Row -1 is a column header and gives null; column -1 is the row header, which holds the
        /// row's description and its link cellData.
        /// </summary>
        private static DataGridViewCell getCell(DataGridView dg, int row, int col)
        {
            if (row < 0)
                return null;
            return (col < 0) ? (DataGridViewCell)dg.Rows[row].HeaderCell : dg.Rows[row].Cells[col];
        }

        protected void grid_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewCell dgvc = getCell((DataGridView)sender, e.RowIndex, e.ColumnIndex);
            // Row headers that are links get the hand cursor too, because getCell returns the
            // header cell for column -1.
            if (dgvc != null && dgvc.Tag is cellData && ((cellData)dgvc.Tag).isLink)
                Cursor = Cursors.Hand;
        }

        protected void grid_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            // Only a hand cursor set by CellMouseEnter is reset, so any other cursor stays.
            if (Cursor == Cursors.Hand)
                Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Un click su un collegamento apre la sua statistica (le intestazioni le ordina
        /// grid_ColumnHeaderMouseClick).
        /// </summary>
        protected void grid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // running is true during reading, when DoEvents can dispatch clicks.
            if (running)
                return;
            DataGridView dg = (DataGridView)sender;
            // Column header clicks belong to grid_ColumnHeaderMouseClick.
            if (e.RowIndex == -1)
                return;
            // Column -1 comes from a row-header click, either directly or from grid_MouseClick
            // under Mono.
            cellData cd = getCell(dg, e.RowIndex, e.ColumnIndex).Tag as cellData;
            if (cd != null && cd.isLink)
            {
                try
                {
                    // Il lock passa alla finestra nuova, che lo rilascia dopo la lettura.
                    cn.AcqLock();
                    // The thread only calls fm.Invoke, which runs nuovaQuery on fm's thread and
                    // waits for it to return; exceptions here are swallowed.
                    Thread t = new Thread(new ParameterizedThreadStart(newThreadNuovaQuery));
                    t.Start(cd);
                }
                catch { }
            }
        }

        /// <summary>
        /// Un click sull'intestazione di una colonna ordinabile la ordina.
        /// </summary>
        private void grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            // A Tag marks a grid built with sorting enabled; only left clicks on sortable columns
            // sort, and never during reading.
            if (!running && e.Button == MouseButtons.Left && dg.Tag != null && dg.Columns[e.ColumnIndex].SortMode != DataGridViewColumnSortMode.NotSortable)
                OrdinaColonna(e.ColumnIndex, dg);
        }

        /// <summary>
        /// Solo sotto Mono, che non manda i click sulle intestazioni delle righe e non mostra i
        /// menu delle intestazioni delle colonne: il nome di una riga apre il suo collegamento,
        /// il tasto destro su una colonna ne mostra il menu.
        /// </summary>
        private void grid_MouseClick(object sender, MouseEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            DataGridView.HitTestInfo hit = dg.HitTest(e.X, e.Y);
            // DataGridViewCellEventArgs takes the column first, so (-1, row) stands for the row
            // header.
            if (hit.Type == DataGridViewHitTestType.RowHeader && e.Button == MouseButtons.Left)
                grid_CellClick(dg, new DataGridViewCellEventArgs(-1, hit.RowIndex));
            else if (hit.Type == DataGridViewHitTestType.ColumnHeader && e.Button == MouseButtons.Right && dg.Columns[hit.ColumnIndex].HeaderCell.ContextMenuStrip != null)
                dg.Columns[hit.ColumnIndex].HeaderCell.ContextMenuStrip.Show(dg, e.Location);
        }

        private void newThreadNuovaQuery(object o)
        {
            cellData cd = (cellData)o;
            frmNuovaQuery tmp_del = new frmNuovaQuery(fm.nuovaQuery);
            fm.Invoke(tmp_del, new object[] { cd.linkQuery, cd.linkParam });
        }

        /// <summary>
        /// Ogni click passa da nessun ordine a decrescente, crescente e di nuovo nessuno, che
        /// ripristina l'ordine di lettura (ultima colonna). Le righe di totale (livello 0) sono
        /// nascoste mentre la tabella e' ordinata.
        /// </summary>
        private void OrdinaColonna(int colonna, DataGridView dg)
        {
            // The first click on an unsorted column sorts descending, the second ascending, and
            // the third sorts by REORDER ascending and clears the glyph.
            SortOrder verso = dg.Columns[colonna].HeaderCell.SortGlyphDirection;
            foreach (DataGridViewColumn dvc in dg.Columns)
                dvc.HeaderCell.SortGlyphDirection = SortOrder.None;
            int colOrdine = colonna;
            if (verso == SortOrder.None)
                verso = SortOrder.Descending;
            else if (verso == SortOrder.Descending)
                verso = SortOrder.Ascending;
            else
            {
                verso = SortOrder.None;
                colOrdine = dg.Columns.Count - 1;
            }
            // Descending is sign -1 in the comparer; DataGridView.Sort with an IComparer reorders
            // the rows themselves.
            dg.Sort(new ConfrontoRighe(colOrdine, verso == SortOrder.Descending ? -1 : 1));
            dg.Columns[colonna].HeaderCell.SortGlyphDirection = verso;
            foreach (DataGridViewRow dgvr in dg.Rows)
            {
                // Total rows come back when the order returns to none.
                if (dgvr.Tag is int && (int)dgvr.Tag == 0)
                    dgvr.Visible = (verso == SortOrder.None);
            }
        }

        /// <summary>
        /// Confronta due righe sul numero della cella (i, f, %, REORDER) o sul testo.
        /// </summary>
        private class ConfrontoRighe : IComparer
        {
            /// <summary>
            /// Grid column index to compare, and +1 or -1 for the direction.
            /// </summary>
            private int colonna;
            private int segno;

            public ConfrontoRighe(int colonna, int segno)
            {
                this.colonna = colonna;
                this.segno = segno;
            }

            public int Compare(object x, object y)
            {
                DataGridViewCell a = ((DataGridViewRow)x).Cells[colonna];
                DataGridViewCell b = ((DataGridViewRow)y).Cells[colonna];
                cellData ca = a.Tag as cellData;
                cellData cb = b.Tag as cellData;
                // Only the first cell's type picks the numeric path. Types c, x, g and m, or a
                // cell without cellData, compare as text.
                if (ca != null && cb != null && ca.Tipo != 'c' && ca.Tipo != 'x' && ca.Tipo != 'g' && ca.Tipo != 'm')
                    return segno * ca.valore_f.CompareTo(cb.valore_f);
                // string.Compare uses the current culture, and null values compare as empty
                // strings.
                return segno * string.Compare(Convert.ToString(a.Value), Convert.ToString(b.Value));
            }
        }
        #endregion

        #region Operazioni
        /// <summary>
        /// Scrive tutte le tabelle: titolo, intestazioni e righe, solo le colonne visibili, col
        /// separatore di elenco della lingua corrente.
        /// </summary>
        protected override void scriviCSV(string filename)
        {
            // The current culture's list separator is used, so the same culture splits the fields
            // back into columns.
            string sep = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            System.Text.StringBuilder append = new System.Text.StringBuilder();
            // Every table read is written, including those with no visible tab.
            foreach (Tabella tab in LTabelle)
            {
                DataGridView dg = tab.Grid;
                append.Append("\"" + tab.TitoloTab + "\"\r\n");
                // The first field of each line is the row header, so the top-left title heads that
                // column.
                append.Append("\"" + dg.TopLeftHeaderCell.Value + "\"");
                foreach (DataGridViewColumn dvc in dg.Columns)
                {
                    if (dvc.Visible)
                        append.Append(sep + "\"" + dvc.HeaderText.Replace("\r", "").Replace("\n", " ") + "\"");
                }
                append.Append("\r\n");
                foreach (DataGridViewRow dgvr in dg.Rows)
                {
                    append.Append("\"" + dgvr.HeaderCell.Value + "\"");
                    foreach (DataGridViewCell dgvc in dgvr.Cells)
                    {
                        if (dgvc.Visible)
                        {
                            cellData cd = dgvc.Tag as cellData;
                            // Chart cells (g, m) write the text kept in dati_graf instead of the
                            // cell value.
                            append.Append(sep + "\"" + ((cd != null && (cd.Tipo == 'g' || cd.Tipo == 'm')) ? cd.dati_graf : Convert.ToString(dgvc.Value)) + "\"");
                        }
                    }
                    append.Append("\r\n");
                }
                append.Append("\r\n\r\n");
            }
            try
            {
                // The whole text is written in one call, replacing any existing file.
                File.WriteAllText(filename, append.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show("Errore di scrittura file csv.\nDescrizione: " + ex.Message, "Errore scrittura",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public override bool printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // L'anteprima di Mono fa le pagine dal suo paint: DoEvents le ricomincerebbe dentro questa pagina.
            if (!sottoMono)
                Application.DoEvents();
            bool print_other_page;
            for (; ; )
            {
                // Le pagine prima di FromPage si disegnano e si cancellano per avanzare nella
                // tabella; ToPage 0 vuol dire tutte.
                samePage = dataGridViewPrinter.DrawDataGridView(
                    (DataGridView)TbcMain.SelectedTab.Controls[0], e.Graphics, samePage, infoForm.TitleBar + "\r\n" + TbcMain.SelectedTab.Text + "\r\n" + lblInfo.Text
                    );
                print_other_page = samePage;
                // With FromPage 3 and ToPage 4, the first call draws and clears pages 1 and 2,
                // keeps page 3 and returns the printer's more-pages result with currentPage at 4.
                // The next call draws page 4, meets ToPage and returns false.
                if (currentPage >= e.PageSettings.PrinterSettings.FromPage || e.PageSettings.PrinterSettings.ToPage == 0)
                    break;
                currentPage++;
                e.Graphics.Clear(Color.White);
            }
            // The last page asked for stops printing even if the grid has more.
            if (currentPage >= e.PageSettings.PrinterSettings.ToPage && e.PageSettings.PrinterSettings.ToPage != 0)
            {
                print_other_page = false;
            }
            currentPage++;
            return print_other_page;
        }

        public override void printDocument1_BeginPrint(System.Drawing.Printing.PrintDocument printDocument1)
        {
            // Must run before the first PrintPage: the page counter, the continuation flag and the
            // printer start over for each print.
            currentPage = 1;
            samePage = false;
            dataGridViewPrinter = new DataGridViewPrinter(printDocument1, new Font("Arial", 12, FontStyle.Bold), Color.Black, nome_farmacia);
        }

        /// <summary>
        /// Un'anteprima aggiunta e subito tolta fa disegnare un documento finto: fakePd_PrintPage
        /// sceglie l'orientamento.
        /// </summary>
        protected override bool meglioOrizzontale()
        {
            System.Drawing.Printing.PrintDocument PD = new System.Drawing.Printing.PrintDocument();
            PD.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.fakePd_PrintPage);
            fakeDataGridViewPrinter = new DataGridViewPrinter(PD, new Font("Arial", 12, FontStyle.Bold), Color.Black, nome_farmacia);

            PrintPreviewControl ppc = new PrintPreviewControl();
            ppc.Document = PD;
            ppc.Location = new Point(0, 0);
            ppc.AutoZoom = true;
            // DoEvents lets the preview draw the document, which calls fakePd_PrintPage; if no
            // drawing happens then, sceltoOrizzontale keeps its earlier value.
            Controls.Add(ppc);
            Application.DoEvents();
            Controls.Remove(ppc);

            return sceltoOrizzontale;
        }

        protected virtual void fakePd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // Measures the selected tab with the same three-line header that real printing uses.
            sceltoOrizzontale = fakeDataGridViewPrinter.CalcolaOrientamento(
                    (DataGridView)TbcMain.SelectedTab.Controls[0], e.Graphics, infoForm.TitleBar + "\r\n" + TbcMain.SelectedTab.Text + "\r\n" + lblInfo.Text
                    );
            // One measuring page is enough to choose the orientation.
            e.HasMorePages = false;
        }

        protected override void visualizzaGrafico()
        {
            try
            {
                // Any exception is swallowed, and no chart opens then.
                frmNuovoGraficoDelegate tmp_del = new frmNuovoGraficoDelegate(fm.nuovoGrafico);
                fm.Invoke(tmp_del, new object[] { (DataGridView)TbcMain.SelectedTab.Controls[0], infoForm.GenSingoloFormInfo((TabInfo)TbcMain.SelectedTab.Tag) });
            }
            catch { }
        }
        #endregion

        #region Cerca testo
        /// <summary>
        /// Le celle trovate si raccolgono una volta per testo (intestazioni di riga e celle
        /// visibili, senza la colonna 0); ogni chiamata seleziona la successiva e dopo l'ultima
        /// ricomincia.
        /// </summary>
        protected override bool cercaStringa(string str)
        {
            if (str != "")
            {
                DataGridView dg = (DataGridView)TbcMain.SelectedTab.Controls[0];
                dg.ClearSelection();
                // When the list exists, the next match is taken, wrapping to 0 after the last one
                // with a message. With 3 matches, successive calls select 0, 1, 2 and then 0
                // again.
                if (celleTrovate != null)
                {
                    if (posizioneTrovata >= celleTrovate.Count)
                    {
                        posizioneTrovata = 0;
                        lblCercaStatus.Text = "Raggiunta la fine della tabella, ricomincio dall'inizio";
                    }
                    else
                    {
                        lblCercaStatus.Text = "";
                    }
                }
                else
                {
                    // First search for this text: visible rows are scanned, row header first,
                    // skipping column 0 and hidden columns; matching ignores case on the shown
                    // value.
                    trovatoQualcosa = false;
                    posizioneTrovata = 0;
                    celleTrovate = new List<DataGridViewCell>();
                    foreach (DataGridViewRow dgvr in dg.Rows)
                    {
                        if (!dgvr.Visible)
                            continue;
                        for (int colonna = -1; colonna < dg.Columns.Count; colonna++)
                        {
                            if (colonna == 0 || (colonna > 0 && !dg.Columns[colonna].Visible))
                                continue;
                            DataGridViewCell cella = (colonna < 0) ? (DataGridViewCell)dgvr.HeaderCell : dgvr.Cells[colonna];
                            if (cella.Value != null && cella.Value.ToString().ToUpper().Contains(str.ToUpper()))
                            {
                                celleTrovate.Add(cella);
                                trovatoQualcosa = true;
                            }
                        }
                    }
                }

                // With no match the empty list remains, so later calls with the same text return
                // false without scanning again.
                if (trovatoQualcosa)
                {
                    // L'intestazione di riga non si seleziona: si seleziona la riga.
                    DataGridViewCell trovata = celleTrovate[posizioneTrovata];
                    if (trovata.ColumnIndex != -1)
                    {
                        trovata.Selected = true;
                        // Scrolls so the column of the match is the first one shown.
                        dg.FirstDisplayedScrollingColumnIndex = trovata.ColumnIndex;
                    }
                    else
                    {
                        dg.Rows[trovata.RowIndex].Selected = true;
                    }
                    // Scrolls so the row of the match is the first one shown.
                    dg.FirstDisplayedScrollingRowIndex = trovata.RowIndex;
                    posizioneTrovata++;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Un testo nuovo azzera le celle trovate; un testo vuoto non e' un errore.
        /// </summary>
        protected override bool cercaTxtChanged(string str)
        {
            // Forces the next search to rescan the grid for the new text.
            celleTrovate = null;
            posizioneTrovata = 0;
            trovatoQualcosa = false;

            if (str != "")
            {
                return cercaStringa(str);
            }
            // An empty text counts as success, so it is not reported as "not found".
            return true;
        }
        #endregion

        #region Componenti generati automaticamente
        private System.ComponentModel.IContainer components = null;
        protected Panel panelTabs;
        public TabControl TbcMain;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the tab control inside panelTabs in pnlMain, adds lblSomme to the status strip
        /// ahead of the combo added after reading, and hooks Shown, which starts the loading.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTabs = new Panel();
            this.TbcMain = new TabControl();
            this.pnlMain.SuspendLayout();
            this.panelTabs.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTabs
            // 
            this.panelTabs.Dock = DockStyle.Fill;
            this.panelTabs.BorderStyle = BorderStyle.FixedSingle;
            this.panelTabs.Controls.Add(this.TbcMain);
            this.panelTabs.Name = "panelTabs";
            // 
            // TbcMain
            // 
            this.TbcMain.Dock = DockStyle.Fill;
            this.TbcMain.Multiline = true;
            this.TbcMain.Name = "tbcMain";
            this.TbcMain.SizeMode = TabSizeMode.FillToRight;
            this.TbcMain.Visible = false;
            // 
            // FrmTabStat
            // 
            this.pnlMain.Controls.Add(this.panelTabs);
            this.statusStrip1.Items.Add(this.lblSomme);
            this.Name = "FrmTabStat";
            this.Shown += new EventHandler(this.FrmTabStat_Shown);
            this.pnlMain.ResumeLayout(false);
            this.panelTabs.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
