using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ZENTEFEN.WIN;
using ZedGraph;
using Label = System.Windows.Forms.Label;

namespace LordeLor
{
    /// <summary>
    /// Form utilizzata per la generazione del grafico di confronto
    /// </summary>
    public class FormGraficoConfronto : FormGrafico
    {
        /// <summary>
        /// DataGridView del secondo confronto
        /// </summary>
        private DataGridView dg2;
        /// <summary>
        /// FormInfo del primo confronto
        /// </summary>
        private FormInfo formInfoPrimo;
        /// <summary>
        /// FormInfo del secondo confronto
        /// </summary>
        private FormInfo formInfoSecondo;
        /// <summary>
        /// Lista delle sottovoci del titolo dei grafici del secondo
        /// </summary>
        private List<string> lstSubButton;
        /// <summary>
        /// Contenitore dei componenti
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Costruttore di default
        /// </summary>
        /// <param name="cn">Wrapper per le funzioni del dll</param>
        /// <param name="fm">FormMain</param>
        /// <param name="dg">Dataset del primo confronto</param>
        /// <param name="dg2">Dataset del secondo confronto</param>
        /// <param name="fi1">FormInfo del primo confronto</param>
        /// <param name="fi2">FormInfo del secondo confronto</param>
        /// <param name="lstSubButton">Lista delle sottovoci</param>
        public FormGraficoConfronto(win_zentefen cn, FormMain fm, DataGridView dg, DataGridView dg2, FormInfo fi1, FormInfo fi2, List<string> lstSubButton)
            : base(cn, fm, dg, fi1, fi2.StringQuery)
        {
            this.lstSubButton = lstSubButton;
            this.dg2 = dg2;
            formInfoPrimo = fi1;
            formInfoSecondo = fi2;
            InitializeComponent();
            infoForm.Periodo = infoForm.Periodo + " - " + fi2.Periodo;
        }

