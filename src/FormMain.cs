/*
 * Runs the main task-pane window. Most link handlers take the connection lock on cn, build a
 * FormGetPeriodo and pass a pipe-separated command to inviaRichiestaBool. From there inviaQuery
 * sends it and leggiRisposta opens the result window on its own thread, registered in frmList. A
 * key made of command, period and dates lets controllaFinestreUguali bring an existing window
 * forward instead of opening a duplicate. A one-second timer starts a background refresh that
 * keeps the Finestre group's buttons in step with frmList. Wait and Release drive a counter behind
 * the wait cursor, and the colour theme and some counters persist through ueCfg.
 */
#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ZENTEFEN;
using ZENTEFEN.WIN;
using XPExplorerBar;
using System.IO;
using System.Diagnostics;
using System.Threading;

using System.Xml.Serialization;

#endregion

namespace LordeLor {
    public partial class FormMain : Form {

        /// <summary>
        /// Server connection passed to the constructor. Its AcqLock/RlsLock pair serialises every
        /// command and response exchange, including the exchanges made by the background window
        /// refresh.
        /// </summary>
        win_zentefen cn;
        /// <summary>
        /// Persistent settings (theme, threshold, label counters) loaded in FormMain_Load. Members
        /// that touch it must not run before Load.
        /// </summary>
        LordeLorCfg ueCfg;

        #region Gestione cursore

        /// <summary>
        /// Nesting counter for busy operations. Only the property below should change it, so the
        /// cursor stays in step with it.
        /// </summary>
        private int _stato = 0;
        /// <summary>
        /// The setter shows the arrow only at exactly zero. Any other value, negative included,
        /// shows the wait cursor. Example: Wait, Wait, Release leaves 1, so the cursor stays busy
        /// until one more Release.
        /// </summary>
        private int stato {
            get { return _stato; }
            set {
                _stato = value;
                if (_stato == 0) {
                    Cursor = System.Windows.Forms.Cursors.Arrow;
                } else {
                    Cursor = System.Windows.Forms.Cursors.WaitCursor;
                }
            }
        }

        /// <summary>
        /// Incrementa lo stato di attesa
        /// </summary>
        public void Wait() {
            // Every Wait must be matched by a Release on every exit path, or the wait cursor stays
            // on.
            stato++;
        }

        /// <summary>
        /// Decrementa lo stato di attesa
        /// </summary>
        public void Release() {
            stato--;
        }
        #endregion

        #region Gestione temi

        /// <summary>
        /// Backing name of the active theme, used as the key into ucs.
        /// </summary>
        private string _temaCorrente;
        /// <summary>
        /// Palette of the active theme. It is public so child windows can read the same colours; Uc
        /// is a read-only alias.
        /// </summary>
        public ZENTEFENColor CurrentColor;
        public ZENTEFENColor Uc { get { return CurrentColor; } }
        /// <summary>
        /// Theme collection loaded from the XML file next to the executable. It must be loaded
        /// before temaCorrente is assigned.
        /// </summary>
        private ZENTEFENColors ucs;
        /// <summary>
        /// Assigning a name looks the palette up in ucs, recolours the pane and saves the name to
        /// ueCfg at once. Each assignment, even of the current name, writes the config file.
        /// </summary>
        private string temaCorrente {
            get { return _temaCorrente; }
            set {
                _temaCorrente = value;
                CurrentColor = ucs[_temaCorrente];
                impostaColori();
                ueCfg.TemaCorrente = _temaCorrente;
                ueCfg.Save();
            }
        }
        #endregion

        #region Controllo finestre

        /// <summary>
        /// Registry of child windows, each paired with the thread running its message loop. Its
        /// lists drive the window buttons, duplicate checks and bulk closing.
        /// </summary>
        public frmTds frmList = new frmTds();

        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread. The refresh itself is moved to a
        /// worker thread.
        /// </summary>
        System.Windows.Forms.Timer tmrFinestre = new System.Windows.Forms.Timer();

        #endregion

        /// <summary>
        /// Non-demo overload.
        /// </summary>
        public FormMain(win_zentefen conn) : this(conn, false) { }
        public FormMain(win_zentefen conn, bool demo) {
            cn = conn;

            // Must come first: the size and location lines below read the designer's Size.
            InitializeComponent();

            // One refresh per second at most. The tick handler stops the timer, so the interval
            // counts from the end of the previous refresh.
            tmrFinestre.Interval = 1000;
            tmrFinestre.Tick += new EventHandler(tmrFinestre_Tick);

            tmrFinestre.Start();
            // Docks the window to the right edge of the working area at the top. Example: working
            // area 1920 wide and form 190 wide gives x = 1730.
            this.Location = new Point(Screen.GetWorkingArea(this).Size.Width - Size.Width, 0);
            // Stretches the height to the full working area.
            Size = new Size(Size.Width, Screen.GetWorkingArea(this).Size.Height);

            // Demo mode only disables the real-time sales link and the support link. Every other
            // link stays active.
            if (demo) {
                tskStatTempoReale.Enabled = false;
                tskAss.Enabled = false;
            }
        }

        /// <summary>
        /// The timer is stopped before the worker starts, so only one refresh runs at a time.
        /// aggiornaListaFinestre restarts the timer when it finishes.
        /// </summary>
        private void tmrFinestre_Tick(object sender, EventArgs e) {
            tmrFinestre.Stop();
            new Thread(aggiornaListaFinestre).Start(this);
        }

