/*
 * Shows two sets of statistic tables as one comparison: the set whose GesData starts earlier
 * becomes prima, and the other becomes seconda. It overrides the base form's readers so their
 * results are built from the two grids. leggiTabsHeader counts the tabs to compare, leggiTabHeader
 * moves to the next matching tab and counts its merged rows, leggiIntestazioneColonne builds the
 * comparison columns, and leggiRiga emits one merged row per call. These methods share the cursors
 * tabp, tabs, rigap and rigas, plus privateNumPar and the max_val_diff cache, so they must run in
 * that order.
 */
using System;
using System.Collections.Generic;
using ZENTEFEN.WIN;
using System.Windows.Forms;
using static ZENTEFEN.zentefen;
using ZENTEFEN;
using System.Globalization;

namespace LordeLor
{
    public class FrmTabConfronto : FrmTabStat
    {
        /// <summary>
        /// Signature of fm.nuovoGraficoConfronto, which visualizzaGrafico calls on the main form's
        /// thread.
        /// </summary>
        public delegate void frmNuovoGraficoConfrontoDelegate(DataGridView dgA,DataGridView dgB, FormInfo fiA, FormInfo fiB, List<String> lstButtonSub);
        /// <summary>
        /// Indices of the current tab in prima and seconda. tabp starts at -1, only leggiTabHeader
        /// advances it, and nothing resets it.
        /// </summary>
        protected int tabp = -1, tabs = -1;
        protected Tabelle prima;
        protected Tabelle seconda;

        /// <summary>
        /// Row cursors into the earlier and later grid of the current tab. A negative value marks
        /// the side that has no row in the merged row being built.
        /// </summary>
        protected int rigap;
        protected int rigas;

        protected FormInfo infoFormPrima;
        protected FormInfo infoFormSeconda;

        /// <summary>
        /// For each earlier-grid column, the spread cached by calcolaDiff2; -1 means it is not
        /// computed yet. leggiIntestazioneColonne recreates the array for each tab.
        /// </summary>
        protected float[] max_val_diff;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Which of a and b becomes prima depends only on the DtInizio of their form infos; the
        /// Tabelle and FormInfo of one side always move together.
        /// </summary>
        public FrmTabConfronto(win_zentefen cn, Tabelle a, Tabelle b, FormMain fm, FormInfo infoFormA, FormInfo infoFormB, String stringQuery)
            : base(cn, fm, TipoProgressione.nessuna, "Confronto", "", GesData.periodi.confronto, "", "Confronto" + stringQuery)
        {
            InitializeComponent();
            // When both start dates are equal, b becomes prima.
            if (infoFormA.DataObj.DtInizio < infoFormB.DataObj.DtInizio)
            {
                prima = a;
                seconda = b;
                infoFormPrima = infoFormA;
                infoFormSeconda = infoFormB;
            }
            else
            {
                prima = b;
                seconda = a;
                infoFormPrima = infoFormB;
                infoFormSeconda = infoFormA;
            }
            btnCambiaPeriodo.Enabled = false;
            btnCambiaPeriodoNuovaF.Enabled = false;
            btnConfronto.Enabled = false;
        }

