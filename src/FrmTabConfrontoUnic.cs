/*
 * Prints a side-by-side comparison of two periods' statistic tables, as a variant of
 * FrmTabStatUnic with its period and comparison buttons disabled. The constructor makes the form
 * with the earlier start date the first period. The reader overrides share state and must run in
 * order: leggiTabHeader selects the next comparable table, its two grids and its tabp and tabs
 * indexes, and resets rigap; leggiIntestazioneColonne builds the column codes from them and sets
 * privateNumPar and the max_val_diff cache; leggiRiga then returns one merged row per call. Rows
 * are paired by the text of their first cell, and columns by header text within the table's title.
 * Numeric cells become a percentage change, a value difference, an incidence against the column
 * spread from calcolaDiff2, and the two raw values.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZedGraph;
using System.Globalization;

namespace LordeLor
{
    public class FrmTabConfrontoUnic : LordeLor.FrmTabStatUnic
    {
        /// <summary>
        /// The first-period and second-period grids of the table being printed. leggiTabHeader
        /// picks them from each FormInfo's dg_hash by the table's group, and the column and row
        /// readers index them until the next table is chosen.
        /// </summary>
        private DataGridView dg_a;
        private DataGridView dg_b;

        /// <summary>
        /// Set in the constructor so that prima holds the table whose form has the earlier start
        /// date and seconda holds the other one.
        /// </summary>
        protected ZENTEFEN.WIN.Tabelle prima;
        protected ZENTEFEN.WIN.Tabelle seconda;

        /// <summary>
        /// Indexes into the two LstTab lists for the current table. tabp starts at -1 so that the
        /// first leggiTabHeader call examines entry 0, and tabs keeps the matching position found
        /// in the second list.
        /// </summary>
        protected int tabp = -1;          //contatore progressivo delle tabelle della form prima
        protected int tabs = -1;          //contatore delle tabelle della form seconda

        /// <summary>
        /// Row cursors for leggiRiga. rigap -1 marks a row that exists only in the second grid, and
        /// rigas -1 marks a row that exists only in the first. After a row is emitted, the cursor
        /// that was in use is advanced.
        /// </summary>
        protected int rigap = 0;          //indice di riga della form prima
        protected int rigas = 0;          //indice di riga della form seconda

        /// <summary>
        /// Period descriptions ordered the same way as prima and seconda. Their LstTab, dg_hash,
        /// Periodo and TitleBar feed every header and row.
        /// </summary>
        protected FormInfo infoFormPrima;
        protected FormInfo infoFormSeconda;

        /// <summary>
        /// Per-column cache of the spread of second-minus-first differences, indexed by dg_a column
        /// position. leggiIntestazioneColonne refills it with -1 for each table, meaning not yet
        /// computed.
        /// </summary>
        protected float[] max_val_diff;

        /// <summary>
        /// Number of column type codes produced by leggiIntestazioneColonne, including the leading
        /// row-header entry. leggiRiga sizes each row from it.
        /// </summary>
        private int privateNumPar;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The base form is built with no progression and the caption "Confronto". Which of a and b
        /// is the first period is decided from the start dates, not from the order of the
        /// arguments.
        /// </summary>
        public FrmTabConfrontoUnic(ZENTEFEN.WIN.win_zentefen cn, ZENTEFEN.WIN.Tabelle a,
            ZENTEFEN.WIN.Tabelle b, FormMain fm, FormInfo infoFormA,
            FormInfo infoFormB, string stringQuery) : 
            base(cn, fm, ZENTEFEN.zentefen.TipoProgressione.nessuna, "Confronto", "",
            ZENTEFEN.GesData.periodi.NuovaProgressione, "", "Confronto" + stringQuery)
        {
            InitializeComponent();

            // The test is strictly earlier. When both start dates are equal, the else branch runs
            // and B becomes the first period.
            if (infoFormA.DataObj.DtInizio < infoFormB.DataObj.DtInizio )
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

            //rimuovo le funzionalita non supportate nel confronto
            btnCambiaPeriodo.Enabled = false;
            btnCambiaPeriodoNuovaF.Enabled = false;
            btnConfronto.Enabled = false;


        }

        /// <summary>
        /// Replaces the base period calculation. After the setup, tab removal and table build
        /// steps, the info label's current text has "Periodo" swapped for "Confronto".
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
            catch (Exception ecc)
            {
                // Any exception is treated as fatal. The message shows only ecc.Message, the
                // connection lock is released, errorMainClose runs, and Application.ExitThread
                // ends this thread's message loop.
                MessageBox.Show("Errore di comunicazione con il server.\n\nDescrizione: " + ecc.Message, "Errore di comunicazione", MessageBoxButtons.OK, MessageBoxIcon.Error);
                cn.RlsLock();
                errorMainClose();
                Application.ExitThread();
            }
        }

        #region parti di costruzione della struttura della stampa
        /// <summary>
        /// Returns four strings: the number of tables to print, a title built from the first form's
        /// title bar, a caption naming the second period against the first, and an empty field. A
        /// first-form table counts only when ConfrontoAttivo is set and a partner exists. For
        /// example, three active tables with one absent from the second form give "2".
        /// </summary>
        protected override string[] leggiTabsHeader()
        {
            string[] tabsHeader = new string[4];

            int iTab = 0;
            foreach (ZENTEFEN.WIN.TabInfo ti_prima in infoFormPrima.LstTab)
            {
                if (ti_prima.ConfrontoAttivo)
                {
                    foreach (ZENTEFEN.WIN.TabInfo ti_seconda in infoFormSeconda.LstTab)
                    {
                        // Counted once per table of the first form, with the same title and
                        // group that leggiTabHeader looks for.
                        if (ti_prima.TitoloTab == ti_seconda.TitoloTab && ti_prima.tab_appartenenza == ti_seconda.tab_appartenenza)
                        {
                            iTab++;
                            break;
                        }
                    }
                }
            }

            tabsHeader[0] = iTab.ToString();
            tabsHeader[1] = "Confronto - " + infoFormPrima.TitleBar;
            tabsHeader[2] = infoFormSeconda.Periodo + " rispetto al " + infoFormPrima.Periodo;
            tabsHeader[3] = "";

            return tabsHeader;
        }

        /// <summary>
        /// Moves tabp to the next comparable table and returns six strings: union row count, title,
        /// a fixed "0", the chart string, the three pipe-separated comparison labels, and the
        /// group. The while loop has no other exit, so calls must not outnumber the count from
        /// leggiTabsHeader, which applies the same test; otherwise tabp runs past the end of
        /// LstTab.
        /// </summary>
        protected override string[] leggiTabHeader()
        {
            //controllo che le tabelle siano per il confronto effettivamente comparabili
            bool cerca = true;

            while (cerca)
            {
                tabp++;
                // The scan does not stop at a match, so if several second-form tables share the
                // title and group, tabs ends on the last of them.
                for (int i_seconda = 0; i_seconda < (infoFormSeconda.LstTab.Count); i_seconda++)
                {
                    if ((infoFormPrima.LstTab[tabp].TitoloTab == infoFormSeconda.LstTab[i_seconda].TitoloTab) &&
                        (infoFormPrima.LstTab[tabp].tab_appartenenza == infoFormSeconda.LstTab[i_seconda].tab_appartenenza) &&
                        infoFormPrima.LstTab[tabp].ConfrontoAttivo)
                    {
                        tabs = i_seconda;

                        cerca = false;
                    }
                }
            }
            // The grid is chosen by group, not by table. The column readers later keep only the
            // columns whose ColInfo tag carries this table's title.
            dg_a = infoFormPrima.dg_hash[infoFormPrima.LstTab[tabp].tab_appartenenza];
            dg_b = infoFormSeconda.dg_hash[infoFormSeconda.LstTab[tabs].tab_appartenenza];

            // Row output restarts at the first row of the first grid for each table. rigas needs
            // no reset because leggiRiga always sets it when rigap is 0 or more.
            rigap = 0;

            string[] pag = new string[6];

            ZENTEFEN.WIN.TabInfo ti_prima = infoFormPrima.LstTab[tabp];

            // Every row of the first grid is counted once, matched or not, and then each
            // second-grid row whose Cells[0] text is absent from the first is added. For example,
            // keys X, Y, T against Y, W, T give 3 + 1 = 4, the number of rows leggiRiga emits for
            // this table.
            int countRigheUnione = 0;
            
            //righe dg_a ci sono in dg_b (per non contarle due volte)
            bool trovata = false;
            for (int a = 0; a < dg_a.Rows.Count; a++)
            {
                trovata = false;
                for (int b = 0; b < dg_b.Rows.Count; b++)
                    if (dg_a.Rows[a].Cells[0].Value.ToString() == dg_b.Rows[b].Cells[0].Value.ToString())
                    {
                            countRigheUnione++;
                            // Setting b to the count ends the inner scan at the first match.
                            b = dg_b.Rows.Count;
                            trovata = true;
                    }
                if (!trovata)
                    countRigheUnione++;
            }

            //righe dg_b che non ci sono in dg_a
            for (int b = 0; b < dg_b.Rows.Count; b++)
            {
                trovata = false;
                for (int a = 0; a < dg_a.Rows.Count; a++)
                    if (dg_a.Rows[a].Cells[0].Value.ToString() == dg_b.Rows[b].Cells[0].Value.ToString())
                    {
                        trovata = true;
                        a = dg_a.Rows.Count;
                    }
                if (!trovata)
                    countRigheUnione++;
            }

            pag[0] = countRigheUnione.ToString();
            pag[1] = ti_prima.TitoloTab;
            pag[2] = "0";
            pag[3] = ti_prima.stringaGrafici;
            // These three labels name the derived columns that leggiIntestazioneColonne adds for
            // each 'f' or 'i' column.
            pag[4] = "Differenza percentuale|Differenza valori|Incidenza";
            pag[5] = ti_prima.tab_appartenenza;

            return pag;
        }

        /// <summary>
        /// Returns two parallel arrays: type codes and headings. After the row-header entry, each
        /// first-grid column tagged for this table that has a same-titled second-grid column adds
        /// entries by its cell type in row rigap (row 0, so the first grid needs a row): 'f' and
        /// 'i' add five entries, '%' adds three, and any other type adds one. For example, columns
        /// of types c, f and % give 1 + 1 + 5 + 3 = 10 codes.
        /// </summary>
        protected override string[][] leggiIntestazioneColonne()
        {
            int colonneComuni = 0;

            //leggo quante colonne ci sono in comune
            for (int a = 0; a < dg_a.Columns.Count; a++)
            {
                ZENTEFEN.WIN.ColInfo c1 = (ZENTEFEN.WIN.ColInfo)dg_a.Columns[a].Tag;
                if (c1 != null && c1.TitoloTab == infoFormPrima.LstTab[tabp].TitoloTab)
                {
                    for (int b = 0; b < dg_b.Columns.Count; b++)
                    {
                        ZENTEFEN.WIN.ColInfo c2 = (ZENTEFEN.WIN.ColInfo)dg_b.Columns[b].Tag;
                        if (c2 != null && c2.TitoloTab == infoFormSeconda.LstTab[tabs].TitoloTab && dg_a.Columns[a].HeaderCell.Value.ToString() == dg_b.Columns[b].HeaderCell.Value.ToString())
                        {
                            colonneComuni++;
                            b = dg_b.Columns.Count;
                        }
                    }
                }
            }


            string[][] header  = new string[2][];
            List<string> cols = new List<string>();
            List<string> head = new List<string>();

            cols.Add("c");
            head.Add(dg_a.TopLeftHeaderCell.Value.ToString());

            //controllo delle colonne
            for (int a = 0; a < dg_a.Columns.Count; a++)
            {
                ZENTEFEN.WIN.ColInfo c1 = (ZENTEFEN.WIN.ColInfo)dg_a.Columns[a].Tag;
                if (c1 != null && c1.TitoloTab == infoFormPrima.LstTab[tabp].TitoloTab) //controllo che non sia il tag della tabella ma della colonna
                {
                    for (int b = 0; b < dg_b.Columns.Count; b++)
                    {
                        ZENTEFEN.WIN.ColInfo c2 = (ZENTEFEN.WIN.ColInfo)dg_b.Columns[b].Tag;
                        if (c2 != null && c2.TitoloTab == infoFormSeconda.LstTab[tabs].TitoloTab && c1.TitoloTab == c2.TitoloTab && dg_a.Columns[a].HeaderCell.Value.ToString() == dg_b.Columns[b].HeaderCell.Value.ToString())
                        {
                              cols.Add(((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString());


                              // Headings use the form "$name$[label]$[flag]", with newlines in the
                              // name turned into spaces. 'c', 'x', '%' and 'g' keep the bare
                              // column name; every other type is labelled as the percentage
                              // difference.
                              if (((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString() != "c" && ((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString() != "x" && ((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString() != "%" && ((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString() != "g")
                                  head.Add("$" + dg_a.Columns[a].Name.Replace("\n", " ") + "$[" + "Differenza percentuale" + "]$[V]");
                              else
                                  head.Add(dg_a.Columns[a].Name);

                              #region calcolo colonne differenza valori e differenza percentuale
                              // For 'f' and 'i' the entry order is percentage difference, value
                              // difference, incidence, first period, second period. leggiRiga
                              // fills its slots in this same order.
                              if (((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString() == "f" || ((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString() == "i")
                              {
                                  cols.Add(((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString());
                                  head.Add("$" + dg_a.Columns[a].Name.Replace("\n", " ") + "$[" + "Differenza valori" + "]$[N]");
                              }

                              if (((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString() == "f" || ((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString() == "i")
                              {
                                  cols.Add(((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString());
                                  head.Add("$" + dg_a.Columns[a].Name.Replace("\n", " ") + "$[" + "Incidenza" + "]$[N]");
                              }
                              #endregion

                              #region calcolo colonne progressione
                              // '%' columns also get the two period values but no value-difference
                              // or incidence entries, so they take three slots.
                              if (((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString() == "f" || ((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString() == "i" || ((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString() == "%")
                              {
                                  cols.Add(((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString());
                                  head.Add("$" + dg_a.Columns[a].Name.Replace("\n", " ") + "$[" + infoFormPrima.Periodo + "]$[N]");
                              }

                              if (((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString() == "f" || ((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString() == "i" || ((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString() == "%")
                              {
                                  cols.Add(((ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag).Tipo.ToString());
                                  head.Add("$" + dg_a.Columns[a].Name.Replace("\n", " ") + "$[" + infoFormSeconda.Periodo + "]$[N]");
                              }
                            #endregion

                              // Only the first matching second-grid column is used.
                              b = dg_b.Columns.Count;
                        }
                    }
                }
            }

            privateNumPar = cols.Count; //indica di quante colonne deve contare la prossima riga

            header[0] = cols.ToArray();
            header[1] = head.ToArray();

            // Sized by all first-grid columns rather than the filtered ones, because calcolaDiff2
            // indexes it by dg_a column position.
            max_val_diff = new float[dg_a.Columns.Count];
            for (int i = 0; i < max_val_diff.Length; i++)
            {
                max_val_diff[i] = -1;
            }

            return header;
        }

        /// <summary>
        /// Produces one merged row per call in this order: the rows of the first grid except its
        /// last, each paired with the second-grid row that has the same Cells[0] text or with
        /// nothing; then the second-grid rows absent from the first grid; then the last row of the
        /// first grid. Element 0 is the hierarchy level and element 1 the row heading. For example,
        /// keys X, Y, T against Y, W, T yield X-only, Y/Y, W-only and T/T over four calls.
        /// </summary>
        protected override string[] leggiRiga()
        {
            //controllo di quante colonne e' formata la riga che sto facendo
            int cont_colonne = this.privateNumPar;

            int esco_righe = 0; //se conta tutte sono tutte colonne "-"
            bool trovata;

            string[] pagina; //stringa di uscita composta da valori come la riga della prima tabella
            string val_p = "";
            string val_s;

            float val_np;
            float val_ns;

            bool possibileDiff;

            ZENTEFEN.cellData clc, clp, cls;

            int col_b;
            int ss;

            #region controllo che le righe nelle tabelle siano uguali
            // Although written as loops, this block looks only at row rigap. Both the found and
            // not-found paths push a past the end, so it either pairs rigap with a second-grid row
            // or marks it first-only with rigas -1.
            if (rigap >= 0)
            {
                for (int a = rigap; a < dg_a.Rows.Count; a++)
                {
                    trovata = false;
                    for (int s = 0; s < dg_b.Rows.Count; s++)
                    {
                        if (dg_a.Rows[a].Cells[0].Value.ToString() == dg_b.Rows[s].Cells[0].Value.ToString())
                        {

                            rigap = a;
                            rigas = s;
                            s = dg_b.Rows.Count; //esce
                            a = dg_a.Rows.Count; //esce
                            trovata = true;
                        }
                    }
                    //non e' stata trovata una riga uguale: la riga della tabella A manca sulla tabella B
                    if (!trovata)
                    {
                        rigap = a;
                        rigas = -1;
                        a = dg_a.Rows.Count; //esce
                    }

                    // Once the last row of the first grid is reached, rigap moves past the end and
                    // this same call switches to the rows that exist only in the second grid; the
                    // last row of the first grid comes after them, below.
                    if (rigap == dg_a.Rows.Count - 1)
                    {
                        rigap++;
                        rigas = 0;
                    }
                }
            }

            //se dopo le righe uguali sulla tabella p ho ancora delle righe confronto queste su S
            if (rigap == dg_a.Rows.Count || rigap < 0) // le righe sulla prima sono finite o sono state tutte completate
            {
                if (rigap == dg_a.Rows.Count && rigap == -1)
                {
                    rigap = dg_a.Rows.Count-1; //rimetto l'indice sull'ultima riga
                    rigas = dg_b.Rows.Count-1;
                }
                else
                {
                    // Coming straight from the first grid's last row, the search for second-only
                    // rows restarts at 0. When continuing after a second-only row, rigas already
                    // points past it.
                    if (rigap == dg_a.Rows.Count && rigap != -1)
                        rigas = 0;

                    // This counter starts from the rows left to scan and drops for each one that
                    // also exists in the first grid. It reaches 0 only when no second-only row
                    // remains from rigas on, which triggers the final pairing below.
                    int row_mancanti_su_p = dg_b.Rows.Count - rigas;

                    for (int b = rigas; b < dg_b.Rows.Count; b++)
                    {
                        trovata = false;

                        for (int p = 0; p < dg_a.Rows.Count; p++)
                        {
                            if (dg_a.Rows[p].Cells[0].Value.ToString() == dg_b.Rows[b].Cells[0].Value.ToString())
                            {
                                trovata = true;
                                row_mancanti_su_p--;
                                p = dg_a.Rows.Count; //esce
                            }
                        }
                        if (!trovata)
                        {
                            // The first second-only row found becomes the current row. rigap -1
                            // makes the code below read its values from the second grid.
                            rigas = b;
                            rigap = -1;
                            b = dg_b.Rows.Count; //esce
                        }
                    }

                    // If no row of the second grid is missing from the first grid, the last row of
                    // the first grid is paired with its own row of the second grid, or -1.
                    if (row_mancanti_su_p == 0)
                    {
                        rigap = dg_a.Rows.Count - 1;        //metto come indice di dg_a l'ultima riga di dg_a
                        rigas = -1;
                        // If the key appears more than once in the second grid, the last match is
                        // kept.
                        for (int s = 0; s < dg_b.Rows.Count; s++)
                            if (dg_a.Rows[rigap].Cells[0].Value.ToString() == dg_b.Rows[s].Cells[0].Value.ToString())
                                rigas = s;
                    }
                }
            }
            #endregion

            // Level and heading come from the second grid for second-only rows (rigap < 0) and
            // from the first grid otherwise.
            pagina = new string[cont_colonne + 1]; //+ 1 perche' il primo elemento e' sempre il livello delle gerarchie
            
            //livello gerarchie
            if (rigap < 0)
                pagina[0] = ((int)((ZENTEFEN.cellData)dg_b.Rows[rigas].HeaderCell.Tag).Livello).ToString();
            else
                pagina[0] = ((int)((ZENTEFEN.cellData)dg_a.Rows[rigap].HeaderCell.Tag).Livello).ToString();

            if (rigap < 0)
                pagina[1] = dg_b.Rows[rigas].HeaderCell.Value.ToString();
            else
                pagina[1] = dg_a.Rows[rigap].HeaderCell.Value.ToString();

            // clp is cleared once per row and is set only when the first grid holds the row, so
            // 'g' cells on second-only rows get 0 for the first period.
            val_ns = 0;
            
            possibileDiff = true;

            cls = null;
            clp = null;

            // cont_pagina points one before the next free slot. Each case writes from cont_pagina
            // + 1, and the final increment plus any extra += 4 or += 2 advances it by that type's
            // slot count: five for 'f' and 'i', three for '%', one otherwise.
            int cont_pagina = 1;
            //controllo delle colonne
            //fra le colonne di dg_a test ci sono colonne che non sono presenti in dg_b test?

            for (int a = -1; a < dg_a.Columns.Count; a++)
            {
                ZENTEFEN.WIN.ColInfo c1;
                if (a != -1)
                    c1 = (ZENTEFEN.WIN.ColInfo)dg_a.Columns[a].Tag;
                else
                    c1 = null;

                // Only columns tagged with this table's title are processed. This matches the
                // filter in leggiIntestazioneColonne, so the slots line up with the header.
                if (c1 != null && c1.TitoloTab == infoFormPrima.LstTab[tabp].TitoloTab) //controllo che non sia il tag della tabella ma della colonna
                {
                    col_b = -1;
                    if (a != -1)
                    {
                        //cerco in dg_b le colonne corrispondenti a dg_a
                        if (rigap < 0)
                        {
                            // For a second-only row, the cell descriptor clc comes from the
                            // matching second-grid column, because the first grid has no such row.
                            for (int b = 0; b < dg_b.Columns.Count; b++)
                            {
                                ZENTEFEN.WIN.ColInfo c2 = (ZENTEFEN.WIN.ColInfo)dg_b.Columns[b].Tag;
                                if (c2 != null && c2.TitoloTab == infoFormSeconda.LstTab[tabs].TitoloTab && dg_a.Columns[a].HeaderCell.Value.ToString() == dg_b.Columns[b].HeaderCell.Value.ToString())
                                {
                                    col_b = b;
                                    b = dg_b.Columns.Count;
                                }
                            }
                            // A column with no counterpart in the second grid is skipped, as below.
                            if (col_b == -1)
                                continue;
                            clc = (ZENTEFEN.cellData)dg_b.Rows[rigas].Cells[col_b].Tag;
                        }
                        else
                        {
                            // Otherwise clc is the first grid's cell descriptor. Its Confronto
                            // flag decides whether the cell is compared, and its Tipo picks the
                            // case below.
                            clc = (ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag;
                        }
                    }
                    else
                    {
                        if (rigap < 0)
                            clc = (ZENTEFEN.cellData)dg_b.Rows[rigas].HeaderCell.Tag;
                        else
                            clc = (ZENTEFEN.cellData)dg_b.Rows[rigap].HeaderCell.Tag;
                    }
                    if (clc.Confronto)
                    {
                        float val_diff = 0;
                        possibileDiff = true;

                        #region primo valore
                        if (rigap < 0)
                        {
                            val_p = "0";
                            val_np = 0;
                        }
                        else
                        {
                            if (a != -1)
                            {
                                clp = (ZENTEFEN.cellData)dg_a.Rows[rigap].Cells[a].Tag;
                                val_p = dg_a.Rows[rigap].Cells[a].Value.ToString();
                            }
                            else
                            {
                                val_p = dg_a.Rows[rigap].HeaderCell.Value.ToString();
                            }

                            // A lone dash is read as zero, so a cell shown as empty still yields a
                            // difference.
                            if (val_p.Trim() == "-")
                                val_p = "0";

                            // Every '.' is removed as a thousands separator and ',' becomes the
                            // current culture's decimal separator, so "1.234,5" parses as 1234.5.
                            // Text that still fails to parse disables all derived values for this
                            // cell.
                            if (!float.TryParse(val_p.Replace(".", "").Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out val_np))
                            {
                                possibileDiff = false;
                            }
                        }
                        #endregion
                        #region secondo valore
                        if (a != -1)
                        {
                            //controllo se la colonna ha un corrispondente su dg_b
                            for (ss = 0; ss < dg_b.Columns.Count; ss++)
                            {
                                ZENTEFEN.WIN.ColInfo c2 = (ZENTEFEN.WIN.ColInfo)dg_b.Columns[ss].Tag;
                                if (c2 != null && c2.TitoloTab == infoFormSeconda.LstTab[tabs].TitoloTab && dg_a.Columns[a].HeaderCell.Value.ToString() == dg_b.Columns[ss].HeaderCell.Value.ToString())
                                {
                                    col_b = ss;
                                    ss = dg_b.Columns.Count; //esce
                                }
                            }
                            if (col_b == -1)
                            {
                                //non ci sono colonne corrispondenti in dg_b
                                continue;
                            }

                            // A first-only row is compared against zero and has no second-grid
                            // descriptor.
                            if (rigas < 0)
                            {
                                val_ns = 0;
                                val_s = "0";
                                cls = null;
                            }
                            else
                            {
                                val_s = dg_b.Rows[rigas].Cells[col_b].Value.ToString();
                                cls = (ZENTEFEN.cellData)dg_b.Rows[rigas].Cells[col_b].Tag;

                                if (val_s.Trim() == "-")
                                    val_s = "0";

                                if (!float.TryParse(val_s.Replace(".", "").Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out val_ns))
                                {
                                    possibileDiff = false;
                                }
                            }
                        }
                        else
                        {
                            if (rigas < 0)
                            {
                                val_ns = 0;
                                val_s = "0";
                            }
                            else
                            {
                                val_s = dg_b.Rows[rigas].HeaderCell.Value.ToString();

                                if (val_s.Trim() == "-")
                                    val_s = "0";

                                if (!float.TryParse(val_s.Replace(".", "").Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out val_ns))
                                {
                                    possibileDiff = false;
                                }
                            }
                        }
                        #endregion

                        if (a != -1)
                        {
                            string strp = dg_a.Rows[dg_a.Rows.Count - 1].Cells[a].Value.ToString().Replace(".", "").Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            string strs = dg_b.Rows[dg_b.Rows.Count - 1].Cells[col_b].Value.ToString().Replace(".", "").Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            // val_diff is the column's cached spread of differences. It is the
                            // denominator for incidence on rows other than the total.
                            val_diff = calcolaDiff2(dg_a, dg_b, a, col_b);
                        }

                        switch (clc.Tipo)
                        {
                            // Text cells show the value of whichever grid holds the row;
                            // second-only rows take val_s.
                            case 'c':
                                if (rigap < 0)
                                    pagina[cont_pagina + 1] = val_s;
                                else
                                    pagina[cont_pagina + 1] = val_p;
                                break;
                            case 'g':
                                // Chart cells join both periods' chart data with '#', using 0 for
                                // a side that has no descriptor.
                                if (clp != null && cls != null)
                                    pagina[cont_pagina + 1] = clp.dati_graf + "#" + cls.dati_graf;
                                else if (clp != null && cls == null)
                                    pagina[cont_pagina + 1] = clp.dati_graf + "#0";
                                else if (clp == null && cls != null)
                                    pagina[cont_pagina + 1] = "0#" + cls.dati_graf;
                                else
                                    pagina[cont_pagina + 1] = "0#0";
                                break;
                            case 'f':
                            case 'i':
                                // Each derived text is '@', then the figure, then "[first ->
                                // second]". Values missing on a first-only or second-only row were
                                // set to "0" above.
                                if (possibileDiff)
                                {
                                    //diff percentuale
                                    pagina[cont_pagina + 5] = val_s;
                                    pagina[cont_pagina + 4] = val_p;

                                    //incidenza: sulla riga del totale variazione percentuale, altrimenti rispetto al range della colonna
                                    double incidenza;
                                    // On the total row (level 0, wherever a sorted grid has put
                                    // it), incidence is the percentage change. On other rows it is
                                    // the difference as a percentage of the column spread. For
                                    // example, 200 -> 250 with a spread of 80 gives 50/80*100 = 62.50.
                                    if (pagina[0] == ((int)ZENTEFEN.LivelloTabEnum.totale1).ToString())
                                        incidenza = (100 * val_ns / val_np) - 100;
                                    else
                                        incidenza = (val_ns - val_np) / val_diff * 100;
                                    pagina[cont_pagina + 3] = formattaPercentuale(incidenza, val_p, val_s);

                                    // The value difference is second minus first, with no decimals
                                    // for 'i' and two for 'f'. For example, 200 and 250 give
                                    // "@50[200 -> 250]" for 'i'.
                                    pagina[cont_pagina + 2] = "@" + (val_ns - val_np).ToString(clc.Tipo == 'i' ? "0" : "0.00") + "[" + val_p + " -> " + val_s + "]";

                                    // The percentage change is shown only when both grids have the
                                    // row. For 200 -> 250 it is (100 * 250 / 200) - 100 = 25,
                                    // printed with two decimals. A zero first value makes it
                                    // infinite, and formattaPercentuale then prints a dash.
                                    if (rigap < 0 || rigas < 0)
                                        pagina[cont_pagina + 1] = "@-[" + val_p + " -> " + val_s + "]";
                                    else
                                        pagina[cont_pagina + 1] = formattaPercentuale((100 * val_ns / val_np) - 100, val_p, val_s);


                                    cont_pagina += 4;
                                }
                                else
                                {
                                    // When either value fails to parse, all five slots show a dash
                                    // with the raw texts, and the cell adds one to esco_righe.
                                    pagina[cont_pagina + 1] = "@-[" + val_p + " -> " + val_s + "]";
                                    pagina[cont_pagina + 2] = "@-[" + val_p + " -> " + val_s + "]";
                                    pagina[cont_pagina + 3] = "@-[" + val_p + " -> " + val_s + "]";
                                    pagina[cont_pagina + 4] = "@-[" + val_p + " -> " + val_s + "]";
                                    pagina[cont_pagina + 5] = "@-[" + val_p + " -> " + val_s + "]";
                                    cont_pagina += 4;
                                    esco_righe++;
                                }

                                break;
                            case '%':
                                // Percentage cells show both values, and the first slot holds the
                                // difference in points after '%' is stripped. Convert.ToSingle
                                // uses the current culture, so "12,5%" -> "15%" under ',' decimals
                                // gives 2.5 points, printed with two decimals.
                                pagina[cont_pagina + 3] = val_s;
                                pagina[cont_pagina + 2] = val_p;
                                try
                                {
                                    if (val_p != "-" && val_s != "-")
                                        pagina[cont_pagina + 1] = "@" + (Convert.ToSingle(val_s.Replace("%", "")) - Convert.ToSingle(val_p.Replace("%", ""))).ToString("0.00") + "[" + val_p + " -> " + val_s + "]";
                                    else
                                    {
                                        pagina[cont_pagina + 1] = "@-[" + val_p + " -> " + val_s + "]";
                                        esco_righe++;
                                    }
                                }
                                catch
                                {
                                    // A value that Convert.ToSingle rejects leaves a dash and
                                    // counts as unavailable.
                                    pagina[cont_pagina + 1] = "@-[" + val_p + " -> " + val_s + "]";
                                    esco_righe++;
                                }
                                cont_pagina += 2;
                                break;
                            default:
                                // Types not handled above print one value, taken from the grid
                                // that holds the row.
                                if (rigap < 0)
                                    pagina[cont_pagina + 1] = val_s;
                                else
                                    pagina[cont_pagina + 1] = val_p;
                                break;
                        }
                    }
                    else
                    {
                        // Cells whose descriptor has Confronto off take one slot with a dash and
                        // count as unavailable.
                        pagina[cont_pagina + 1] = " - ";
                        esco_righe++;
                    }
                    cont_pagina++;
                }
            }

            // Advances the cursor of the grid the row was read from, so the next call resumes
            // after it. The cursor moves even when the check below returns an empty array, so such
            // a row is dropped rather than retried.
            if (rigap < 0)
                rigas++;
            else
                rigap++;
            
            //se le righe sono tutte vuote, esco
            if ((esco_righe == pagina.Length - 4))
                return new string[0];

            return pagina;
        }

        /// <summary>
        /// Formatta un valore percentuale per la stampa del confronto
        /// </summary>
        private string formattaPercentuale(double perc, string val_p, string val_s)
        {
            // NaN comes from 0/0, for example when both values are zero, or when a row shows no
            // change in a column whose spread is zero; it is printed as 0.00%. Infinity comes from
            // a zero denominator and prints "@-" with the raw values.
            if (double.IsNaN(perc))
                perc = 0;

            if (double.IsInfinity(perc))
                return "@-[" + val_p + " -> " + val_s + "]";

            return "@" + perc.ToString("0.00") + "%[" + val_p + " -> " + val_s + "]";
        }

        #endregion

        #region attiva grafico
        /// <summary>
        /// Opens the comparison chart for the table of the current button through the main form's
        /// Invoke. Each period's grid is the one of the table's group.
        /// </summary>
        protected override void visualizzaGrafico()
        {
            //attivo la finestra grafici del frame
            try
            {
                // The delegate type is declared on FrmTabConfronto and bound to the main form's
                // nuovoGraficoConfronto. Control.Invoke runs it on the thread that owns fm and
                // waits for it to finish.
                FrmTabConfronto.frmNuovoGraficoConfrontoDelegate frmNuovoGraficoDel = new FrmTabConfronto.frmNuovoGraficoConfrontoDelegate(this.fm.nuovoGraficoConfronto);
                String nomeTabella = get_current_button().Text;
                // The current button's Tag must be a TabInfo. Its group picks the grid in each
                // form, while the button text selects the single-table FormInfo passed alongside.
                string gruppo = ((ZENTEFEN.WIN.TabInfo)get_current_button().Tag).tab_appartenenza;

                fm.Invoke(frmNuovoGraficoDel, infoFormPrima.dg_hash[gruppo], infoFormSeconda.dg_hash[gruppo], infoFormPrima.GenSingoloFormInfo(nomeTabella), infoFormSeconda.GenSingoloFormInfo(nomeTabella), lstButtonSubStr);
            }
            catch (Exception ecc)
            {
                // Failures only show a message; unlike calcolaPeriodo, this path keeps the form
                // and thread running.
                MessageBox.Show("Impossibile aprire il grafico del confronto.\n\nDescrizione: " + ecc.Message, "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

        #region calcola diff2
        /// <summary>
        /// Calcola il range di valori nella colonna di confronto
        /// </summary>
        /// <param name="p">prima tabella</param>
        /// <param name="s">seconda tabella</param>
        /// <param name="col_tabp">colonna della prima tabella</param>
        /// <param name="col_tabs">colonna della seconda tabella</param>
        protected float calcolaDiff2(DataGridView p, DataGridView s, int col_tabp, int col_tabs)
        {
            // Computed once per first-grid column and then served from max_val_diff until
            // leggiIntestazioneColonne resets the cache for the next table.
            if (max_val_diff[col_tabp] < 0)
            {
                List<float> val_diff = new List<float>();

                // Only rows present in both grids by Cells[0] text contribute, each paired with
                // its first match. Pairs with an unparsable value are left out.
                for (int i = 0; i < p.Rows.Count; i++)
                {
                    for (int j = 0; j < s.Rows.Count; j++)
                    {
                        if (p.Rows[i].Cells[0].Value.ToString() == s.Rows[j].Cells[0].Value.ToString())
                        {
                            float valp;
                            float vals;
                            if (float.TryParse(p.Rows[i].Cells[col_tabp].Value.ToString().Replace(".", "").Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out valp) && float.TryParse(s.Rows[j].Cells[col_tabs].Value.ToString().Replace(".", "").Replace(",", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out vals))
                            {
                                val_diff.Add(vals - valp);
                            }

                            j = s.Rows.Count;
                        }
                    }
                }

                // max starts at 0, so the spread always reaches zero. For example, differences 30,
                // 50 and -20 give 50 - (-20) = 70, while -5 and -2 give 0 - (-5) = 5. With no
                // usable pairs the result is 0, and it stays cached because only negative entries
                // trigger a recomputation.
                float max = 0;
                foreach (float f in val_diff)
                {
                    if (f > max) max = f;
                }

                float min = max;
                foreach (float f in val_diff)
                {
                    if (f < min) min = f;
                }

                max_val_diff[col_tabp] = max - min;
            }

            return max_val_diff[col_tabp];
        }
        #endregion

        /// <summary>
        /// Disposes the designer container only on explicit disposal, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion

    }
}