        /// <summary>
        /// Runs on a worker thread, with the form passed as o. Every change to the pane goes
        /// through c.Invoke so it happens on the UI thread. The connection lock is held for the
        /// whole pass, so the refresh waits while a request is in progress.
        /// </summary>
        private void aggiornaListaFinestre(object o) {
            FormMain c = (FormMain)o;

            cn.AcqLock();
            #region Aggiunge i pulsanti delle finestre

            // formInList reads expFinestre.Items, so it is marshalled to the UI thread as well.
            formInListDelegate f = new formInListDelegate(c.formInList);

            foreach (FrmStdStat item in frmList.ListActFrm()) {
                // A button is added only for a window whose query key has no button yet and whose
                // title is not empty. Untitled windows are picked up on a later tick once they
                // have a title.
                if ((bool)c.Invoke(f, new object[] { item.infoForm.StringQuery }) == false && item.Text != "") {
                    TaskItem pulsante = new TaskItem();
                    pulsante.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
                    pulsante.CustomSettings.LinkColor = System.Drawing.Color.Black;

                    // The menu is made on the panel's thread, where Mono shows it.
                    ContextMenuStrip menu = (ContextMenuStrip)c.Invoke((Func<ContextMenuStrip>)(() => new ContextMenuStrip()));
                    ToolStripMenuItem voceChiudi = new ToolStripMenuItem("Chiudi");
                    // The Close item carries its button, so chiudiToolStripMenuItem_Click can find
                    // the window from the button's text.
                    voceChiudi.Tag = pulsante;
                    voceChiudi.Click += new EventHandler(chiudiToolStripMenuItem_Click);
                    menu.Items.Add(voceChiudi);

                    pulsante.ContextMenuStrip = menu;
                    // Clicking the button brings the matching window forward, looked up by title.
                    pulsante.Click += new EventHandler(finestraSingleToolStripMenuItem_Click);
                    pulsante.Text = item.Text;
                    // The tag holds the window's query key, which formInList and the removal pass
                    // below match on.
                    pulsante.Tag = item.infoForm.StringQuery;

                    frmAggiungiControlloDelegate g = new frmAggiungiControlloDelegate(c.aggiungiControllo);
                    c.Invoke(g, new object[] { pulsante });
                }
            }

            #endregion

            #region Rimuove i pulsanti delle finestre

            // Stale buttons are collected first and removed afterwards, because removing while
            // enumerating expFinestre.Items would break the enumeration.
            List<TaskItem> daEliminare = new List<TaskItem>();
            foreach (TaskItem item in expFinestre.Items) {
                // The fixed close-all link is never removed. Any other button whose tag no longer
                // resolves through frmList is dropped.
                if (item != tskChiudiTutteFinestre && frmList.FindFromStringQueryFrmTd((string)item.Tag) == null) {
                    daEliminare.Add(item);
                }
            }

            foreach (TaskItem item in daEliminare) {
                frmRimuoviControlloDelegate g = new frmRimuoviControlloDelegate(c.rimuoviControllo);
                c.Invoke(g, new object[] { item });
            }
            #endregion

            // The lock is released before the timer is restarted, so a click waiting on the lock
            // can run between ticks.
            cn.RlsLock();

            // If the form is already closing, Invoke throws and the exception is swallowed. The
            // timer is then not restarted, which ends the refresh cycle.
            try {
                frmStartFinestreTickDelegate g = new frmStartFinestreTickDelegate(c.startFinestreTick);
                c.Invoke(g);
            } catch { }
        }

        private void startFinestreTick() {
            tmrFinestre.Start();
        }
        /// <summary>
        /// UI-thread targets for the worker's Invoke calls; they only touch expFinestre.
        /// </summary>
        private void aggiungiControllo(TaskItem t) {
            expFinestre.Items.Add(t);
        }
        private void rimuoviControllo(TaskItem t) {
            expFinestre.Items.Remove(t);
        }
        /// <summary>
        /// Returns true when any button's tag equals the key. A tag that is not set compares as
        /// null.
        /// </summary>
        private bool formInList(string stringQuery) {
            foreach (object item in expFinestre.Items) {
                if ((string)(((TaskItem)item).Tag) == stringQuery) {
                    return true;
                }
            }
            return false;
        }


        #region Gestione di uscita

        /// <summary>
        /// Taking and at once releasing the lock makes the exit wait until any exchange holding the
        /// connection has finished.
        /// </summary>
        private void btnExitAll_Click(object sender, EventArgs e) {
            Wait();
            cn.AcqLock();

            cn.RlsLock();
            Release();
            Application.Exit();
        }

        /// <summary>
        /// Waits for the connection in the same way, then closes it before the child windows are
        /// told to close.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e) {
            Wait();
            cn.AcqLock();

            cn.RlsLock();
            cn.ConClose();

            // Closes every active child window and ends this thread's message loop.
            // Application.Exit follows to end the other loops as well.
            frmMainClose();

            Application.Exit();
            Application.ExitThread();
            Release();
        }


