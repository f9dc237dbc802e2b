using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;
using ZENTEFEN;
using ZENTEFEN.WIN;
using ZedGraph;
using Label = System.Windows.Forms.Label;

namespace LordeLor
{
    /// <summary>
    /// Form che visualizza il grafico delle colonne di una tabella
    /// </summary>
    public class FormGrafico : FrmStdStat
    {
        /// <summary>
        /// Grafico
        /// </summary>
        protected ZedGraphControl zGraph;
        /// <summary>
        /// Tabella da cui vengono presi i valori
        /// </summary>
        protected DataGridView dg1;
        /// <summary>
        /// Tipo di grafico: l'indice + 1 e' il TipoGrafico
        /// </summary>
        protected ComboBox combo_tipo_grafico;
        /// <summary>
        /// Tendina dei grafici quando i pulsanti non entrano nella colonna
        /// </summary>
        protected ComboBox cb;
        /// <summary>
        /// Grafici disponibili della tabella
        /// </summary>
        protected List<GraphInfo> lstGraph;
        /// <summary>
        /// FormInfo della finestra che ha chiesto il grafico
        /// </summary>
        protected FormInfo callerFormInfo;
        protected string titoloTab;
        protected string titoloGrafico;
        /// <summary>
        /// Pulsante del grafico visualizzato
        /// </summary>
        protected Button cur_button;
        /// <summary>
        /// Pulsanti dei grafici disponibili
        /// </summary>
        protected List<Button> lstButton = new List<Button>();
        /// <summary>
        /// Pulsanti delle sottovoci, per nome della sottovoce e nell'ordine in cui sono creati
        /// </summary>
        protected OrderedDictionary lstButtonSub = new OrderedDictionary();
        /// <summary>
        /// Pannello dei grafici di ogni sottovoce
        /// </summary>
        protected Hashtable lstPanel = new Hashtable();
        /// <summary>
        /// Lista dei pulsanti (List&lt;Button&gt;) del pannello di ogni sottovoce
        /// </summary>
        protected Hashtable lstPanelButton = new Hashtable();
        /// <summary>
        /// I grafici sono nelle tendine invece che nei pulsanti
        /// </summary>
        protected bool sfora = false;
        /// <summary>
        /// Colori delle fette della torta
        /// </summary>
        protected static Color[] colori = { Color.RoyalBlue, Color.Orange, Color.ForestGreen, Color.Firebrick, Color.MediumPurple,
            Color.Gold, Color.Teal, Color.HotPink, Color.SaddleBrown, Color.SlateGray, Color.YellowGreen, Color.DarkCyan };

        private Label lblTipo;
        private System.ComponentModel.IContainer components;

        public FormGrafico(win_zentefen cn, FormMain fm, DataGridView dg, FormInfo tabInfo)
            : this(cn, fm, dg, tabInfo, "")
        {
        }

        /// <param name="stringQuery">Query dell'altra finestra del confronto, aggiunta alla chiave</param>
        public FormGrafico(win_zentefen cn, FormMain fm, DataGridView dg, FormInfo tabInfo, string stringQuery)
            : base(cn, fm, "Grafico", tabInfo.IdData, GesData.periodi.Tutto, tabInfo.ParamQuery, "Grafico" + tabInfo.StringQuery + stringQuery)
        {
            dg1 = dg;
            callerFormInfo = tabInfo;
            lstGraph = tabInfo.LstTab[0].lstGraph;
            titoloTab = tabInfo.LstTab[0].TitoloTab;
            infoForm.TitleBar = tabInfo.TitleBar;
            infoForm.Periodo = tabInfo.Periodo;
            InitializeComponent();

            // Un grafico non ha periodo da cambiare, confronti, CSV, grafici o testo da cercare
            btnCambiaPeriodo.Visible = false;
            btnCambiaPeriodoNuovaF.Visible = false;
            btnConfronto.Visible = false;
            btnCSV.Visible = false;
            btnGrafico.Visible = false;
            btnCerca.Visible = false;
            txtCerca.Visible = false;
            lblCerca.Visible = false;
        }

        private void FormGrafico_Load(object sender, EventArgs e)
        {
            Text = "Grafico - " + titoloTab + " - " + infoForm.Periodo;
            lblProg.Text = infoForm.TitleBar;
            lblInfo.Text = "Periodo: " + infoForm.Periodo;
            lblData.Text = Text;
            lblData.Visible = true;
            generaRdb(dg1);
            fineLettura();
        }

