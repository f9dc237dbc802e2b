/*
 * Base window for statistics views. It lays out a header with a search box, a left column of
 * operation buttons, a scrolling main panel and a status strip, and leaves most behaviour to
 * virtual hooks (CSV, graph, search, print pages, preview buttons) that are empty or return false
 * here. Period change and comparison take the lock on cn on the UI thread, then start a worker
 * thread that calls FormMain through fm.Invoke and closes this window through its own Invoke. A
 * data read is framed by formSetup and fineLettura, which disable and then re-enable pnlOp.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ZENTEFEN;
using ZENTEFEN.WIN;
using static ZENTEFEN.GesData;

namespace LordeLor
{
    /// <summary>
    /// Finestra base delle statistiche: intestazione, colonna delle operazioni, ricerca, barre di
    /// avanzamento e le barre della stampa e della ricerca condizionata (nascoste finche' una
    /// sottoclasse non le mostra). Ogni finestra gira nel proprio thread; le chiamate a FormMain
    /// passano da fm.Invoke.
    /// </summary>
    public class FrmStdStat : Form
    {
        /// <summary>
        /// Each signature must match the method it wraps (frmClose, fm.frmCambiaPeriodoBool,
        /// fm.frmNuovoConfronto), because Invoke passes its object array positionally to that
        /// method.
        /// </summary>
        public delegate void frmCloseDelegate();
        public delegate bool frmCambiaPeriodoDelegate(string paramQuery, FormGetPeriodo frmGetPer);
        public delegate void frmNuovoConfrontoDelegate(string idConfronto, FormGetPeriodo frmGetPer, FrmStdStat frmCaller);

        public FormInfo infoForm = new FormInfo();
        public FormGetPeriodo FrmGetPer;

        /// <summary>
        /// The parameterless constructor leaves these null, yet FrmStdStat_Load and the operation
        /// handlers dereference cn and fm.
        /// </summary>
        protected win_zentefen cn;
        protected FormMain fm;
        protected FrmStdStat frmCaller;

        /// <summary>
        /// true mentre si leggono i dati dal server.
        /// </summary>
        protected bool running = false;
        protected bool ordinamento_colonne = true;
        /// <summary>
        /// true sotto Mono, dove le finestre suppliscono a cio' che il suo WinForms non fa.
        /// </summary>
        protected static readonly bool sottoMono = Type.GetType("Mono.Runtime") != null;

        #region Variabili stampa
        protected DataGridViewPrinter dataGridViewPrinter;
        protected int currentPage;
        /// <summary>
        /// Riga in testa alle stampe; vuota finche' nessuno la imposta.
        /// </summary>
        protected string nome_farmacia = "";
        #endregion

        /// <summary>
        /// Builds only the controls; cn, fm and FrmGetPer stay null and infoForm keeps its
        /// defaults.
        /// </summary>
        public FrmStdStat()
        {
            InitializeComponent();
        }

        public FrmStdStat(win_zentefen cn, FormMain fm, string idConfronto, string idData, periodi periodo,
            string paramQuery, string stringQuery)
        {
            this.cn = cn;
            this.fm = fm;
            InitializeComponent();

            // FormMain reads FrmGetPer when the period changes, so it must exist before any
            // operation button can be clicked.
            FrmGetPer = new FormGetPeriodo(tipo_periodo.richiesta_stat_unic, fm.Uc);
            FrmGetPer.DataSelez = new GesData(idData);
            FrmGetPer.DataSelez.Periodo = periodo;

            infoForm.IdConfronto = idConfronto;
            infoForm.IdData = idData;
            infoForm.ParamQuery = paramQuery;
            // FormMain.controllaFinestreUguali confronta le chiavi senza '|'.
            infoForm.StringQuery = stringQuery.Replace("|", "");
            // Taken only after both the date and the period have been set on DataSelez.
            infoForm.Periodo = FrmGetPer.DataSelez.GetTxtData();
            infoForm.TitleBar = "";

            // La finestra resta in attesa finche' non ha letto i dati (fineLettura).
            Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// Chains to the main constructor first, so frmCaller is stored after the controls and
        /// infoForm are ready.
        /// </summary>
        public FrmStdStat(win_zentefen cn, FormMain fm, string idConfronto, string idData, periodi periodo,
            string paramQuery, string stringQuery, FrmStdStat frmCaller)
            : this(cn, fm, idConfronto, idData, periodo, paramQuery, stringQuery)
        {
            this.frmCaller = frmCaller;
        }

        #region Gestione finestra
        /// <summary>
        /// The first loop sees only direct children of pnlOp. pnlCond is itself a child of pnlOp,
        /// so its controls need the second loop. There ButtonBase also matches the RadioButtons and
        /// the btnCondFiltra CheckBox.
        /// </summary>
        protected virtual void FrmStdStat_Load(object sender, EventArgs e)
        {
            BackColor = fm.Uc.SfondoFinestra.Colore;
            pnlIntestazione.BackColor = fm.Uc.SfondoFinestra.Colore;
            pnlMain.BackColor = fm.Uc.SfondoFinestra.Colore;
            foreach (Control c in pnlOp.Controls)
            {
                if (c is Button)
                    c.BackColor = fm.Uc.SfondoPulsante.Colore;
            }
            foreach (Control c in pnlCond.Controls)
            {
                if (c is ButtonBase)
                    c.BackColor = fm.Uc.SfondoPulsante.Colore;
            }
        }

        /// <summary>
        /// Prepara la finestra a una lettura: operazioni disabilitate e avanzamento visibile.
        /// </summary>
        protected virtual void formSetup()
        {
            Cursor = Cursors.WaitCursor;
            // Disabling the panel also disables every control nested in it, pnlCond included, so
            // no operation can start during a read.
            pnlOp.Enabled = false;
            progressBar1.Value = 0;
            lblProgress.Visible = true;
        }

        /// <summary>
        /// Chiude la lettura: operazioni abilitate, avanzamento nascosto.
        /// </summary>
        protected void fineLettura()
        {
            // running is cleared only here; setting it is left to the code that starts the read.
            running = false;
            pnlOp.Enabled = true;
            progressBar1.Visible = false;
            lblProgress.Visible = false;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Dopo un errore di comunicazione chiude la finestra; il chiamante termina poi il thread.
        /// </summary>
        protected void errorMainClose()
        {
            Close();
        }

        /// <summary>
        /// Da chiamare sul thread della finestra (Invoke con frmCloseDelegate).
        /// </summary>
        public void frmClose()
        {
            Close();
        }

        public void frmActivate()
        {
            // A minimized window is restored first; otherwise Activate would focus it without
            // showing it.
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
            Activate();
        }

        /// <summary>
        /// Disabilita i pulsanti delle operazioni indicati dal server, separati da '|', col nome
        /// senza "btn": "Grafico|Confronto" disabilita btnGrafico e btnConfronto.
        /// </summary>
        protected void impostaPulsanti(string pulsanti)
        {
            // For example "Grafico||CSV" splits into "Grafico", "" and "CSV"; the empty part is
            // skipped. Only direct children of pnlOp are matched, so pnlCond's buttons are never
            // affected, and unknown names are ignored. Nothing is re-enabled here, and fineLettura
            // only re-enables pnlOp itself, so a button disabled here stays disabled.
            foreach (string p in pulsanti.Split('|'))
            {
                foreach (Control c in pnlOp.Controls)
                {
                    if (p != "" && c.Name == "btn" + p)
                        c.Enabled = false;
                }
            }
        }

        protected virtual void calcolaPeriodo()
        {
        }
        #endregion

        #region Operazioni
        /// <summary>
        /// Come il pulsante nuova finestra, ma questa finestra si chiude se FormMain ne ha aperta
        /// una nuova.
        /// </summary>
        protected virtual void btnCambiaPeriodo_Click(object sender, EventArgs e)
        {
            // If AcqLock throws, no thread starts and the exception is swallowed. true is boxed
            // and reaches newThreadCambiaPeriodo as chiudi.
            try
            {
                cn.AcqLock();
                Thread t = new Thread(new ParameterizedThreadStart(newThreadCambiaPeriodo));
                t.Start(true);
            }
            catch
            {
                //operazione abortita
            }
        }

        protected virtual void btnCambiaPeriodoNuovaF_Click(object sender, EventArgs e)
        {
            try
            {
                // Same as btnCambiaPeriodo_Click except false is passed, so this window stays open
                // whatever FormMain answers.
                cn.AcqLock();
                Thread t = new Thread(new ParameterizedThreadStart(newThreadCambiaPeriodo));
                t.Start(false);
            }
            catch
            {
                //operazione abortita
            }
        }

        /// <summary>
        /// FormMain chiede il periodo, rimanda ParamQuery e apre la nuova finestra; il lock preso
        /// dal click passa a lei (o FormMain lo rilascia).
        /// </summary>
        private void newThreadCambiaPeriodo(object chiudi)
        {
            frmCambiaPeriodoDelegate f = new frmCambiaPeriodoDelegate(fm.frmCambiaPeriodoBool);
            // The worker blocks in fm.Invoke until FormMain's thread returns. chiudi is unboxed
            // only when FormMain answers true.
            if ((bool)fm.Invoke(f, new object[] { infoForm.ParamQuery, FrmGetPer }) && (bool)chiudi)
            {
                // Close must run on the thread that owns this form, hence Invoke rather than a
                // direct call from the worker.
                Invoke(new frmCloseDelegate(frmClose));
            }
        }

        /// <summary>
        /// FrmConfronto rilascia il lock quando si chiude.
        /// </summary>
        private void btnConfronto_Click(object sender, EventArgs e)
        {
            try
            {
                cn.AcqLock();
                Thread t = new Thread(new ThreadStart(newThreadConfronto));
                t.Start();
            }
            catch
            {
                //operazione abortita
            }
        }

        private void newThreadConfronto()
        {
            frmNuovoConfrontoDelegate f = new frmNuovoConfrontoDelegate(fm.frmNuovoConfronto);
            // this is passed as the third argument, matching the frmCaller parameter of
            // frmNuovoConfrontoDelegate.
            fm.Invoke(f, new object[] { infoForm.IdConfronto, FrmGetPer, this });
        }

        private void btnCSV_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "File CSV (*.csv)|*.csv";
            sfd.DefaultExt = "csv";
            // scriviCSV runs only when the user confirms a file name; cancelling writes nothing.
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                scriviCSV(sfd.FileName);
            }
        }

        protected virtual void scriviCSV(string filename)
        {
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            // meglioOrizzontale picks the orientation handed to the preview; the base answer is
            // false. ShowDialog blocks this window until the preview closes.
            FormPrintPreview fpp = new FormPrintPreview(cn, fm, this, meglioOrizzontale());
            fpp.ShowDialog();
        }

        /// <summary>
        /// Chiamata dall'anteprima per ogni pagina; true se seguono altre pagine.
        /// </summary>
        public virtual bool printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            return false;
        }

        public virtual void printDocument1_BeginPrint(System.Drawing.Printing.PrintDocument printDocument1)
        {
        }

        protected virtual bool meglioOrizzontale()
        {
            return false;
        }

        private void btnGrafico_Click(object sender, EventArgs e)
        {
            visualizzaGrafico();
        }

        protected virtual void visualizzaGrafico()
        {
        }

        private void btnVisMain_Click(object sender, EventArgs e)
        {
            // FormMain runs on its own thread, so activation goes through its Invoke.
            fm.Invoke(new FormMain.frmActivateDelegate(fm.frmActivate));
        }
        #endregion

        #region Cerca testo
        private void txtCerca_TextChanged(object sender, EventArgs e)
        {
            // An empty box clears the status, because cercaTxtChanged treats "" as found.
            lblCercaStatus.Text = cercaTxtChanged(txtCerca.Text) ? "" : "Testo non trovato";
        }

        private void btnCerca_Click(object sender, EventArgs e)
        {
            // On success the status text is left as it was.
            if (!cercaStringa(txtCerca.Text))
                lblCercaStatus.Text = "Testo non trovato";
        }

        private void txtCerca_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                btnCerca_Click(null, null);
                // Keeps the Enter keystroke from reaching the TextBox after the search has run.
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Seleziona la prossima cella che contiene str; false se non ne trova.
        /// </summary>
        protected virtual bool cercaStringa(string str)
        {
            // In the base class every non-empty search reports "Testo non trovato".
            return false;
        }

        /// <summary>
        /// Il testo da cercare e' cambiato; un testo vuoto non e' un errore.
        /// </summary>
        protected virtual bool cercaTxtChanged(string str)
        {
            // For example "" returns true without searching, while "abc" returns whatever
            // cercaStringa("abc") returns.
            return str == "" || cercaStringa(str);
        }
        #endregion

        #region Anteprima di stampa (FormPrintPreview)
        protected virtual void btnPrintFirst_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnPrintPrev_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnPrintNext_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnPrintLast_Click(object sender, EventArgs e)
        {
        }

        protected virtual void txtPrintPage_TextChanged(object sender, EventArgs e)
        {
        }

        protected virtual void btnOrizzontale_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnVerticale_Click(object sender, EventArgs e)
        {
        }

        protected virtual void btnStampaStampa_Click(object sender, EventArgs e)
        {
        }
        #endregion

        #region Componenti generati automaticamente
        /// <summary>
        /// Disposed only when not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected Panel pnlIntestazione;
        protected Label lblProg;
        protected Label lblInfo;
        protected Label lblData;
        protected Label lblCerca;
        protected TextBox txtCerca;
        protected Button btnCerca;
        protected Panel pnlOp;
        protected Button btnCambiaPeriodo;
        protected Button btnCambiaPeriodoNuovaF;
        protected Button btnConfronto;
        protected Button btnVisMain;
        protected Button btnGrafico;
        protected Button btnCSV;
        protected Button btnPrint;
        protected Button btnPrintFirst;
        protected Button btnPrintPrev;
        protected TextBox txtPrintPage;
        protected Button btnPrintNext;
        protected Button btnPrintLast;
        protected Button btnVerticale;
        protected Button btnOrizzontale;
        protected Button btnStampaStampa;
        protected Panel pnlCond;
        protected RadioButton rdbCondStat;
        protected RadioButton rdbCondProdotti;
        protected Button btnCondCambiaPeriodo;
        protected Button btnCondEseguiRicerca;
        protected CheckBox btnCondFiltra;
        protected Button btnCondAzzera;
        protected Button btnCondCarica;
        protected Button btnCondSalva;
        protected Panel pnlMain;
        protected Panel pnlBar;
        protected ProgressBar progressBarBig;
        protected StatusStrip statusStrip1;
        protected ToolStripStatusLabel lblProgress;
        protected ToolStripProgressBar progressBar1;
        protected ToolStripStatusLabel lblCercaStatus;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Crea un pulsante della colonna operazioni.
        /// </summary>
        private Button creaPulsante(Control contenitore, string nome, string testo, int x, int y, int larghezza, int altezza, EventHandler click)
        {
            Button b = new Button();
            b.Name = nome;
            b.Text = testo;
            b.FlatStyle = FlatStyle.Flat;
            b.Location = new Point(x, y);
            b.Size = new Size(larghezza, altezza);
            // click may be null, as for the pnlCond buttons. Adding a null handler is a no-op, so
            // those buttons do nothing until a subclass attaches handlers.
            b.Click += click;
            contenitore.Controls.Add(b);
            return b;
        }

        /// <summary>
        /// Uses absolute positions in an 800x600 client area. pnlOp and pnlMain start at y 30 with
        /// height 548, ending at 578 and leaving 22 pixels for the status strip. The top three
        /// pnlOp buttons sit at y 4, 42 and 80, 38 apart. The bottom four are anchored to the
        /// bottom edge, so they follow it on resize. The hidden preview bar and pnlCond occupy the
        /// same area as the period buttons, so a subclass showing one is expected to hide the
        /// other. Controls added earlier sit higher in the z-order.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlIntestazione = new Panel();
            this.lblProg = new Label();
            this.lblInfo = new Label();
            this.lblData = new Label();
            this.lblCerca = new Label();
            this.txtCerca = new TextBox();
            this.pnlOp = new Panel();
            this.pnlCond = new Panel();
            this.rdbCondStat = new RadioButton();
            this.rdbCondProdotti = new RadioButton();
            this.btnCondFiltra = new CheckBox();
            this.txtPrintPage = new TextBox();
            this.pnlMain = new Panel();
            this.pnlBar = new Panel();
            this.progressBarBig = new ProgressBar();
            this.statusStrip1 = new StatusStrip();
            this.lblProgress = new ToolStripStatusLabel();
            this.progressBar1 = new ToolStripProgressBar();
            this.lblCercaStatus = new ToolStripStatusLabel();
            this.pnlIntestazione.SuspendLayout();
            this.pnlOp.SuspendLayout();
            this.pnlCond.SuspendLayout();
            this.pnlBar.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlIntestazione
            // 
            this.pnlIntestazione.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlIntestazione.Location = new Point(0, 0);
            this.pnlIntestazione.Name = "pnlIntestazione";
            this.pnlIntestazione.Size = new Size(800, 30);
            this.lblProg.AutoSize = true;
            this.lblProg.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold);
            this.lblProg.Location = new Point(4, 1);
            this.lblProg.Name = "lblProg";
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new Point(4, 15);
            this.lblInfo.Name = "lblInfo";
            this.lblData.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblData.AutoEllipsis = true;
            this.lblData.Location = new Point(230, 8);
            this.lblData.Size = new Size(280, 15);
            this.lblData.TextAlign = ContentAlignment.TopCenter;
            this.lblData.Name = "lblData";
            this.lblData.Visible = false;
            this.lblCerca.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblCerca.AutoSize = true;
            this.lblCerca.Location = new Point(520, 8);
            this.lblCerca.Name = "lblCerca";
            this.lblCerca.Text = "Cerca:";
            this.txtCerca.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtCerca.Location = new Point(562, 5);
            this.txtCerca.Name = "txtCerca";
            this.txtCerca.Size = new Size(160, 20);
            this.txtCerca.TextChanged += new EventHandler(this.txtCerca_TextChanged);
            this.txtCerca.KeyDown += new KeyEventHandler(this.txtCerca_KeyDown);
            this.pnlIntestazione.Controls.Add(this.lblProg);
            this.pnlIntestazione.Controls.Add(this.lblInfo);
            this.pnlIntestazione.Controls.Add(this.lblData);
            this.pnlIntestazione.Controls.Add(this.lblCerca);
            this.pnlIntestazione.Controls.Add(this.txtCerca);
            this.btnCerca = creaPulsante(this.pnlIntestazione, "btnCerca", "Trova", 726, 4, 70, 22, new EventHandler(this.btnCerca_Click));
            this.btnCerca.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // 
            // pnlOp: in alto il periodo, in basso le uscite; i pulsanti delle colonne vanno sotto
            // btnConfronto e non devono superare btnVisMain.
            // 
            this.pnlOp.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.pnlOp.Location = new Point(0, 30);
            this.pnlOp.Name = "pnlOp";
            this.pnlOp.Size = new Size(100, 548);
            this.btnCambiaPeriodo = creaPulsante(this.pnlOp, "btnCambiaPeriodo", "Cambia periodo", 2, 4, 96, 36, new EventHandler(this.btnCambiaPeriodo_Click));
            this.btnCambiaPeriodoNuovaF = creaPulsante(this.pnlOp, "btnCambiaPeriodoNuovaF", "Cambia periodo in nuova finestra", 2, 42, 96, 36, new EventHandler(this.btnCambiaPeriodoNuovaF_Click));
            this.btnConfronto = creaPulsante(this.pnlOp, "btnConfronto", "Confronto", 2, 80, 96, 36, new EventHandler(this.btnConfronto_Click));
            this.btnVisMain = creaPulsante(this.pnlOp, "btnVisMain", "Pannello principale", 2, 396, 96, 36, new EventHandler(this.btnVisMain_Click));
            this.btnGrafico = creaPulsante(this.pnlOp, "btnGrafico", "Grafico", 2, 434, 96, 36, new EventHandler(this.btnGrafico_Click));
            this.btnCSV = creaPulsante(this.pnlOp, "btnCSV", "Esporta CSV", 2, 472, 96, 36, new EventHandler(this.btnCSV_Click));
            this.btnPrint = creaPulsante(this.pnlOp, "btnPrint", "Stampa", 2, 510, 96, 36, new EventHandler(this.btnPrint_Click));
            this.btnVisMain.Anchor = this.btnGrafico.Anchor = this.btnCSV.Anchor = this.btnPrint.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            // Barra dell'anteprima di stampa, nascosta
            this.btnPrintFirst = creaPulsante(this.pnlOp, "btnPrintFirst", "|<", 2, 4, 47, 24, new EventHandler(this.btnPrintFirst_Click));
            this.btnPrintLast = creaPulsante(this.pnlOp, "btnPrintLast", ">|", 51, 4, 47, 24, new EventHandler(this.btnPrintLast_Click));
            this.btnPrintPrev = creaPulsante(this.pnlOp, "btnPrintPrev", "<", 2, 30, 30, 24, new EventHandler(this.btnPrintPrev_Click));
            this.txtPrintPage.Location = new Point(34, 32);
            this.txtPrintPage.Name = "txtPrintPage";
            this.txtPrintPage.Size = new Size(32, 20);
            this.txtPrintPage.TextAlign = HorizontalAlignment.Center;
            this.txtPrintPage.TextChanged += new EventHandler(this.txtPrintPage_TextChanged);
            this.pnlOp.Controls.Add(this.txtPrintPage);
            this.btnPrintNext = creaPulsante(this.pnlOp, "btnPrintNext", ">", 68, 30, 30, 24, new EventHandler(this.btnPrintNext_Click));
            this.btnVerticale = creaPulsante(this.pnlOp, "btnVerticale", "Verticale", 2, 60, 96, 30, new EventHandler(this.btnVerticale_Click));
            this.btnOrizzontale = creaPulsante(this.pnlOp, "btnOrizzontale", "Orizzontale", 2, 92, 96, 30, new EventHandler(this.btnOrizzontale_Click));
            this.btnStampaStampa = creaPulsante(this.pnlOp, "btnStampaStampa", "Stampa", 2, 130, 96, 36, new EventHandler(this.btnStampaStampa_Click));
            foreach (Control c in new Control[] { this.btnPrintFirst, this.btnPrintLast, this.btnPrintPrev, this.txtPrintPage, this.btnPrintNext, this.btnVerticale, this.btnOrizzontale, this.btnStampaStampa })
                c.Visible = false;
            // 
            // pnlCond: barra della ricerca condizionata, nascosta; i gestori li aggancia
            // FrmTabCondizioni.
            // 
            this.pnlCond.Location = new Point(0, 0);
            this.pnlCond.Name = "pnlCond";
            this.pnlCond.Size = new Size(100, 300);
            this.pnlCond.Visible = false;
            this.rdbCondStat.Location = new Point(4, 2);
            this.rdbCondStat.Name = "rdbCondStat";
            this.rdbCondStat.Size = new Size(94, 20);
            this.rdbCondStat.Text = "Statistiche";
            this.rdbCondProdotti.Location = new Point(4, 22);
            this.rdbCondProdotti.Name = "rdbCondProdotti";
            this.rdbCondProdotti.Size = new Size(94, 20);
            this.rdbCondProdotti.Text = "Prodotti";
            this.pnlCond.Controls.Add(this.rdbCondStat);
            this.pnlCond.Controls.Add(this.rdbCondProdotti);
            this.btnCondCambiaPeriodo = creaPulsante(this.pnlCond, "btnCondCambiaPeriodo", "Cambia periodo", 2, 46, 96, 36, null);
            this.btnCondEseguiRicerca = creaPulsante(this.pnlCond, "btnCondEseguiRicerca", "Esegui ricerca", 2, 84, 96, 36, null);
            this.btnCondFiltra.Appearance = Appearance.Button;
            this.btnCondFiltra.FlatStyle = FlatStyle.Flat;
            this.btnCondFiltra.Location = new Point(2, 122);
            this.btnCondFiltra.Name = "btnCondFiltra";
            this.btnCondFiltra.Size = new Size(96, 36);
            this.btnCondFiltra.Text = "Solo condizioni impostate";
            this.btnCondFiltra.TextAlign = ContentAlignment.MiddleCenter;
            this.pnlCond.Controls.Add(this.btnCondFiltra);
            this.btnCondAzzera = creaPulsante(this.pnlCond, "btnCondAzzera", "Azzera", 2, 160, 96, 36, null);
            this.btnCondCarica = creaPulsante(this.pnlCond, "btnCondCarica", "Carica ricerca", 2, 198, 96, 36, null);
            this.btnCondSalva = creaPulsante(this.pnlCond, "btnCondSalva", "Salva ricerca", 2, 236, 96, 36, null);
            this.pnlOp.Controls.Add(this.pnlCond);
            // 
            // pnlMain
            // 
            this.pnlMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlMain.AutoScroll = true;
            this.pnlMain.Location = new Point(104, 30);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new Size(696, 548);
            // 
            // pnlBar: solo avanzamento (FrmTabCondStat), nascosto
            // 
            this.pnlBar.Name = "pnlBar";
            this.pnlBar.Padding = new Padding(8);
            this.pnlBar.Visible = false;
            this.progressBarBig.Dock = DockStyle.Fill;
            this.progressBarBig.Name = "progressBarBig";
            this.pnlBar.Controls.Add(this.progressBarBig);
            // 
            // statusStrip1
            // 
            this.lblProgress.Name = "lblProgress";
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(150, 16);
            this.progressBar1.Visible = false;
            this.lblCercaStatus.Name = "lblCercaStatus";
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.lblProgress, this.progressBar1, this.lblCercaStatus });
            this.statusStrip1.Name = "statusStrip1";
            // 
            // FrmStdStat
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 600);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlOp);
            this.Controls.Add(this.pnlIntestazione);
            this.Controls.Add(this.pnlBar);
            this.Controls.Add(this.statusStrip1);
            this.Name = "FrmStdStat";
            this.StartPosition = FormStartPosition.WindowsDefaultLocation;
            this.Load += new EventHandler(this.FrmStdStat_Load);
            this.pnlIntestazione.ResumeLayout(false);
            this.pnlIntestazione.PerformLayout();
            this.pnlOp.ResumeLayout(false);
            this.pnlOp.PerformLayout();
            this.pnlCond.ResumeLayout(false);
            this.pnlBar.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