        /// <summary>
        /// Thread body for every child window: it runs the form's own message loop until the form
        /// closes. An exception raised in that loop shows an error, releases the connection lock,
        /// and closes all windows.
        /// </summary>
        private void newThreadNoDialog(object frm) {
            try {
                Application.Run((System.Windows.Forms.Form)frm);
            } catch (Exception e) {
                MessageBox.Show("Errore nella finestra di dialogo.\n\nDescrizione: " + e.Message, "Errore", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                cn.RlsLock();

                frmMainClose();
                Application.ExitThread();
            }
        }

        /// <summary>
        /// Chiude tutte le finestre contenute in frmList, indipendentemente che siano attive o meno
        /// </summary>
        private void tskChiudiTutteFinestre_Click(object sender, EventArgs e) {
            // Waits for any exchange in progress before closing anything.
            Wait();
            cn.AcqLock();

            cn.RlsLock();

            // Active windows are asked to close on their own threads through Control.Invoke.
            // Failures from windows already gone are ignored.
            foreach (FrmStdStat item in frmList.ListActFrm()) {
                frmCloseDelegate fcd = new frmCloseDelegate(item.frmClose);
                try {
                    item.Invoke(fcd);
                } catch { }
            }

            // Inactive entries are copied out first because the loop below removes them from
            // frmList.
            List<frmTd> ltd = new List<frmTd>();

            // Ora effettuo il join sulle finestre non attive
            foreach (frmTd item in frmList.ListNonActFrmTd()) {
                ltd.Add(item);
            }

            foreach (frmTd item in ltd) {
                frmList.Remove(item);
                Console.WriteLine(frmList.Count);
                // Spins while pumping this thread's messages until the window's thread has ended,
                // so the form is disposed only after its loop has stopped.
                while (item.td.IsAlive) {
                    Application.DoEvents();
                }

                item.frm.Dispose();
            }

            Release();
        }

        #endregion

        #region Gestione finestre

        public delegate bool formInListDelegate(string query);

        /// <summary>
        /// Looks the window up by the button's text, which is the window title, and activates it on
        /// its own thread. Any failure is ignored.
        /// </summary>
        private void finestraSingleToolStripMenuItem_Click(object sender, EventArgs e) {
            try {
                TaskItem t = (TaskItem)sender;

                FrmStdStat f = (FrmStdStat)frmList.FindFromTitle(t.Text);
                if (f != null) {
                    frmActivateDelegate fad = new frmActivateDelegate(f.frmActivate);
                    f.Invoke(fad);
                }
            } catch { }
        }

        #endregion

        /// <summary>
        /// Shows the connection settings dialog while holding the lock. OK restarts the whole
        /// application so the new settings are used.
        /// </summary>
        private void connessioneToolStripMenuItem_Click(object sender, EventArgs e) {
            Wait();
            cn.AcqLock();
            Form_conf frm = new Form_conf();
            frm.ShowDialogStd();

            if (frm.ret_type == btnClicked.btnOK) {
                Application.Restart();
            }
            Release();
            cn.RlsLock();
        }

        private void tskInformazioniSulProgramma_Click(object sender, EventArgs e) {
            AboutBox1 ab = new AboutBox1();
            ab.ShowDialog();
        }

        private void btnSSImpostaPeriodo_Click(object sender, EventArgs e) {
            // The lock is taken here and passed on. The request path releases it on cancel,
            // duplicate or error.
            cn.AcqLock();
            inviaRichiestaBool("EESS", new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor));
        }

        #region Invio di richieste

        /// <summary>
        /// True only when a new window was opened. Cancel, a duplicate, a send failure and an error
        /// all give false.
        /// </summary>
        private bool inviaRichiestaBool(string queryParam, FormGetPeriodo frmGetPer) {
            return (inviaRichiestaFrm(queryParam, frmGetPer) != null);
        }