        /// <summary>
        /// Genera un pulsante per ogni grafico della tabella, o una tendina quando i pulsanti
        /// arriverebbero a btnVisMain, e visualizza il primo grafico
        /// </summary>
        protected virtual void generaRdb(DataGridView dg)
        {
            Panel pnl = new Panel();
            pnl.Location = new Point(combo_tipo_grafico.Location.X, combo_tipo_grafico.Location.Y + combo_tipo_grafico.Size.Height + 15);
            pnl.Size = new Size(combo_tipo_grafico.Size.Width, 10);
            pnlOp.Controls.Add(pnl);

            Label lbl = new Label();
            lbl.Text = "Grafici disponibili:";
            lbl.Location = new Point(0, 2);
            pnl.Controls.Add(lbl);

            foreach (GraphInfo gi in lstGraph)
            {
                Button rdbTmp = new Button();
                rdbTmp.FlatStyle = FlatStyle.Flat;
                rdbTmp.Size = new Size(pnl.Size.Width, 36);
                rdbTmp.BackColor = fm.Uc.SfondoFinestra.Colore;
                rdbTmp.Text = dg.Columns[gi.NumCol - 1].HeaderText.Replace("\n", " ");
                rdbTmp.Location = new Point(0, lbl.Bottom + 2 + (rdbTmp.Size.Height + 1) * lstButton.Count);
                rdbTmp.Tag = gi;
                rdbTmp.Click += new EventHandler(rdbTmp_Click);
                pnl.Controls.Add(rdbTmp);
                lstButton.Add(rdbTmp);
            }
            pnl.Size = new Size(pnl.Size.Width, lbl.Bottom + 2 + 37 * lstButton.Count);

            sfora = pnl.Bottom >= btnVisMain.Location.Y;
            if (sfora)
            {
                // Le voci della tendina hanno lo stesso indice dei pulsanti in lstButton
                cb = new ComboBox();
                cb.DropDownStyle = ComboBoxStyle.DropDownList;
                cb.Location = new Point(0, lbl.Bottom + 2);
                cb.Size = new Size(pnl.Size.Width, cb.Height);
                foreach (Button b in lstButton)
                {
                    pnl.Controls.Remove(b);
                    cb.Items.Add(b.Text);
                }
                pnl.Controls.Add(cb);
                pnl.Size = new Size(pnl.Size.Width, cb.Bottom + 2);
                cb.SelectedIndexChanged += new EventHandler(cb_SelectedIndexChanged);
                cb.SelectedIndex = 0;
            }
            else
            {
                rdbTmp_Click(lstButton[0], null);
            }
        }

        /// <summary>
        /// Genera l'i-esimo pulsante di una sottovoce nel pannello p, sotto l'etichetta lbl
        /// </summary>
        protected Button generaPulsanteSub(Panel p, int i, Label lbl, string nome)
        {
            Button rdbTmp = new Button();
            rdbTmp.FlatStyle = FlatStyle.Flat;
            rdbTmp.Size = new Size(p.Size.Width, 36);
            rdbTmp.BackColor = fm.Uc.SfondoFinestra.Colore;
            rdbTmp.Text = nome;
            rdbTmp.Location = new Point(0, lbl.Bottom + 2 + (rdbTmp.Size.Height + 1) * i);
            rdbTmp.Click += new EventHandler(rdbTmpSub_Click);
            p.Controls.Add(rdbTmp);
            p.Size = new Size(p.Size.Width, rdbTmp.Bottom + 2);
            lstButtonSub[nome] = rdbTmp;
            return rdbTmp;
        }

        /// <summary>
        /// Crea il pannello, nascosto, dei grafici di una sottovoce (i pulsanti in lstBut) sotto il
        /// pannello p delle sottovoci. I pannelli stanno tutti nello stesso punto: se ne vede uno.
        /// </summary>
        protected Panel creaPannello(Panel p, string nome, List<Button> lstBut)
        {
            Panel pnl = new Panel();
            pnl.Location = new Point(p.Location.X, p.Location.Y + p.Size.Height + 5);
            pnl.Size = new Size(p.Size.Width, 2);
            pnl.Visible = false;
            pnlOp.Controls.Add(pnl);
            lstPanel[nome] = pnl;
            lstPanelButton[nome] = lstBut;
            return pnl;
        }

