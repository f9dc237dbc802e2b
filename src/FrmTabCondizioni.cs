/*
 * Shows a tabbed grid of search conditions read from the server and lets the user fill in, tick,
 * clear, filter, sort, save and reload them, then sends the resulting condition string as a search
 * request. When the form is shown, calcolaPeriodo clears the tabs and visualizzaTabellaV2 reads,
 * in order, a general header, a header per tab, column headings and one record per condition. Each
 * record becomes a CondizioneRicerca and a grid row, and the raw record is also kept in righe_std.
 * Selecting a tab binds currentDg, cur_condizione and cur_tabinfo, which the toolbar handlers and
 * most grid handlers then work on. Loading a saved search builds a new tab from righe_std, with
 * values taken from the saved table. A search runs on a worker thread that reads the grid on the
 * window's thread through Invoke and then hands the command to the main form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ZENTEFEN;
using static ZENTEFEN.GesData;
using ZENTEFEN.WIN;
using System.Text.RegularExpressions;
using System.Threading;
using LordeLor.Properties;
using System.IO;

namespace LordeLor
{
    public class FrmTabCondizioni : FrmStdStat
    {
        public delegate void frmNuovaQuery(string query, string[] param);
        /// <summary>
        /// Signature of fm.frmEseguiRicerca: the command string or query file, the period form to
        /// use, and the calling form or null.
        /// </summary>
        public delegate bool frmEseguiRicercaDelegate(string queryParam, FormGetPeriodo frmGetPer, FrmTabCondizioni frmCaller);
        /// <summary>
        /// Signature of fm.nuovoGrafico, invoked by visualizzaGrafico with the selected grid and
        /// its tab's form info.
        /// </summary>
        public delegate void frmNuovoGraficoDelegate(DataGridView dg, FormInfo fi);

        /// <summary>
        /// True while the grid is filtered down to conditions with a value or a print tick; each
        /// user click on the filter button flips it.
        /// </summary>
        private bool filtrato = false;

        /// <summary>
        /// Tab count from the first field of the general header, set in leggiTabsHeaderMacro; zero
        /// makes visualizzaTabellaV2 build no grid and show the no-data text instead.
        /// </summary>
        private int numTabs;

        private List<List<CondizioneRicerca>> lst_condizioni = new List<List<CondizioneRicerca>>();
        /// <summary>
        /// Every raw record from the load in visualizzaTabellaV2, in arrival order and including
        /// empty ones; CaricaCondizioni rebuilds saved searches from these, so a load must have run
        /// before a saved search is opened.
        /// </summary>
        private List<string[]> righe_std = new List<string[]>();
        /// <summary>
        /// Condition list of the selected tab, read back from its grid's Tag; the filter and reset
        /// buttons use its Count as the number of rows to walk, and grid_CellClick indexes it by
        /// condition number minus one.
        /// </summary>
        private List<CondizioneRicerca> cur_condizione = new List<CondizioneRicerca>();
        /// <summary>
        /// Decides when server progress is polled: with layout it is polled once before any tab is
        /// read, with righe before each tab.
        /// </summary>
        protected zentefen.TipoProgressione progressione;
        /// <summary>
        /// Grid of the selected tab, set in tbcMain_SelectedIndexChanged; it stays null until that
        /// handler first runs after loading.
        /// </summary>
        private DataGridView currentDg;
        /// <summary>
        /// TabInfo of the selected tab; its query_file and numero_finestra decide what
        /// newThreadEseguiRicerca sends.
        /// </summary>
        private TabInfo cur_tabinfo;
        /// <summary>
        /// Condition list of the grids built by visualizzaTabellaV2. grid_CellEndEdit looks up
        /// upper here by condition number minus one, and btnCondFiltra_Click reads esteso by row
        /// position, so condition n is expected at index n - 1.
        /// </summary>
        private List<CondizioneRicerca> condizioni_std;
        /// <summary>
        /// One Tabella (tab page plus grid) per displayed tab, in display order; scriviCSV exports
        /// all of them and rmTab empties it.
        /// </summary>
        public Tabelle LTabelle = new Tabelle();

        /// <summary>
        /// Window number counter: each loaded saved search, and each edit of a tab that had a query
        /// file, takes the next value, which is appended to the search commands.
        /// </summary>
        int last_num_finestra = 1;
        /// <summary>
        /// Cell positions in every row built by ImpostaCelle: print tick, edit icon, reset icon,
        /// description and condition, with the number at 0; position 6 holds the load index under
        /// the hidden REORDER column.
        /// </summary>
        int COL_STAMPA = 1;
        int COL_MODIFICA = 2;
        int COL_AZZERA = 3;
        int COL_DESCRIZIONE = 4;
        int COL_CONDIZIONE = 5;
        int COL_NUMERO = 0;

        /// <summary>
        /// Column-choice buttons of the current panel, rebuilt by visualizzaPulsanti; each button's
        /// Tag is the list of column indices it controls.
        /// </summary>
        private List<Button> lstButton = new List<Button>();
        /// <summary>
        /// Sub-column buttons; when any exist, visualizzaColonne shows a column only if a
        /// highlighted sub button also lists it.
        /// </summary>
        private List<Button> lstButtonSub = new List<Button>();
        protected List<string> lstButtonSubStr = new List<string>();
        /// <summary>
        /// Column indices listed by the highlighted sub buttons, rebuilt on every sub-button click.
        /// </summary>
        private List<int> listSubSelect = new List<int>();
        private Panel pnl;
        private Panel pnlSub;
        /// <summary>
        /// Set when the column panel would reach below btnVisMain; the buttons are then replaced by
        /// the combo box cb, and column visibility follows the combo selection.
        /// </summary>
        private bool sfora = false;
        private ComboBox cb;
        /// <summary>
        /// Cells that imposta_colore_prima_colonna highlights, each carrying a cellData in its Tag.
        /// </summary>
        protected List<DataGridViewCell> list_cell = new List<DataGridViewCell>();
        protected List<ToolStripItem> tool_strip_items_sum = new List<ToolStripItem>();
        /// <summary>
        /// Value a cell held when editing began, compared in grid_CellEndEdit to decide whether the
        /// edit changed anything.
        /// </summary>
        private string tmp_valore_cella;

        protected ToolTip theToolTip;
        protected ToolStripComboBox combo_tooltip_sum = new ToolStripComboBox();
        /// <summary>
        /// Orientation chosen by fakePd_PrintPage during the preview in meglioOrizzontale; it keeps
        /// its last value, initially true, if that page is never rendered.
        /// </summary>
        bool sceltoOrizzontale = true;
        /// <summary>
        /// Paging state passed into and returned by DataGridViewPrinter.DrawDataGridView; it is
        /// reset to false at the start of each print job.
        /// </summary>
        bool samePage = false;

        /// <summary>
        /// Columns hidden through the column context menu, kept so Scopri tutto can show them
        /// again; visualizzaColonne empties it.
        /// </summary>
        List<DataGridViewColumn> dg_hide_cols = new List<DataGridViewColumn>();
        DataGridViewPrinter fakeDataGridViewPrinter;

        #region Variabili Cerca
        /// <summary>
        /// Matches for the current search text, built on the first cercaStringa call after the text
        /// changes; null means the list must be rebuilt. posizioneTrovata is the next match to
        /// select, and trovatoQualcosa tells whether the list has any match.
        /// </summary>
        protected List<DataGridViewCell> celleTrovate;
        protected int posizioneTrovata;
        protected bool trovatoQualcosa;
        #endregion

        /// <summary>
        /// Hides the standard statistics toolbar, shows the condition toolbar with statistics mode
        /// selected, and wires its buttons. No data is read here; loading starts when the form is
        /// first shown.
        /// </summary>
        public FrmTabCondizioni(win_zentefen conn, FormMain fm, zentefen.TipoProgressione progressione, string idConfronto, string idData,
            periodi periodo, string paramQuery, string stringQuery)
            : base(conn, fm, idConfronto, idData, periodo, paramQuery,  stringQuery)
        {

            //carico variabili
            this.progressione = progressione;
            // Must run first, because it creates TbcMain and panelTabs, which the next lines use.
            InitializeComponent();
            // This handler only clears the search box; the one that binds the selected grid is
            // attached in FrmTabStat_Shown, so both run on every tab change after the form is
            // shown.
            TbcMain.SelectedIndexChanged += new EventHandler(this.TbcMain_SelectedIndexChanged);

            #region Abilitazioni pulsanti
            //abilita campi
            combo_tooltip_sum.Visible = false;
            //pulsanti del menu standard disabilitati
            btnCambiaPeriodo.Visible = false;
            btnCambiaPeriodoNuovaF.Visible = false;
            btnConfronto.Visible = false;
            btnCSV.Visible = false;
            btnGrafico.Visible = false;
            btnStampaStampa.Visible = false;
            btnPrint.Visible = false;

            //pulsanti del menu ricerca condizioni visibili
            pnlCond.Visible = true;
            btnCondAzzera.Visible = true;
            btnCondCambiaPeriodo.Visible = true;
            btnCondCambiaPeriodo.Enabled = false;
            btnCondCarica.Visible = true;
            btnCondEseguiRicerca.Visible = true;
            btnCondFiltra.Visible = true;
            btnCondSalva.Visible = true;

            rdbCondProdotti.Checked = false;
            // The CheckedChanged handlers are attached further down, so this does not run
            // rdbCondStat_CheckedChanged; visualizzaTabellaV2 hides the print-tick column itself
            // in statistics mode.
            rdbCondStat.Checked = true;
            btnCondCambiaPeriodo.Enabled = true;
            lblInfo.Visible = true;
            #endregion
            #region Agganciamento Eventi
            //gestione eventi
            btnCondEseguiRicerca.Click += new EventHandler(btnCondEseguiRicerca_Click);
            btnCondCambiaPeriodo.Click += new EventHandler(btnCondCambiaPeriodo_Click);
            rdbCondProdotti.CheckedChanged += new EventHandler(rdbCondProdotti_CheckedChanged);
            rdbCondStat.CheckedChanged += new EventHandler(rdbCondStat_CheckedChanged);
            btnCondCarica.Click += new EventHandler(btnCondCarica_Click);
            btnCondSalva.Click += new EventHandler(btnCondSalva_Click);
            btnCondAzzera.Click += new EventHandler(btnCondAzzera_Click);
            btnCondFiltra.Click += new EventHandler(btnCondFiltra_Click);
            #endregion
            lblInfo.Visible = false;
        }

        /// <summary>
        /// While a query file is set on the selected tab, a statistics search sends that file in
        /// place of the grid's conditions, until an edit clears it in ImpostaModifiche.
        /// </summary>
        public void SalvaQueryFile(String query_file)
        {
            cur_tabinfo.query_file = query_file;
        }
        #region Eventi sulla finestra
        /// <summary>
        /// Offers the tab title as the save name with the change mark removed, and an empty name
        /// for the default tab title. For example 'Clienti *' trims to 'Clienti *' minus '*', then
        /// minus the space, giving 'Clienti'. After OK the conditions are saved and the tab takes
        /// the chosen name, which also drops the change mark.
        /// </summary>
        private void btnCondSalva_Click(object sender, EventArgs e)
        {
            FrmListSalvaRicerca frmlsr = new FrmListSalvaRicerca(cn, "EERD|4", fm.Uc);

            string query_fin = (TbcMain.SelectedTab.Text).TrimEnd(new char[] { '*' });
            query_fin = query_fin.TrimEnd(new char[] { ' ' });
            if (query_fin == "Definizione criteri di ricerca")
            {
                frmlsr.valore = "";
            }
            else
            {
                frmlsr.valore = query_fin;
            }

            if (frmlsr.ShowDialog() == DialogResult.OK)
            {
                this.SalvaCondizioni(frmlsr.valore);
                if (TbcMain.SelectedTab.Text != null)
                {
                    TbcMain.SelectedTab.Text = frmlsr.valore;
                }
            }
        }

        /// <summary>
        /// Sends the current grid's condition string to the EERD service as
        /// 'EERD|6|name|conditions' while holding the connection lock, then reads one reply.
        /// Success needs a reply that was read and whose err_msg is empty or 'Nessun errore'; every
        /// other outcome shows the same failure message. The lock is released only after the
        /// message box closes.
        /// </summary>
        private void SalvaCondizioni(string nome)
        {
            string query_proc = EstraiCondizioni();
            cn.AcqLock();
            // invia query al servizio EERD
            cn.inviaQuery("EERD|6|" + nome + "|" + query_proc);
            //attendi risposta
            if (cn.ReadCommand())
            {
                if (cn.err_msg == "Nessun errore" || cn.err_msg == "")
                {
                    MessageBox.Show("La ricerca e' stata salvata come " + nome);
                }
                else
                {
                    MessageBox.Show("Impossibile salvare la ricerca contattare l'assistenza");
                }
            }
            else
            {
                MessageBox.Show("Impossibile salvare la ricerca contattare l'assistenza");
            }
            cn.RlsLock();
        }

        /// <summary>
        /// Opens the saved-search list and, on OK, builds a new tab from it. Selecting the last tab
        /// raises tbcMain_SelectedIndexChanged, which points currentDg and cur_tabinfo at the new
        /// tab, so the filter and window number below apply to it. A null sender makes
        /// btnCondFiltra_Click filter whatever the current filtrato state.
        /// </summary>
        void btnCondCarica_Click(object sender, EventArgs e)
        {
            FrmListRicercheSalvate frmlrs = new FrmListRicercheSalvate(cn, "EERD|4", fm.Uc);
            if (frmlrs.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                CaricaCondizioni(frmlrs.dati, frmlrs.valore);
                TbcMain.SelectedIndex = TbcMain.TabCount - 1;
                btnCondFiltra_Click(null, null);
                btnCondFiltra.Checked = true;
                // Each loaded search gets a new window number, which newThreadEseguiRicerca
                // appends to the search command.
                cur_tabinfo.numero_finestra = ++last_num_finestra;
            }
        }

        /// <summary>
        /// Builds a tab like visualizzaTabellaV2 does, but its rows come from righe_std and each
        /// value and print flag from dataTable.data_table, keyed by condition name. A saved entry
        /// is a string array holding the value and the flag, where '1' means printed. The new
        /// grid's Tag gets a list of its own from InizializzaVariabili, separate from
        /// condizioni_std.
        /// </summary>
        private void CaricaCondizioni(DataTable dataTable, string titolo)
        {
            DataGridViewCellStyle stDefLivello0, stPrimaColonna, dgStyle, stMid;
            List<CondizioneRicerca> condizioni;
            // Callers receive the left-aligned style, InizializzaVariabili's stChar output, in
            // their variable named dgStyle.
            InizializzaVariabili(out stDefLivello0, out stPrimaColonna, out dgStyle, out stMid, out condizioni);            

            string tmp_titolo = titolo;
            // The row count is every record kept by the first load, empty ones included (they
            // are skipped below), not the saved table. Conditions missing from the saved table
            // appear with an empty value.
            int righe = righe_std.Count;            

            lblProgress.Text = tmp_titolo;
            // The tab and grid used below belong to the Tabella returned here, which is added
            // after the tabs already in LTabelle.
            Tabella tmp_tabella = LTabelle.Add(new Tabella(), FrmGetPer.DataSelez);            
            tmp_tabella.TitoloTab = tmp_titolo;
            TabPage tmp_tab = tmp_tabella.Tab;
            DataGridView tmp_grid = tmp_tabella.Grid;

            tmp_grid.SelectionChanged += grid_SelectionChanged;
            if (ordinamento_colonne)
            {
                tmp_grid.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(grid_ColumnHeaderMouseClick);
                tmp_grid.SortCompare += new DataGridViewSortCompareEventHandler(grid_SortCompare);
            }
            tmp_grid.CellMouseEnter += new DataGridViewCellEventHandler(grid_CellMouseEnter);
            tmp_grid.CellMouseLeave += new DataGridViewCellEventHandler(grid_CellMouseLeave);
            tmp_grid.CellClick += new DataGridViewCellEventHandler(grid_CellClick);

            TabInfo tmp_tabinfo = new TabInfo(tmp_titolo);
            tmp_tabinfo.ConfrontoAttivo = false;
            tmp_tabinfo.stringaGrafici = "";
            tmp_tabinfo.GraficoDisabilitato = true;

            tmp_tab.Padding = new Padding(0);
            // The new tab's index is its position in LTabelle, after every tab already loaded.
            tmp_tab.TabIndex = LTabelle.Count - 1;
            tmp_tab.UseVisualStyleBackColor = true;
            tmp_tab.BackColor = fm.Uc.SfondoFinestra.Colore;
            panelTabs.BackColor = fm.Uc.SfondoFinestra.Colore;

            tmp_grid.TabIndex = LTabelle.Count - 1;
            tmp_grid.BackgroundColor = fm.Uc.SfondoParteBiancaTabella.Colore;

            //aggiunta di altre colonne (Stampa e modifica)
            DataGridViewColumn tmp_dvColumn = new DataGridViewTextBoxColumn();            
            // These six columns line up with the first six cells ImpostaCelle builds: hidden
            // number, print tick, edit icon, reset icon, description and editable condition.
            tmp_dvColumn.Name = "Numero";
            tmp_dvColumn.Visible = false;
            tmp_grid.Columns.Add(tmp_dvColumn);

            tmp_dvColumn = new DataGridViewTextBoxColumn();
            tmp_dvColumn.Name = "S";
            tmp_dvColumn.DefaultCellStyle = stMid;
            tmp_grid.Columns.Add(tmp_dvColumn);

            tmp_dvColumn = new DataGridViewTextBoxColumn();
            tmp_dvColumn.Name = "M";
            tmp_grid.Columns.Add(tmp_dvColumn);

            tmp_dvColumn = new DataGridViewTextBoxColumn();
            tmp_dvColumn.Name = "R";
            tmp_grid.Columns.Add(tmp_dvColumn);

            tmp_dvColumn = new DataGridViewTextBoxColumn();
            tmp_dvColumn.DefaultCellStyle = stPrimaColonna;
            tmp_dvColumn.Name = "Descrizione";
            tmp_grid.Columns.Add(tmp_dvColumn);

            tmp_dvColumn = new DataGridViewTextBoxColumn();
            tmp_dvColumn.Name = "Condizione";
            tmp_dvColumn.DefaultCellStyle = stDefLivello0;
            tmp_dvColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            tmp_grid.Columns.Add(tmp_dvColumn);



            tmp_tab.Tag = tmp_tabinfo;
            infoForm.LstTab.Add(tmp_tabinfo);

            //fine aggiunta

            //definizione colonna di ordinamento di servizio
            DataGridViewColumn dvc = new DataGridViewTextBoxColumn();
            // REORDER receives each row's seventh cell, the load index, so an ascending sort on it
            // restores load order in OrdinaColonna.
            dvc.Name = "REORDER";
            dvc.HeaderCell.Style.BackColor = fm.Uc.SfondoPrimaRigaTabella.Colore;
            if (ordinamento_colonne)
                dvc.SortMode = DataGridViewColumnSortMode.Automatic;
            else
                dvc.SortMode = DataGridViewColumnSortMode.Programmatic;

            dvc.Visible = false;
            tmp_grid.Columns.Add(dvc);
            
            DataGridViewRow[] drv_array = new DataGridViewRow[righe];
            // The bar runs from 0 to righe - 1 so the last record fills it; with one record or
            // none the maximum stays at 1.
            if (righe > 1)
                progressBar1.Maximum = righe - 1;
            else
                progressBar1.Maximum = 1;

            string[] stringa_tmp;
            string[] stringa_ricomposta;
            int index_ordinale = 0;
            bool successivoV2 = false;

            List<DataGridViewRow> temporanea = new List<DataGridViewRow>();
            for (int i = 0; i < righe; i++)
            {
                if (successivoV2) index_ordinale++;
                successivoV2 = false;
                
                stringa_tmp = leggiRigaFromStd(i);
                // Empty records are skipped but still advance i, so each row's Tag and REORDER
                // cell keep the record's load position.
                if (stringa_tmp.Length == 0) continue;
                // Each record is widened by one slot, with field 1 repeated at index 2, so the
                // fields read below start at index 2. For a raw record {a, 7, NOME, ...} the
                // result is {a, 7, 7, NOME, ...}, giving numero 7 and nome NOME.
                stringa_ricomposta = new string[stringa_tmp.Length + 1];
                stringa_ricomposta[1] = stringa_tmp[1];
                stringa_ricomposta[0] = stringa_tmp[0];
                for (int j = 2; j < stringa_tmp.Length + 1; j++)
                {
                    stringa_ricomposta[j] = stringa_tmp[j - 1];
                }

                progressBar1.Visible = true;
                progressBar1.Value = i;
                // DoEvents lets the progress bar repaint during this loop on the window's thread;
                // other queued window events can also run in the meantime.
                Application.DoEvents();

                drv_array[i] = new DataGridViewRow();

                string[] valore = null;
                CondizioneRicerca c = new CondizioneRicerca();
                c.numero = int.Parse(stringa_ricomposta[2]);
                c.nome = stringa_ricomposta[3];
                c.breve = stringa_ricomposta[4];
                c.descrizione = stringa_ricomposta[5];
                c.tipo = stringa_ricomposta[6];
                c.magazzino = int.Parse(stringa_ricomposta[7]);
                c.esteso = int.Parse(stringa_ricomposta[8]);
                c.upper = int.Parse(stringa_ricomposta[9]);
                c.help = int.Parse(stringa_ricomposta[10]);

                // A Hashtable lookup gives null for a name that is not in the saved table, so the
                // saved value and flag are skipped for that condition.
                valore = (string[])dataTable.data_table[c.nome];
                if (valore != null)
                {
                    c.valore = valore[0];
                    // Any flag other than the exact string '1' leaves printing off.
                    c.stampa = valore[1] == "1";
                }
                // Condition 1 is always printed, whatever the saved flag says; grid_CellClick also
                // never toggles the tick in row 0.
                if (c.numero == 1)
                {
                    c.stampa = true;
                }
                condizioni.Add(c);

                // ImpostaCelle receives i, not a count of kept rows, so the row Tag and REORDER
                // cell hold the load position.
                DataGridViewRow tmpRow = ImpostaCelle(stDefLivello0, dgStyle, stMid, tmp_grid, i, c);               

                tmp_grid.Rows.Add(tmpRow);
            }
            tmp_grid.Tag = condizioni;
            // Without column sorting, every column except the last one, REORDER, is made not
            // sortable; REORDER keeps the Programmatic mode set above.
            if (!ordinamento_colonne)
            {
                for (int c = 0; c < tmp_grid.Columns.Count - 1; c++)
                {
                    tmp_grid.Columns[c].SortMode = DataGridViewColumnSortMode.NotSortable;
                }
            }
            if (!TbcMain.Visible)
            {
                TbcMain.Visible = true;
                panelTabs.BorderStyle = BorderStyle.None;
                panelTabs.BackColor = fm.Uc.SfondoFinestra.Colore;
            }
            // A tab page is added only when there are records; with none, neither the tab nor the
            // grid reaches TbcMain.
            if (righe > 0)
            {
                tmp_tab.Controls.Add(tmp_grid);
                TbcMain.Controls.Add(tmp_tab);
                tmp_grid.AutoResizeColumns();
                tmp_grid.CellEndEdit += new DataGridViewCellEventHandler(grid_CellEndEdit);
                tmp_grid.CellBeginEdit += new DataGridViewCellCancelEventHandler(grid_CellBeginEdit);
            }
            // The first tab is selected and its grid shown and resized; any failure here, such as
            // there being no tab page, is ignored.
            try
            {
                TbcMain.SelectTab(0);
                TbcMain.TabPages[0].Controls[0].Visible = true;
                ((DataGridView)TbcMain.TabPages[0].Controls[0]).AutoResizeColumns();
            }
            catch { }

            pnlOp.Enabled = true;
            progressBar1.Visible = false;
            lblProgress.Visible = false;

            // No tab at all means nothing was loaded. The message depends on whether this window
            // was opened as a comparison, and the form then closes.
            if (TbcMain.Controls.Count == 0)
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
        /// Raw record i as read from the server, empty records included. Its index is the load
        /// position i that visualizzaTabellaV2 gives the row.
        /// </summary>
        private string[] leggiRigaFromStd(int i)
        {
            return righe_std[i];
        }

        /// <summary>
        /// Hides the grid's second row, whatever condition it holds, after every filter toggle; the
        /// grid must have at least two rows.
        /// </summary>
        private void nascondiMovimentato()
        {
            currentDg.Rows[1].Visible = false;
        }

        /// <summary>
        /// Toggles between two views. Unfiltering shows every row whose condition at the same
        /// position in condizioni_std is not extended, and keeps esteso 1 rows hidden. Filtering
        /// shows only rows with a non-empty condition or a print tick. Either way row 1 is hidden
        /// afterwards. A null sender always filters, which is how btnCondCarica_Click puts a loaded
        /// search into the filtered view.
        /// </summary>
        private void btnCondFiltra_Click(object sender, EventArgs e)
        {
            if (filtrato && sender != null)
            {
                for (int j = 0; j < cur_condizione.Count; j++)
                {
                    if (condizioni_std[j].esteso == 1)
                        currentDg.Rows[j].Visible = false;
                    else
                        currentDg.Rows[j].Visible = true;
                }
                filtrato = false;
            }
            else
            {
                for (int j = 0; j < cur_condizione.Count; j++)
                {
                    // Every cell in a row shares one cellData built in ImpostaCelle, so the S
                    // cell's Tag carries the row's print tick, with valore 1 meaning ticked.
                    cellData tmp_cd = (cellData)currentDg.Rows[j].Cells[COL_STAMPA].Tag;
                    if (currentDg.Rows[j].Cells[COL_CONDIZIONE].Value != null && !((string)currentDg.Rows[j].Cells[COL_CONDIZIONE].Value == ""))
                        currentDg.Rows[j].Visible = true;
                    else if (tmp_cd.valore == 1)
                        currentDg.Rows[j].Visible = true;
                    else 
                        currentDg.Rows[j].Visible = false;
                    
                }
                filtrato = true;
            }
            nascondiMovimentato();
        }

        /// <summary>
        /// Clears every condition value. Row 0 keeps its print tick, and all other rows are
        /// unticked. The tab counts as changed, so the next search is built from the cleared grid.
        /// </summary>
        void btnCondAzzera_Click(object sender, EventArgs e)
        {
            for (int j = 0; j < cur_condizione.Count; j++)
            {
                currentDg.Rows[j].Cells[COL_CONDIZIONE].Value = "";
                if (j != 0) //'escludo ristampa
                {
                    currentDg.Rows[j].Cells[COL_STAMPA].Value = Resources.tick_bw;
                    ((cellData)currentDg.Rows[j].Cells[COL_STAMPA].Tag).valore = 0;
                }
            }
            ImpostaModifiche(true);
        }

        /// <summary>
        /// Runs on both check and uncheck. In statistics mode the print-tick column is hidden and a
        /// period can be chosen; in the other mode the ticks are shown and the period button is
        /// disabled. Only currentDg is changed, so other tabs keep their earlier S-column
        /// visibility.
        /// </summary>
        void rdbCondStat_CheckedChanged(object sender, EventArgs e)
        {
            if (rdbCondStat.Checked)
            {
                currentDg.Columns[COL_STAMPA].Visible = false;
                btnCondCambiaPeriodo.Enabled = true;
                lblInfo.Visible = true;
            }
            else
            {
                currentDg.Columns[COL_STAMPA].Visible = true;
                btnCondCambiaPeriodo.Enabled = false;
                lblInfo.Visible = false;
            }
        }

        void rdbCondProdotti_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Always starts from a fresh period form, dropping any earlier choice, before showing the
        /// dialog.
        /// </summary>
        void btnCondCambiaPeriodo_Click(object sender, EventArgs e)
        {
            FrmGetPer = new FormGetPeriodo(tipo_periodo.DataCorrente_DataPrecedente, fm.Uc);
            VisualizzaGetPeriodo();            
        }

        /// <summary>
        /// Shows the period dialog and returns true on OK. A start year of 1 is DateTime's default
        /// value and is taken to mean no period is chosen, so a fresh form is made first. On OK the
        /// dialog is marked as not to be shown again and the dates as set, so the next search skips
        /// it.
        /// </summary>
        bool VisualizzaGetPeriodo()
        {
            if (FrmGetPer.DataSelez.DtInizio.Year == 1)
                FrmGetPer = new FormGetPeriodo(tipo_periodo.DataCorrente_DataPrecedente, fm.Uc);
                        if( FrmGetPer.ShowDialog() == DialogResult.OK)
            {
                FrmGetPer.visualizza_dialogo = false;
                FrmGetPer.date_impostate = true;
                                lblInfo.Text = "Periodo: " + FrmGetPer.DataSelez.GetTxtData();
                                return true;
            }
            return false;
        }


        /// <summary>
        /// Takes the connection lock, asks for a period in statistics mode when none is set or the
        /// dialog is requested, then runs the search on a worker thread. This method releases the
        /// lock only when the dialog is cancelled; on the normal path the lock is still held when
        /// it returns. Exceptions, including one from starting the thread, are swallowed.
        /// </summary>
        void btnCondEseguiRicerca_Click(object sender, EventArgs e)
        {
            try
            {
                cn.AcqLock();
                // Operator precedence groups this as (statistics and show dialog) or (statistics
                // and dates not set); in products mode the period is never asked for.
                if ( rdbCondStat.Checked &&  FrmGetPer.visualizza_dialogo || (rdbCondStat.Checked && !FrmGetPer.date_impostate))
                {
                    if (!VisualizzaGetPeriodo())
                    {
                        cn.RlsLock();
                        return;
                    }

                }
                Thread t = new Thread(new ThreadStart(newThreadEseguiRicerca));
                t.Start();
            }
            catch { }
        }

        /// <summary>
        /// Runs off the window's thread and reaches controls only through Invoke. Products mode
        /// sends 'EERD|3|conditions|window' with a period form fixed to RIC_DATA_GIORN_0 and no
        /// dialog. Statistics mode sends the tab's query file when one is set, and otherwise
        /// 'EERD|2|conditions|window' with this form as the caller. Each request is run by
        /// fm.frmEseguiRicerca on the main form's thread.
        /// </summary>
        private void newThreadEseguiRicerca()
        {
            // The grid and the option are read on the window's thread.
            String queryParam = (String)Invoke(new Func<string>(EstraiCondizioni));
            if ((bool)Invoke(new Func<bool>(() => rdbCondProdotti.Checked)))
            {
                frmEseguiRicercaDelegate tmp_del = new frmEseguiRicercaDelegate(fm.frmEseguiRicerca);
                FormGetPeriodo FrmGetPerTrick = new FormGetPeriodo(tipo_periodo.PeriodiStandard, fm.Uc);
                FrmGetPerTrick.visualizza_dialogo = false;

                FrmGetPerTrick.DataSelez.Periodo = periodi.RIC_DATA_GIORN_0;

                fm.Invoke(tmp_del, new object[] { "EERD|3|" + queryParam + "|" + cur_tabinfo.numero_finestra, FrmGetPerTrick, null });
            }
            else
            {

                // Without chosen dates, the search form is told to show its own period dialog.
                if (!FrmGetPer.date_impostate)
                    FrmGetPer.visualizza_dialogo = true;

                if (cur_tabinfo.query_file != null && cur_tabinfo.query_file != "")
                {
                    frmEseguiRicercaDelegate tmp_del = new frmEseguiRicercaDelegate(fm.frmEseguiRicerca);
                    fm.Invoke(tmp_del, new object[] { cur_tabinfo.query_file, FrmGetPer, null });
                }
                else
                {
                    frmEseguiRicercaDelegate tmp_del = new frmEseguiRicercaDelegate(fm.frmEseguiRicerca);
                    fm.Invoke(tmp_del, new object[] { "EERD|2|" + queryParam + "|" + cur_tabinfo.numero_finestra, FrmGetPer, this });
                }
            }
        }

        /// <summary>
        /// Builds the condition string from every row, hidden ones included, in the grid's current
        /// row order. A row counts when it has a value or a print tick: ticked rows put '*' between
        /// number and value, others ':', and entries are joined by '~'. For example, row 003
        /// holding ROSSI unticked and row 007 ticked and empty give '003:ROSSI~007*'. With nothing
        /// filled or ticked the result is empty.
        /// </summary>
        private string EstraiCondizioni()
        {
            string queryParam = "";
            string sep = ":";
            int stampate = 0;
            for (int j = 0; j < currentDg.Rows.Count; j++)
            {
                if (((cellData)currentDg.Rows[j].Cells[COL_STAMPA].Tag).valore == 1)
                    sep = "*";
                else
                    sep = ":";

                if ((currentDg.Rows[j].Cells[COL_CONDIZIONE].Value != null
                    && currentDg.Rows[j].Cells[COL_CONDIZIONE].Value.ToString() != "") || sep == "*")
                {
                    // stampate counts the entries already written, so '~' appears only between
                    // entries, never before the first.
                    if (stampate > 0)
                        queryParam += "~";

                    if (currentDg.Rows[j].Cells[COL_CONDIZIONE].Value != null
                    && currentDg.Rows[j].Cells[COL_CONDIZIONE].Value.ToString() != "")
                        queryParam += currentDg.Rows[j].Cells[COL_NUMERO].Value.ToString() + sep + currentDg.Rows[j].Cells[COL_CONDIZIONE].Value.ToString();
                    else
                        queryParam += currentDg.Rows[j].Cells[COL_NUMERO].Value.ToString() + sep;
                    stampate++;
                }
            }
            return queryParam;
        }
        #endregion
        #region Eventi sul TabControl
        /// <summary>
        /// Attached in the constructor, separately from tbcMain_SelectedIndexChanged; it resets the
        /// search box whenever the selected tab changes.
        /// </summary>
        private void TbcMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtCerca.Text = "";
        }
        #endregion
        #region Gestione finestra
        /// <summary>
        /// Rebinds currentDg, cur_condizione and cur_tabinfo to the selected tab, replaces the
        /// column panel and sets the filter button to match the rows on show. It is called by the
        /// tab control and, with null arguments, from FrmTabStat_Shown. Exceptions outside the
        /// inner block are ignored.
        /// </summary>
        private void tbcMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                cancellaPulsanti();

                this.btnGrafico.Enabled = ((TabInfo)TbcMain.SelectedTab.Tag).HasGraph && !((TabInfo)TbcMain.SelectedTab.Tag).GraficoDisabilitato;
                TabInfo ti = (TabInfo)TbcMain.SelectedTab.Tag;
                try
                {
                    currentDg = (DataGridView)(TbcMain.SelectedTab.Controls[0]);
                    cur_condizione = (List<CondizioneRicerca>)currentDg.Tag;
                    cur_tabinfo = (TabInfo)TbcMain.SelectedTab.Tag;


                    int quantiVisibili = 0;
                    foreach (DataGridViewRow dgvr in currentDg.Rows)
                    {
                        if (dgvr.Visible)
                            quantiVisibili++;
                    }
                    int nonNascosti = 0;
                    for (int i = 0; i < condizioni_std.Count; i++)
                    {
                        if (condizioni_std[i].esteso == 0)
                            nonNascosti++;
                    }
                    // The button reads as off when the visible rows are the non-extended
                    // conditions minus one, the single row that stays hidden in the unfiltered
                    // view. For example, 20 non-extended conditions with 19 visible rows leave it
                    // unchecked, while 6 visible rows check it.
                    if (nonNascosti == quantiVisibili + 1)
                        btnCondFiltra.Checked = false;
                    else
                        btnCondFiltra.Checked = true;
                }
                catch
                {
                    MessageBox.Show("Problema nella selezione del controllo, contattare l'assistenza", "Errore nella finestra di dialogo", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

                visualizzaPulsanti(ti.PulsantiColonne, ti.PulsantiOrdine, ti.PulsantiSubColonne); 
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Disposes the column panel so visualizzaPulsanti can build a fresh one; pnl is null until
        /// then.
        /// </summary>
        private void cancellaPulsanti()
        {
            //cancella il pnl precedente
            if (pnl != null)
            {
                pnl.Hide();
                pnl.Dispose();
                pnl = null;
            }
        }

        /// <summary>
        /// Builds, below btnConfronto, an optional panel of sub-column buttons and a panel of
        /// column buttons from the tab's tables, which map a button name to a list of column
        /// indices. When the column panel would reach btnVisMain, its buttons are swapped for a
        /// drop-down list. Any error shows a message, releases the connection lock, calls
        /// errorMainClose and ends the application's thread.
        /// </summary>
        private void visualizzaPulsanti(Hashtable pulsCol, String[] pulsOrd, Hashtable pulsColSub)
        {
            try
            {
                //initialize pulsanti
                pnlSub = null;

                if (pulsColSub.Count > 0)
                {
                    pnlSub = new Panel();
                    pnlSub.Location = new System.Drawing.Point(4, btnConfronto.Location.Y + btnConfronto.Size.Height + 15);
                    pnlSub.Size = new System.Drawing.Size(pnlOp.Size.Width - 4, 1);
                    pnlOp.Controls.Add(pnlSub);
                    Label lbl = new Label();
                    lbl.Text = "Colonne (ctrl+click per selezionare piu' colonne):";
                    lbl.Location = new System.Drawing.Point(0, 2);
                    lbl.Height = 43;
                    pnlSub.Controls.Add(lbl);
                    pnlSub.Size = new System.Drawing.Size(pnlSub.Size.Width, lbl.Height + 4);
                    int i = 0;
                    foreach (string nome in pulsColSub.Keys)
                    {
                        Button b = stampaPulsante(pulsColSub, lbl, i, nome, pnlSub);
                        //Gestione lato Click
                        b.Click += new EventHandler(rdbTmpSub_Click);                        
                        lstButtonSub.Add(b);
                        lstButtonSubStr.Add(nome);
                        i++;                        
                    }
                }
                lstButton = new List<Button>();
                //ora aggiungo i tasti per le colonne
                if (pulsCol.Count > 0)
                {
                    pnl = new Panel();
                    if (pnlSub != null)
                        pnl.Location = new System.Drawing.Point(4, pnlSub.Location.Y + pnlSub.Size.Height + 2);
                    else
                        pnl.Location = new System.Drawing.Point(4, btnConfronto.Location.Y + btnConfronto.Size.Height + 15);


                    pnl.Size = new System.Drawing.Size(pnlOp.Size.Width - 4, 10);
                    pnlOp.Controls.Add(pnl);
                    Label lbl2 = new Label();
                    if (pulsColSub.Count > 0)
                    {
                        lbl2.Text = "Tipo confronto (ctrl+click per selezionare piu' colonne):";
                    }
                    else if (GetType() == typeof(FrmTabConfronto))
                    {
                        lbl2.Text = "Tipo confronto (ctrl+click per selezionare piu' colonne):";
                    }
                    else
                    {
                        lbl2.Text = "Colonne (ctrl+click per selezionare piu' colonne):";
                    }
                    lbl2.Height = 43;
                    lbl2.Location = new System.Drawing.Point(0, 2);
                    pnl.Controls.Add(lbl2);
                    // The panel starts as tall as its label plus 40 pixels and grows by one button
                    // height for each button stampaPulsante adds.
                    pnl.Size = new System.Drawing.Size(pnl.Size.Width, lbl2.Size.Height + 40);

                    Button pulsante;
                    int posizione = 0;
                    // Buttons named in pulsOrd come first, in that order. The remaining keys
                    // follow, with posizione counting on so they stack below.
                    if (pulsOrd != null)
                    {
                        for (posizione = 0; posizione < pulsOrd.Length; posizione++)
                        {
                            String nome = pulsOrd[posizione];
                            pulsante = stampaPulsante(pulsCol, lbl2, posizione, nome, pnl);
                            // gestione evento
                            pulsante.Click += new EventHandler(rdbTmp_Click);

                            // A button drawn highlighted, meaning all its columns are visible, is
                            // recorded as the form's selected button; when there are several, the
                            // last one wins.
                            if (pulsante.BackColor == fm.Uc.SfondoExplorerMenu.Colore)
                                infoForm.pulsanteSelezionato = nome;
                            lstButton.Add(pulsante);
                        }
                    }
                    bool trovato = false;
                    foreach (string nome in pulsCol.Keys)
                    {
                        trovato = false;
                        if (pulsOrd != null)
                        {
                            foreach (String s in (pulsOrd))
                            {
                                if (s == nome)
                                    trovato = true;
                            }
                        }
                        if (!trovato)
                        {
                            pulsante = stampaPulsante(pulsCol, lbl2, posizione, nome, pnl);
                            // gestione evento
                            pulsante.Click += new EventHandler(rdbTmp_Click);
                            if (pulsante.BackColor == fm.Uc.SfondoExplorerMenu.Colore)
                            {
                                infoForm.pulsanteSelezionato = nome;
                            }
                            lstButton.Add(pulsante);
                            posizione++;

                        }
                    }
                    // pnl.Height already includes every button, so this compares the panel's
                    // bottom edge with the top of btnVisMain.
                    if (pnl.Location.Y + pnl.Height > btnVisMain.Location.Y)
                    {
                        sfora = true;
                    }
                    // The combo lists the button texts in button order. The buttons leave the
                    // panel but stay in lstButton, and visualizzaColonne matches them to the combo
                    // by text.
                    if (sfora)
                    {
                        cb = new ComboBox();
                        cb.DropDownStyle = ComboBoxStyle.DropDownList;
                        cb.Location = new System.Drawing.Point(0, lbl2.Size.Height + 2);
                        cb.Size = new System.Drawing.Size(pnl.Size.Width, cb.Height);
                        cb.DropDownWidth = pnl.Size.Width+50;

                        cb.SelectedIndexChanged += new EventHandler(this.cb_SelectedIndexChanged);
                        pnl.Size = new System.Drawing.Size(pnl.Width, cb.Size.Height + lbl2.Size.Height);
                        pnl.Controls.Add(cb);
                        foreach (Button b in lstButton)
                        {
                            cb.Items.Add(b.Text);
                            pnl.Controls.Remove(b);
                        }
                    }
                }
                // Clicking the first sub button starts with one sub group selected and applies
                // column visibility; it uses whatever modifier keys are held at that moment.
                if (pulsColSub.Count > 0)
                {
                    rdbTmpSub_Click(lstButtonSub[0], null);
                }

                // Moving the combo to its first entry raises cb_SelectedIndexChanged, which
                // applies visibility for that column group.
                if (sfora)
                {
                    cb.SelectedIndex = 0;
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
        /// In the overflow layout the combo takes the place of the button highlight: only the
        /// columns of the button whose text is selected are shown.
        /// </summary>
        void cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            visualizzaColonne();
            infoForm.pulsanteSelezionato = cb.SelectedItem.ToString();
        }

        /// <summary>
        /// Creates a flat button for the named column group and stacks it as row i under the label.
        /// Buttons are 36 pixels high, so with a 43-pixel label, button 2 sits at y = 2 + 37 × 2 +
        /// 43 = 119. The button is highlighted when every column in its list is visible, and its
        /// Tag keeps that list for the click handlers. Each call makes the panel 36 pixels taller.
        /// </summary>
        private Button stampaPulsante(Hashtable pulsCol, Label lbl, int i, String nome, Panel pnlLoc)
        {

            Button pulsante;
            bool tuttiVisibili = true;
            pulsante = new Button();
            pulsante.FlatStyle = FlatStyle.Flat;
            pulsante.Padding = new Padding(0);


            pulsante.Size = new System.Drawing.Size(pnlLoc.Size.Width + 2, 36);
            foreach (Int32 colInd in ((List<Int32>)pulsCol[nome]))
            {
                if (!(currentDg.Columns[colInd].Visible))
                    tuttiVisibili = false;
            }
            if (tuttiVisibili)
                pulsante.BackColor = fm.Uc.SfondoExplorerMenu.Colore;
            else
                pulsante.BackColor = fm.Uc.SfondoFinestra.Colore;

            pulsante.Text = nome;
            pulsante.Location = new System.Drawing.Point(0, 2 + ((pulsante.Size.Height + 1) * i) + lbl.Size.Height);

            pulsante.MaximumSize = new System.Drawing.Size(pnlLoc.Size.Width, pulsante.Size.Height);

            pnlLoc.Size = new System.Drawing.Size(pnlLoc.Size.Width, pnlLoc.Size.Height + pulsante.Size.Height);
            pulsante.Tag = pulsCol[nome];

            pnlLoc.Controls.Add(pulsante);
            return pulsante;
        }

        /// <summary>
        /// Selects a sub group: a plain click highlights only this button, while Ctrl adds it to
        /// the highlighted ones. The column indices of all highlighted sub buttons are gathered
        /// into listSubSelect before visibility is applied again. The test is for Ctrl alone, so
        /// Ctrl with Shift acts as a plain click.
        /// </summary>
        private void rdbTmpSub_Click(object button, EventArgs p)
        {
            Button my_button = (Button)button;
            listSubSelect.Clear();
            //In caso non tengo premuto ctrl deseleziono tutti
            if (Control.ModifierKeys != Keys.Control)
            {
                foreach (Button b in lstButtonSub)
                {
                    b.BackColor = fm.Uc.SfondoFinestra.Colore;
                }
            }
            my_button.BackColor = fm.Uc.SfondoExplorerMenu.Colore;
            foreach (Button b in lstButtonSub)
            {
                List<int> tagList = (List<int>)b.Tag;
                if (b.BackColor == fm.Uc.SfondoExplorerMenu.Colore)
                {
                    listSubSelect.AddRange(tagList);
                }
            }
            visualizzaColonne();
                        
        }

        /// <summary>
        /// Uses the same selection rule for column buttons; the clicked button's text becomes the
        /// form's selected button even when Ctrl adds it to others.
        /// </summary>
        private void rdbTmp_Click(object button, EventArgs p)
        {
            Button my_button = (Button)button;
            //In caso non tengo premuto ctrl deseleziono tutti
            if (Control.ModifierKeys != Keys.Control)
            {
                foreach (Button b in lstButton)
                {
                    b.BackColor = fm.Uc.SfondoFinestra.Colore;
                }
            }
            my_button.BackColor = fm.Uc.SfondoExplorerMenu.Colore;
            visualizzaColonne();
            infoForm.pulsanteSelezionato = my_button.Text;
        }

        /// <summary>
        /// Sets each column listed by a column button. When sub buttons exist, a column not chosen
        /// by a highlighted sub button is hidden. Otherwise it is visible when its button is
        /// highlighted, or, in the overflow layout, when its button's text is the combo selection.
        /// A column listed by several buttons takes its value from the last button processed.
        /// </summary>
        private void visualizzaColonne()
        {
            // Applying visibility again forgets the columns hidden from the context menu, so
            // Scopri tutto no longer brings those back.
            dg_hide_cols.Clear();
            foreach (Button b in lstButton)
            {
                foreach (int colInd in (List<int>)b.Tag)
                {
                    bool selezionata = false;
                    if (lstButtonSub.Count > 0)
                    {
                        foreach (int sub in listSubSelect)
                        {
                            if (sub == colInd)
                                selezionata = true;
                        }
                    }
                    else
                    {
                        selezionata = true;
                    }

                    if (selezionata)
                    {
                        if (sfora)
                            currentDg.Columns[colInd].Visible = object.Equals(cb.SelectedItem, b.Text);
                        else
                            currentDg.Columns[colInd].Visible = b.BackColor == fm.Uc.SfondoExplorerMenu.Colore;
                    }
                    else
                    {
                        currentDg.Columns[colInd].Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Writes every tab, not only the selected one. Each tab gets a quoted title line, a header
        /// of visible column names, then one line per row of visible cells, followed by two blank
        /// lines. Fields are quoted and joined by the current culture's list separator, and each
        /// line's trailing separator is trimmed. Carriage returns in headers are removed and line
        /// feeds become spaces. A write error is shown rather than thrown.
        /// </summary>
        protected override void scriviCSV(String filename)
        {
            String append = "";
            DataGridView dg;
            foreach (Tabella tab in LTabelle)
            {
                dg = tab.Grid;
                append += "\"" + tab.TitoloTab + "\"\r\n";


                //scrivi header
                foreach (DataGridViewColumn dvc in dg.Columns)
                {
                    if (dvc.Visible)
                        append += "\"" + dvc.HeaderCell.Value.ToString().Replace("\r", "").Replace("\n", " ") + "\"" + System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                }
                append = append.TrimEnd(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToCharArray()[0]);
                append += "\r\n";

                //scrivi tutte le righe
                foreach (DataGridViewRow dgvr in dg.Rows)
                {
                    foreach (DataGridViewCell dgvc in dgvr.Cells)
                    {
                        if (dgvc.Visible)
                        {
                            append += "\"" + dgvc.Value.ToString() + "\"" + System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                        }
                    }
                    append = append.TrimEnd(System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToCharArray()[0]);
                    append += "\r\n";
                }
                append += "\r\n\r\n";
            }
            try
            {
                File.WriteAllText(filename, append);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Errore di scrittura file csv.\nDescrizione: " + ex.Message, "Errore scrittura",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        #region Override

        /// <summary>
        /// Keeps the tab control hidden behind a bordered panel until the first tab is added, when
        /// the loaders show it again.
        /// </summary>
        protected override void formSetup()
        {
            base.formSetup();
            TbcMain.Visible = false;
            panelTabs.BorderStyle = BorderStyle.FixedSingle;
            panelTabs.BackColor = fm.Uc.SfondoFinestra.Colore;
        }

        /// <summary>
        /// Loads the tabs. running stays true for the whole read, so grid_CellClick ignores clicks.
        /// The layout progress is polled first when progressione is layout, old tabs are removed,
        /// the tabs are read, and the connection lock is released. The status strip then gets the
        /// summary combo with Somma selected. On any exception a message is shown, the lock
        /// released and the application's thread ended.
        /// </summary>
        protected override void calcolaPeriodo()
        {
            try
            {
                running = true;
                formSetup();
                lblProgress.Text = "Recupero dati";
                if (progressione == zentefen.TipoProgressione.layout)
                {
                    visualizzaProgressione();                    
                }
                rmTab();
                visualizzaTabellaV2();
                cn.RlsLock();
                running = false;
                this.Cursor = Cursors.Default;

                fineLettura();

                combo_tooltip_sum.Items.Clear();                
                combo_tooltip_sum.Items.Add("Somma");
                combo_tooltip_sum.Items.Add("Media");
                combo_tooltip_sum.Items.Add("Media Ponderata");
                combo_tooltip_sum.Items.Add("Deviazione Standard");
                combo_tooltip_sum.Items.Add("Valore per pezzo");
                combo_tooltip_sum.Items.Add("Percentuale per valore");
                combo_tooltip_sum.Visible = true;
                combo_tooltip_sum.SelectedIndex = 0;
                combo_tooltip_sum.DropDownStyle = ComboBoxStyle.DropDownList;
                combo_tooltip_sum.FlatStyle = FlatStyle.Flat;
                combo_tooltip_sum.AutoSize = true;
                combo_tooltip_sum.SelectedIndexChanged += new EventHandler(combo_tooltrip_sum_SelectedIndexChanged);
                statusStrip1.Items.Add(combo_tooltip_sum);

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


        /// <summary>
        /// Polls the server's progress until it reports exactly 100, updating the bar and pumping
        /// window events between reads. A value outside 0 to 100 makes the bar throw, which lands
        /// in the catch; the loop has no other exit.
        /// </summary>
        protected void visualizzaProgressione()
        {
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

        /// <summary>
        /// Removes entries from the front until LTabelle is empty, taking each page off the tab
        /// control first.
        /// </summary>
        protected void rmTab()
        {
            while (LTabelle.Count != 0)
            {
                TbcMain.Controls.Remove(LTabelle[0].Tab);
                LTabelle.Remove(LTabelle[0]);
            }
        }

        #region Legge comunicazione con il server
        /// <summary>
        /// Each reader is virtual and by default passes straight through to the connection; the
        /// order of the calls decides which part of the server reply each one reads.
        /// </summary>
        protected virtual string[] leggiTabsHeader()
        {
            return cn.leggiTabsHeader();
        }
        /// <summary>
        /// Calls the same connection method as leggiTabsHeader; which header it returns depends
        /// only on when it is called.
        /// </summary>
        protected virtual string[] leggiTabHeader()
        {
            return cn.leggiTabsHeader();
        }

        protected virtual string[][] leggiIntestazioneColonne()
        {
            return cn.leggiIntestazioneColonne();
        }

        protected virtual String[] leggiRiga()
        {
            return cn.leggiRiga();
        }

        private int leggiAvanzamento()
        {
            return cn.leggiAvanzamento();

        }
        #endregion Legge comunicazione con il server

        /// <summary>
        /// Reads the server reply in a fixed order: the general header, then for each tab its
        /// header, its column headings (only when it has records) and one record per row. The tab
        /// header gives the row count [0], title [1], comparison flag [2], graph columns [3] and an
        /// optional '|' button order [4]. Each record becomes a CondizioneRicerca with an empty
        /// value and a row from ImpostaCelle. The condition list is created once before the loop,
        /// so every tab shares it, and condizioni_std ends up referring to it.
        /// </summary>
        public void visualizzaTabellaV2()
        {
            DataGridViewCellStyle stDefLivello0, stPrimaColonna, dgStyle, stMid;
            List<CondizioneRicerca> condizioni;
            InizializzaVariabili(out stDefLivello0, out stPrimaColonna, out dgStyle, out stMid, out condizioni);

            string[] inf_gen_tabs = leggiTabsHeaderMacro();


            if (numTabs != 0)
            {
                string[][] inf_col_dg;
                for (int iTab = 0; iTab < numTabs; iTab++)
                {
                    if (progressione == zentefen.TipoProgressione.righe) visualizzaProgressione();

                    string[] inf_gen_tab = leggiTabHeader();

                    string[][] save_records;

                    String titolo = inf_gen_tab[1];
                    int righe = System.Convert.ToInt32(inf_gen_tab[0]);

                    // These tables start empty and are stored on the TabInfo for
                    // visualizzaPulsanti only when the tab has records.
                    Hashtable pulsCol = new Hashtable();
                    Hashtable pulsColSub = new Hashtable();

                    //visualizza pulsanti aggiuntivi
                    string[] pulsOrd = null;
                    if (inf_gen_tab.Length >= 5)
                        pulsOrd = inf_gen_tab[4].Split('|');

                    lblProgress.Text = titolo;
                    // LTabelle was emptied by rmTab before this load, so the tab just added sits
                    // at position iTab.
                    LTabelle.Add(new Tabella(), FrmGetPer.DataSelez);
                    LTabelle[iTab].TitoloTab = titolo;
                    TabPage tmp_tab = LTabelle[iTab].Tab;
                    DataGridView tmp_grid = LTabelle[iTab].Grid;

                    tmp_grid.SelectionChanged += grid_SelectionChanged;
                    if (ordinamento_colonne)
                    {
                        tmp_grid.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(grid_ColumnHeaderMouseClick);
                        tmp_grid.SortCompare += new DataGridViewSortCompareEventHandler(grid_SortCompare);
                    }
                    tmp_grid.CellMouseEnter += new DataGridViewCellEventHandler(grid_CellMouseEnter);
                    tmp_grid.CellMouseLeave += new DataGridViewCellEventHandler(grid_CellMouseLeave);
                    tmp_grid.CellClick += new DataGridViewCellEventHandler(grid_CellClick);

                    TabInfo tmp_tabinfo = new TabInfo(titolo);
                    tmp_tabinfo.ConfrontoAttivo = (inf_gen_tab[2] == "1");
                    tmp_tabinfo.stringaGrafici = inf_gen_tab[3];
                    // The graph switch is read from the general header's fourth field, the one
                    // passed to impostaPulsanti, not from the tab header.
                    if (inf_gen_tabs[3].Contains("Grafico"))
                    {
                        tmp_tabinfo.GraficoDisabilitato = true;
                    }
                    // The graph string alternates names and column numbers, split on ':' and '|',
                    // and each column number is shifted by one. For example 'Vendite:2|Resi:3'
                    // gives Vendite at 3 and Resi at 4.
                    if (inf_gen_tab[3].Length > 0)
                    {
                        String[] colsGrafici = inf_gen_tab[3].Split(new char[] { ':', '|' });
                        for (int i = 0; i < colsGrafici.Length; i = i + 2)
                        {
                            tmp_tabinfo.lstGraph.Add(new GraphInfo(colsGrafici[i], System.Convert.ToInt32(colsGrafici[i + 1]) + 1));
                        }
                    }

                    tmp_tab.Padding = new Padding(0);
                    tmp_tab.TabIndex = iTab;
                    tmp_tab.UseVisualStyleBackColor = true;
                    tmp_tab.BackColor = fm.Uc.SfondoFinestra.Colore;
                    panelTabs.BackColor = fm.Uc.SfondoFinestra.Colore;
                    tmp_grid.TabIndex = iTab;
                    tmp_grid.BackgroundColor = fm.Uc.SfondoParteBiancaTabella.Colore;




                    if (righe != 0)
                    {
                        inf_col_dg = leggiIntestazioneColonne(); // intestazioni delle colonne da 0-8
                        //il controllodato in teoria mi filtra per il tipo tranne che per il periodo precedente
                        //Devo aggiungere una colonna zero per via dell0header

                        if (inf_col_dg[0][0] == "x")
                        {
                            save_records = inf_col_dg;
                        }
                        else
                        {
                            // When the first heading is not 'x', a leading 'x'/'descrizione'
                            // column is added, so save_records is one entry wider than what the
                            // server sent; below, save_records is used only for its width.
                            save_records = new String[2][];
                            save_records[0] = new string[inf_col_dg[0].Length + 1];
                            save_records[1] = new string[inf_col_dg[0].Length + 1];
                            save_records[0][0] = "x";
                            save_records[1][0] = "descrizione";
                            for (int colonna = 1; colonna < inf_col_dg[0].Length + 1; colonna++)
                            {
                                save_records[0][colonna] = inf_col_dg[0][colonna - 1];
                                save_records[1][colonna] = inf_col_dg[1][colonna - 1];
                            }
                        }

                        // devo aggiungere una colonna invisibile dalla quale riordino i campi a seconda del risultato query
                        // e usata anche per tenere le informazioni sul numero di query
                        // per poterla utilizzare statisticamente 


                        //aggiunta di altre colonne (Stampa e modifica)
                        DataGridViewColumn tmp_dvColumn = new DataGridViewTextBoxColumn();
                        tmp_dvColumn.Name = "Numero";
                        tmp_dvColumn.Visible = false;
                        tmp_grid.Columns.Add(tmp_dvColumn);

                        tmp_dvColumn = new DataGridViewTextBoxColumn();
                        tmp_dvColumn.Name = "S";
                        tmp_dvColumn.DefaultCellStyle = stMid;
                        // In statistics mode the print-tick column starts hidden, as
                        // rdbCondStat_CheckedChanged would set it.
                        if (rdbCondStat.Checked)
                            tmp_dvColumn.Visible = false;
                        tmp_grid.Columns.Add(tmp_dvColumn);

                        tmp_dvColumn = new DataGridViewTextBoxColumn();
                        tmp_dvColumn.Name = "M";
                        tmp_grid.Columns.Add(tmp_dvColumn);

                        tmp_dvColumn = new DataGridViewTextBoxColumn();
                        tmp_dvColumn.Name = "R";
                        tmp_grid.Columns.Add(tmp_dvColumn);

                        tmp_dvColumn = new DataGridViewTextBoxColumn();
                        tmp_dvColumn.DefaultCellStyle = stPrimaColonna;
                        tmp_dvColumn.Name = "Descrizione";
                        tmp_grid.Columns.Add(tmp_dvColumn);

                        tmp_dvColumn = new DataGridViewTextBoxColumn();
                        tmp_dvColumn.Name = "Condizione";
                        tmp_dvColumn.DefaultCellStyle = stDefLivello0;
                        tmp_dvColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        tmp_grid.Columns.Add(tmp_dvColumn);

                        tmp_tabinfo.PulsantiSubColonne = pulsColSub;
                        tmp_tabinfo.PulsantiColonne = pulsCol;
                        tmp_tabinfo.PulsantiOrdine = pulsOrd;
                        tmp_tab.Tag = tmp_tabinfo;
                        infoForm.LstTab.Add(tmp_tabinfo);
                        //fine aggiunta

                        //definizione colonna di ordinamento di servizio
                        DataGridViewColumn dvc = new DataGridViewTextBoxColumn();
                        dvc.Name = "REORDER";
                        dvc.HeaderCell.Style.BackColor = fm.Uc.SfondoPrimaRigaTabella.Colore;
                        if (ordinamento_colonne)
                            dvc.SortMode = DataGridViewColumnSortMode.Automatic;
                        else
                            dvc.SortMode = DataGridViewColumnSortMode.Programmatic;

                        dvc.Visible = false;
                        tmp_grid.Columns.Add(dvc);
                        
                        DataGridViewRow[] drv_array = new DataGridViewRow[righe];
                        if (righe > 1)
                            progressBar1.Maximum = righe - 1;
                        else
                            progressBar1.Maximum = 1;

                        string[] record;
                        int index_ordinale = 0;
                        bool successivoV2 = false;

                        List<DataGridViewRow> temporanea = new List<DataGridViewRow>();
                        for (int i = 0; i < righe; i++)
                        {
                            if (successivoV2) index_ordinale++;
                            successivoV2 = false;

                            record = leggiRiga();
                            // The raw record is stored before the empty check, so righe_std keeps
                            // the server's positions, empty records included.
                            righe_std.Add(record);
                            if (record.Length == 0) continue;


                            string[] tmp_record;

                            // A record one field wider than save_records is used as it is; any
                            // other width is widened by repeating field 1, so the fields below
                            // always start at index 2. With 4 headings (5 after the 'x' column), a
                            // 6-field record is used directly, while a 10-field record becomes 11
                            // fields and its numero comes from its field 1.
                            if (record.Length - 1 != save_records[0].Length)
                            {
                                tmp_record = new string[record.Length + 1];
                                tmp_record[1] = record[1];
                                tmp_record[0] = record[0];
                                for (int j = 2; j < record.Length + 1; j++)
                                {
                                    tmp_record[j] = record[j - 1];
                                }
                            }
                            else
                                tmp_record = record;

                            progressBar1.Visible = true;
                            progressBar1.Value = i;
                            Application.DoEvents();

                            drv_array[i] = new DataGridViewRow();

                            CondizioneRicerca c = new CondizioneRicerca();
                            c.numero = int.Parse(tmp_record[2]);
                            c.nome = tmp_record[3];
                            c.breve = tmp_record[4];
                            c.descrizione = tmp_record[5];
                            c.tipo = tmp_record[6];
                            c.magazzino = int.Parse(tmp_record[7]);
                            c.esteso = int.Parse(tmp_record[8]);
                            c.upper = int.Parse(tmp_record[9]);
                            c.help = int.Parse(tmp_record[10]);
                            // Condition 1 starts ticked for printing, and every condition starts
                            // without a value.
                            if (c.numero == 1)
                                c.stampa = true;
                            else
                                c.stampa = false;
                            c.valore = "";

                            condizioni.Add(c);
                            DataGridViewRow tmpRow = ImpostaCelle(stDefLivello0, dgStyle, stMid, tmp_grid, i, c);

                            tmp_grid.Rows.Add(tmpRow);
                        }
                    }
                    // Every grid's Tag is the shared condition list, which
                    // tbcMain_SelectedIndexChanged reads back as cur_condizione.
                    tmp_grid.Tag = condizioni;
                    condizioni_std = condizioni;
                    if (!ordinamento_colonne)
                    {
                        for (int c = 0; c < tmp_grid.Columns.Count - 1; c++)
                        {
                            tmp_grid.Columns[c].SortMode = DataGridViewColumnSortMode.NotSortable;
                        }
                    }
                    if (!TbcMain.Visible)
                    {
                        TbcMain.Visible = true;
                        panelTabs.BorderStyle = BorderStyle.None;
                        panelTabs.BackColor = fm.Uc.SfondoFinestra.Colore;
                    }
                    if (righe > 0)
                    {
                        // The first grid stays hidden while the other tabs load; the block after
                        // the loop shows it.
                        if (iTab == 0)
                            tmp_grid.Visible = false;
                        tmp_tab.Controls.Add(tmp_grid);
                        TbcMain.Controls.Add(tmp_tab);
                        tmp_grid.AutoResizeColumns();
                        tmp_grid.CellEndEdit += new DataGridViewCellEventHandler(grid_CellEndEdit);
                        tmp_grid.CellBeginEdit += new DataGridViewCellCancelEventHandler(grid_CellBeginEdit);
                    }
                }
                try
                {
                    TbcMain.SelectTab(0);
                    TbcMain.TabPages[0].Controls[0].Visible = true;
                    ((DataGridView)TbcMain.TabPages[0].Controls[0]).AutoResizeColumns();
                }
                catch { }

                pnlOp.Enabled = true;
            }
            else
            {
                //Si presume che sia un confronto e il precedente non abbia dati
                lblInfo.Text = "Dati statistici non esistenti";

            }
            progressBar1.Visible = false;
            lblProgress.Visible = false;

            // Same close-on-empty check as in CaricaCondizioni: a comparison window warns about
            // the period, and any other window reports missing data.
            if (TbcMain.Controls.Count == 0)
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
        /// Builds a row of seven cells in column order: the number as three digits, the print tick
        /// image, the edit icon, the reset icon, the description, the editable condition and the
        /// load index i. One cellData, with valore 1 for ticked and 0 otherwise, is shared by every
        /// cell, so any cell's Tag gives the row's tick. The row Tag is also i. Rows for condition
        /// 2 and for extended conditions start hidden.
        /// </summary>
        private DataGridViewRow ImpostaCelle(DataGridViewCellStyle stDefLivello0, DataGridViewCellStyle stChar, DataGridViewCellStyle stMid, DataGridView grid, int i, CondizioneRicerca cr)
        {
            DataGridViewRow tmpRow = new DataGridViewRow();
            tmpRow.Tag = i;
            cellData cd = new cellData(0, "C"); //stringa colonna
            DataGridViewTextBoxCell tmpCell = new DataGridViewTextBoxCell();
            tmpCell.Style = stChar;
            tmpCell.Value = cr.numero.ToString("000");
            tmpCell.Tag = cd;
            tmpRow.Cells.Add(tmpCell);
            tmpCell.ReadOnly = true;

            DataGridViewImageCell tmpImgCell = new DataGridViewImageCell();
            tmpImgCell.Style = stMid;
            if (cr.stampa)
            {
                tmpImgCell.Value = Resources.tick;
                cd.valore = 1;
            }
            else
            {
                tmpImgCell.Value = Resources.tick_bw;
                cd.valore = 0;
            }
            tmpImgCell.Tag = cd;
            tmpRow.Cells.Add(tmpImgCell);
            //modifica
            tmpImgCell = new DataGridViewImageCell();
            tmpImgCell.Style = stMid;
            tmpImgCell.Value = Resources.edits1;
            tmpImgCell.Tag = cd;
            tmpRow.Cells.Add(tmpImgCell);
            //Elimina
            tmpImgCell = new DataGridViewImageCell();
            tmpImgCell.Style = stMid;

            // The reset icon is coloured when there is something to clear, a value or a tick, and
            // grey otherwise. Condition 1 shows grey without a value even though it is ticked, in
            // line with AggiornaPulsantiAzzera, which greys row 0 when it has no value.
            if ((cr.valore != null && cr.valore != "") || cr.stampa)
            {
                tmpImgCell.Value = Resources.delete;
            }
            else
            {
                tmpImgCell.Value = Resources.delete_bw;
            }

            if (cr.numero == 1)
            {
                if (cr.valore == null || cr.valore == "")
                {
                    tmpImgCell.Value = Resources.delete_bw;
                }
            }
            tmpImgCell.Tag = cd;
            tmpRow.Cells.Add(tmpImgCell);

            //descrizione
            tmpCell = new DataGridViewTextBoxCell();
            tmpCell.Style = stChar;
            tmpCell.Value = cr.descrizione;
            tmpCell.Tag = cd;
            tmpRow.Cells.Add(tmpCell);
            tmpCell.ReadOnly = true;
            //condizione
            tmpCell = new DataGridViewTextBoxCell();
            tmpCell.Style = stDefLivello0;
            tmpCell.Value = cr.valore;
            tmpCell.ReadOnly = false;
            tmpCell.Tag = cd;
            // Edit mode and ReadOnly are set on the grid for every row; EditOnEnter opens the
            // editor as soon as a cell is entered, while the number and description cells stay
            // read-only.
            grid.EditMode = DataGridViewEditMode.EditOnEnter;
            grid.ReadOnly = false;
            tmpRow.Cells.Add(tmpCell);
            //Indice
            tmpCell = new DataGridViewTextBoxCell();
            tmpCell.Value = i.ToString();
            tmpCell.Tag = cd;
            tmpRow.Cells.Add(tmpCell);
            if (cr.numero == 2)
            {
                tmpRow.Visible = false;
            }

            if (cr.esteso == 1)
                tmpRow.Visible = false;
            return tmpRow;
        }

        /// <summary>
        /// Reads the general header: tab count [0], window title [1], period text [2], and field
        /// [3], which goes to impostaPulsanti. It sets numTabs and the form's captions before any
        /// tab header is read.
        /// </summary>
        private string[] leggiTabsHeaderMacro()
        {
            string[] inf_gen_tabs = leggiTabsHeader();
            String tabColors = inf_gen_tabs[3];
            String titoloTabs = inf_gen_tabs[1];
            String periodoTabs = inf_gen_tabs[2];
            numTabs = System.Convert.ToInt32(inf_gen_tabs[0]);
            impostaPulsanti(tabColors);
            setupForm(titoloTabs, periodoTabs);
            return inf_gen_tabs;
        }

        /// <summary>
        /// Builds the cell styles used by the grids and a new empty condition list. The outputs are
        /// a bold 10-point Arial style on the last-row background for conditions, a first-column
        /// background for descriptions, a left-aligned style and a centred style for icons. The
        /// other objects created here are not handed back.
        /// </summary>
        private void InizializzaVariabili(
            out DataGridViewCellStyle stDefLivello0, out DataGridViewCellStyle stPrimaColonna,
            out DataGridViewCellStyle stChar, out DataGridViewCellStyle stMid, out List<CondizioneRicerca> condizioni)
        {

            new Regex(@"\[.*\]");
            new Regex(@"\$\[.*\]");
            //Stili di dataGridView
            DataGridViewCellStyle dgStyle = new DataGridViewCellStyle();
            dgStyle.Font = new System.Drawing.Font("Arial", 10F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dgStyle.Padding = new Padding(4, 0, 4, 0);

            stDefLivello0 = new DataGridViewCellStyle();
            stDefLivello0.Font = new System.Drawing.Font("Arial", 10F, FontStyle.Bold, GraphicsUnit.Point, 0);
            stDefLivello0.BackColor = fm.Uc.SfondoUltimaRiga.Colore;


            // leggi intestazione generale delle tabelle
            stPrimaColonna = new DataGridViewCellStyle();
            stPrimaColonna.BackColor = fm.Uc.SfondoPrimaColonna.Colore;

            stChar = new DataGridViewCellStyle();
            stChar.Alignment = DataGridViewContentAlignment.MiddleLeft;

            DataGridViewCellStyle stNum = new DataGridViewCellStyle();
            stNum.Alignment = DataGridViewContentAlignment.MiddleRight;

            stMid = new DataGridViewCellStyle();
            stMid.Alignment = DataGridViewContentAlignment.MiddleCenter;

            DataGridViewCellStyle Red = new DataGridViewCellStyle(stNum);
            Red.ForeColor = System.Drawing.Color.Red;

            DataGridViewCellStyle Hover = new DataGridViewCellStyle() { ForeColor = System.Drawing.Color.Blue, Font = new System.Drawing.Font(dgStyle.Font, FontStyle.Underline) };
            DataGridViewCellStyle stHoverRed = new DataGridViewCellStyle(Hover);
            Hover.Font = new System.Drawing.Font(dgStyle.Font, FontStyle.Bold | FontStyle.Underline);

            condizioni = new List<CondizioneRicerca>();


        }

        /// <summary>
        /// Decides whether the edit changed the cell by comparing it with the value saved in
        /// grid_CellBeginEdit, updates the reset icon, converts the value to upper case when the
        /// condition asks for it, and marks the tab as changed. The number cell '007' parses to 7
        /// and selects condizioni_std[6]. The change test runs before the conversion, so typing
        /// 'abc' over 'ABC' counts as a change and then shows 'ABC' again.
        /// </summary>
        void grid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            bool modificato = false;
            DataGridView dg = (DataGridView)sender;
            DataGridViewCell cell = getCell(dg, e.RowIndex, e.ColumnIndex);

            AggiornaPulsantiAzzera(dg, e.ColumnIndex, e.RowIndex);


            if (tmp_valore_cella == null)
            {
                if (cell.Value == null)
                {
                    modificato = false;
                }
                else
                {
                    modificato = true;
                }
            }
            else
            {
                if (cell.Value == null)
                {
                    modificato = true;
                }
                else if ((string)cell.Value == tmp_valore_cella)
                {
                    modificato = false;
                }
                else
                {
                    modificato = true;
                }
            }
            // When upper is 0 the entered value is converted to upper case. Empty values are left
            // as they are. The condition is found by its number, as in grid_CellClick, so this
            // still holds after sorting.
            if (condizioni_std[Int32.Parse(getCell(dg, e.RowIndex, COL_NUMERO).Value.ToString()) - 1].upper == 0)
            {
                if (cell.Value != null && (string)cell.Value != "")
                {
                    cell.Value = ((string)cell.Value).ToUpper();
                }
            }
            ImpostaModifiche(modificato);
        }

        /// <summary>
        /// Saves the cell's value before editing, or null when it is empty, for the comparison in
        /// grid_CellEndEdit.
        /// </summary>
        void grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridViewCell cell = getCell((DataGridView)sender, e.RowIndex, e.ColumnIndex);
            if (cell.Value != null)
            {
                tmp_valore_cella = (string)cell.Value;
            }
            else
            {
                tmp_valore_cella = null;
            }
        }

        /// <summary>
        /// Colours the row's reset icon when the given cell holds text. Without text the icon is
        /// grey when the row is unticked, or when it is row 0, whose tick cannot be removed; it
        /// stays coloured when a tick remains to clear.
        /// </summary>
        void AggiornaPulsantiAzzera(DataGridView dg, int col, int row)
        {

            DataGridViewCell cell = getCell(dg, row, col);
            if (cell.Value != null && (string)cell.Value != "") //ha un valore
            {
                getCell(dg, row, COL_AZZERA).Value = Resources.delete;
            }
            else
            {

                if (((cellData)getCell(dg, row, COL_STAMPA).Tag).valore == 0 || row==0) //se la spunt e' off metto i cestini neri
                {
                    getCell(dg, row, COL_AZZERA).Value = Resources.delete_bw;
                }
                else //altrimenti li metto colorati
                {
                    getCell(dg, row, COL_AZZERA).Value = Resources.delete;
                }

            }
        }
        #region Gestione Grid
        void combo_tooltrip_sum_SelectedIndexChanged(object sender, EventArgs e)
        {
            grid_SelectionChanged(currentDg, null);
        }

        void grid_SelectionChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Gives each listed cell a copy of its style with an AntiqueWhite background, first saving
        /// the original in its cellData.cell_style. A cell whose cellData already holds a saved
        /// style is skipped, so the original is never replaced by a highlighted one.
        /// </summary>
        void imposta_colore_prima_colonna()
        {

            foreach (DataGridViewCell dvc in list_cell)
            {
                if (((cellData)dvc.Tag).cell_style == null)
                {
                    ((cellData)dvc.Tag).cell_style = dvc.Style;
                    dvc.Style = new DataGridViewCellStyle(dvc.Style);
                    dvc.Style.BackColor = System.Drawing.Color.AntiqueWhite;
                }
            }
        }

        /// <summary>
        /// Shows the clicked status-strip item's tooltip text over the status strip, using a new
        /// ToolTip with 100 ms delays.
        /// </summary>
        void lbl_Click(object sender, EventArgs e)
        {
            ToolStripItem otherLabel = (ToolStripItem)sender;
            theToolTip = new ToolTip();
            theToolTip.AutoPopDelay = 100;
            theToolTip.AutomaticDelay = 100;
            theToolTip.SetToolTip(statusStrip1, otherLabel.ToolTipText);
        }

        /// <summary>
        /// Compares numerically when both values parse as floats after '%' is removed, so '12%'
        /// sorts after '9%'; otherwise it falls back to a culture-aware string comparison. The
        /// load-index strings in REORDER parse as numbers, so restoring load order puts '10' after
        /// '9'. Setting Handled replaces the grid's own comparison.
        /// </summary>
        void grid_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            cellData cd1 = (cellData)dg.Rows[e.RowIndex1].Cells[e.Column.Name].Tag;
            cellData cd2 = (cellData)dg.Rows[e.RowIndex2].Cells[e.Column.Name].Tag;




            float float1, float2;
            if (float.TryParse(e.CellValue1.ToString().Replace("%", ""), out float1) && float.TryParse(e.CellValue2.ToString().Replace("%", ""), out float2))
            {
                e.SortResult = float1.CompareTo(float2);
            }
            else
            {
                e.SortResult = String.Compare(e.CellValue1.ToString(), e.CellValue2.ToString());
            }

            e.Handled = true;
        }

        void grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;

            OrdinaColonna(e.ColumnIndex, dg);
        }

        /// <summary>
        /// Cycles the clicked column through descending, ascending and unsorted, and clears the
        /// glyph on every other column. Going back to unsorted sorts on the last column, REORDER,
        /// which restores load order and shows the row loaded at position 2 again; sorting on any
        /// other column hides that row.
        /// </summary>
        private void OrdinaColonna(int colonna, DataGridView dg)
        {
            foreach (DataGridViewColumn dvc in dg.Columns)
            {
                if (dvc.Index != colonna)
                {
                    dvc.HeaderCell.SortGlyphDirection = SortOrder.None;
                }
            }
            switch (dg.Columns[colonna].HeaderCell.SortGlyphDirection)
            {
                case SortOrder.Ascending:
                    dg.Columns[colonna].HeaderCell.SortGlyphDirection = SortOrder.None;
                    dg.Sort(dg.Columns[dg.Columns.Count - 1], System.ComponentModel.ListSortDirection.Ascending);
                    visualizzaRigheOrdinamento(dg);
                    break;
                case SortOrder.Descending:
                    dg.Columns[colonna].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                    dg.Sort(dg.Columns[colonna], System.ComponentModel.ListSortDirection.Ascending);
                    nascondiRigheOrdinamento(dg);
                    break;
                case SortOrder.None:
                    dg.Columns[colonna].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                    dg.Sort(dg.Columns[colonna], System.ComponentModel.ListSortDirection.Descending);
                    nascondiRigheOrdinamento(dg);
                    break;
            }
        }

        /// <summary>
        /// The row Tag is the load position set by ImpostaCelle, so this targets the row loaded
        /// third, not condition number 2.
        /// </summary>
        private void visualizzaRigheOrdinamento(DataGridView dg)
        {
            foreach (DataGridViewRow dgvr in dg.Rows)
            {
                if ((int)dgvr.Tag == 2)
                {
                    dgvr.Visible = true;
                }
            }
        }

        private void nascondiRigheOrdinamento(DataGridView dg)
        {
            foreach (DataGridViewRow dgvr in dg.Rows)
            {
                if ((int)dgvr.Tag == 2)
                {
                    dgvr.Visible = false;
                }
            }
        }

        /// <summary>
        /// Handles the three icon columns once loading has finished. S toggles the row's tick,
        /// except in row 0. M either cycles a yes/no condition or opens the edit dialog. R clears
        /// the condition and the tick, and row 0 keeps its tick. The tab is marked as changed only
        /// when something changed.
        /// </summary>
        void grid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            bool modificato = false;
            if (!running)
            {
            DataGridView dg = (DataGridView)sender;
            DataGridViewCell dgvc;
            // getCell throws ArgumentException only when both indexes are negative, but a header
            // click with row -1 also throws from Rows[-1], with ArgumentOutOfRangeException, a
            // subclass, so it lands in this catch as well.
            try
            {
                dgvc = getCell(dg, e.RowIndex, e.ColumnIndex);
            }
            catch (ArgumentException)
            {
                return;
            }
            cellData cd = (cellData)dgvc.Tag;


            if (e.ColumnIndex == COL_STAMPA && e.RowIndex!=0)
            {

                if (cd.valore == 0)
                {
                    cd.valore = 1;
                    dgvc.Value = Resources.tick;

                    getCell(dg, e.RowIndex, COL_AZZERA).Value = Resources.delete;
                }
                else
                {
                    cd.valore = 0;
                    dgvc.Value = Resources.tick_bw;
                    DataGridViewCell cellaCond = getCell(dg, e.RowIndex, COL_CONDIZIONE);
                    if (cellaCond.Value == null || (string)cellaCond.Value == "")
                    {
                        getCell(dg, e.RowIndex, COL_AZZERA).Value = Resources.delete_bw;
                    }
                }
                modificato = true;
            }
            else if (e.ColumnIndex == COL_MODIFICA)
            {
                // The condition is found by its number, so this still holds after sorting; for
                // example '012' selects cur_condizione[11].
                int indiceRiga = Int32.Parse(getCell(dg,e.RowIndex,COL_NUMERO).Value.ToString()) -1;
                CondizioneRicerca conditionEdit = cur_condizione[indiceRiga];

                // Type 'A' conditions cycle on each click without a dialog: empty becomes 'Si',
                // 'Si' becomes 'No', and 'No' becomes empty. Text starting with any other letter
                // becomes 'Si'. The test uses the upper-cased first letter, so 'no' also moves to
                // empty.
                if (conditionEdit.tipo == "A")
                {
                    DataGridViewCell cellaCond = getCell(dg, e.RowIndex, COL_CONDIZIONE);
                    if (cellaCond.Value != null && cellaCond.Value.ToString().Length > 0)
                    {
                        if (cellaCond.Value.ToString().ToUpper()[0] == 'S')
                        {
                            cellaCond.Value = "No";
                        }
                        else if (cellaCond.Value.ToString().ToUpper()[0] == 'N')
                        {
                            cellaCond.Value = "";
                        }
                        else
                        {
                            cellaCond.Value = "Si";
                        }
                    }
                    else
                    {
                        cellaCond.Value = "Si";
                    }
                    modificato = true;
                }
                else
                {
                    // Other types are edited in FrmModCond, which starts from the current text;
                    // Cancel leaves the cell unchanged.
                    FrmModCond frmc = new FrmModCond(conditionEdit, 
                        (currentDg.Rows[e.RowIndex].Cells[COL_CONDIZIONE].Value != null? currentDg.Rows[e.RowIndex].Cells[COL_CONDIZIONE].Value.ToString(): ""),
                        cn, fm.Uc);
                    if (frmc.ShowDialog() == DialogResult.OK)
                    {
                        currentDg.Rows[e.RowIndex].Cells[COL_CONDIZIONE].Value = frmc.str_condizione;
                        modificato = true;
                    }
                    currentDg.AutoResizeColumns();
                }
                AggiornaPulsantiAzzera(currentDg, COL_CONDIZIONE, e.RowIndex);

            }
            else if (e.ColumnIndex == COL_AZZERA)
            {

                DataGridViewCell cella = getCell(dg, e.RowIndex, COL_CONDIZIONE);

                // Row 0 counts as changed only when it had a value, since its tick stays on; for
                // any other row the cleared tick always counts as a change.
                if (cella.Value != null && cella.Value != "") { modificato = true; }
                cella.Value = "";
                cella = getCell(dg, e.RowIndex, COL_STAMPA);
                if (e.RowIndex == 0)
                {
                    cd = (cellData)cella.Tag;
                    cella.Value = Resources.tick;
                    cd.valore = 1;
                }
                else
                {
                    cd = (cellData)cella.Tag;
                    cella.Value = Resources.tick_bw;
                    cd.valore = 0;
                    modificato = true;
                }
                AggiornaPulsantiAzzera(currentDg, COL_CONDIZIONE, e.RowIndex);
                currentDg.AutoResizeColumns();
            }

            }
            // Also reached while loading, with modificato false, in which case it changes nothing.
            ImpostaModifiche(modificato);
        }

        /// <summary>
        /// On a change, marks the tab title with ' *' once and drops the tab's query file, so the
        /// next search is built from the grid. When a file was set, the tab first takes a new
        /// window number. A false argument does nothing.
        /// </summary>
        void ImpostaModifiche(bool modificato)
        {
            if (modificato)
            {
                if ((TbcMain.SelectedTab.Text != null) && (!(TbcMain.SelectedTab.Text.EndsWith("*"))))
                {
                    TbcMain.SelectedTab.Text += " *";
                }
                if (cur_tabinfo.query_file != null && cur_tabinfo.query_file != "")
                {
                    cur_tabinfo.numero_finestra = ++last_num_finestra;
                }
                cur_tabinfo.query_file = null;
            }
        }

        void grid_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (Cursor == Cursors.Hand)
            {
                Cursor = Cursors.Arrow;
            }
        }

        void grid_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dg = (DataGridView)sender;
            cellData cd;
            DataGridViewCell dgvc;
            // The catch skips the header corner, and header-row cells too, through
            // ArgumentOutOfRangeException; only the three icon columns get the hand cursor.
            try
            {
                dgvc = getCell(dg, e.RowIndex, e.ColumnIndex);
            }
            catch (ArgumentException)
            {
                return;
            }
            cd = (cellData)dgvc.Tag;

            
            if (e.ColumnIndex == COL_STAMPA || e.ColumnIndex == COL_MODIFICA || e.ColumnIndex == COL_AZZERA)
            {
                Cursor = Cursors.Hand;
            }
        }

        /// <summary>
        /// Rejects only a position where both the row and the column are negative; other
        /// out-of-range indexes throw from the grid's collections.
        /// </summary>
        private DataGridViewCell getCell(DataGridView dg, int row, int col)
        {
            if (row < 0 && col < 0)
            {
                throw new ArgumentException("Row e Col non esistenti");
            }
            return dg.Rows[row].Cells[col];
        }


        #endregion

        /// <summary>
        /// Puts the header's title and period into the form info, the window caption 'title -
        /// period' and the labels.
        /// </summary>
        private void setupForm(string titolo, string periodo)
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
        /// Runs the given form's message loop on the calling thread; Application.Run returns only
        /// when that form closes.
        /// </summary>
        private void newThread(object frm)
        {
            System.Windows.Forms.Application.Run((Form)frm);
        }

        /// <summary>
        /// Loads the data once the form is visible. The selection handler is attached before
        /// loading and is also called directly afterwards, so the current grid is bound even if
        /// loading raised no selection change.
        /// </summary>
        private void FrmTabStat_Shown(object sender, EventArgs e)
        {
            TbcMain.SelectedIndexChanged += new EventHandler(this.tbcMain_SelectedIndexChanged);
            calcolaPeriodo();
            tbcMain_SelectedIndexChanged(null, null);
        }
        #endregion

        #region Operazioni

        /// <summary>
        /// Draws the selected tab's grid under a heading of form title, tab title and period. Pages
        /// before FromPage are drawn and then wiped, and a ToPage of 0 means all pages. For
        /// FromPage 3 and ToPage 4, the first call draws and clears pages 1 and 2, keeps page 3 and
        /// returns the printer's more-pages result. The second call draws page 4 and returns false,
        /// because page 4 reached ToPage.
        /// </summary>
        public override bool printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            Application.DoEvents();
            bool print_other_page;
            for (; ; )
            {
                samePage = dataGridViewPrinter.DrawDataGridView(
                    (DataGridView)TbcMain.SelectedTab.Controls[0], e.Graphics, samePage, infoForm.TitleBar + "\r\n" + TbcMain.SelectedTab.Text + "\r\n" + lblInfo.Text
                    );

                print_other_page = samePage;
                
                if (currentPage >= e.PageSettings.PrinterSettings.FromPage || e.PageSettings.PrinterSettings.ToPage == 0)
                    break;
                currentPage++;
                e.Graphics.Clear(System.Drawing.Color.White);
            }
            if (currentPage >= e.PageSettings.PrinterSettings.ToPage && e.PageSettings.PrinterSettings.ToPage != 0)
            {
                print_other_page = false;
            }
            currentPage++;
            return print_other_page;
        }

        /// <summary>
        /// Resets the page count and paging state for a new job and creates the grid printer that
        /// every page uses.
        /// </summary>
        public override void printDocument1_BeginPrint(System.Drawing.Printing.PrintDocument printDocument1)
        {
            currentPage = 1;
            samePage = false;
            dataGridViewPrinter = new DataGridViewPrinter(printDocument1, new System.Drawing.Font("Arial", 12, FontStyle.Bold), System.Drawing.Color.Black, nome_farmacia);
        }

        /// <summary>
        /// Renders a throwaway document in a temporary preview control so that fakePd_PrintPage can
        /// measure the selected grid and choose an orientation. The control is added to the form,
        /// and DoEvents gives it a chance to draw before it is removed and disposed. The result is
        /// whatever sceltoOrizzontale holds afterwards.
        /// </summary>
        protected override bool meglioOrizzontale()
        {
            System.Drawing.Printing.PrintDocument PD = new System.Drawing.Printing.PrintDocument();
            PD.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.fakePd_PrintPage);
            fakeDataGridViewPrinter = new DataGridViewPrinter(PD, new System.Drawing.Font("Arial", 12, FontStyle.Bold), System.Drawing.Color.Black, nome_farmacia);

            PrintPreviewControl ppc = new PrintPreviewControl();
            ppc.Document = PD;
            ppc.Location = new System.Drawing.Point(0, 0);
            ppc.AutoZoom = true;
            Controls.Add(ppc);
            System.Windows.Forms.Application.DoEvents();
            Controls.Remove(ppc);
            ppc.Dispose();
            PD.Dispose();


            return sceltoOrizzontale;

        }

        /// <summary>
        /// Only asks the printer which orientation fits the grid and heading; HasMorePages false
        /// limits the preview to one page.
        /// </summary>
        private void fakePd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            sceltoOrizzontale = fakeDataGridViewPrinter.CalcolaOrientamento(
                    (DataGridView)TbcMain.SelectedTab.Controls[0], e.Graphics, infoForm.TitleBar + "\r\n" + TbcMain.SelectedTab.Text + "\r\n" + lblInfo.Text
                    );
            e.HasMorePages = false;
        }

        /// <summary>
        /// Opens a chart of the selected grid on the main form's thread, with that tab's form info;
        /// any failure is ignored.
        /// </summary>
        protected override void visualizzaGrafico()
        {
            try
            {
                frmNuovoGraficoDelegate tmp_del = new frmNuovoGraficoDelegate(fm.nuovoGrafico);
                fm.Invoke(tmp_del, new object[] { (DataGridView)TbcMain.SelectedTab.Controls[0], infoForm.GenSingoloFormInfo((TabInfo)TbcMain.SelectedTab.Tag) });
            }
            catch { }
        }
        #region Cerca testo

        /// <summary>
        /// Selects the next cell containing str, ignoring case. The first call after a text change
        /// scans the visible columns from index 1, and within each column the visible rows from top
        /// to bottom, so matches run column by column. Later calls step through that list and go
        /// back to the first match, with a message, after the last one. It returns false for an
        /// empty string or when nothing matched.
        /// </summary>
        protected override bool cercaStringa(String str)
        {
            if (str != "")
            {
                DataGridView dg = ((DataGridView)TbcMain.SelectedTab.Controls[0]);

                foreach (DataGridViewCell dgvc in dg.SelectedCells)
                {
                    dgvc.Selected = false;
                }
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
                    trovatoQualcosa = false;
                    posizioneTrovata = 0;
                    celleTrovate = new List<DataGridViewCell>();
                    for (int colonna = 1; colonna < dg.Columns.Count; colonna++)
                    {
                        if (dg.Columns[colonna].Visible)
                        {
                            for (int j = 0; j < dg.Rows.Count; j++)
                            {
                                if (dg.Rows[j].Visible &&
                                    dg.Rows[j].Cells[colonna].Value != null &&
                                    dg.Rows[j].Visible &&
                                    dg.Rows[j].Cells[colonna].Value.ToString().ToUpper().Contains(str.ToUpper()))
                                {
                                    celleTrovate.Add(dg.Rows[j].Cells[colonna]);
                                    trovatoQualcosa = true;
                                }
                            }
                        }
                    }
                }

                if (trovatoQualcosa)
                {
                    celleTrovate[posizioneTrovata].Selected = true;
                    dg.FirstDisplayedScrollingColumnIndex = celleTrovate[posizioneTrovata].ColumnIndex;
                    dg.FirstDisplayedCell = celleTrovate[posizioneTrovata];
                    posizioneTrovata++;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Drops the previous match list so the next search scans the grid again, then searches at
        /// once; an empty text returns true without searching.
        /// </summary>
        protected override bool cercaTxtChanged(String str)
        {
            celleTrovate = null;
            posizioneTrovata = 0;
            trovatoQualcosa = false;

            if ((str != ""))
            {
                return cercaStringa(str);
            }
            return true;
        }

        /// <summary>
        /// Builds a column context menu: Nascondi hides the column stored in its Tag and records
        /// it, and Scopri tutto shows every recorded column again.
        /// </summary>
        private ContextMenuStrip generaColMenu(DataGridViewColumn dvc)
        {
            ContextMenuStrip textMenu = new ContextMenuStrip();
            ToolStripMenuItem mnuItem = new ToolStripMenuItem();
            mnuItem.Text = "Nascondi";
            mnuItem.Tag = dvc;
            mnuItem.Click += new EventHandler(this.menuTmp_Click);
            textMenu.Items.Add(mnuItem);

            mnuItem = new ToolStripMenuItem();
            mnuItem.Text = "Scopri tutto";
            mnuItem.Tag = currentDg;
            mnuItem.Click += new EventHandler(this.menuTmpScopri_Click);
            textMenu.Items.Add(mnuItem);
            return textMenu;
        }

        /// <summary>
        /// Shows every column hidden through the menu, whichever grid it belongs to, and then
        /// empties the list.
        /// </summary>
        void menuTmpScopri_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mnu = (ToolStripMenuItem)sender;
            foreach (DataGridViewColumn dvc1 in dg_hide_cols)
            {
                dvc1.Visible = true;
            }
            dg_hide_cols.Clear();
        }

        void menuTmp_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem mnu = (ToolStripMenuItem)sender;
            ((DataGridViewColumn)mnu.Tag).Visible = false;
            dg_hide_cols.Add((DataGridViewColumn)mnu.Tag);

        }
        #endregion

        #endregion

        #region Componenti generati automaticamente
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelTabs;
        public System.Windows.Forms.TabControl TbcMain;

        /// <summary>
        /// Disposes the designer components, then lets the base form release its own.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Places the tab control, hidden at start, inside a panel that fills pnlMain, and hooks
        /// the Shown event that starts the data load.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelTabs = new System.Windows.Forms.Panel();
            this.TbcMain = new System.Windows.Forms.TabControl();
            this.pnlOp.SuspendLayout();
            this.panelTabs.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTabs
            // 
            this.panelTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTabs.BackColor = System.Drawing.SystemColors.Window;
            this.panelTabs.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTabs.Controls.Add(this.TbcMain);
            this.panelTabs.Location = new System.Drawing.Point(104, 30);
            this.panelTabs.Name = "panelTabs";
            this.panelTabs.TabIndex = 19;
            // 
            // TbcMain
            // 
            this.TbcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TbcMain.Location = new System.Drawing.Point(0, 0);
            this.TbcMain.Multiline = true;
            this.TbcMain.Name = "tbcMain";
            this.TbcMain.SelectedIndex = 0;
            this.TbcMain.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.TbcMain.TabIndex = 3;
            this.TbcMain.Visible = false;
            // 
            // FrmTabCondizioni
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.pnlMain.Controls.Add(this.panelTabs);
            this.Name = "FrmTabStat";
            this.Shown += new System.EventHandler(this.FrmTabStat_Shown);
            this.Controls.SetChildIndex(this.pnlOp, 0);
            this.pnlOp.ResumeLayout(false);
            this.panelTabs.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion

    }
}