        /// <summary>
        /// Precondition: the caller already holds the connection lock. The dialog is skipped when
        /// visualizza_dialogo is false, and closing it with anything but OK releases the lock and
        /// returns null.
        /// </summary>
        private FrmStdStat inviaRichiestaFrm(string queryParam, FormGetPeriodo frmGetPer) {
            Wait();
            if (frmGetPer.visualizza_dialogo && frmGetPer.ShowDialog() != DialogResult.OK) {
                cn.RlsLock();
                Release();
                return null;
            }

            // The duplicate key is the command, the period's integer value and the start date,
            // plus the end date only for mese and aggiorna_anno. controllaFinestreUguali strips
            // the pipes. Example: "EEGA|D", period value 2, start S gives "EEGAD2S".
            if (controllaFinestreUguali(queryParam + ((int)frmGetPer.DataSelez.Periodo).ToString() + frmGetPer.DataSelez.GetDataInizio01() + ((frmGetPer.DataSelez.Periodo == ZENTEFEN.GesData.periodi.mese || frmGetPer.DataSelez.Periodo == ZENTEFEN.GesData.periodi.aggiorna_anno) ? frmGetPer.DataSelez.GetDataFine01() : ""))) {
                try {
                    // A false result from the send shows the connection's own error text and
                    // releases the lock.
                    if (!inviaQuery(queryParam, frmGetPer)) {
                        MessageBox.Show(cn.err_msg);
                        cn.RlsLock();
                        Release();
                        return null;
                    } else {
                        // The same key is passed to the new window, this time with the pipes kept.
                        FrmStdStat finestra = leggiRisposta(queryParam + ((int)frmGetPer.DataSelez.Periodo).ToString() + frmGetPer.DataSelez.GetDataInizio01() + ((frmGetPer.DataSelez.Periodo == ZENTEFEN.GesData.periodi.mese || frmGetPer.DataSelez.Periodo == ZENTEFEN.GesData.periodi.aggiorna_anno) ? frmGetPer.DataSelez.GetDataFine01() : ""));
                        Release();
                        return finestra;
                    }
                } catch (Exception e) {
                    // A communication failure shows an error, then closes every window and this
                    // thread's message loop.
                    MessageBox.Show("Errore di comunicazione con il server.\n\nDescrizione: " + e.Message, "Errore di comunicazione", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    cn.RlsLock();

                    frmMainClose();
                    Application.ExitThread();
                }
            } else {
                // The duplicate check already released the lock and activated the existing window,
                // so only the wait counter is undone here.
                Release();
                return null;
            }
            return null;
        }

        /// <summary>
        /// Same flow as inviaRichiestaFrm, for requests started from a conditions table. frmCaller
        /// is handed to the new window and receives its query afterwards.
        /// </summary>
        private FrmStdStat inviaRichiestaCond(string queryParam, FormGetPeriodo frmGetPer, FrmTabCondizioni frmCaller) {
            FrmStdStat finestra;
            bool ret = false;
            Wait();
            if (frmGetPer.visualizza_dialogo && frmGetPer.ShowDialog() != DialogResult.OK) {
                cn.RlsLock();
                Release();
                return null;
            }

            // In real time the key is the bare command, with no period or dates added.
            if (frmGetPer.DataSelez.Periodo == ZENTEFEN.GesData.periodi.tempo_reale) {
                ret = controllaFinestreUguali(queryParam);
            } else {
                ret = controllaFinestreUguali(queryParam + ((int)frmGetPer.DataSelez.Periodo).ToString() + frmGetPer.DataSelez.GetDataInizio01() + ((frmGetPer.DataSelez.Periodo == ZENTEFEN.GesData.periodi.mese || frmGetPer.DataSelez.Periodo == ZENTEFEN.GesData.periodi.aggiorna_anno) ? frmGetPer.DataSelez.GetDataFine01() : ""));
            }
            if (ret) {
                try {
                    if (!inviaQuery(queryParam, frmGetPer)) {
                        MessageBox.Show(cn.err_msg);
                        cn.RlsLock();
                        Release();
                        return null;
                    } else {
                        finestra = leggiRisposta(queryParam + ((int)frmGetPer.DataSelez.Periodo).ToString() + frmGetPer.DataSelez.GetDataInizio01() + ((frmGetPer.DataSelez.Periodo == ZENTEFEN.GesData.periodi.mese || frmGetPer.DataSelez.Periodo == ZENTEFEN.GesData.periodi.aggiorna_anno) ? frmGetPer.DataSelez.GetDataFine01() : ""), frmCaller);
                        // Stores the new window's query text in the caller's query file, with
                        // every "starch" replaced by "Fstarch".
                        if (frmCaller != null) {
                            frmCaller.SalvaQueryFile(finestra.infoForm.ParamQuery.Replace("starch", "Fstarch"));
                        }
                        Release();
                        return finestra;
                    }
                } catch (Exception e) {
                    MessageBox.Show("Errore di comunicazione con il server.\n\nDescrizione: " + e.Message, "Errore di comunicazione", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    cn.RlsLock();

                    frmMainClose();
                    Application.ExitThread();

                    return null;
                }
            } else {
                Release();
                return null;
            }
        }


        /// <summary>
        /// Returns false when an active window already has this key; that window is activated and
        /// the connection lock is released. On true the lock is left held for the caller, so
        /// callers must hold it before calling.
        /// </summary>
        public bool controllaFinestreUguali(string stringQuery) {
            bool ret = true;
            // Pipes are removed so a key built from "A|B" matches a stored key "AB".
            stringQuery = stringQuery.Replace("|", "");
            foreach (FrmStdStat item in frmList.ListActFrm()) {
                if (item.infoForm.StringQuery == stringQuery) {
                    ret = false;
                    cn.RlsLock();
                    try {
                        frmActivateDelegate fad = new frmActivateDelegate(item.frmActivate);
                        item.Invoke(fad);
                    } catch { }
                    // Only the first matching window is activated.
                    break;
                }
            }
            return ret;
        }


        private FrmStdStat leggiRisposta(string queryString) {
            return leggiRisposta(queryString, null);
        }

        /// <summary>
        /// Reads the response header from the connection, which gives the window type, progression,
        /// data type, period, date and SQL info.
        /// </summary>
        private FrmStdStat leggiRisposta(string queryString, FrmTabCondizioni frmCaller) {
            TipologiaForm query;
            ZENTEFEN.zentefen.TipoProgressione tipo_prog;
            string tipo_dato, data_mov;
            ZENTEFEN.GesData.periodi per_mov;
            string info_sql;

            if (cn.leggiInfoQuery(out query, out tipo_prog, out tipo_dato, out per_mov, out data_mov, out info_sql)) {
                // A period selector preset to the response's date and period, stored on the new
                // window for later period changes.
                FormGetPeriodo fgp = new FormGetPeriodo(tipo_periodo.richiesta_stat_unic, CurrentColor);
                fgp.DataSelez = new ZENTEFEN.GesData(data_mov);
                fgp.DataSelez.Periodo = per_mov;

                frmTd frm_td;
                // Every branch registers the window with a fresh thread in frmList and sets
                // FrmGetPer before starting that thread. The window therefore has it when its loop
                // begins. A type not listed returns null and opens nothing.
                switch (query) {
                    case TipologiaForm.StatUnico:
                        frm_td = frmList.Add(new FrmTabStatUnic(cn, this, tipo_prog, tipo_dato, data_mov, per_mov, info_sql, queryString),
                            new Thread(newThreadNoDialog));
                        ((FrmTabStatUnic)frm_td.frm).FrmGetPer = fgp;
                        frm_td.td.Start(frm_td.frm);
                        return (FrmTabStatUnic)frm_td.frm;
                    case TipologiaForm.SottogruppiPerGrafico:
                        frm_td = frmList.Add(new FrmGraphMercStat(cn, this, tipo_prog, tipo_dato, data_mov, per_mov, info_sql, queryString),
                            new Thread(newThreadNoDialog));
                        ((FrmGraphMercStat)frm_td.frm).FrmGetPer = fgp;
                        frm_td.td.Start(frm_td.frm);
                        return (FrmGraphMercStat)frm_td.frm;
                    case TipologiaForm.TabDatiCond:
                        frm_td = frmList.Add(new FrmTabCondizioni(cn, this, tipo_prog, tipo_dato, data_mov, per_mov, info_sql, queryString),
                            new Thread(newThreadNoDialog));
                        ((FrmTabCondizioni)frm_td.frm).FrmGetPer = fgp;
                        frm_td.td.Start(frm_td.frm);
                        return (FrmTabCondizioni)frm_td.frm;
                    case TipologiaForm.StatCondizionate:
                        frm_td = frmList.Add(new FrmTabCondStat(cn, this, tipo_prog, tipo_dato, data_mov, per_mov, info_sql, queryString, frmCaller),
                            new Thread(newThreadNoDialog));
                        ((FrmTabCondStat)frm_td.frm).FrmGetPer = fgp;
                        frm_td.td.Start(frm_td.frm);
                        return (FrmTabCondStat)frm_td.frm;
                }
            } else {
                // An unreadable response shows the error, releases the lock and exits the
                // application.
                MessageBox.Show(cn.err_msg);
                cn.RlsLock();
                Application.Exit();
            }
            return null;
        }

        /// <summary>
        /// Splits the request on '|'. The first part is the command; the rest, plus the period
        /// arguments, become the parameters.
        /// </summary>
        private bool inviaQuery(string queryParam, FormGetPeriodo FrmGetPer) {
            string[] splitQuery = queryParam.Split(new char[] { '|' });


            int i;
            int num_param_in_piu = 0;
            // mese and aggiorna_anno carry an end date, so they need two period fields after the
            // period code. Other periods need one.
            if (FrmGetPer.DataSelez.Periodo == ZENTEFEN.GesData.periodi.mese || FrmGetPer.DataSelez.Periodo == ZENTEFEN.GesData.periodi.aggiorna_anno) {
                num_param_in_piu = 2;
            } else {
                num_param_in_piu = 1;
            }

            object[] argListParams;

            if (FrmGetPer.DataSelez.Periodo != ZENTEFEN.GesData.periodi.tempo_reale) {
                // Slots: the command's arguments, the period code and the extra dates. Example:
                // "EEGA|D" in mese gives 1 + 2 + 1 = 4 slots: "D", code, start, end. Real time
                // gets only the command's arguments.
                argListParams = new object[splitQuery.Length - 1 + num_param_in_piu + 1];
            } else {
                argListParams = new object[splitQuery.Length - 1];
            }

            for (i = 1; i < splitQuery.Length; i++) {
                argListParams[i - 1] = splitQuery[i];
            }

            // Index of the first slot after the command's own arguments.
            i = splitQuery.Length - 1;
            if (FrmGetPer.DataSelez.Periodo != ZENTEFEN.GesData.periodi.tempo_reale) {
                argListParams[i] = ((int)FrmGetPer.DataSelez.Periodo).ToString();
                argListParams[i + 1] = FrmGetPer.DataSelez.GetDataInizio01();
                if (num_param_in_piu > 1) {
                    argListParams[i + 2] = FrmGetPer.DataSelez.GetDataFine01();
                }
            }

            return cn.WriteCommand(splitQuery[0], argListParams);
        }

        #endregion


        private void btnStatTempoReale_Click(object sender, EventArgs e) {
            // This handler builds the window itself instead of sending a command. The lock is
            // released before the thread starts; on a duplicate, controllaFinestreUguali has
            // already released it.
            cn.AcqLock();
            if (controllaFinestreUguali("SMFVTreale")) {
                Wait();

                frmTd frm_td = frmList.Add(new FrmStat(cn, this, "SMFVTreale", "", ZENTEFEN.GesData.periodi.tempo_reale, "", ZENTEFEN.WIN.TipoOperazione.tempoReale, "SMFVTreale"),
                    new Thread(newThreadNoDialog));
                cn.RlsLock();
                frm_td.td.Start(frm_td.frm);

                Release();
            }
        }

        private void btnStatImposta_Click(object sender, EventArgs e) {
            cn.AcqLock();
            impostaStatNoTabBool(new FormGetPeriodo(tipo_periodo.richiesta_stat_unic, CurrentColor));
        }

        /// <summary>
        /// True only when a new summary window was opened.
        /// </summary>
        public bool impostaStatNoTabBool(FormGetPeriodo frmGetPer) {
            return (impostaStatNoTabFrm(frmGetPer) != null);
        }

        /// <summary>
        /// Copies the dates and period into a fresh dialog and shows it every time, whatever
        /// visualizza_dialogo says on the one passed in.
        /// </summary>
        public FrmStdStat impostaStatNoTabFrm(FormGetPeriodo frmGetPer) {
            Wait();
            FormGetPeriodo FrmGetPer = new FormGetPeriodo(tipo_periodo.richiesta_stat_unic, CurrentColor);
            FrmGetPer.DataSelez.DtFine = frmGetPer.DataSelez.DtFine;
            FrmGetPer.DataSelez.DtInizio = frmGetPer.DataSelez.DtInizio;
            FrmGetPer.DataSelez.Periodo = frmGetPer.DataSelez.Periodo;

            if (FrmGetPer.ShowDialog() != DialogResult.OK) {
                cn.RlsLock();
                Release();
                return null;
            }

            // Unlike inviaRichiestaFrm, this key never includes the end date: "SMFV", then the
            // period value, then the start date.
            if (controllaFinestreUguali("SMFV" + ((int)FrmGetPer.DataSelez.Periodo).ToString() + FrmGetPer.DataSelez.GetDataInizio01())) {
                frmTd frm_td = frmList.Add(new FrmStat(cn, this, "SMFV" + ((int)FrmGetPer.DataSelez.Periodo).ToString(), FrmGetPer.DataSelez.GetDataInizio01(), FrmGetPer.DataSelez.Periodo, "SMFV|", ZENTEFEN.WIN.TipoOperazione.riepilogo_vendite, "SMFV" + ((int)FrmGetPer.DataSelez.Periodo).ToString() + FrmGetPer.DataSelez.GetDataInizio01()),
                  new Thread(newThreadNoDialog));
                ((FrmStdStat)frm_td.frm).FrmGetPer = FrmGetPer;
                frm_td.td.Start(frm_td.frm);
                Release();
                return (FrmStdStat)frm_td.frm;
            } else {
                Release();
                return null;
            }
        }

        private void btnStatVendite_Click(object sender, EventArgs e) {
            cn.AcqLock();
            inviaRichiestaBool("EEST|" + ((int)ZENTEFEN.WIN.TipoOperazione.statistiche_standard).ToString(), new FormGetPeriodo(tipo_periodo.richiesta_stat_unic, CurrentColor));
        }

        private void btnStatAcquisti_Click(object sender, EventArgs e) {
            cn.AcqLock();
            inviaRichiestaBool("EEST|" + ((int)ZENTEFEN.WIN.TipoOperazione.acquisti).ToString(), new FormGetPeriodo(tipo_periodo.richiesta_stat_unic, CurrentColor));
        }

        #region Gestione salvataggi

        /// <summary>
        /// The threshold is written to the config file on every save.
        /// </summary>
        public void salva_soglia(double soglia) {
            ueCfg.Soglia = soglia;
            ueCfg.Save();
        }

        public double carica_soglia() {
            return ueCfg.Soglia;
        }

        /// <summary>
        /// Panel and column choices live only in memory. They start at 0 and are not kept after
        /// exit.
        /// </summary>
        private int panel_corrente = 0;
        public void salva_panel(int panel) {
            panel_corrente = panel;
        }

        public int carica_panel() {
            return panel_corrente;
        }

        private int colonna_corrente = 0;
        public void salva_colonna(int colonna) {
            colonna_corrente = colonna;
        }

        public int carica_colonna() {
            return colonna_corrente;
        }

        #endregion

        /// <summary>
        /// Restores a minimised window before activating it.
        /// </summary>
        public void frmActivate() {
            WindowState = FormWindowState.Normal;
            Activate();
        }

        /// <summary>
        /// Each parameter is cast to string, so a non-string element throws. The key is the query
        /// followed by the parameters with no separator. Example: "X" with {"A","B"} gives "XAB".
        /// </summary>
        public void nuovaQuery(string query, object[] param) {
            string param_concatenati = "";
            foreach (var item in param) {
                param_concatenati += (string)item;
            }

            if (controllaFinestreUguali(query + param_concatenati)) {
                cn.WriteCommand(query, param);
                leggiRisposta(query + param_concatenati);
            }
        }

        public void nuovoGrafico(System.Windows.Forms.DataGridView dg, FormInfo tabInfo) {
            // The chart key is "Grafico" followed by the table's key, so each table can have one
            // chart window open at a time.
            if (controllaFinestreUguali("Grafico" + tabInfo.StringQuery)) {
                frmTd frm_td = frmList.Add(new FormGrafico(cn, this, dg, tabInfo),
                    new Thread(newThreadNoDialog));
                frm_td.td.Start(frm_td.frm);
            }
        }

        /// <summary>
        /// No duplicate check here: each call opens another comparison chart.
        /// </summary>
        public void nuovoGraficoConfronto(System.Windows.Forms.DataGridView dgA, System.Windows.Forms.DataGridView dgB, FormInfo fiA, FormInfo fiB, List<string> lstSubButton) {
            frmTd frm_td = frmList.Add(new FormGraficoConfronto(cn, this, dgA, dgB, fiA, fiB, lstSubButton),
               new Thread(newThreadNoDialog));
            frm_td.td.Start(frm_td.frm);
        }

        public void frmMainClose() {
            // Copied first because closing windows can change frmList while it is enumerated.
            List<frmTd> tabDaChiudere = new List<frmTd>();
            foreach (frmTd item in frmList.ListActFrmTd()) {
                tabDaChiudere.Add(item);
            }

            foreach (frmTd item in tabDaChiudere) {
                try {
                    frmCloseDelegate f = new frmCloseDelegate(((FrmStdStat)item.frm).frmClose);
                    // This calls the delegate directly, so frmClose runs on the calling thread and
                    // not the window's own thread. Errors are ignored.
                    f.Invoke();
                } catch { }
            }
            // Ends the message loop of whichever thread called this.
            System.Windows.Forms.Application.ExitThread();
        }

        public delegate void frmActivateDelegate();
        public delegate void frmCloseDelegate();

        /// <summary>
        /// Returns true whatever the request's outcome.
        /// </summary>
        public bool frmEseguiRicerca(string paramQuery, FormGetPeriodo frmGetPer, FrmTabCondizioni frmCaller) {
            inviaRichiestaCond(paramQuery, frmGetPer, frmCaller);
            return true;
        }

        public bool frmCambiaPeriodoBool(string paramQuery, FormGetPeriodo frmGetPer) {
            return inviaRichiestaBool(paramQuery, frmGetPer);
        }

        public FrmStdStat frmCambiaPeriodoFrm(string paramQuery, FormGetPeriodo frmGetPer) {
            return inviaRichiestaFrm(paramQuery, frmGetPer);
        }

        /// <summary>
        /// Modal: blocks this window until the comparison dialog closes.
        /// </summary>
        public void frmNuovoConfronto(string idConfronto, FormGetPeriodo frmGetPer, FrmStdStat frmCaller) {
            Wait();
            new FrmConfronto(frmList, cn, idConfronto, frmGetPer, this, frmCaller).ShowDialog();
            Release();
        }

        public delegate void frmAggiungiControlloDelegate(TaskItem t);
        public delegate void frmRimuoviControlloDelegate(TaskItem t);
        public delegate void frmStartFinestreTickDelegate();

        #region Movimento finestra

        /// <summary>
        /// Distance from the window's top-left corner to the grab point, captured on mouse down.
        /// </summary>
        Point offset = new Point(0, 0);

        /// <summary>
        /// The SizeAll cursor doubles as the "dragging" flag that MouseMove checks.
        /// </summary>
        private void FormMain_MouseDown(object sender, MouseEventArgs e) {
            Cursor = System.Windows.Forms.Cursors.SizeAll;
            offset = PointToClient(System.Windows.Forms.Cursor.Position);

            // Adds the border width and the height of the title bar and border. The pane fills the
            // client area, so the form height minus the pane height is that extra height; 4
            // adjusts for the side and bottom border.
            offset = new Point(offset.X + 4, offset.Y + ((Size.Height - taskPaneMain.Size.Height) - 4));

        }

        private void FormMain_MouseMove(object sender, MouseEventArgs e) {


            // Moves only while dragging. A Wait or Release during a drag changes the cursor and so
            // stops the drag.
            if (Cursor == System.Windows.Forms.Cursors.SizeAll) {
                Location = new Point(System.Windows.Forms.Cursor.Position.X - offset.X, System.Windows.Forms.Cursor.Position.Y - offset.Y);
            }
        }

        private void FormMain_MouseUp(object sender, MouseEventArgs e) {
            Cursor = System.Windows.Forms.Cursors.Arrow;
        }

        #endregion

        private void tskRiduciIcona_Click(object sender, EventArgs e) {
            WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Order matters: ucs and ueCfg must both be loaded before temaCorrente is assigned. The
        /// assignment reads the palette, recolours the pane and saves the config.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e) {
            ucs = ZENTEFENColors.Load(Path.GetDirectoryName(Application.ExecutablePath) + @"\LordeLorCfg.xml");
            ueCfg = LordeLorCfg.Load();
            temaCorrente = ueCfg.TemaCorrente;

            ToolStripMenuItem voceTema;
            // One menu entry per theme. The entry text is the theme name that itemMenuTemi_Click
            // uses as the key.
            foreach (ZENTEFENColor item in ucs) {
                voceTema = new ToolStripMenuItem();
                voceTema.Text = item.Name;
                voceTema.Click += new EventHandler(itemMenuTemi_Click);
                cmsTemi.Items.Add(voceTema);
            }

            // When its counter has run out, the link loses its "new" styling and shows the plain
            // label with a regular font.
            if (ueCfg.nuovo_ricerca_dati <= 0) {
                tskRicercaDati.Text = "Ricerca dati";
                tskRicercaDati.Font = new System.Drawing.Font(tskRicercaDati.Font.FontFamily, tskRicercaDati.Font.Size, FontStyle.Regular);
            }

            if (ueCfg.nuovo_stat_giulia <= 0) {
                tskStatGiulia.Text = "Macroanalisi";
                tskStatGiulia.Font = new System.Drawing.Font(tskStatGiulia.Font.FontFamily, tskStatGiulia.Font.Size, FontStyle.Regular);
            }
        }

        /// <summary>
        /// Applies the palette to the pane gradient and to every group, including the hidden one.
        /// The header gradient uses a single colour, so headers look flat.
        /// </summary>
        private void impostaColori() {
            taskPaneMain.CustomSettings.GradientStartColor = CurrentColor.SfondoExplorerI.Colore;
            taskPaneMain.CustomSettings.GradientEndColor = CurrentColor.SfondoExplorerF.Colore;

            foreach (Expando item in taskPaneMain.Expandos) {
                // Imposto il colore delle intestazioni >>
                item.CustomHeaderSettings.NormalBackColor = CurrentColor.SfondoExplorerHeader.Colore;
                item.CustomHeaderSettings.SpecialBackColor = CurrentColor.SfondoExplorerHeader.Colore;
                item.CustomHeaderSettings.NormalGradientEndColor = CurrentColor.SfondoExplorerHeader.Colore;
                item.CustomHeaderSettings.NormalGradientStartColor = CurrentColor.SfondoExplorerHeader.Colore;
                item.CustomHeaderSettings.SpecialGradientEndColor = CurrentColor.SfondoExplorerHeader.Colore;
                item.CustomHeaderSettings.SpecialGradientStartColor = CurrentColor.SfondoExplorerHeader.Colore;

                item.CustomHeaderSettings.NormalBorderColor = CurrentColor.SfondoExplorerHeader.Colore;
                item.CustomHeaderSettings.SpecialBorderColor = CurrentColor.SfondoExplorerHeader.Colore;

                // << Imposto il colore delle intestazioni


                item.CustomSettings.NormalBackColor = CurrentColor.SfondoExplorerMenu.Colore;
                item.CustomSettings.SpecialBackColor = CurrentColor.SfondoExplorerMenu.Colore;
                item.CustomSettings.NormalBorderColor = CurrentColor.BordoExplorerMenu.Colore;
                item.CustomSettings.SpecialBorderColor = CurrentColor.BordoExplorerMenu.Colore;

            }
        }

        private void itemMenuTemi_Click(object sender, EventArgs e) {
            ToolStripMenuItem voce = (ToolStripMenuItem)sender;

            // The entry text is the theme name; the setter recolours and saves.
            temaCorrente = voce.Text;
        }

        private void tskTemi_Click(object sender, EventArgs e) {
            // Assigns the dialog's theme back even when it is unchanged, which rewrites the config
            // file.
            FormCfgTemi frmCfgTemi = new FormCfgTemi(temaCorrente, ucs);
            frmCfgTemi.ShowDialog();
            temaCorrente = frmCfgTemi.TemaCorrente;
        }

        /// <summary>
        /// Expects the item's Tag to be its window button. When the Tag is missing or the window
        /// cannot be found, the exception is caught and nothing happens.
        /// </summary>
        private void chiudiToolStripMenuItem_Click(object sender, EventArgs e) {
            ToolStripMenuItem s = (ToolStripMenuItem)sender;
            try {
                TaskItem t = (TaskItem)s.Tag;
                FrmStdStat f = (FrmStdStat)frmList.FindFromTitle(t.Text);
                frmCloseDelegate fcd = new frmCloseDelegate(f.frmClose);
                f.Invoke(fcd);
            } catch { }
        }

        private void tskVendFasceOrarie_Click(object sender, EventArgs e) {
            cn.AcqLock();
            inviaRichiestaBool("EEVO", new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor));
        }

        private void tskEEER_Click(object sender, EventArgs e) {
            cn.AcqLock();
            inviaRichiestaBool("EEER", new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor));
        }