        /// <summary>
        /// Seleziona una sottovoce: mostra solo il suo pannello e ne visualizza il primo grafico.
        /// Senza pulsante (il pulsante selezionato della finestra d'origine non e' una sottovoce)
        /// seleziona la prima sottovoce.
        /// </summary>
        protected void rdbTmpSub_Click(object sender, EventArgs e)
        {
            Button rdb = (Button)(sender ?? lstButtonSub[0]);
            foreach (Button b in lstButtonSub.Values)
            {
                b.BackColor = fm.Uc.SfondoFinestra.Colore;
            }
            rdb.BackColor = fm.Uc.SfondoExplorerMenu.Colore;
            foreach (string key in lstPanel.Keys)
            {
                ((Panel)lstPanel[key]).Visible = (key == rdb.Text);
            }
            Panel pnl = (Panel)lstPanel[rdb.Text];
            if (pnl == null)
            {
                return;
            }
            if (sfora)
            {
                foreach (Control c in pnl.Controls)
                {
                    ComboBox cbTmp = c as ComboBox;
                    if (cbTmp != null && cbTmp.SelectedIndex == 0)
                        cb_SelectedIndexChanged(cbTmp, null);
                    else if (cbTmp != null)
                        cbTmp.SelectedIndex = 0;
                }
            }
            else
            {
                rdbTmp_Click(((List<Button>)lstPanelButton[rdb.Text])[0], null);
            }
        }

        /// <summary>
        /// Visualizza il grafico del pulsante nel suo formato
        /// </summary>
        protected virtual void rdbTmp_Click(object sender, EventArgs e)
        {
            Button rdb = (Button)sender;
            foreach (Button rdb1 in lstButton)
            {
                rdb1.BackColor = fm.Uc.SfondoFinestra.Colore;
            }
            rdb.BackColor = fm.Uc.SfondoExplorerMenu.Colore;
            cur_button = rdb;
            GraphInfo gi = (GraphInfo)rdb.Tag;
            combo_tipo_grafico.SelectedIndex = (int)gi.Tipo - 1;
            visualizzaGrafico(gi, gi.Tipo);
        }

        /// <summary>
        /// Visualizza il grafico scelto nella tendina
        /// </summary>
        protected virtual void cb_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cbTmp = (ComboBox)sender;
            if (cbTmp.SelectedIndex != -1)
            {
                rdbTmp_Click(lstButton[cbTmp.SelectedIndex], null);
            }
        }

        /// <summary>
        /// Ridisegna il grafico corrente nel formato scelto
        /// </summary>
        protected virtual void combo_tipo_grafico_SelectedIndexChanged(object sender, EventArgs e)
        {
            visualizzaGrafico((GraphInfo)cur_button.Tag, (TipoGrafico)(combo_tipo_grafico.SelectedIndex + 1));
        }

        /// <summary>
        /// Visualizza il grafico di una colonna di dg1 in un certo formato
        /// </summary>
        protected void visualizzaGrafico(GraphInfo gi, TipoGrafico tg)
        {
            titoloGrafico = titoloTab + "\r\nPeriodo: " + infoForm.Periodo + "\r\n" + dg1.Columns[gi.NumCol - 1].HeaderText.Replace("\n", " ").Trim();
            disegnaGrafico(zGraph, dg1, gi, tg, titoloGrafico, fm.Uc);
        }

        /// <summary>
        /// Disegna in z il grafico della colonna gi di dg: una voce per riga, esclusi i totali
        /// (livello 0). Le etichette sono le descrizioni delle righe.
        /// </summary>
        internal static void disegnaGrafico(ZedGraphControl z, DataGridView dg, GraphInfo gi, TipoGrafico tg, string titolo, ZENTEFENColor uc)
        {
            int colDes = colonnaDescrizione(dg);
            List<string> etichette = new List<string>();
            List<double> valori = new List<double>();
            foreach (DataGridViewRow r in dg.Rows)
            {
                cellData cd = r.Cells[0].Tag as cellData;
                if (cd != null && cd.Livello == LivelloTabEnum.totale1)
                    continue;
                etichette.Add(Convert.ToString(colDes < 0 ? r.HeaderCell.Value : r.Cells[colDes].Value));
                valori.Add(valore(r.Cells[gi.NumCol - 1]));
            }
            string nome = dg.Columns[gi.NumCol - 1].HeaderText.Replace("\n", " ").Trim();

            z.MasterPane.PaneList.Clear();
            z.MasterPane.Title.IsVisible = false;
            z.GraphPane = new GraphPane(z.MasterPane.Rect, titolo, "", "");
            GraphPane pane = z.GraphPane;
            pane.Border.IsVisible = false;
            pane.Fill = new Fill(uc.SfondoExplorerMenu.Colore);
            pane.Chart.Fill = new Fill(uc.SfondoParteBiancaTabella.Colore);
            pane.Legend.IsVisible = false;
            if (tg == TipoGrafico.Torta)
            {
                PieItem[] pis = pane.AddPieSlices(valori.ToArray(), etichette.ToArray());
                for (int i = 0; i < pis.Length; i++)
                {
                    pis[i].Fill.Color = colori[i % colori.Length];
                    pis[i].LabelType = PieLabelType.Name_Value;
                }
            }
            else
            {
                pane.XAxis.Type = AxisType.Text;
                pane.XAxis.Scale.TextLabels = etichette.ToArray();
                pane.XAxis.Scale.FontSpec.Size = 7;
                pane.XAxis.Scale.FontSpec.Angle = 90;
                pane.XAxis.Title.Text = Convert.ToString(colDes < 0 ? dg.TopLeftHeaderCell.Value : dg.Columns[colDes].HeaderText);
                pane.YAxis.Title.Text = nome;
                pane.YAxis.Scale.MagAuto = false;
                pane.YAxis.Scale.FontSpec.Size = 9;
                if (tg == TipoGrafico.Istogramma)
                {
                    pane.AddBar(nome, null, valori.ToArray(), uc.SfondoExplorerHeader.Colore);
                }
                else
                {
                    LineItem line = pane.AddCurve(nome, null, valori.ToArray(), uc.SfondoExplorerHeader.Colore, SymbolType.Circle);
                    line.Line.Width = 2.5F;
                    line.Symbol.Fill = new Fill(Color.White);
                }
            }
            z.AxisChange();
            z.Invalidate();
        }