        /// <summary>
        /// Reading runs on the calling thread under a wait cursor, and fineLettura is called only
        /// after visualizzaTabellaV2 returns.
        /// </summary>
        protected override void calcolaPeriodo()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                formSetup();
                rmTab();
                visualizzaTabellaV2();
                lblInfo.Text = lblInfo.Text.Replace("Periodo", "Confronto");
                this.Cursor = Cursors.Default;
                fineLettura();
            }
            catch (System.Exception er)
            {
                MessageBox.Show("Errore di comunicazione con il server.\n\nDescrizione: " + er.Message,
                    "Errore di comunicazione", MessageBoxButtons.OK, MessageBoxIcon.Error);
                cn.RlsLock();
                errorMainClose();
                Application.ExitThread();
            }

        }

        /// <summary>
        /// Ritorna le informazioni sulle tabelle: numero tabelle, titolo tabella e query da prossima richiesta
        /// </summary>
        protected override String[] leggiTabsHeader()
        {
            string[] risultatoLetturaPacchetto;

            risultatoLetturaPacchetto = new string[4];
            int numElemConfronto = 0;
            // Counts the earlier tabs with comparison enabled that have a later tab with the same
            // title. leggiTabHeader is then called once per counted tab.
            foreach (Tabella t_A in prima)
            {
                if(((TabInfo)t_A.Tab.Tag).ConfrontoAttivo)
                    foreach (Tabella t_B in seconda)
                    {
                        if (t_A.TitoloTab == t_B.TitoloTab)
                        {
                            numElemConfronto++;
                            break;
                        }
                    }
            }


            risultatoLetturaPacchetto[0] = numElemConfronto.ToString();
            risultatoLetturaPacchetto[1] = "Confronto - " + infoFormPrima.TitleBar;
            // The later period comes first: for example, "P2 rispetto al P1" when prima has period
            // P1 and seconda has P2.
            risultatoLetturaPacchetto[2] = infoFormSeconda.Periodo + " rispetto al " + infoFormPrima.Periodo;
            risultatoLetturaPacchetto[3] = "";

            return risultatoLetturaPacchetto;
        }

        /// <summary>
        /// Returns, for the next tab to compare, the merged row count, the tab title, "0", the
        /// chart string and the three comparison sub-headings joined by "|".
        /// </summary>
        protected override String[] leggiTabHeader()
        {
            bool getNext = true;

            // Moves tabp forward until an earlier tab with comparison enabled has a later tab of
            // the same title. tabs takes the last such match in seconda, because the inner loop
            // does not stop at the first one.
            while (getNext)
            {
                tabp++;
                for (int i = 0; i < seconda.Count;i++ )
                {
                    if (prima[tabp].TitoloTab == seconda[i].TitoloTab && ((TabInfo)prima[tabp].Tab.Tag).ConfrontoAttivo)
                    {
                        tabs = i;
                        getNext = false;
                    }
                }
            }

            // Restarts the row cursor, so leggiIntestazioneColonne reads column types from the
            // first earlier row and leggiRiga starts from that row.
            rigap = 0;


            String[] risultatoLetturaPacchetto;

            risultatoLetturaPacchetto = new string[5];
            DataGridView d_g_Prima = prima[tabp].Grid;

            DataGridView d_g_Seconda = seconda[tabs].Grid;

            // Counts merged rows by matching on the first cell's value. Every earlier row counts
            // once, since both branches add one, and each later row with no earlier match adds one
            // more. Earlier A, B, C and later B, C, D give 3 + 1 = 4.
            int numRighe = 0;
            bool trovato = false;

            for (int i = 0; i < d_g_Prima.Rows.Count; i++)
            {
                trovato = false;
                for (int j = 0; j < d_g_Seconda.Rows.Count; j++)
                {
                    if (d_g_Prima.Rows[i].Cells[0].Value.ToString() == d_g_Seconda.Rows[j].Cells[0].Value.ToString())
                    {
                        numRighe++;
                        j = d_g_Seconda.Rows.Count;
                        trovato = true;
                    }
                }
                if (!trovato)
                {
                    numRighe++;
                }
            }
            for (int i = 0; i < d_g_Seconda.Rows.Count; i++)
            {
                trovato = false;
                for (int j = 0; j < d_g_Prima.Rows.Count; j++)
                {
                    if (d_g_Prima.Rows[j].Cells[0].Value.ToString() == d_g_Seconda.Rows[i].Cells[0].Value.ToString())
                    {
                        trovato = true;
                        j = d_g_Prima.Rows.Count;
                    }
                }
                if (!trovato)
                {
                    numRighe++;
                }
            }

            risultatoLetturaPacchetto[0] = numRighe.ToString();
            risultatoLetturaPacchetto[1] = prima[tabp].TitoloTab;
            risultatoLetturaPacchetto[2] = "0";
            // Takes the chart string from infoFormPrima.LstTab at tabp, so that list must be in
            // the same order as prima.
            risultatoLetturaPacchetto[3] = infoFormPrima.LstTab[tabp].stringaGrafici;
            risultatoLetturaPacchetto[4] = "Differenza percentuale|Differenza valori|Incidenza";

            return risultatoLetturaPacchetto;
        }

        private int privateNumPar;

        /// <summary>
        /// Starts with the row-heading column taken from the top-left cell. Then, for each earlier
        /// column whose header text also appears in the later grid, it adds columns by the type of
        /// that column's first-row cell. Types f and i give five columns (percentage, difference,
        /// Incidenza, earlier period, later period). Type % gives three (the column, earlier
        /// period, later period). Types c, x and g give one plain column, and any other type gives
        /// one percentage column. leggiRiga fills the same slots in the same order.
        /// </summary>
        protected override String[][] leggiIntestazioneColonne()
        {
            String[][] risultatoLetturaPacchetto;
            // Element 0 holds the type codes and element 1 the column names; both lists grow in
            // step.
            risultatoLetturaPacchetto = new string[2][];

            List<String> tipi = new List<String>();
            List<String> colNames = new List<String>();

            tipi.Add("c");
            colNames.Add(prima[tabp].Grid.TopLeftHeaderCell.Value.ToString());

            for (int i = 0; i < prima[tabp].Grid.Columns.Count; i++)
            {
                for (int j = 0; j < seconda[tabs].Grid.Columns.Count; j++)
                {
                    if (prima[tabp].Grid.Columns[i].HeaderCell.Value.ToString() == seconda[tabs].Grid.Columns[j].HeaderCell.Value.ToString())
                    {
                        tipi.Add(((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString());
                        if(((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString()=="c" ||
                            ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString()=="x" ||
                            ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString()=="%"||
                            ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString()=="g")
                        {
                            colNames.Add(prima[tabp].Grid.Columns[i].Name);
                        }
                        else
                         colNames.Add("$"+prima[tabp].Grid.Columns[i].Name.Replace("\n"," ")+"$[Differenza percentuale]$[V]");

                        if (((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "f"
                            || ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "i")
                        {
                            tipi.Add(((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString());
                            colNames.Add("$" + prima[tabp].Grid.Columns[i].Name.Replace("\n", " ") + "$[Differenza valori]$[N]");
                        }
                        if (((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "f"
                            || ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "i")
                        {
                            tipi.Add(((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString());
                            colNames.Add("$" + prima[tabp].Grid.Columns[i].Name.Replace("\n", " ") + "$[Incidenza]$[N]");
                        }
                        if (((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "f" ||
                            ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "i" || ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "%")
                        {
                            tipi.Add(((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString());
                            colNames.Add("$" + prima[tabp].Grid.Columns[i].Name.Replace("\n", " ") + "$[" + infoFormPrima.Periodo + "]$[N]");
                        }
                        if (((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "f" || 
                            ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "i" || ((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString() == "%")
                        {
                            tipi.Add(((cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag).Tipo.ToString());
                            colNames.Add("$" + prima[tabp].Grid.Columns[i].Name.Replace("\n", " ") + "$[" + infoFormSeconda.Periodo + "]$[N]");
                        }
                        // Stops at the first later column with the same header, as leggiRiga does
                        // when it looks up posColTabs.
                        j = seconda[tabs].Grid.Columns.Count;

                    }
                }
            }

            // leggiRiga sizes its result from this count, plus one slot for the level.
            privateNumPar = tipi.Count;
            risultatoLetturaPacchetto[0] = tipi.ToArray();
            risultatoLetturaPacchetto[1] = colNames.ToArray();

            // Sized by all earlier columns, matched or not, and filled with -1, so calcolaDiff2
            // computes each column's spread once per tab.
            max_val_diff = new float[prima[tabp].Grid.Columns.Count];

            for (int i = 0; i < max_val_diff.Length; i++)
            {
                max_val_diff[i] = -1;
            }

            return risultatoLetturaPacchetto;
        }

        /// <summary>
        /// Earlier rows A, B, C and later rows B, D come out in this order: A (no later row), B
        /// (paired), D (later only), then C (no later row). The third call finds that C is the last
        /// earlier row, switches to the later-only scan and returns D. The fourth call finds no
        /// later-only rows left and returns C. The number of calls matches the total from
        /// leggiTabHeader.
        /// </summary>
        protected override String[] leggiRiga()
        {

            /*
            * generazione delle stringhe di risultato lettura pacchetto. Si scrivono i dati 
            * in coppia corrispondenti delle due tabelle con i titoli delle colonne
            * devono comparire i dati di differenza fra dati come stringa 
            * (se non e possibile trovarla perche mancano dei dati si imposta il valore di stringa a "-")
            * 
            * */

            int numPar = privateNumPar;


            // Counts slots with no comparable value: columns without comparison, unparseable f or
            // i pairs, and failed % differences.
            int escludi = 0;
            DataGridView d_g_Prima = prima[tabp].Grid;

            DataGridView d_g_Seconda = seconda[tabs].Grid;

            bool trovato = false;
            // Phase one: while earlier rows remain, the current earlier row is always taken,
            // paired with the first later row of the same header text or with -1. The loop body
            // ends on its first pass.
            if (rigap >= 0)
            {
                for (int i = rigap; i < d_g_Prima.Rows.Count; i++)
                {
                    trovato = false;
                    for (int j = 0; j < d_g_Seconda.Rows.Count; j++)
                    {
                        if (d_g_Prima.Rows[i].HeaderCell.Value.ToString() == d_g_Seconda.Rows[j].HeaderCell.Value.ToString())
                        {
                            rigap = i;
                            rigas = j;
                            j = d_g_Seconda.Rows.Count;
                            i = d_g_Prima.Rows.Count;
                            trovato = true;
                        }
                    }
                    if (!trovato)
                    {
                        rigap = i;
                        rigas = -1;
                        i = d_g_Prima.Rows.Count;
                    }
                    // Reaching the last earlier row pushes rigap to the row count, which switches
                    // to the later-only rows in this same call; the last earlier row comes after
                    // them, below.
                    if (rigap == d_g_Prima.Rows.Count - 1)
                    {
                        rigap++;
                        rigas = 0;
                    }
                }
            }

            // Phase two covers two cases: the earlier rows are used up (rigap equals the row
            // count), or the current row is later-only (rigap is negative). It scans the later
            // grid from rigas for the next row whose header text is missing from the earlier grid
            // and makes it the current row, with rigap set to -1.
            if (rigap == d_g_Prima.Rows.Count || rigap < 0)
            {
                if (rigap == d_g_Prima.Rows.Count && rigap == -1)
                {
                    rigap = d_g_Prima.Rows.Count - 1;
                    rigas = d_g_Seconda.Rows.Count - 1;
                }
                else
                {
                    if (rigap == d_g_Prima.Rows.Count)
                    {
                        rigas = 0;
                    }
                    // count ends at 0 when every remaining later row also exists in the earlier
                    // table. The last earlier row is then paired with its own later row, or -1.
                    int count = d_g_Seconda.Rows.Count-rigas;
                    for (int i = rigas; i < d_g_Seconda.Rows.Count; i++)
                    {
                        trovato = false;
                        for (int j = 0; j < d_g_Prima.Rows.Count; j++)
                        {
                            if (d_g_Prima.Rows[j].HeaderCell.Value.ToString() == d_g_Seconda.Rows[i].HeaderCell.Value.ToString())
                            {
                                trovato = true;
                                count--;
                                j = d_g_Prima.Rows.Count;
                            }
                        }
                        if (!trovato)
                        {
                            rigas = i;
                            rigap = -1;
                            i = d_g_Seconda.Rows.Count;
                        }
                    }
                    if (count == 0)
                    {
                        rigap = d_g_Prima.Rows.Count - 1;
                        rigas = -1;
                        for (int j = 0; j < d_g_Seconda.Rows.Count; j++)
                            if (d_g_Prima.Rows[rigap].HeaderCell.Value.ToString() == d_g_Seconda.Rows[j].HeaderCell.Value.ToString())
                                rigas = j;
                    }

                }
            }

            String[] risultatoLetturaPacchetto;
            risultatoLetturaPacchetto = new string[numPar+1];
            // Slot 0 is the row's level, taken as an integer from the header cell's data of
            // whichever side holds the row.
            if (rigap < 0)
                risultatoLetturaPacchetto[0] = ((int)((cellData)seconda[tabs].Grid.Rows[rigas].HeaderCell.Tag).Livello).ToString();
            else
            risultatoLetturaPacchetto[0] = ((int)((cellData)prima[tabp].Grid.Rows[rigap].HeaderCell.Tag).Livello).ToString();

            float valore_seconda = 0;
            bool valido = true;
            cellData dati_grafico_Prima = null;
            cellData dati_grafico_Seconda = null;
            int aggiungi = 0;
            // Column -1 stands for the row header, which matches the first heading column. Each
            // other column is handled only if leggiIntestazioneColonne also emitted it, and
            // aggiungi tracks the slot so values line up with those headings.
            for (int i = -1; i < prima[tabp].Grid.Columns.Count; i++)
            {
                int posColTabs = -1;
                cellData c;
                

                // The cell data, and with it the type and the Confronto flag, come from the
                // earlier row, or from the later row when there is no earlier one.
                if (i != -1)
                {
                    if (rigap < 0)
                        c = (cellData)seconda[tabs].Grid.Rows[rigas].Cells[i].Tag;
                    else
                        c = (cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag;
                }
                else
                {
                    if (rigap < 0)
                        c = (cellData)seconda[tabs].Grid.Rows[rigas].HeaderCell.Tag;
                    else
                        c = (cellData)prima[tabp].Grid.Rows[rigap].HeaderCell.Tag;
                }
                
                 
                if (c.Confronto)
                {
                   
                    String valore_prima;
                    String valore_seconda_str;
                    float valore_num_prima;
                    float incidenza = 0;
                    valido = true;
                    // A missing side counts as 0, and so does a cell that shows "-".
                    if (rigap < 0)
                    {
                        valore_prima = "0"; 
                        valore_num_prima = 0;
                    }
                    else
                    {
                        if (i != -1)
                        {
                            dati_grafico_Prima = (cellData)prima[tabp].Grid.Rows[rigap].Cells[i].Tag;
                            valore_prima = prima[tabp].Grid.Rows[rigap].Cells[i].Value.ToString();
                        }
                        else
                            valore_prima = prima[tabp].Grid.Rows[rigap].HeaderCell.Value.ToString();
                        if (valore_prima.Trim() == "-")
                        {
                            valore_prima = "0";
                        }
                        // Removes dots as thousands separators and turns the comma into the
                        // current culture's decimal separator. For example, "1.234,5" becomes
                        // "1234,5", then "1234.5" in a dot-decimal culture, which parses as
                        // 1234.5. Any text that still fails to parse sets valido to false.
                        if (!float.TryParse(valore_prima.Replace(".", "").Replace(',', (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray())[0]), out valore_num_prima))
                        {
                            valido = false;
                        }
                    }

                    if (i != -1)
                    {
                        for (int j = 0; j < seconda[tabs].Grid.Columns.Count; j++)
                        {
                            if (prima[tabp].Grid.Columns[i].HeaderCell.Value.ToString() == seconda[tabs].Grid.Columns[j].HeaderCell.Value.ToString())
                            {
                                posColTabs = j;
                                j = seconda[tabs].Grid.Columns.Count;
                            }
                        }
                        // A column with no same-header later column produces no slot. The continue
                        // also skips aggiungi++, so later slots keep their places.
                        if (posColTabs == -1)
                            continue;
                        else
                        {
                            // With no later row, the later value is 0 and no chart data is taken
                            // for that side.
                            if (rigas < 0)
                            {
                                valore_seconda = 0;
                                valore_seconda_str = "0";
                                incidenza = 0;
                                dati_grafico_Seconda = null;
                            }
                            else
                            {
                                valore_seconda_str = seconda[tabs].Grid.Rows[rigas].Cells[posColTabs].Value.ToString();
                                
                                dati_grafico_Seconda = (cellData)seconda[tabs].Grid.Rows[rigas].Cells[posColTabs].Tag;
                                if (valore_seconda_str.Trim() == "-")
                                {
                                    valore_seconda_str = "0";
                                }
                                if (!float.TryParse(valore_seconda_str.Replace(".", "").Replace(',', (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray())[0]), out valore_seconda))
                                {
                                    valido = false;
                                }
                            }
                        }
                    }
                    else
                        if (rigas < 0)
                        {
                            valore_seconda = 0;
                            

                            valore_seconda_str = "0";
                        }
                        else
                        {
                            // For the row header, the later value is the later row's header text.
                            valore_seconda_str = seconda[tabs].Grid.Rows[rigas].HeaderCell.Value.ToString();

                            if (valore_seconda_str.Trim() == "-")
                            {
                                valore_seconda_str = "0";
                            }
                            if (!float.TryParse(valore_seconda_str.Replace(".", "").Replace(',', (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray())[0]), out valore_seconda))
                            {
                                valido = false;
                            }
                        }
                   
                        // Runs for every non-header column that has a later match, after the
                        // if/else above, whether or not either row is missing.
                        if (i != -1)
                        {
                            incidenza = calcolaDiff2(d_g_Prima, d_g_Seconda, i, posColTabs);
                        }
                    // Each case writes slots from aggiungi + 1 upward and adds to aggiungi the
                    // slots it used beyond the first, because the loop end adds one more.
                    switch (c.Tipo)
                    {
                        case 'c':
                            if (rigap < 0)
                                risultatoLetturaPacchetto[aggiungi + 1] = valore_seconda_str;
                            else
                                risultatoLetturaPacchetto[aggiungi + 1] = valore_prima;
                            break;
                        // Joins both sides' chart data with "#", using 0 for a side that has no
                        // chart data.
                        case 'g':
                            {
                                if (dati_grafico_Prima != null && dati_grafico_Seconda != null)
                                    risultatoLetturaPacchetto[aggiungi + 1] = 
                                        dati_grafico_Prima.dati_graf+"#"+dati_grafico_Seconda.dati_graf;
                                else if (dati_grafico_Prima != null)
                                    risultatoLetturaPacchetto[aggiungi + 1] =
                                    dati_grafico_Prima.dati_graf + "#0";
                                else if (dati_grafico_Seconda != null)
                                    risultatoLetturaPacchetto[aggiungi + 1] =
                                    "0#"+dati_grafico_Seconda.dati_graf;
                                else
                                    risultatoLetturaPacchetto[aggiungi + 1] =
                                    "0#0";
                                break;
                            }
                        case 'f':
                        case 'i':
                            // Example with earlier 200, later 250 and a spread of 100. Slot 1 is
                            // 250 / 200 * 100 - 100 = 25.00%. Slot 2 is the difference, 50.00 (or
                            // 50 for type i). Slot 3 is 50 / 100 * 100 = 50.00%, except when
                            // either cursor is on its grid's last row, where it repeats the 25.00%
                            // change. Slots 4 and 5 hold the earlier and later text.
                            if (valido)
                            {
                                risultatoLetturaPacchetto[aggiungi + 5] = valore_seconda_str;
                                risultatoLetturaPacchetto[aggiungi + 4] = valore_prima;
                                double percent;
                                if (rigap == d_g_Prima.Rows.Count - 1 || rigas == d_g_Seconda.Rows.Count - 1)
                                {
                                    percent = ((double)valore_seconda) / ((double)valore_num_prima) * 100 - 100;
                                    // 0 / 0 gives NaN, which is shown as 0.00%. A nonzero value
                                    // over 0 gives infinity, which is shown as "-", for example 0
                                    // -> 5.
                                    if (double.IsNaN(percent))
                                        percent = 0;
                                    if (double.IsInfinity(percent))
                                        risultatoLetturaPacchetto[aggiungi + 3] = "@-[" + valore_prima + " -> " + valore_seconda_str + "]";
                                    else
                                        risultatoLetturaPacchetto[aggiungi + 3] = "@" + percent.ToString("0.00") + "%[" + valore_prima + " -> " + valore_seconda_str + "]";
                                }
                                else
                                {
                                    // Here slot 3 scales the change by the column's spread from
                                    // calcolaDiff2, not by the earlier value.
                                    percent = ((double)(valore_seconda - valore_num_prima)) / incidenza * 100;
                                    if (double.IsNaN(percent))
                                        percent = 0;
                                    if (double.IsInfinity(percent))
                                        risultatoLetturaPacchetto[aggiungi + 3] = "@-[" + valore_prima + " -> " + valore_seconda_str + "]";
                                    else
                                        risultatoLetturaPacchetto[aggiungi + 3] = "@" + percent.ToString("0.00") + "%[" + valore_prima + " -> " + valore_seconda_str + "]";
                                }
                                risultatoLetturaPacchetto[aggiungi + 2] = "@"+(valore_seconda-valore_num_prima).ToString(c.Tipo=='i'?"0":"0.00") + "[" + valore_prima + " -> " + valore_seconda_str + "]";
                                
                                // Slot 1 shows "-" when the row exists on one side only.
                                if (rigap < 0 || rigas < 0)
                                    risultatoLetturaPacchetto[aggiungi + 1] = "@-[" + valore_prima + " -> " + valore_seconda_str + "]";
                                else
                                {
                                    percent = ((double)valore_seconda) / ((double)valore_num_prima) * 100 - 100;
                                    if (double.IsNaN(percent))
                                        percent = 0;
                                    if (double.IsInfinity(percent))
                                        risultatoLetturaPacchetto[aggiungi + 1] = "@-[" + valore_prima + " -> " + valore_seconda_str + "]";
                                    else
                                        risultatoLetturaPacchetto[aggiungi + 1] = "@" + percent.ToString("0.00") + "%[" + valore_prima + " -> " + valore_seconda_str + "]";
                                }
                                aggiungi += 4;
                            }
                            else
                            {
                                // Unparseable values fill all five slots with "-" and count once
                                // in escludi.
                                risultatoLetturaPacchetto[aggiungi + 1] = "@-[" + valore_prima + " -> " + valore_seconda_str + "]";
                                risultatoLetturaPacchetto[aggiungi + 2] = "@-[" + valore_prima + " -> " + valore_seconda_str + "]";
                                risultatoLetturaPacchetto[aggiungi + 3] = "@-[" + valore_prima + " -> " + valore_seconda_str + "]";
                                risultatoLetturaPacchetto[aggiungi + 4] = "@-[" + valore_prima + " -> " + valore_seconda_str + "]";
                                risultatoLetturaPacchetto[aggiungi + 5] = "@-[" + valore_prima + " -> " + valore_seconda_str + "]";
                                aggiungi += 4;
                                escludi++;
                            }
                            break;
                        case '%':
                            // Percentage values are subtracted after removing the % sign: for
                            // example, "12%" to "15%" gives 3.00. A conversion failure falls to
                            // the catch and shows "-".
                            risultatoLetturaPacchetto[aggiungi + 3] = valore_seconda_str;
                            risultatoLetturaPacchetto[aggiungi + 2] = valore_prima;
                            try
                            {
                                if (valore_prima != "-" && valore_seconda_str != "-")
                                {
                                    risultatoLetturaPacchetto[aggiungi + 1] = "@" + (System.Convert.ToSingle(valore_seconda_str.Replace("%", "")) - System.Convert.ToSingle(valore_prima.Replace("%", ""))).ToString("0.00") + "[" + valore_prima + " -> " + valore_seconda_str + "]";
                                }
                                else
                                {
                                    risultatoLetturaPacchetto[aggiungi + 1] = "@-[" + valore_prima + " -> " + valore_seconda_str + "]";
                                    escludi++;
                                }
                            }
                            catch
                            {
                                risultatoLetturaPacchetto[aggiungi + 1] = "@-[" + valore_prima + " -> " + valore_seconda_str + "]";
                                escludi++;
                            }
                            aggiungi += 2;
                            break;
                        default:
                            if (rigap < 0)
                                risultatoLetturaPacchetto[aggiungi + 1] = valore_seconda_str;
                            else
                                risultatoLetturaPacchetto[aggiungi + 1] = valore_prima;
                            break;
                    }
                }
                else
                {
                    risultatoLetturaPacchetto[aggiungi + 1] = " - ";
                    escludi++;
                }
                aggiungi++;
            }

            // Advances the cursor of the side the row came from; the next call repositions from
            // there.
            if (rigap < 0)
                rigas++;
            else
                rigap++;

            
            // With privateNumPar at 6, the result has 7 slots, so an empty array is returned once
            // escludi reaches 3.
            if (escludi == risultatoLetturaPacchetto.Length - 4)
            {
                return new String[]{};
            }

            return risultatoLetturaPacchetto;
        }

        /// <summary>
        /// Returns the spread of later-minus-earlier differences for one column. It uses earlier
        /// rows matched to their first later row by first-cell value, and only pairs where both
        /// cells parse as numbers. Because max starts at 0, differences 5, -3, 2 give 5 - (-3) = 8,
        /// all-negative -2, -7 give 0 - (-7) = 7, and no pairs give 0. The result is cached in
        /// max_val_diff by earlier column index.
        /// </summary>
        protected float calcolaDiff2(DataGridView p, DataGridView s, int col_tabp, int col_tabs)
        {
            if(max_val_diff[col_tabp] < 0)
            {
                List<float> diffs = new List<float>();
                for(int i=0;i<p.Rows.Count;i++)
                    for (int j = 0; j < s.Rows.Count; j++)
                    {
                        float f_p,f_s;
                        if (p.Rows[i].Cells[0].Value.ToString() == s.Rows[j].Cells[0].Value.ToString())
                        {
                            if (float.TryParse(p.Rows[i].Cells[col_tabp].Value.ToString().Replace(".", "").Replace(',', (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray())[0]), out f_p) && 
                                float.TryParse(s.Rows[j].Cells[col_tabs].Value.ToString().Replace(".", "").Replace(',', (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.ToCharArray())[0]),out f_s) )
                            {
                                diffs.Add(f_s - f_p);
                            }
                            j = s.Rows.Count;
                        }
                    }
                float max = 0, min;
                foreach (float el in diffs)
                {
                    if (el > max)
                        max = el;
                }
                min = max;
                foreach (float el in diffs)
                {
                    if (el < min)
                        min = el;
                }
                max_val_diff[col_tabp] = max - min;
            }
            return max_val_diff[col_tabp];
        }

        /// <summary>
        /// Finds both grids for the selected tab by title and asks the main form to open the
        /// comparison chart. An error is shown in a message, and no chart opens.
        /// </summary>
        protected override void visualizzaGrafico()
        {
            try
            {
                frmNuovoGraficoConfrontoDelegate d = new frmNuovoGraficoConfrontoDelegate(fm.nuovoGraficoConfronto);
                // The selected tab's text is the title used to find both tables and both
                // single-tab form infos.
                String titoloTab = TbcMain.SelectedTab.Text;
                int pos_tabella_prima = 0;
                int pos_tabella_seconda = 0;
                // If no table has the selected title, the index stays 0 and the first table is
                // used.
                for (int c = 0; c < prima.Count; c++)
                {
                    if (prima[c].TitoloTab == titoloTab)
                    {
                        pos_tabella_prima = c;
                        break;
                    }
                }
                for (int c = 0; c < seconda.Count; c++)
                {
                    if (seconda[c].TitoloTab == titoloTab)
                    {
                        pos_tabella_seconda = c;
                        break;
                    }
                }

                // GenSingoloFormInfo returns null when that form info has no tab with this title.
                fm.Invoke(d, new object[] { prima[pos_tabella_prima].Grid, seconda[pos_tabella_seconda].Grid, 
                    infoFormPrima.GenSingoloFormInfo(titoloTab),
                    infoFormSeconda.GenSingoloFormInfo(titoloTab),
                lstButtonSubStr });
            }
            catch (System.Exception er)
            {
                MessageBox.Show("Impossibile aprire il grafico del confronto.\n\nDescrizione: " + er.Message,
                    "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Disposes the components container created by InitializeComponent, then lets the base
        /// form dispose the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