        private void tskATCGM_Click(object sender, EventArgs e) {
            cn.AcqLock();
            inviaRichiestaBool("EEGA|*", new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor));
        }

        private void tskCaseProduttrici_Click(object sender, EventArgs e) {
            cn.AcqLock();
            inviaRichiestaBool("EEGA|D", new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor));
        }

        private void tskPosizioniLinea_Click(object sender, EventArgs e) {
            cn.AcqLock();
            inviaRichiestaBool("EEGA|P", new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor));
        }

        private void tskCategorie_Click(object sender, EventArgs e) {
            cn.AcqLock();
            inviaRichiestaBool("EEGA|C", new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor));
        }

        private void tskTop100_Click(object sender, EventArgs e) {
            cn.AcqLock();
            inviaRichiestaBool("EETC", new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor));
        }

        private void tskSS2007_Click(object sender, EventArgs e) {
            cn.AcqLock();
            inviaRichiestaBool("EES7", new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor));
        }

        private void tskAss_Click(object sender, EventArgs e) {
            // Opens the support address with the system's default handler.
            Process.Start("https://remote-support.example/start");
        }

        private void tskManuale_Click(object sender, EventArgs e) {
            try {
                // Relative path, resolved against the current working directory. Any failure to
                // open it shows the reader-missing message.
                Process.Start("manuale.pdf");
            } catch {
                MessageBox.Show("Per visualizzare il manuale e' necessario installare Acrobat Reader",
                    "Impossibile aprire la guida", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        private void tskATCZentefenStat_Click(object sender, EventArgs e) {
            cn.AcqLock();
            // Dates are preset to today with period aggiorna_anno. The request key therefore
            // includes both start and end dates.
            FormGetPeriodo fgp = new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor, "solo_meseanno");
            fgp.DataSelez.DtFine = DateTime.Now;
            fgp.DataSelez.DtInizio = DateTime.Now;
            fgp.DataSelez.Periodo = GesData.periodi.aggiorna_anno;

            inviaRichiestaBool("EEUS|A|*|*", fgp);
        }

        private void tskGMZentefenStat_Click(object sender, EventArgs e) {
            cn.AcqLock();
            FormGetPeriodo fgp = new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor, "solo_meseanno");
            fgp.DataSelez.DtFine = DateTime.Now;
            fgp.DataSelez.DtInizio = DateTime.Now;
            fgp.DataSelez.Periodo = GesData.periodi.aggiorna_anno;

            inviaRichiestaBool("EEUS|G|*|*", fgp);
        }

        private void tskProdutZentefenStat_Click(object sender, EventArgs e) {
            cn.AcqLock();
            FormGetPeriodo fgp = new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor, "solo_meseanno");
            fgp.DataSelez.DtFine = DateTime.Now;
            fgp.DataSelez.DtInizio = DateTime.Now;
            fgp.DataSelez.Periodo = GesData.periodi.aggiorna_anno;

            inviaRichiestaBool("EEUS|D|*|*", fgp);
        }

        private void tskCategorieZentefenStat_Click(object sender, EventArgs e) {
            cn.AcqLock();
            FormGetPeriodo fgp = new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor, "solo_meseanno");
            fgp.DataSelez.DtFine = DateTime.Now;
            fgp.DataSelez.DtInizio = DateTime.Now;
            fgp.DataSelez.Periodo = GesData.periodi.aggiorna_anno;

            inviaRichiestaBool("EEUS|C|*|*", fgp);
        }

        private void tskRicercaDati_Click(object sender, EventArgs e) {
            cn.AcqLock();
            // The extra false argument goes to the FormGetPeriodo constructor.
            inviaRichiestaBool("EERD|1", new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor, false));
            // Counts down once per click, whatever the request's result. Example: a stored 2
            // reaches 0 after two clicks, and the next Load shows the plain label.
            if (ueCfg.nuovo_ricerca_dati > 0) {
                ueCfg.nuovo_ricerca_dati--;
                ueCfg.Save();
            }
        }

        private void tskStatGiulia_Click(object sender, EventArgs e) {
            cn.AcqLock();
            inviaRichiestaBool("EESG", new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor));
            // Same countdown as the data search link, for the macro-analysis label.
            if (ueCfg.nuovo_stat_giulia > 0) {
                ueCfg.nuovo_stat_giulia--;
                ueCfg.Save();
            }

        }

        private void tskSSN_Click(object sender, EventArgs e) {
            cn.AcqLock();
            // Uses the monthly period selector instead of the generic one.
            inviaRichiestaBool("EEST|5", new FormGetPeriodo(tipo_periodo.richiesta_stat_mese, CurrentColor));
        }

        private void tskCrossAnalysis_Click(object sender, EventArgs e) {
            cn.AcqLock();

            // Also uses the monthly selector.
            inviaRichiestaBool("EECA|E", new FormGetPeriodo(tipo_periodo.richiesta_stat_mese, CurrentColor));
        }

        private void tskVenditeAbbinate_Click(object sender, EventArgs e) {
            cn.AcqLock();
            inviaRichiestaBool("EEVA|0", new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor));
        }

        private void tskComposizioneVendite_Click(object sender, EventArgs e) {
            cn.AcqLock();
            inviaRichiestaBool("EECV", new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor));
        }

        private void tskCaseProduttriciGenerico_Click(object sender, EventArgs e) {
            cn.AcqLock();
            inviaRichiestaBool("EEGN|D", new FormGetPeriodo(tipo_periodo.richiesta_generico, CurrentColor));
        }
    }
}