        /// <summary>
        /// Colonna delle descrizioni delle righe: -1 quando stanno nelle intestazioni di riga,
        /// altrimenti la prima colonna di testo (tipo 'c')
        /// </summary>
        private static int colonnaDescrizione(DataGridView dg)
        {
            foreach (DataGridViewRow r in dg.Rows)
            {
                if (Convert.ToString(r.HeaderCell.Value) != "")
                    return -1;
            }
            for (int i = 0; dg.Rows.Count > 0 && i < dg.Columns.Count; i++)
            {
                cellData cd = dg.Rows[0].Cells[i].Tag as cellData;
                if (cd != null && cd.Tipo == 'c')
                    return i;
            }
            return 0;
        }

        /// <summary>
        /// Valore di una cella: il testo letto all'italiana (1.234,56 o 12,5%), o valore_f quando
        /// il testo non e' un numero
        /// </summary>
        private static double valore(DataGridViewCell c)
        {
            double v;
            if (numero(Convert.ToString(c.Value), out v))
                return v;
            cellData cd = c.Tag as cellData;
            return cd != null ? cd.valore_f : 0;
        }

        /// <summary>
        /// Legge un numero scritto all'italiana, anche con il segno di percentuale
        /// </summary>
        internal static bool numero(string testo, out double v)
        {
            return double.TryParse(testo.Replace("%", "").Trim(), NumberStyles.Number, CultureInfo.GetCultureInfo("it-IT"), out v);
        }

        /// <summary>
        /// Stampa il grafico su una pagina, ingrandito fino ai margini senza deformarlo
        /// </summary>
        public override bool printDocument1_PrintPage(object sender, PrintPageEventArgs e)
        {
            using (Image img = zGraph.MasterPane.GetImage())
            {
                Rectangle m = e.MarginBounds;
                float scala = Math.Min((float)m.Width / img.Width, (float)m.Height / img.Height);
                e.Graphics.DrawImage(img, m.Left, m.Top, img.Width * scala, img.Height * scala);
            }
            return false;
        }

        protected override bool meglioOrizzontale()
        {
            return true;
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
            zGraph = new ZedGraphControl();
            combo_tipo_grafico = new ComboBox();
            lblTipo = new Label();

            zGraph.Dock = DockStyle.Fill;
            // Le barre di scorrimento (nascoste) seguono i dati e restano ferme: sotto Mono una
            // barra che si sposta mentre un altro thread legge gli eventi X blocca la finestra
            zGraph.IsAutoScrollRange = true;
            pnlMain.Controls.Add(zGraph);

            // Al posto dei pulsanti del periodo e del confronto, nascosti
            lblTipo.Text = "Tipo di grafico:";
            lblTipo.Location = btnCambiaPeriodo.Location;
            lblTipo.AutoSize = true;
            combo_tipo_grafico.DropDownStyle = ComboBoxStyle.DropDownList;
            combo_tipo_grafico.Items.AddRange(new object[] { "Istogramma", "Torta", "Punti" });
            combo_tipo_grafico.Location = new Point(btnCambiaPeriodo.Location.X, lblTipo.Location.Y + lblTipo.Height + 2);
            combo_tipo_grafico.Size = new Size(btnCambiaPeriodo.Size.Width, combo_tipo_grafico.Height);
            combo_tipo_grafico.SelectedIndexChanged += new EventHandler(combo_tipo_grafico_SelectedIndexChanged);
            pnlOp.Controls.Add(lblTipo);
            pnlOp.Controls.Add(combo_tipo_grafico);

            Load += new EventHandler(FormGrafico_Load);
        }
    }
}
