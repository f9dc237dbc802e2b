/*
 * A modal dialog for choosing a period. The constructor enables only the radio buttons that fit
 * tipo and the option, then hides the rest. Each time the dialog is shown, OnVisibleChanged loads
 * DataSelez into the controls. rdb_CheckedChanged then sets the picker format, which picker is
 * visible and the label text. OK builds a new GesData from the pickers and refuses an end before
 * the start. Closing records whether OK was pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZENTEFEN.WIN
{
    /// <summary>
    /// Chiede il periodo di una richiesta. tipo_periodo decide i periodi offerti:
    /// richiesta_stat_unic, giorno_mese_anno e PeriodiStandard giorno, mese e anno; richiesta_stat_mese
    /// solo il mese; richiesta_generico anche un intervallo di mesi (mese con inizio e fine);
    /// DataCorrente_DataPrecedente un intervallo di giorni (aggiorna_anno, "dal ... al ...").
    /// Con l'opzione "solo_meseanno" chiede mese e anno iniziali e finali (aggiorna_anno).
    /// Il dialogo si apre sui valori di DataSelez; OK mette in DataSelez un nuovo GesData.
    /// </summary>
    public class FormGetPeriodo : Form
    {
        /// <summary>
        /// Starts as today to today with period settimana.
        /// </summary>
        public GesData DataSelez = new GesData();
        /// <summary>false: il chiamante usa DataSelez senza mostrare il dialogo.</summary>
        public bool visualizza_dialogo = true;
        /// <summary>
        /// Reset each time the dialog is shown; OnFormClosing sets it true for any close other than
        /// OK, such as Annulla, Esc or the close box.
        /// </summary>
        public bool BtnAnnullaPremuto = false;
        /// <summary>true quando il chiamante ha gia' un periodo confermato da riusare.</summary>
        public bool date_impostate = false;

        private tipo_periodo tipo;
        private bool solo_meseanno;
        private FlowLayoutPanel pnlTipo;
        private RadioButton rdbGiorno, rdbMese, rdbAnno, rdbIntervallo;
        private Label lblInizio, lblFine;
        private DateTimePicker dtpInizio, dtpFine;
        private Button btnOK, btnAnnulla;

        /// <summary>
        /// Chains with option "", so solo_meseanno is false.
        /// </summary>
        public FormGetPeriodo(tipo_periodo tipo, ZENTEFENColor uc) : this(tipo, uc, "")
        {
        }

        public FormGetPeriodo(tipo_periodo tipo, ZENTEFENColor uc, bool visualizza_dialogo) : this(tipo, uc, "")
        {
            this.visualizza_dialogo = visualizza_dialogo;
        }

        public FormGetPeriodo(tipo_periodo tipo, ZENTEFENColor uc, string opzione)
        {
            this.tipo = tipo;
            solo_meseanno = opzione == "solo_meseanno";
            InitializeComponent();
            BackColor = uc.SfondoFinestra.Colore;
            btnOK.BackColor = uc.SfondoPulsante.Colore;
            btnAnnulla.BackColor = uc.SfondoPulsante.Colore;

            bool giorni = tipo == tipo_periodo.DataCorrente_DataPrecedente;
            // Worked cases: richiesta_stat_mese leaves only Mese enabled, and richiesta_generico
            // enables all four buttons. DataCorrente_DataPrecedente or solo_meseanno leave only
            // Intervallo.
            rdbGiorno.Enabled = rdbAnno.Enabled = !solo_meseanno && !giorni && tipo != tipo_periodo.richiesta_stat_mese;
            rdbMese.Enabled = !solo_meseanno && !giorni;
            rdbIntervallo.Enabled = solo_meseanno || giorni || tipo == tipo_periodo.richiesta_generico;
            // The cast is valid because InitializeComponent puts only radio buttons in pnlTipo.
            foreach (RadioButton r in pnlTipo.Controls)
                r.Visible = r.Enabled;
            rdbIntervallo.Text = giorni ? "Dal giorno al giorno" : "Da mese a mese";
            // Con una sola scelta i pulsanti di opzione non servono.
            pnlTipo.Visible = !solo_meseanno && !giorni && tipo != tipo_periodo.richiesta_stat_mese;
        }

        /// <summary>
        /// Texts of rdbIntervallo and lblInizio are not set here; the constructor and
        /// rdb_CheckedChanged fill them.
        /// </summary>
        private void InitializeComponent()
        {
            pnlTipo = new FlowLayoutPanel();
            rdbGiorno = new RadioButton();
            rdbMese = new RadioButton();
            rdbAnno = new RadioButton();
            rdbIntervallo = new RadioButton();
            lblInizio = new Label();
            lblFine = new Label();
            dtpInizio = new DateTimePicker();
            dtpFine = new DateTimePicker();
            btnOK = new Button();
            btnAnnulla = new Button();
            SuspendLayout();

            pnlTipo.Location = new Point(12, 12);
            pnlTipo.Size = new Size(370, 28);
            rdbGiorno.Text = "Giorno";
            rdbMese.Text = "Mese";
            rdbAnno.Text = "Anno";
            foreach (RadioButton r in new RadioButton[] { rdbGiorno, rdbMese, rdbAnno, rdbIntervallo })
            {
                r.AutoSize = true;
                r.CheckedChanged += new EventHandler(rdb_CheckedChanged);
                pnlTipo.Controls.Add(r);
            }

            lblInizio.Location = new Point(12, 52);
            lblInizio.Size = new Size(80, 20);
            lblFine.Location = new Point(12, 82);
            lblFine.Size = new Size(80, 20);
            lblFine.Text = "Al:";
            dtpInizio.Location = new Point(95, 50);
            dtpInizio.Size = new Size(200, 20);
            dtpInizio.Format = DateTimePickerFormat.Custom;
            dtpFine.Location = new Point(95, 80);
            dtpFine.Size = new Size(200, 20);
            dtpFine.Format = DateTimePickerFormat.Custom;

            btnAnnulla.DialogResult = DialogResult.Cancel;
            btnAnnulla.Location = new Point(196, 118);
            btnAnnulla.Size = new Size(90, 30);
            btnAnnulla.Text = "Annulla";
            btnOK.Location = new Point(292, 118);
            btnOK.Size = new Size(90, 30);
            btnOK.Text = "OK";
            btnOK.Click += new EventHandler(btnOK_Click);

            AcceptButton = btnOK;
            CancelButton = btnAnnulla;
            ClientSize = new Size(394, 160);
            Controls.AddRange(new Control[] { pnlTipo, lblInizio, dtpInizio, lblFine, dtpFine, btnAnnulla, btnOK });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Selezione periodo";
            ResumeLayout(false);
        }

        /// <summary>
        /// Ogni volta che il dialogo viene mostrato riparte dai valori di DataSelez.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // VisibleChanged also fires on hiding, and only showing reloads.
            if (!Visible)
                return;
            BtnAnnullaPremuto = false;
            RadioButton rdb;
            switch (DataSelez.Periodo)
            {
                // Settimana is how a single day is stored, as btnOK_Click writes it.
                case GesData.periodi.settimana:
                    rdb = rdbGiorno;
                    break;
                case GesData.periodi.anno:
                    rdb = rdbAnno;
                    break;
                case GesData.periodi.mese:
                    // A mese period within one month is a single month; one that spans months is
                    // an interval.
                    rdb = DataSelez.DtInizio.Year == DataSelez.DtFine.Year && DataSelez.DtInizio.Month == DataSelez.DtFine.Month ? rdbMese : rdbIntervallo;
                    break;
                default:
                    rdb = rdbIntervallo;
                    break;
            }
            // Un periodo che questo dialogo non offre diventa la prima scelta offerta.
            foreach (RadioButton r in new RadioButton[] { rdb, rdbGiorno, rdbMese, rdbIntervallo })
            {
                // The mapped button wins when enabled; otherwise the first enabled of Giorno, Mese
                // and Intervallo is used. Every constructor setup enables Mese or Intervallo, so
                // one is always found.
                if (r.Enabled)
                {
                    rdb = r;
                    break;
                }
            }
            dtpInizio.Value = DataSelez.DtInizio;
            dtpFine.Value = DataSelez.DtFine;
            rdb.Checked = true;
            // Checked raises no event when the button is already checked from an earlier showing,
            // so the format is applied explicitly.
            rdb_CheckedChanged(null, EventArgs.Empty);
        }

        private void rdb_CheckedChanged(object sender, EventArgs e)
        {
            // Intervals are months unless the type asks for days.
            bool mesi = rdbMese.Checked || (rdbIntervallo.Checked && tipo != tipo_periodo.DataCorrente_DataPrecedente);
            dtpInizio.CustomFormat = rdbAnno.Checked ? "yyyy" : mesi ? "MMMM yyyy" : "dd/MM/yyyy";
            dtpFine.CustomFormat = dtpInizio.CustomFormat;
            // Up-down arrows let the user step months and years, since those formats show no day.
            dtpInizio.ShowUpDown = dtpFine.ShowUpDown = rdbAnno.Checked || mesi;
            lblFine.Visible = dtpFine.Visible = rdbIntervallo.Checked;
            lblInizio.Text = rdbIntervallo.Checked ? "Dal:" : rdbGiorno.Checked ? "Giorno:" : rdbMese.Checked ? "Mese:" : "Anno:";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Date drops the time of day, so the comparison below looks at days only.
            DateTime inizio = dtpInizio.Value.Date;
            DateTime fine = dtpFine.Value.Date;
            GesData d = new GesData();
            if (rdbGiorno.Checked)
            {
                d.Periodo = GesData.periodi.settimana;
                d.DtInizio = inizio;
                d.DtFine = inizio;
            }
            else if (rdbAnno.Checked)
            {
                d.Periodo = GesData.periodi.anno;
                d.DtInizio = new DateTime(inizio.Year, 1, 1);
                d.DtFine = new DateTime(inizio.Year, 12, 31);
            }
            else if (tipo == tipo_periodo.DataCorrente_DataPrecedente)
            {
                d.Periodo = GesData.periodi.aggiorna_anno;
                d.DtInizio = inizio;
                d.DtFine = fine;
            }
            else
            {
                // Dal primo giorno del mese iniziale all'ultimo giorno di quello finale.
                d.Periodo = solo_meseanno ? GesData.periodi.aggiorna_anno : GesData.periodi.mese;
                if (rdbMese.Checked)
                    fine = inizio;
                d.DtInizio = new DateTime(inizio.Year, inizio.Month, 1);
                // An end in February of a non-leap year becomes 1 February, then 1 March, then 28
                // February.
                d.DtFine = new DateTime(fine.Year, fine.Month, 1).AddMonths(1).AddDays(-1);
            }
            // Only intervals can fail here; a day, a year or a single month always ends on or
            // after its start.
            if (d.DtFine < d.DtInizio)
            {
                MessageBox.Show("La fine del periodo precede l'inizio", "Periodo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // btnOK has no DialogResult of its own, so returning keeps the dialog open.
                return;
            }
            DataSelez = d;
            // Setting DialogResult closes the modal dialog.
            DialogResult = DialogResult.OK;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Runs after DialogResult is final, so only OK leaves this false.
            BtnAnnullaPremuto = DialogResult != DialogResult.OK;
        }
    }
}