        /// <summary>
        /// Genera i pulsanti dei grafici disponibili
        /// </summary>
        /// <param name="dg">Dataset del primo confronto</param>
        protected override void generaRdb(DataGridView dg)
        {
            try
            {
                List<GraphInfo[]> lstGraph = new List<GraphInfo[]>();
                List<string> lstString = new List<string>();
                GraphInfo[] gi = new GraphInfo[2];
                Button rdbTmp;
                int indiceSecondo;
                int ultimoPrimo = 0;
                Panel pnl = new Panel();
                pnl.Location = new Point(10, combo_tipo_grafico.Location.Y + combo_tipo_grafico.Size.Height + 15);
                pnl.Size = new Size(btnPrint.Size.Width - 2, 10);
                pnlOp.Controls.Add(pnl);

                Label lbl = new Label();
                lbl.Text = "Grafici disponibili:";
                lbl.Location = new Point(0, 2);

                pnl.Controls.Add(lbl);


                for (int i = 0; i < this.lstGraph.Count; i++)
                {
                    indiceSecondo = -1;
                    // This looks for a chart in the second period whose column header matches this
                    // first-period chart. Setting i2 to Count ends the search at the first match.
                    // indiceSecondo stays -1 when there is no match, and the second slot of the pair is
                    // then null.
                    for (int i2 = 0; i2 < formInfoSecondo.LstTab[0].lstGraph.Count; i2++)
                    {
                        if (dg.Columns[formInfoPrimo.LstTab[0].lstGraph[i].NumCol - 1].HeaderText == dg2.Columns[formInfoSecondo.LstTab[0].lstGraph[i2].NumCol - 1].HeaderText)
                        {
                            indiceSecondo = i2;
                            i2 = formInfoSecondo.LstTab[0].lstGraph.Count;
                        }
                    }
                    rdbTmp = new Button();
                    rdbTmp.FlatStyle = FlatStyle.Flat;
                    rdbTmp.Size = new Size(pnl.Size.Width, 36);
                    rdbTmp.BackColor = fm.Uc.SfondoFinestra.Colore;
                    rdbTmp.Text = dg.Columns[formInfoPrimo.LstTab[0].lstGraph[i].NumCol - 1].HeaderText;
                    rdbTmp.Location = new Point(0, 2 + (rdbTmp.Size.Height + 1) * i + lbl.Size.Height);
                    rdbTmp.MaximumSize = new Size(pnl.Size.Width, rdbTmp.Size.Height);
                    gi = new GraphInfo[2];
                    gi[0] = formInfoPrimo.LstTab[0].lstGraph[i];
                    if (indiceSecondo != -1)
                    {
                        gi[1] = formInfoSecondo.LstTab[0].lstGraph[indiceSecondo];
                    }
                    else
                    {
                        gi[1] = null;
                    }
                    pnl.Size = new Size(pnl.Size.Width, pnl.Size.Height + rdbTmp.Size.Height + 1 + lbl.Size.Height + 2);

                    rdbTmp.Tag = gi;
                    lstGraph.Add(gi);
                    rdbTmp.Click += new EventHandler(rdbTmp_Click);
                    pnl.Controls.Add(rdbTmp);
                    lstString.Add(rdbTmp.Text);
                    lstButton.Add(rdbTmp);
                    // ultimoPrimo keeps the index of the last first-period button, so buttons that exist
                    // only in the second period are placed after it.
                    ultimoPrimo = i;
                }

                // The first button is selected at once so that a chart is drawn on opening. This
                // throws when there are no charts, and the catch then closes the form.
                rdbTmp_Click(lstButton[0], null);

                bool trovato;
                int aggiunti = 0;

                // Charts from the second period whose header is not among the first-period buttons
                // get their own button. Their pair has a null first slot, so only the second grid
                // supplies data and title.
                for (int i = 0; i < formInfoSecondo.LstTab[0].lstGraph.Count; i++)
                {
                    trovato = false;
                    for (int i3 = 0; i3 < lstString.Count; i3++)
                    {
                        if (lstString[i3] == dg2.Columns[formInfoSecondo.LstTab[0].lstGraph[i].NumCol - 1].HeaderText)
                        {
                            trovato = true;
                            i3 = lstString.Count;
                        }
                    }
                    if (!trovato)
                    {
                        rdbTmp = new Button();
                        rdbTmp.FlatStyle = FlatStyle.Flat;
                        rdbTmp.Size = new Size(pnl.Size.Width, 36);
                        rdbTmp.BackColor = fm.Uc.SfondoFinestra.Colore;
                        rdbTmp.Text = dg2.Columns[formInfoSecondo.LstTab[0].lstGraph[i].NumCol - 1].HeaderText;
                        // The extra buttons follow the last first-period button (ultimoPrimo), one after
                        // the other (aggiunti).
                        rdbTmp.Location = new Point(0, 2 + (rdbTmp.Size.Height + 1) * aggiunti + (rdbTmp.Size.Height + 1) * (ultimoPrimo + 1) + lbl.Size.Height);
                        pnl.Size = new Size(pnl.Size.Width, pnl.Size.Height + rdbTmp.Size.Height + 1 + lbl.Size.Height + 2);

                        rdbTmp.MaximumSize = new Size(pnl.Size.Width, rdbTmp.Size.Height);
                        gi = new GraphInfo[2];
                        gi[0] = null;
                        gi[1] = formInfoSecondo.LstTab[0].lstGraph[i];
                        lstGraph.Add(gi);
                        rdbTmp.Tag = gi;
                        rdbTmp.Click += new EventHandler(rdbTmp_Click);
                        pnl.Controls.Add(rdbTmp);

                        lstButton.Add(rdbTmp);
                        aggiunti++;
                    }
                }

                // When sub-items are supplied, the flat list is hidden and rebuilt as one panel
                // per sub-item. A chart goes into a sub-item's panel when its header contains that
                // sub-item in square brackets.
                if (lstSubButton.Count > 0)
                {
                    pnl.Hide();
                    lstPanel.Clear();
                    Panel p = new Panel();
                    p.Location = new Point(10, combo_tipo_grafico.Location.Y + combo_tipo_grafico.Size.Height + 10);
                    p.Size = new Size(btnPrint.Size.Width - 2, 10);
                    pnlOp.Controls.Add(p);

                    lbl = new Label();
                    lbl.Text = "Grafici disponibili:";
                    lbl.Location = new Point(0, 10);
                    p.Controls.Add(lbl);

                    Hashtable pnlDinamici = new Hashtable();
                    Hashtable pulsantiSottovoce = new Hashtable();
                    int indiceSub = 0;
                    foreach (string sottovoce in lstSubButton)
                    {
                        rdbTmp = generaPulsanteSub(p, indiceSub, lbl, sottovoce);
                        indiceSub++;
                    }

                    int _maxSub = 0;
                    Hashtable graficiSottovoce = new Hashtable();
                    int height = 0;

                    foreach (GraphInfo[] coppia in lstGraph)
                    {
                        foreach (string sottovoce in lstSubButton)
                        {
                            // The sub-item text is escaped, so it is matched as plain text.
                            Regex reg = new Regex("\\[" + Regex.Escape(sottovoce) + "\\]");
                            Match mch;

                            if (coppia[0] != null)
                                mch = reg.Match(dg1.Columns[coppia[0].NumCol - 1].HeaderText);
                            else
                                mch = reg.Match(dg2.Columns[coppia[1].NumCol - 1].HeaderText);
                            if (mch.Success)
                            {
                                if (pulsantiSottovoce[sottovoce] == null)
                                {
                                    pulsantiSottovoce[sottovoce] = new List<Button>();
                                }

                                if (pnlDinamici[sottovoce] == null)
                                {
                                    pnlDinamici[sottovoce] = creaPannello(p, sottovoce, (List<Button>)pulsantiSottovoce[sottovoce]);
                                }
                                // height ends up as the Y position of the last panel used. It is
                                // then the starting point for the space check below.
                                height = ((Panel)pnlDinamici[sottovoce]).Location.Y;
                                generaPulsanteSubSubConfronto(coppia[0] != null ? dg1 : dg2, (List<Button>)pulsantiSottovoce[sottovoce], (Panel)pnlDinamici[sottovoce], coppia);

                                if (graficiSottovoce[sottovoce] == null)
                                {
                                    graficiSottovoce[sottovoce] = 0;
                                }
                                graficiSottovoce[sottovoce] = (int)graficiSottovoce[sottovoce] + 1;
                                if (_maxSub < (int)graficiSottovoce[sottovoce])
                                {
                                    _maxSub = (int)graficiSottovoce[sottovoce];
                                }
                            }
                        }
                    }

                    int startPoint = height;
                    int remainSpace = btnVisMain.Location.Y - startPoint;
                    // Each sub-button takes 37 pixels, its 36-pixel height plus a 1-pixel gap.
                    // When the largest group would reach btnVisMain, the groups are turned into
                    // drop-down lists. Example: 10 charts need 370 px, so 300 px of space forces
                    // the drop-downs.
                    if (37 * _maxSub >= remainSpace)
                    {
                        mettiMenuTendina();
                    }
                    // The previously selected sub-button is reselected through its index in the
                    // caller's FormInfo.
                    rdbTmpSub_Click(lstButtonSub[callerFormInfo.pulsanteSelezionato], null);
                }
            }
            catch (System.Exception)
            {

                MessageBox.Show("Errore le finestre del confronto sono state chiuse, impossibile creare il grafico", "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
        }

        /// <summary>
        /// Inserisce un'elemento in una tendina
        /// </summary>
        private void mettiMenuTendina()
        {
            // Each panel of buttons becomes a drop-down. The items keep the order of the buttons,
            // and the Tag list at the same index keeps the chart pair, which
            // cb_SelectedIndexChanged relies on.
            foreach (string sottovoce in lstPanelButton.Keys)
            {
                Panel p = (Panel)lstPanel[sottovoce];
                cb = new ComboBox();
                List<GraphInfo[]> lstGrafici = new List<GraphInfo[]>();
                cb.DropDownStyle = ComboBoxStyle.DropDownList;
                cb.Location = new Point(0, 2);
                cb.Size = new Size(p.Size.Width, cb.Height);
                cb.SelectedIndexChanged += new EventHandler(cb_SelectedIndexChanged);
                p.Size = new Size(p.Width, p.Height + cb.Size.Height + 4);
                p.Controls.Add(cb);
                foreach (Button but in (List<Button>)lstPanelButton[sottovoce])
                {
                    p.Controls.Remove(but);
                    lstGrafici.Add((GraphInfo[])but.Tag);
                    cb.Items.Add(but.Text);
                }
                cb.Tag = lstGrafici;
            }
            // sfora records that the panels now use drop-downs instead of buttons.
            sfora = true;
        }

        /// <summary>
        /// Genera il pulsante di uno dei grafici disponibili
        /// </summary>
        /// <param name="dg">Dataset del primo confronto</param>
        /// <param name="lstBut">Lista di pulsanti</param>
        /// <param name="pnl">Pannello in cui vengono inseriti i pulsanti</param>
        /// <param name="g">Lista dei grafici disponibili</param>
        /// <returns>Il rdb creato</returns>
        private Button generaPulsanteSubSubConfronto(DataGridView dg, List<Button> lstBut, Panel pnl, GraphInfo[] g)
        {
            Button rdbTmp = new Button();
            rdbTmp.FlatStyle = FlatStyle.Flat;
            rdbTmp.Size = new Size(pnl.Size.Width, 36);
            rdbTmp.BackColor = fm.Uc.SfondoFinestra.Colore;
            if (g[0] != null)
                rdbTmp.Text = dg.Columns[g[0].NumCol - 1].HeaderText.Replace("\n", " ");
            else
                rdbTmp.Text = dg.Columns[g[1].NumCol - 1].HeaderText.Replace("\n", " ");
            // Buttons are stacked by how many are already in lstBut, 37 pixels apart, and the
            // panel grows by 39 pixels for each one.
            rdbTmp.Location = new Point(0, 2 + (rdbTmp.Size.Height + 1) * lstBut.Count);
            rdbTmp.MaximumSize = new Size(pnl.Size.Width, rdbTmp.Size.Height);
            rdbTmp.Tag = g;
            rdbTmp.Click += new EventHandler(rdbTmp_Click);
            pnl.Size = new Size(pnl.Size.Width, pnl.Size.Height + rdbTmp.Size.Height + 1 + 2);
            rdbTmp.Size = new Size(pnl.Size.Width, 36);
            pnl.Controls.Add(rdbTmp);
            lstBut.Add(rdbTmp);
            return rdbTmp;
        }

        /// <summary>
        /// Gestisce l'evento di cambio tipo di grafico
        /// </summary>
        /// <param name="sender">Generatore dell'evento</param>
        /// <param name="e">Informazioni relative all'evento</param>
        protected override void combo_tipo_grafico_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The chart pair is kept in the Tag of the current button, so the type combo redraws
            // the same pair in the new format. Index 0 of the combo corresponds to TipoGrafico
            // value 1.
            visualizzaGrafico((GraphInfo[])cur_button.Tag, (TipoGrafico)(combo_tipo_grafico.SelectedIndex + 1));

        }

        /// <summary>
        /// Gestisce l'evento di cambio di selezione nella tendina
        /// </summary>
        /// <param name="sender">Generatore dell'evento</param>
        /// <param name="e">Informazioni relative all'evento</param>
        protected override void cb_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ComboBox cbTmp = (ComboBox)sender;
            List<GraphInfo[]> lstGrafici = (List<GraphInfo[]>)cbTmp.Tag;

            if (cbTmp.SelectedIndex != -1)
            {
                // A button that is never shown stands in as cur_button, so that a later change of
                // chart type finds the pair through its Tag.
                Button btnTmp = new Button();
                btnTmp.Tag = lstGrafici[cbTmp.SelectedIndex];
                cur_button = btnTmp;
                GraphInfo[] giTmp = (GraphInfo[])btnTmp.Tag;
                // Setting the type combo here raises its own handler, which already draws the
                // chart once before the explicit redraw below.
                combo_tipo_grafico.SelectedIndex = (int)(giTmp[0] != null ? giTmp[0].Tipo : giTmp[1].Tipo) - 1;
                visualizzaGrafico(lstGrafici[cbTmp.SelectedIndex]);
            }
        }
        /// <summary>
        /// Gestisce l'evento di click di un grafico disponibile
        /// </summary>
        /// <param name="sender">Generatore dell'evento</param>
        /// <param name="e">Informazioni relative all'evento</param>
        protected override void rdbTmp_Click(object sender, EventArgs e)
        {
            try
            {
                Button rdb = (Button)sender;
                foreach (string key in lstPanelButton.Keys)
                {
                    foreach (Button rdb1 in (List<Button>)lstPanelButton[key])
                    {
                        rdb1.BackColor = fm.Uc.SfondoFinestra.Colore;
                    }
                }
                foreach (Button rdb1 in lstButton)
                {
                    rdb1.BackColor = fm.Uc.SfondoFinestra.Colore;
                }
                rdb.BackColor = fm.Uc.SfondoExplorerMenu.Colore;
                cur_button = rdb;
                // The type comes from the first-period chart when it exists, otherwise from the
                // second-period one.
                if (((GraphInfo[])rdb.Tag)[0] != null)
                    combo_tipo_grafico.SelectedIndex = (int)((GraphInfo[])rdb.Tag)[0].Tipo - 1;
                else
                    combo_tipo_grafico.SelectedIndex = (int)((GraphInfo[])rdb.Tag)[1].Tipo - 1;
                visualizzaGrafico((GraphInfo[])rdb.Tag);
            }
            catch
            {
                MessageBox.Show("Errore e' stata chiusa una finestra del confronto,\n impossibile visualizzare il grafico", "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Close();
            }
        }

        /// <summary>
        /// Visualizza il grafico selezionato in un certo formato
        /// </summary>
        /// <param name="gi">Info sul grafico</param>
        /// <param name="tg">Formato del grafico</param>
        private void visualizzaGrafico(GraphInfo[] gi, TipoGrafico tg)
        {
            // The panes are cleared and a fresh GraphPane is made on every draw, so curves or pie
            // panes from the previous chart do not remain.
            zGraph.MasterPane.PaneList.Clear();
            zGraph.MasterPane.Title.IsVisible = false;
            zGraph.GraphPane = new GraphPane(zGraph.MasterPane.Rect, "", "", "");
            if (gi[0] != null)
            {
                titoloGrafico = titoloTab + "\r\nPeriodi: " + formInfoPrimo.Periodo + " - " + formInfoSecondo.Periodo + "\r\n" + dg1.Columns[gi[0].NumCol - 1].HeaderCell.Value.ToString().Trim();
            }
            else
            {
                titoloGrafico = titoloTab + "\r\nPeriodi: " + formInfoPrimo.Periodo + " - " + formInfoSecondo.Periodo + "\r\n" + dg2.Columns[gi[1].NumCol - 1].HeaderCell.Value.ToString().Trim();
            }
            // Both grids are always passed. A null GraphInfo makes that period's values "-", which
            // plot as 0.
            generaGrafico(gi, getValStr(gi[0], dg1, gi[1], dg2), tg);
        }

        /// <summary>
        /// Visualizza un grafico selezionato nel formato del grafico
        /// </summary>
        /// <param name="gi">Info sul grafico</param>
        private void visualizzaGrafico(GraphInfo[] gi)
        {
            zGraph.MasterPane.PaneList.Clear();
            zGraph.MasterPane.Title.IsVisible = false;
            zGraph.GraphPane = new GraphPane(zGraph.MasterPane.Rect, "", "", "");
            if (gi[0] != null)
            {
                titoloGrafico = titoloTab + "\r\nPeriodi: " + formInfoPrimo.Periodo + " - " + formInfoSecondo.Periodo + "\r\n" + dg1.Columns[gi[0].NumCol - 1].HeaderCell.Value.ToString().Trim();
            }
            else
            {
                titoloGrafico = titoloTab + "\r\nPeriodi: " + formInfoPrimo.Periodo + " - " + formInfoSecondo.Periodo + "\r\n" + dg2.Columns[gi[1].NumCol - 1].HeaderCell.Value.ToString().Trim();
            }
            string[][] valStr = getValStr(gi[0], dg1, gi[1], dg2);
            TipoGrafico tg;

            // This overload uses the chart's own stored type instead of the type chosen in the
            // combo.
            if (gi[0] != null)
                tg = gi[0].Tipo;
            else
                tg = gi[1].Tipo;

            generaGrafico(gi, valStr, tg);
        }

        /// <summary>
        /// Genera il grafico secondo il formato richiesto
        /// </summary>
        /// <param name="gi">Info sul grafico</param>
        /// <param name="valStr">Valori del grafico</param>
        /// <param name="tg">Formato del grafico</param>
        private void generaGrafico(GraphInfo[] gi, string[][] valStr, TipoGrafico tg)
        {
            switch (tg)
            {
                case TipoGrafico.Istogramma:
                    // The X-axis title always comes from the first grid's column 0, even for
                    // charts that exist only in the second period.
                    showGraphIstogramma2G(valStr, fm.Uc.SfondoExplorerHeader.Colore, Color.Red, gi[0], gi[1], formInfoPrimo.Periodo, formInfoSecondo.Periodo, dg1.Columns[0].HeaderCell.Value.ToString(), gi[0] != null ? dg1.Columns[gi[0].NumCol - 1].HeaderCell.Value.ToString() : dg2.Columns[gi[1].NumCol - 1].HeaderCell.Value.ToString());
                    break;
                case TipoGrafico.Torta:
                    showGraphTorta2G(valStr, gi[0], gi[1], formInfoPrimo.Periodo, formInfoSecondo.Periodo);
                    break;
                case TipoGrafico.Punti:
                    showGraphLinee2G(valStr, fm.Uc.SfondoExplorerHeader.Colore, Color.Red, gi[0], gi[1], formInfoPrimo.Periodo, formInfoSecondo.Periodo, dg1.Columns[0].HeaderCell.Value.ToString(), gi[0] != null ? dg1.Columns[gi[0].NumCol - 1].HeaderCell.Value.ToString() : dg2.Columns[gi[1].NumCol - 1].HeaderCell.Value.ToString());
                    break;
            }
            zGraph.Refresh();
        }

        /// <summary>
        /// Visualizza un grafico a punti
        /// </summary>
        /// <param name="valStr">Valori del grafico</param>
        /// <param name="colorePrimaBarra">Colore della prima linea</param>
        /// <param name="coloreSecondaBarra">Colore della seconda linea</param>
        /// <param name="graphInfo1">Info sulla prima linea</param>
        /// <param name="graphInfo2">Info sulla seconda linea</param>
        /// <param name="primoPeriodo">Titolo della prima linea</param>
        /// <param name="secondoPeriodo">Titolo della seconda linea</param>
        /// <param name="titoloAsseX">Titolo dell'asse X</param>
        /// <param name="titoloAsseY">Titolo dell'asse Y</param>
        private void showGraphLinee2G(string[][] valStr, Color colorePrimaBarra, Color coloreSecondaBarra, GraphInfo graphInfo1, GraphInfo graphInfo2, string primoPeriodo, string secondoPeriodo, string titoloAsseX, string titoloAsseY)
        {
            GraphPane pane = zGraph.GraphPane;

            pane.Title.Text = titoloGrafico;
            pane.XAxis.Title.Text = titoloAsseX;
            pane.YAxis.Title.Text = titoloAsseY;
            pane.YAxis.IsVisible = true;
            pane.YAxis.Scale.MagAuto = false;
            pane.XAxis.Type = AxisType.Text;
            pane.YAxis.Scale.FontSpec.Size = 9;

            var puntiPrimo = new PointPairList();
            var puntiSecondo = new PointPairList();

            // The two series line up by index, because getValStr gives all three arrays the same
            // length.
            double[] valDoub = str2val(valStr[1]);
            double[] valDoub2 = str2val(valStr[2]);
            LineItem line1;
            for (int i1 = 0; i1 < valDoub.Length; i1++)
            {
                puntiPrimo.Add(i1, valDoub[i1], valStr[0][i1] + " " + valDoub[i1].ToString());
            }
            for (int i1 = 0; i1 < valDoub.Length; i1++)
            {
                puntiSecondo.Add(i1, valDoub2[i1], valStr[0][i1] + " " + valDoub2[i1].ToString());
            }
            line1 = pane.AddCurve(primoPeriodo, puntiPrimo, colorePrimaBarra, SymbolType.Triangle);
            LineItem line2 = pane.AddCurve(secondoPeriodo, puntiSecondo, coloreSecondaBarra, SymbolType.Square);
            line1.Line.Width = 2.5F;
            line1.Symbol.Fill = new Fill(System.Drawing.Color.White);
            line1.Symbol.Size = 5;
            line2.Line.Width = 2.5F;
            line2.Symbol.Fill = new Fill(System.Drawing.Color.White);
            line2.Symbol.Size = 5;


            pane.Legend.IsVisible = true;
            pane.XAxis.Scale.TextLabels = valStr[0];
            pane.Fill = new Fill(fm.Uc.SfondoExplorerMenu.Colore);
            pane.Chart.Fill = new Fill(fm.Uc.SfondoParteBiancaTabella.Colore);

            zGraph.AxisChange();
        }

        /// <summary>
        /// Genera il grafico a torta
        /// </summary>
        /// <param name="valStr">Valori del grafico</param>
        /// <param name="graphInfo1">Info sul primo grafico</param>
        /// <param name="graphInfo2">Info sul secondo grafico</param>
        /// <param name="primoPeriodo">Titolo del primo grafico</param>
        /// <param name="secondoPeriodo">Titolo del secondo grafico</param>
        private void showGraphTorta2G(string[][] valStr, GraphInfo graphInfo1, GraphInfo graphInfo2, string primoPeriodo, string secondoPeriodo)
        {

            GraphPane pane = new GraphPane();
            GraphPane pane2 = new GraphPane();

            MasterPane masterPane = zGraph.MasterPane;
            masterPane.PaneList.Clear();
            masterPane.Border.IsVisible = false;

            pane.Title.IsVisible = true;
            pane.Title.Text = primoPeriodo;
            pane.Legend.Position = LegendPos.Left;
            pane2.Title.IsVisible = true;
            pane2.Title.Text = secondoPeriodo;
            pane2.Legend.Position = LegendPos.Left;
            double[] valDoub = str2val(valStr[1]);
            double[] valDoub2 = str2val(valStr[2]);

            masterPane.Title.Text = titoloGrafico;
            masterPane.Title.IsVisible = true;
            masterPane.Legend.IsVisible = false;
            masterPane.Fill = new Fill(fm.Uc.SfondoExplorerMenu.Colore);
            pane.Chart.Fill = new Fill(fm.Uc.SfondoParteBiancaTabella.Colore);
            pane2.Chart.Fill = new Fill(fm.Uc.SfondoParteBiancaTabella.Colore);
            // Each period gets its own pie pane over the same labels. The colours cycle through
            // colori by index, so a label has the same colour in both pies.
            PieItem[] pis = pane.AddPieSlices(valDoub, valStr[0]);
            for (int i1 = 0; i1 < pis.Length; i1++)
            {
                pis[i1].Fill.Color = colori[i1 % colori.Length];
            }
            PieItem[] pis2 = pane2.AddPieSlices(valDoub2, valStr[0]);
            for (int i1 = 0; i1 < pis2.Length; i1++)
            {
                pis2[i1].Fill.Color = colori[i1 % colori.Length];
            }
            foreach (PieItem pi in pis)
            {
                pi.LabelType = PieLabelType.Name_Value;
            }
            foreach (PieItem pi in pis2)
            {
                pi.LabelType = PieLabelType.Name_Value;
            }
            masterPane.Add(pane);
            masterPane.Add(pane2);
            zGraph.AxisChange();
            // SetLayout needs a Graphics object to measure the panes and places the two pies as
            // squares. It runs after AxisChange.
            using (Graphics g = this.CreateGraphics())
            {
                masterPane.SetLayout(g, PaneLayout.ForceSquare);
            }
        }

        /// <summary>
        /// Genera l'insieme dei valori presenti nei due confronti   
        /// </summary>
        /// <param name="graphInfo1">Info sul primo punto</param>
        /// <param name="dg1">Dataset del primo confronto</param>
        /// <param name="graphInfo2">Info sul secondo punto</param>
        /// <param name="dg2">Dataset del secondo confronto</param>
        /// <returns>Matrice contenente titolo asse, valori punto 1 e valori punto 2</returns>
        private string[][] getValStr(GraphInfo graphInfo1, DataGridView dg1, GraphInfo graphInfo2, DataGridView dg2)
        {
            int numVoci = 0;
            string[][] valStrTmp = new string[3][];

            // The buffers are sized for the worst case where no label matches, so every row of
            // both grids becomes its own entry. Example: 10 and 8 rows give room for 18, and the
            // result is trimmed to numVoci afterwards.
            valStrTmp[0] = new string[dg1.Rows.Count + dg2.Rows.Count];
            valStrTmp[1] = new string[dg1.Rows.Count + dg2.Rows.Count];
            valStrTmp[2] = new string[dg1.Rows.Count + dg2.Rows.Count];

            string[][] risultato = new string[3][];

            bool trovato;
            // The total rows (level 0) are skipped on both sides, wherever a sorted grid has put
            // them.
            for (int i = 0; i < dg1.Rows.Count; i++)
            {
                if (dg1.Rows[i].Cells[0].Tag is ZENTEFEN.cellData && ((ZENTEFEN.cellData)dg1.Rows[i].Cells[0].Tag).Livello == ZENTEFEN.LivelloTabEnum.totale1)
                    continue;
                trovato = false;
                for (int i2 = 0; i2 < dg2.Rows.Count; i2++)
                {
                    // Labels are compared as text from column 0. A label that occurs twice in the
                    // second grid writes a new entry for each match, so duplicates are not merged.
                    if (dg1.Rows[i].Cells[0].Value.ToString() == dg2.Rows[i2].Cells[0].Value.ToString())
                    {
                        valStrTmp[0][numVoci] = dg1.Rows[i].Cells[0].Value.ToString();
                        if (graphInfo1 != null)
                        {
                            valStrTmp[1][numVoci] = dg1.Rows[i].Cells[graphInfo1.NumCol - 1].Value.ToString();
                        }
                        else
                        {
                            valStrTmp[1][numVoci] = "-";
                        }
                        if (graphInfo2 != null)
                        {
                            valStrTmp[2][numVoci] = dg2.Rows[i2].Cells[graphInfo2.NumCol - 1].Value.ToString();
                        }
                        else
                        {
                            valStrTmp[2][numVoci] = "-";
                        }
                        numVoci++;
                        trovato = true;
                    }
                }
                if (!trovato)
                {
                    valStrTmp[0][numVoci] = dg1.Rows[i].Cells[0].Value.ToString();
                    valStrTmp[1][numVoci] = graphInfo1 != null ? dg1.Rows[i].Cells[graphInfo1.NumCol - 1].Value.ToString() : "-";
                    // A label found only in the first period shows 0 for the second period, while
                    // a missing column shows "-". str2val later turns "-" into 0 as well, so both
                    // cases plot as zero.
                    valStrTmp[2][numVoci] = (0).ToString();
                    numVoci++;
                }
            }
            // This second pass only adds labels that exist in the second period alone, because
            // shared labels were already written by the first pass. The first period gets 0 for
            // these labels.
            for (int i = 0; i < dg2.Rows.Count; i++)
            {
                if (dg2.Rows[i].Cells[0].Tag is ZENTEFEN.cellData && ((ZENTEFEN.cellData)dg2.Rows[i].Cells[0].Tag).Livello == ZENTEFEN.LivelloTabEnum.totale1)
                    continue;
                trovato = false;
                for (int i2 = 0; i2 < dg1.Rows.Count; i2++)
                {
                    if (dg2.Rows[i].Cells[0].Value.ToString() == dg1.Rows[i2].Cells[0].Value.ToString())
                    {
                        trovato = true;
                    }
                }
                if (!trovato)
                {
                    valStrTmp[0][numVoci] = dg2.Rows[i].Cells[0].Value.ToString();
                    valStrTmp[1][numVoci] = (0).ToString();
                    valStrTmp[2][numVoci] = graphInfo2 != null ? dg2.Rows[i].Cells[graphInfo2.NumCol - 1].Value.ToString() : "-";
                    numVoci++;
                }
            }
            // The arrays are trimmed to numVoci entries, so every returned row has labels and values of
            // equal length, in first-grid order followed by labels that are only in the second
            // grid.
            risultato[0] = new string[numVoci];
            risultato[1] = new string[numVoci];
            risultato[2] = new string[numVoci];
            for (int i = 0; i < numVoci; i++)
            {
                risultato[0][i] = valStrTmp[0][i];
                risultato[1][i] = valStrTmp[1][i];
                risultato[2][i] = valStrTmp[2][i];
            }
            return risultato;

        }

        /// <summary>
        /// Crea un grafico ad istogramma
        /// </summary>
        /// <param name="valStr">Valori del grafico</param>
        /// <param name="coloreBarra1">Colore del primo punto</param>
        /// <param name="coloreBarra2">Colore del secondo punto</param>
        /// <param name="graphInfo1">Info sul primo punto</param>
        /// <param name="graphInfo2">Info sul secondo punto</param>
        /// <param name="primoTitoloCurva">Titolo del primo punto</param>
        /// <param name="secondoTitoloCurva">Titolo del secondo punto</param>
        /// <param name="titoloAsseX">Titolo asse X</param>
        /// <param name="titoloAsseY">Titolo asse Y</param>
        protected void showGraphIstogramma2G(string[][] valStr, Color coloreBarra1, Color coloreBarra2, GraphInfo graphInfo1, GraphInfo graphInfo2, string primoTitoloCurva, string secondoTitoloCurva, string titoloAsseX, string titoloAsseY)
        {

            GraphPane pane = zGraph.GraphPane;

            pane.Title.Text = titoloGrafico;
            pane.XAxis.Title.Text = titoloAsseX;
            pane.YAxis.Title.Text = titoloAsseY;
            pane.YAxis.IsVisible = true;
            pane.Border.IsVisible = false;
            pane.BarSettings.Type = BarType.Cluster;
            pane.XAxis.Scale.IsSkipCrossLabel = true;
            pane.XAxis.Scale.IsSkipFirstLabel = false;
            pane.XAxis.Scale.IsSkipLastLabel = false;
            pane.YAxis.Scale.MagAuto = false;
            pane.YAxis.Scale.FontSpec.Size = 9;
            pane.Legend.IsVisible = true;

            pane.Chart.Fill = new Fill(fm.Uc.SfondoParteBiancaTabella.Colore);
            pane.Fill = new Fill(fm.Uc.SfondoExplorerMenu.Colore);

            pane.XAxis.Type = AxisType.Text;

            double[] valDoub = str2val(valStr[1]);
            double[] valDoub2 = str2val(valStr[2]);

            // Passing null for X with a text axis places the bars at the ordinal positions 1..n,
            // matching the labels.
            pane.AddBar(primoTitoloCurva, null, valDoub, coloreBarra1);
            pane.AddBar(secondoTitoloCurva, null, valDoub2, coloreBarra2);

            pane.XAxis.Scale.FontSpec.Size = 7;
            pane.XAxis.Scale.IsPreventLabelOverlap = true;
            pane.XAxis.Scale.TextLabels = valStr[0];
            zGraph.AxisChange();
        }

        /// <summary>
        /// Trasforma una stringa in un array di double
        /// </summary>
        /// <param name="testi">Array di stringhe</param>
        /// <returns>Array di double convertito</returns>
        private double[] str2val(string[] testi)
        {
            double valDoub;
            double[] valori = new double[testi.Length];
            for (int i = 0; i < testi.Length; i++)
            {
                // The percent sign is stripped so that values such as "12,5%" parse. Parsing uses
                // the current culture, and any text that does not parse, including "-", becomes 0
                // instead of raising an error.
                if (double.TryParse(testi[i].Replace("%", ""), out valDoub))
                {
                    valori[i] = valDoub;
                }
                else
                {
                    valori[i] = 0;
                }
            }
            return valori;
        }

        /// <summary>
        /// Libera le risorse occupate
        /// </summary>
        /// <param name="disposing">Indica se liberare le risorse gestite</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Inizializza i componenti della form
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
