/*
 * A user control that shows sales statistics for one period, either from a record read through cn
 * or as percentage changes between two other instances. display_stat asks cn.StatsReadVend for a
 * record keyed by a date string, then formats the fields of cn.statvend (raw or combined) into
 * text boxes, or writes "0" everywhere when no record is found. ExecConfronto reads back the Text
 * of two such filled controls and writes the change from the first to the second. Every box in
 * txtBox shares one TextChanged handler that turns negative values red, and GeneraCSV exports
 * those same boxes in array order.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Globalization;
using ZENTEFEN.WIN;
using ZENTEFEN;
using System.Drawing;

namespace LordeLor
{
    public partial class ucStat : UserControl    {
        
        /// <summary>
        /// Supplies both the lookup (StatsReadVend) and the record it fills (statvend), which
        /// display_stat reads right after a successful lookup.
        /// </summary>
        private win_zentefen cn;
        /// <summary>
        /// Replaced by ExecReport with the selection last reported; the constructor starts it as a
        /// new GesData.
        /// </summary>
        public GesData DataSelez;
        ToolTip theToolTip;
        /// <summary>
        /// Only its DocumentName is set here, by ExecReport, according to the period.
        /// </summary>
        private PrintDocument printDocument1 = new PrintDocument();
        /// <summary>
        /// Holds the 23 labels that VisEuro shows or hides together; the constructor must fill
        /// every slot or the foreach there throws on null.
        /// </summary>
        private Label[] lblEuri = new Label[23];
        /// <summary>
        /// Its 32 boxes get the colouring handler, and their order sets the row order of GeneraCSV;
        /// boxes outside this array (for example Lecommerce or Lsconto_asl) are neither coloured
        /// nor exported.
        /// </summary>
        private TextBox[] txtBox = new TextBox[32];

        /// <summary>
        /// InitializeComponent must run before the arrays are filled, because the designer controls
        /// are null until then.
        /// </summary>
        public ucStat(ZENTEFEN.WIN.win_zentefen cn)
        {
            this.cn = cn;
            this.DataSelez = new GesData();
            InitializeComponent();
            lblEuri[0] = lble1;
            lblEuri[1] = lble2;
            lblEuri[2] = lble3;
            lblEuri[3] = lble4;
            lblEuri[4] = lble5;
            lblEuri[5] = lble6;
            lblEuri[6] = lble7;
            lblEuri[7] = lble8;
            lblEuri[8] = lble9;
            lblEuri[9] = lble10;
            lblEuri[10] = lble11;
            lblEuri[11] = lble12;
            lblEuri[12] = lble13;
            lblEuri[13] = lble14;
            lblEuri[14] = lble15;
            lblEuri[15] = lble16;
            lblEuri[16] = lble17;
            lblEuri[17] = lble18;
            lblEuri[18] = lble19;
            lblEuri[19] = lble20;
            lblEuri[20] = lble21;
            lblEuri[21] = lble22;
            lblEuri[22] = lble23;
            txtBox[0] = Lpezzi_contanti;
            txtBox[1] = Lpezzi_mutua;
            txtBox[2] = Lricavi;
            txtBox[3] = Lricavi_altri;
            txtBox[4] = Lricavo_netto;
            txtBox[5] = Lrientri_pezzi;
            txtBox[6] = Lrientri_valore;
            txtBox[7] = Lsconto_dl;
            txtBox[8] = Lsconto_otc;
            txtBox[9] = Lsconto_otcsop;
            txtBox[10] = Lsconto_sop;
            txtBox[11] = Ltotale_incasso;
            txtBox[12] = Ltotale_numero_vendite;
            txtBox[13] = Ltotale_pezzi;
            txtBox[14] = Ltotale_ricavi;
            txtBox[15] = LtotRic;
            txtBox[16] = Lvalore_altre;
            txtBox[17] = Lvalore_contanti;
            txtBox[18] = Lvalore_crediti;
            txtBox[19] = Lvalore_scambi;
            txtBox[20] = Lvalore_sconti;
            txtBox[21] = Lvalore_ticket;
            txtBox[22] = Lnumero_vendite;
            txtBox[23] = Lnumero_ricette;
            txtBox[24] = Lmedia_ricetta;
            txtBox[25] = Lincasso_crediti;
            txtBox[26] = Lincasso_totale;
            txtBox[27] = Lincasso_altre;
            txtBox[28] = Lcarico_ssn;
            txtBox[29] = Laltre_vendite;
            txtBox[30] = Lincasso_pos;
            txtBox[31] = Lincasso_contanti;

            // Runs after every slot is assigned, so each box is coloured again whenever
            // display_stat or ExecConfronto writes to it.
            foreach (TextBox t in txtBox)
            {
                t.TextChanged += new EventHandler(t_TextChanged);
            }

            // With both delays at zero the tips appear as soon as the pointer rests on a control;
            // each text is attached to a picture, two labels and the matching value box.
            theToolTip = new System.Windows.Forms.ToolTip();
            theToolTip.AutomaticDelay = 0;
            theToolTip.Active = true;
            theToolTip.InitialDelay = 0;
            String strToolTip = "Valori contanti + Valore ticket + A carico SSN";
            theToolTip.SetToolTip(this.pctTotaleRicavi, strToolTip);
            theToolTip.SetToolTip(this.lble5, strToolTip);
            theToolTip.SetToolTip(this.Lricavi, strToolTip);
            theToolTip.SetToolTip(this.label42, strToolTip);

            strToolTip = "Incasso contanti + Valore ticket - Valore crediti + Incasso crediti + Incasso POS";
            theToolTip.SetToolTip(this.pctTotaleIncasso, strToolTip);
            theToolTip.SetToolTip(this.lble1, strToolTip);
            theToolTip.SetToolTip(this.Lincasso_totale, strToolTip);
            theToolTip.SetToolTip(this.label43, strToolTip);

            strToolTip = "Incasso Totale - Incasso POS";
            theToolTip.SetToolTip(this.pctIncassoContanti, strToolTip);
            theToolTip.SetToolTip(this.lble23, strToolTip);
            theToolTip.SetToolTip(this.Lincasso_contanti, strToolTip);
            theToolTip.SetToolTip(this.label4, strToolTip);


            strToolTip = "Valore delle fatture non pagate";
            theToolTip.SetToolTip(this.pctCreditiValore, strToolTip);
            theToolTip.SetToolTip(this.lble8, strToolTip);
            theToolTip.SetToolTip(this.Lvalore_crediti, strToolTip);
            theToolTip.SetToolTip(this.label48, strToolTip);

            strToolTip = "Valore degli scontrini a credito";
            theToolTip.SetToolTip(this.pctCreditiIncasso, strToolTip);
            theToolTip.SetToolTip(this.lble9, strToolTip);
            theToolTip.SetToolTip(this.Lincasso_crediti, strToolTip);
            theToolTip.SetToolTip(this.label47, strToolTip);
        }

        /// <summary>
        /// Strips "%" so percentages from ExecConfronto parse as well: "-12,50 %" becomes "-12,50 "
        /// and turns red, while "-" or any other text that does not parse falls back to the normal
        /// colour.
        /// </summary>
        void t_TextChanged(object sender, EventArgs e)
        {
            TextBox t = (TextBox)sender;
            try
            {
                if (Convert.ToSingle(t.Text.Replace("%", "")) < 0)
                {
                    t.ForeColor = Color.Red;
                }
                else
                {
                    t.ForeColor = SystemColors.WindowText;
                }
            }
            catch
            {
                t.ForeColor = SystemColors.WindowText;
            }
        }

        /// <summary>
        /// Shows or hides all 23 labels in lblEuri together.
        /// </summary>
        public void VisEuro(bool visible)
        {
            foreach (Label l in lblEuri)
            {
                l.Visible = visible;
            }
        }

        /// <summary>
        /// Pairs with Colora: white background and both total pictures hidden, while Colora
        /// restores the Control colour and shows them again.
        /// </summary>
        public void DeColora()
        {
            this.BackColor = Color.White;
            this.tableLayoutPanel1.BackColor = Color.White;
            this.pctTotaleRicavi.Hide();
            this.pctTotaleIncasso.Hide();
        }

        public void Colora()
        {
            this.BackColor = SystemColors.Control;
            this.tableLayoutPanel1.BackColor = SystemColors.Control;
            this.pctTotaleIncasso.Show();
            this.pctTotaleRicavi.Show();
        }

        /// <summary>
        /// Loads today's figures by passing the current date as an eight-digit yyyyMMdd string.
        /// </summary>
        public void SetStatsRealTime()
        {
            this.display_stat(DateTime.Now.ToString("yyyyMMdd"));
        }

        /// <summary>
        /// Sets the wait cursor, loads one record and fills every box, then restores the default
        /// cursor at the end, so the cursor resets whether or not the record is found.
        /// </summary>
        private void display_stat(string Ricerca)
        {
            this.light_on();
            // The lookup key is "T", the yyyyMMdd string, then "00"; on a false return the else
            // branch writes zeros instead of reading statvend.
            if (cn.StatsReadVend("T" + Ricerca + "00"))
            {
                this.Ltotale_numero_vendite.Text = this.cn.statvend.numero_vendite.ToString("#,##0");
                this.Laltre_vendite.Text = this.cn.statvend.numero_vendite_b.ToString("#,##0");
                // Sales excluding the _b ones: numero_vendite 120 with numero_vendite_b 20 shows
                // 100.
                this.Lnumero_vendite.Text = String.Format("{0:##,##0}", (this.cn.statvend.numero_vendite - this.cn.statvend.numero_vendite_b));
                // Income starts from valore_contanti, subtracts crediti, the _b value, credit
                // receipts and ecommerce, and adds ticket; the next line is the same sum minus
                // valore_pos.
                this.Lincasso_totale.Text = String.Format("{0:##,##0.00}", (this.cn.statvend.valore_contanti - this.cn.statvend.valore_crediti - this.cn.statvend.valore_contanti_b + this.cn.statvend.ticket - this.cn.statvend.scontrini_a_credito - this.cn.statvend.ecommerce));
                this.Lincasso_contanti.Text = String.Format("{0:##,##0.00}", (this.cn.statvend.valore_contanti - this.cn.statvend.valore_crediti - this.cn.statvend.valore_pos - this.cn.statvend.valore_contanti_b + this.cn.statvend.ticket - this.cn.statvend.scontrini_a_credito - this.cn.statvend.ecommerce));
                this.Lincasso_pos.Text = String.Format("{0:##,##0.00}", this.cn.statvend.valore_pos);
                this.Lincasso_altre.Text = this.cn.statvend.valore_contanti_b.ToString("##,##0.00");
                // Same as Lincasso_totale except valore_contanti_b is not subtracted.
                this.Ltotale_incasso.Text = String.Format("{0:##,##0.00}", (this.cn.statvend.valore_contanti - this.cn.statvend.valore_crediti + this.cn.statvend.ticket - this.cn.statvend.ecommerce - this.cn.statvend.scontrini_a_credito));
                // Revenue without the _b share: valore_contanti minus valore_contanti_b plus
                // ticket plus valore_mutua.
                this.Lricavi.Text = String.Format("{0:##,##0.00}", (this.cn.statvend.valore_contanti - this.cn.statvend.valore_contanti_b + this.cn.statvend.ticket + this.cn.statvend.valore_mutua));
                this.Lricavi_altri.Text = this.cn.statvend.valore_contanti_b.ToString("##,##0.00");
                // The later assignment to Ltotale_ricavi below replaces this sum, so after the
                // record loads the box shows valore_contanti alone.
                this.Ltotale_ricavi.Text = String.Format("{0:##,##0.00}", (this.cn.statvend.valore_contanti + this.cn.statvend.ticket + this.cn.statvend.valore_mutua));
                this.Lvalore_contanti.Text = String.Format("{0:##,##0.00}", (this.cn.statvend.valore_contanti - this.cn.statvend.valore_contanti_b));
                this.Lvalore_altre.Text = this.cn.statvend.valore_contanti_b.ToString("##,##0.00");
                this.Ltotale_ricavi.Text = this.cn.statvend.valore_contanti.ToString("##,##0.00");
                this.Lvalore_ticket.Text = this.cn.statvend.ticket.ToString("##,##0.00");
                this.Lcarico_ssn.Text = this.cn.statvend.valore_mutua.ToString("##,##0.00");
                this.Ltotale_pezzi.Text = String.Format("{0:##,##0}", (this.cn.statvend.pezzi_contanti + this.cn.statvend.pezzi_mutua));
                this.Lpezzi_contanti.Text = this.cn.statvend.pezzi_contanti.ToString("##,##0");
                this.Lpezzi_mutua.Text = this.cn.statvend.pezzi_mutua.ToString("##,##0");
                // The total discount minus the DL, OTC, SOP, OTC_g, SOP_g, mutua_DL and SSN parts,
                // leaving whatever share of valore_sconto is not split out into those fields.
                this.Lvalore_sconti.Text = String.Format("{0:##,##0.00}", (this.cn.statvend.valore_sconto - this.cn.statvend.valore_sconto_DL - this.cn.statvend.valore_sconto_OTC - this.cn.statvend.valore_sconto_SOP - this.cn.statvend.valore_sconto_OTC_g - this.cn.statvend.valore_sconto_SOP_g - this.cn.statvend.valore_sconto_mutua_DL - this.cn.statvend.valore_sconto_SSN));
                this.Lsconto_dl.Text = this.cn.statvend.valore_sconto_DL.ToString("##,##0.00");
                this.Lvalore_crediti.Text = this.cn.statvend.valore_crediti.ToString("##,##0.00");
                this.Lincasso_crediti.Text = this.cn.statvend.scontrini_a_credito.ToString("##,##0.00");
                // The ecommerce box is enabled only for a value above zero, so a zero or negative
                // value shows greyed out.
                if (this.cn.statvend.ecommerce > 0)
                {
                    Lecommerce.Enabled = true;
                }
                else
                {
                    Lecommerce.Enabled = false;
                }
                this.Lecommerce.Text = this.cn.statvend.ecommerce.ToString("##,##0.00");
                // Counts and averages below use the non-int prescriptions; for example
                // numero_ricette 10 and numero_ricette_int 2 give 8, and a numerator of 200
                // averages 25.00 in current-culture format.
                this.Lnumero_ricette.Text = String.Format("{0:##,##0}", (this.cn.statvend.numero_ricette - this.cn.statvend.numero_ricette_int));
                // The count excludes integrativa prescriptions; with a zero count the average is
                // shown as zero instead of dividing.
                if ((this.cn.statvend.numero_ricette - this.cn.statvend.numero_ricette_int) != 0)
                {
                    this.Lmedia_ricetta.Text = String.Format("{0:##,##0.00}", ((this.cn.statvend.valore_mutua - this.cn.statvend.valore_mutua_int + this.cn.statvend.valore_sconto_SSN + this.cn.statvend.valore_sconto_mutua_DL + this.cn.statvend.ticket) / (this.cn.statvend.numero_ricette - this.cn.statvend.numero_ricette_int)));
                }
                else
                {
                    this.Lmedia_ricetta.Text = String.Format("{0:##,##0.00}", 0);
                }
                this.Lnumero_ricette_int.Text = String.Format("{0:##,##0}", this.cn.statvend.numero_ricette_int);
                // The int average is guarded the same way, showing 0 when numero_ricette_int is
                // zero.
                if (this.cn.statvend.numero_ricette_int != 0)
                {
                    this.Lmedia_ricetta_int.Text = String.Format("{0:##,##0.00}", (this.cn.statvend.valore_mutua_int / this.cn.statvend.numero_ricette_int));
                }
                else
                {
                    this.Lmedia_ricetta_int.Text = String.Format("{0:##,##0.00}", 0);
                }
                this.Lrientri_pezzi.Text = this.cn.statvend.pezzi_rientri.ToString("#,##0");
                this.Lrientri_valore.Text = this.cn.statvend.valore_rientri.ToString("##,##0.00");
                this.Lsconto_otc.Text = String.Format("{0:##,##0.00}", (this.cn.statvend.valore_sconto_OTC + this.cn.statvend.valore_sconto_OTC_g));
                this.Lvalore_scambi.Text = this.cn.statvend.valore_scambi.ToString("##,##0.00");
                this.Lsconto_sop.Text = String.Format("{0:##,##0.00}", (this.cn.statvend.valore_sconto_SOP + this.cn.statvend.valore_sconto_SOP_g));
                // Net revenue is ricavo minus the SSN discount.
                this.Lricavo_netto.Text = ((this.cn.statvend.ricavo - this.cn.statvend.valore_sconto_SSN).ToString("##,##0.00"));
                this.Lsconto_otcsop.Text = String.Format("{0:##,##0.00}", (this.cn.statvend.valore_sconto_OTC + this.cn.statvend.valore_sconto_OTC_g + this.cn.statvend.valore_sconto_SOP + this.cn.statvend.valore_sconto_SOP_g));
                // The _b terms cancel, so this shows valore_contanti + ticket + valore_mutua.
                this.LtotRic.Text = String.Format("{0:##,##0.00}", (this.cn.statvend.valore_contanti - this.cn.statvend.valore_contanti_b + this.cn.statvend.ticket + this.cn.statvend.valore_mutua + this.cn.statvend.valore_contanti_b));
                this.Lsconto_asl.Text = String.Format("{0:##,##0.00}", cn.statvend.valore_sconto_SSN);
                this.Lsconto_dl_mutua.Text = String.Format("{0:##,##0.00}", cn.statvend.valore_sconto_mutua_DL);
            }
            else
            {
                // Plain "0" is written even for amount boxes, so these read differently from the
                // "0,00"-style text of a loaded record; ExecConfronto parses both as zero.
                this.Ltotale_numero_vendite.Text = "0";
                this.Laltre_vendite.Text = "0";
                this.Lnumero_vendite.Text = "0";
                this.Lincasso_totale.Text = "0";
                this.Lincasso_contanti.Text = "0";
                this.Lincasso_altre.Text = "0";
                this.Ltotale_incasso.Text = "0";
                this.Lricavi.Text = "0";
                this.Lricavi_altri.Text = "0";
                this.Ltotale_ricavi.Text = "0";
                this.Lvalore_contanti.Text = "0";
                this.Lvalore_altre.Text = "0";
                this.Ltotale_ricavi.Text = "0";
                this.Lvalore_ticket.Text = "0";
                this.Lcarico_ssn.Text = "0";
                this.Ltotale_pezzi.Text = "0";
                this.Lpezzi_contanti.Text = "0";
                this.Lpezzi_mutua.Text = "0";
                this.Lvalore_sconti.Text = "0";
                this.Lsconto_dl.Text = "0";
                this.Lvalore_crediti.Text = "0";
                // The ecommerce box is disabled here just as for a non-positive value.
                this.Lecommerce.Enabled = false;
                this.Lecommerce.Text = "0";
                this.Lincasso_crediti.Text = "0";
                this.Lnumero_ricette.Text = "0";
                this.Lmedia_ricetta.Text = "0";
                this.Lrientri_pezzi.Text = "0";
                this.Lrientri_valore.Text = "0";
                this.Lsconto_otc.Text = "0";
                this.Lvalore_scambi.Text = "0";
                this.Lsconto_sop.Text = "0";
                this.Lricavo_netto.Text = "0";
                this.Lsconto_otcsop.Text = "0";
                this.LtotRic.Text = "0";
                this.Lincasso_pos.Text = "0";
                this.Lnumero_ricette_int.Text = "0";
                this.Lmedia_ricetta_int.Text = "0";
                this.Lsconto_asl.Text = "0";
                this.Lsconto_dl_mutua.Text = "0";
            }

            this.light_off();
        }

        /// <summary>
        /// Paired with light_off at the end of display_stat.
        /// </summary>
        private void light_on()
        {
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
        }

        private void light_off()
        {
            this.Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Stores the selection, names the print document after the period start and loads the
        /// record for the string returned by GetDataInizio00. Only the three listed periods load
        /// figures; for any other value the boxes keep their previous contents.
        /// </summary>
        public void ExecReport(GesData dataSelez)
        {
            DataSelez = dataSelez;
            dataSelez.GetDataInizio00();
            this.light_on();
            switch (dataSelez.Periodo)
            {
                case GesData.periodi.settimana :
                    printDocument1.DocumentName = "Vendite del " + dataSelez.DtInizio.Day.ToString("00") + "/" + dataSelez.DtInizio.Month.ToString("00") + "/" + dataSelez.DtInizio.Year.ToString();
                    this.display_stat(dataSelez.GetDataInizio00());
                    break;
                case GesData.periodi.mese :
                    printDocument1.DocumentName = "Vendite del mese" + dataSelez.DtInizio.Month.ToString("00") + "/" + dataSelez.DtInizio.Year.ToString();
                    this.display_stat(dataSelez.GetDataInizio00());
                    break;
                case GesData.periodi.anno :
                    printDocument1.DocumentName = "Vendite dell'anno " + dataSelez.DtInizio.Year.ToString();
                    this.display_stat(dataSelez.GetDataInizio00());
                    break;
            }
        }

        /// <summary>
        /// Returns the percentage change from primo to secondo as text, or "-" when primo is zero
        /// or does not parse.
        /// </summary>
        private string getPerc(string primo, string secondo)
        {
            float fPrimo;
            try
            {
                // Dots are dropped as group separators and commas mapped to the culture's decimal
                // separator: in a culture using "." for groups and "," for decimals, "1.250,00"
                // becomes "1250,00" and parses as 1250. Text that still fails to parse, such as
                // "-", counts as zero.
                fPrimo = Convert.ToSingle(primo.Replace(".", "").Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
            }
            catch
            {
                fPrimo = 0;
            }
            float fSecondo;
            try
            {
                fSecondo = Convert.ToSingle(secondo.Replace(".", "").Replace(",", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));
            }
            catch
            {
                fSecondo = 0;
            }
            // Guards the division below, including the case where primo could not be parsed.
            if (fPrimo == 0)
            {
                return "-";
            }
            // For primo 1000 and secondo 1250 this gives 100 * 1250 / 1000 - 100 = 25, written as
            // "25.00 %" with the culture's decimal mark.
            return (100 * fSecondo / fPrimo - 100).ToString("0.00") + " %";
        }

        /// <summary>
        /// Both arguments must already show figures from display_stat, since each value is parsed
        /// back from their box Text. Every box here then holds a percentage text, and negative ones
        /// turn red through t_TextChanged.
        /// </summary>
        public void ExecConfronto(ucStat primo, ucStat secondo)
        {
            this.Ltotale_numero_vendite.Text = getPerc(primo.Ltotale_numero_vendite.Text, secondo.Ltotale_numero_vendite.Text);
            this.Laltre_vendite.Text = getPerc(primo.Laltre_vendite.Text, secondo.Laltre_vendite.Text);
            this.Lnumero_vendite.Text = getPerc(primo.Lnumero_vendite.Text, secondo.Lnumero_vendite.Text);
            this.Lincasso_contanti.Text = getPerc(primo.Lincasso_contanti.Text, secondo.Lincasso_contanti.Text);
            this.Lincasso_totale.Text = getPerc(primo.Lincasso_totale.Text, secondo.Lincasso_totale.Text);
            this.Lincasso_altre.Text = getPerc(primo.Lincasso_altre.Text, secondo.Lincasso_altre.Text);

            this.Ltotale_incasso.Text = getPerc(primo.Ltotale_incasso.Text, secondo.Ltotale_incasso.Text);

            this.Lricavi.Text = getPerc(primo.Lricavi.Text, secondo.Lricavi.Text);
            this.Lricavi_altri.Text = getPerc(primo.Lricavi_altri.Text, secondo.Lricavi_altri.Text);
            this.Ltotale_ricavi.Text = getPerc(primo.Ltotale_ricavi.Text, secondo.Ltotale_ricavi.Text);
            this.Lvalore_contanti.Text = getPerc(primo.Lvalore_contanti.Text, secondo.Lvalore_contanti.Text);
            this.Lvalore_altre.Text = getPerc(primo.Lvalore_altre.Text, secondo.Lvalore_altre.Text);
            this.Ltotale_ricavi.Text = getPerc(primo.Ltotale_ricavi.Text, secondo.Ltotale_ricavi.Text);
            this.Lvalore_ticket.Text = getPerc(primo.Lvalore_ticket.Text, secondo.Lvalore_ticket.Text);
            this.Lcarico_ssn.Text = getPerc(primo.Lcarico_ssn.Text, secondo.Lcarico_ssn.Text);
            this.Ltotale_pezzi.Text = getPerc(primo.Ltotale_pezzi.Text, secondo.Ltotale_pezzi.Text);
            this.Lpezzi_contanti.Text = getPerc(primo.Lpezzi_contanti.Text, secondo.Lpezzi_contanti.Text);
            this.Lpezzi_mutua.Text = getPerc(primo.Lpezzi_mutua.Text, secondo.Lpezzi_mutua.Text);
            this.Lvalore_sconti.Text = getPerc(primo.Lvalore_sconti.Text, secondo.Lvalore_sconti.Text);
            this.Lsconto_dl.Text = getPerc(primo.Lsconto_dl.Text, secondo.Lsconto_dl.Text);
            this.Lvalore_crediti.Text = getPerc(primo.Lvalore_crediti.Text, secondo.Lvalore_crediti.Text);

            this.Lincasso_crediti.Text = getPerc(primo.Lincasso_crediti.Text, secondo.Lincasso_crediti.Text);
            this.Lnumero_ricette.Text = getPerc(primo.Lnumero_ricette.Text, secondo.Lnumero_ricette.Text);
            this.Lmedia_ricetta.Text = getPerc(primo.Lmedia_ricetta.Text, secondo.Lmedia_ricetta.Text);
            this.Lrientri_pezzi.Text = getPerc(primo.Lrientri_pezzi.Text, secondo.Lrientri_pezzi.Text);
            this.Lrientri_valore.Text = getPerc(primo.Lrientri_valore.Text, secondo.Lrientri_valore.Text);
            this.Lsconto_otc.Text = getPerc(primo.Lsconto_otc.Text, secondo.Lsconto_otc.Text);
            this.Lvalore_scambi.Text = getPerc(primo.Lvalore_scambi.Text, secondo.Lvalore_scambi.Text);
            this.Lsconto_sop.Text = getPerc(primo.Lsconto_sop.Text, secondo.Lsconto_sop.Text);
            this.Lricavo_netto.Text = getPerc(primo.Lricavo_netto.Text, secondo.Lricavo_netto.Text);
            this.Lsconto_otcsop.Text = getPerc(primo.Lsconto_otcsop.Text, secondo.Lsconto_otcsop.Text);
            this.LtotRic.Text = getPerc(primo.LtotRic.Text, secondo.LtotRic.Text);

            this.Lincasso_pos.Text = getPerc(primo.Lincasso_pos.Text, secondo.Lincasso_pos.Text);
            this.Lnumero_ricette_int.Text = getPerc(primo.Lnumero_ricette_int.Text, secondo.Lnumero_ricette_int.Text);
            this.Lmedia_ricetta_int.Text = getPerc(primo.Lmedia_ricetta_int.Text, secondo.Lmedia_ricetta_int.Text);
            this.Lsconto_dl_mutua.Text = getPerc(primo.Lsconto_dl_mutua.Text, secondo.Lsconto_dl_mutua.Text);
            this.Lsconto_asl.Text = getPerc(primo.Lsconto_asl.Text, secondo.Lsconto_asl.Text);
        }

        /// <summary>
        /// Builds one CSV row per txtBox entry, separated by the culture's list separator, with
        /// both fields in double quotes and CRLF line ends.
        /// </summary>
        public string GeneraCSV()
        {
            string ret = "";

            foreach (TextBox t in txtBox)
            {
                // The name loses its first character and its underscores become spaces, so
                // "Lincasso_pos" is exported as "incasso pos"; the text is written as it is
                // displayed.
                ret += "\"" + t.Name.Replace("_", " ").Substring(1) + "\"" + CultureInfo.CurrentCulture.TextInfo.ListSeparator + "\"" + t.Text + "\"\r\n";
            }
            return ret;
        }

        /// <summary>
        /// Copies the control's background to the table layout and the group boxes, so Colora and
        /// DeColora recolour them too.
        /// </summary>
        private void ucStat_BackColorChanged(object sender, EventArgs e)
        {
            tableLayoutPanel1.BackColor = BackColor;
            groupBox2.BackColor = BackColor;
            groupBox3.BackColor = BackColor;
            groupBox4.BackColor = BackColor;
            groupBox5.BackColor = BackColor;
            groupBox6.BackColor = BackColor;
            groupBox7.BackColor = BackColor;
            groupBox8.BackColor = BackColor;
            groupBox9.BackColor = BackColor;
        }

        /// <summary>
        /// Reactivates the shared tooltip when the pointer enters; pictureBox2_MouseEnter does the
        /// same.
        /// </summary>
        private void pictureBox1_MouseEnter(object sender, EventArgs e)
        {
            theToolTip.Active = true;
        }

        private void pictureBox2_MouseEnter(object sender, EventArgs e)
        {
            theToolTip.Active = true;
        }

        private void pnlAltreVendite_MouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Hides the panel only on a click made while Control is held; a plain click does nothing.
        /// </summary>
        private void pnlAltreVendite_Click(object sender, EventArgs e)
        {
            if ((ModifierKeys & Keys.Control) == Keys.Control)
            {
                this.pnlAltreVendite.Hide();
            }
        }
    }
}
