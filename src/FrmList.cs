using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZENTEFEN.WIN;

namespace LordeLor
{
    /// <summary>
    /// Lists what the server sends for query (read through ZentefenReadTable, once) and lets the
    /// user pick one row; valore is the key of the chosen row.
    /// </summary>
    public class FrmList : Form
    {
        public string valore = "";
        protected ZentefenReadTable rt;
        protected ListBox lstValori;
        protected Panel pnlNome;
        protected TextBox txtNome;
        private string query;
        private bool letto = false;
        private Button btnOk, btnAnnulla;

        public FrmList(win_zentefen cn, string query, ZENTEFENColor uc)
        {
            this.query = query;
            InitializeComponent();
            BackColor = uc.SfondoFinestra.Colore;
            btnOk.BackColor = uc.SfondoPulsante.Colore;
            btnAnnulla.BackColor = uc.SfondoPulsante.Colore;
            rt = new ZentefenReadTable(cn, pr, lblStatus);
        }

        private ToolStripProgressBar pr;
        private ToolStripStatusLabel lblStatus;

        private void InitializeComponent()
        {
            lstValori = new ListBox();
            pnlNome = new Panel();
            txtNome = new TextBox();
            Label lblNome = new Label();
            Panel pnlPulsanti = new Panel();
            btnOk = new Button();
            btnAnnulla = new Button();
            StatusStrip ssMain = new StatusStrip();
            pr = new ToolStripProgressBar();
            lblStatus = new ToolStripStatusLabel();
            SuspendLayout();

            lstValori.Dock = DockStyle.Fill;
            lstValori.IntegralHeight = false;
            lstValori.DoubleClick += new EventHandler(btnOk_Click);
            lstValori.SelectedIndexChanged += new EventHandler(lstValori_SelectedIndexChanged);

            // The panels get the form's width before their anchored children are added.
            pnlNome.Size = new Size(360, 32);
            pnlPulsanti.Size = new Size(360, 44);
            lblNome.Text = "Nome:";
            lblNome.Location = new Point(6, 9);
            lblNome.Size = new Size(45, 20);
            txtNome.Location = new Point(55, 6);
            txtNome.Size = new Size(295, 20);
            txtNome.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            pnlNome.Controls.Add(lblNome);
            pnlNome.Controls.Add(txtNome);
            pnlNome.Dock = DockStyle.Top;
            pnlNome.Visible = false;

            btnAnnulla.Text = "Annulla";
            btnAnnulla.DialogResult = DialogResult.Cancel;
            btnAnnulla.Size = new Size(90, 30);
            btnAnnulla.Location = new Point(164, 7);
            btnAnnulla.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnOk.Text = "OK";
            btnOk.Size = new Size(90, 30);
            btnOk.Location = new Point(260, 7);
            btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnOk.Click += new EventHandler(btnOk_Click);
            pnlPulsanti.Controls.Add(btnAnnulla);
            pnlPulsanti.Controls.Add(btnOk);
            pnlPulsanti.Dock = DockStyle.Bottom;

            ssMain.Items.Add(pr);
            ssMain.Items.Add(lblStatus);

            ClientSize = new Size(360, 380);
            Controls.Add(lstValori);
            Controls.Add(pnlNome);
            Controls.Add(pnlPulsanti);
            Controls.Add(ssMain);
            AcceptButton = btnOk;
            CancelButton = btnAnnulla;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Elenco";
            ResumeLayout(false);
        }

        /// <summary>
        /// The first table of the reply, read from the server the first time it is asked for.
        /// </summary>
        public DataTable Valori()
        {
            if (!letto)
            {
                rt.LeggiTabella(query);
                letto = true;
            }
            foreach (DataTable t in rt.tables.Values)
                return t;
            return new DataTable();
        }

        protected virtual void Carica()
        {
            lstValori.Items.AddRange(Valori().list_str.ToArray());
        }

        protected virtual bool Conferma()
        {
            if (lstValori.SelectedIndex < 0)
                return false;
            valore = Valori().list_key[lstValori.SelectedIndex];
            return true;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            txtNome.Text = valore;
        }

        /// <summary>
        /// The list is read once the window shows, so the status and progress are visible.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (lstValori.Items.Count == 0)
                Carica();
        }

        private void lstValori_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lstValori.SelectedItem != null)
                txtNome.Text = lstValori.SelectedItem.ToString();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (Conferma())
                DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// The saved searches: the reply to EERD|4 has one table per search, named after it, whose
    /// rows are condition name, value and "1" when the condition is ticked for printing.
    /// valore is the chosen name and dati its table.
    /// </summary>
    public class FrmListRicercheSalvate : FrmList
    {
        public DataTable dati;

        public FrmListRicercheSalvate(win_zentefen cn, string query, ZENTEFENColor uc)
            : base(cn, query, uc)
        {
            Text = "Ricerche salvate";
        }

        protected override void Carica()
        {
            Valori();
            List<string> nomi = new List<string>();
            foreach (string nome in rt.tables.Keys)
                nomi.Add(nome);
            nomi.Sort();
            lstValori.Items.AddRange(nomi.ToArray());
        }

        protected override bool Conferma()
        {
            if (lstValori.SelectedIndex < 0)
                return false;
            valore = (string)lstValori.SelectedItem;
            dati = (DataTable)rt.tables[valore];
            return true;
        }
    }

    /// <summary>
    /// Asks the name to save the current search under; the saved names are listed and a click
    /// copies one into the box. valore is the name given (prefilled by the caller).
    /// </summary>
    public class FrmListSalvaRicerca : FrmListRicercheSalvate
    {
        public FrmListSalvaRicerca(win_zentefen cn, string query, ZENTEFENColor uc)
            : base(cn, query, uc)
        {
            Text = "Salva ricerca";
            pnlNome.Visible = true;
        }

        protected override bool Conferma()
        {
            valore = txtNome.Text.Trim();
            return valore != "";
        }
    }
}
