/*
 * Runs a product search in a small window that shows only a progress bar. calcolaPeriodo polls
 * progress, then reads the result tables through the inherited readers: first the tabs header,
 * then for each tab its header, column headings and rows. It then either saves the built query and
 * hands it to the main form, or reports that nothing matched, and closes. The form passed as
 * frmTabCondizioni is used only to save that query.
 */
using System;
using ZENTEFEN.WIN;
using System.Windows.Forms;
using ZENTEFEN;
using static ZENTEFEN.zentefen;

namespace LordeLor
{
    public class FrmTabCondStat:FrmTabStat
    {
        
        /// <summary>
        /// Matches the signature of fm.frmEseguiRicerca, so that call can be marshalled to the main
        /// form's thread with Invoke; the caller form argument is passed as null.
        /// </summary>
        public delegate bool frmEseguiRicercaDelegate(String queryParam, ZENTEFEN.WIN.FormGetPeriodo frmGetPer,FrmTabCondizioni frmCaller);
        FrmTabCondizioni ftc;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the value from the last row read: its fields 2 and 4 joined by "|F". For example,
        /// "abc" and "7" give "abc|F7".
        /// </summary>
        string query_tosend = "";

        public FrmTabCondStat(win_zentefen conn, FormMain fm, TipoProgressione progressione, String idConfronto, 
            String idData, GesData.periodi periodo, String paramQuery, String stringQuery,FrmTabCondizioni frmTabCondizioni)
            : base(conn, fm, progressione, idConfronto, idData, periodo, paramQuery, stringQuery)
        {
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            this.MinimumSize = new System.Drawing.Size(300,70);
            this.Size = new System.Drawing.Size(300, 70);
            pnlOp.Visible = false;
            pnlMain.Visible = false;
            pnlIntestazione.Visible = false;
            pnlBar.Visible = true;
            pnlBar.Dock = DockStyle.Fill;
            FormBorderStyle = FormBorderStyle.Sizable;
            ftc = frmTabCondizioni;
            ShowInTaskbar=true;
            this.Text = "Ricerca prodotti";
            Application.DoEvents();
        }

        protected override void calcolaPeriodo()
        {
            running = true;
            formSetup();
            lblProgress.Text = "Ricerca dati...";
            // In layout mode progress is polled once for the whole search; in righe mode it is polled
            // per tab inside visualizzaTabellaV2.
            if (progressione == TipoProgressione.layout)
            {
                visualizzaProgressione();
            }
            rmTab();

            // A true result means no row had "0" in its field 7, which is also the case when no
            // tab or row was read. Only then is the query saved and the search run in the main
            // form.
            if (visualizzaTabellaV2())
            {
                // A failure while saving the query file is ignored, so the search still runs.
                try
                {
                    if (ftc != null)
                        this.ftc.SalvaQueryFile(query_tosend);
                }
                catch { }
                FrmGetPer.visualizza_dialogo = false;
                frmEseguiRicercaDelegate d = new frmEseguiRicercaDelegate(fm.frmEseguiRicerca);
                // Invoke runs frmEseguiRicerca on the main form's thread and waits for it to
                // return.
                fm.Invoke(d, new object[] { query_tosend, FrmGetPer,null });
                System.Threading.Thread.Sleep(1000);
            }
            else
            {
                MessageBox.Show("Nessun prodotto corrisponde alle condizioni indicate");
                cn.RlsLock();
            }    
            cn.AcqLock();
            cn.RlsLock();
            this.Close();
        }

        protected void visualizzaProgressione()
        {
            int pos = 0;
            try
            {
                progressBarBig.Visible = true;
                progressBarBig.Maximum = 100;
                lblProgress.Visible = true;
                // Loops until the reported position is exactly 100, pumping messages on each pass
                // so the bar repaints. A value outside the bar's range makes the Value setter
                // throw, which ends in the catch below.
                while (pos != 100) 
                {
                    pos = leggiAvanzamento(); 
                    progressBarBig.Value = pos;
                    Application.DoEvents();
                }
            }
            catch (Exception er)
            {
                System.Windows.Forms.MessageBox.Show("Errore di comunicazione con il server.\n\nDescrizione: " + er.Message,
                    "Errore di comunicazione",MessageBoxButtons.OK,MessageBoxIcon.Error);
                cn.RlsLock();
                errorMainClose();
                Application.ExitThread();
            }
        }

        

        public bool visualizzaTabellaV2()
        {
            string[] valori_header_tabella;
            bool data_empty = true;
            valori_header_tabella = leggiTabsHeader();
            numTabs = System.Convert.ToInt32(valori_header_tabella[0]);

            if (numTabs != 0)
            {
                for (int t = 0; t < numTabs; t++)
                {
                    if (progressione == TipoProgressione.righe)
                    {
                        visualizzaProgressione();
                    }

                    int righe_tabella = System.Convert.ToInt32(leggiTabHeader()[0]);

                    if (righe_tabella != 0)
                    {

                        leggiIntestazioneColonne();

                        // The bar's range becomes rows minus one, with a minimum of 1; for
                        // example, 5 rows give a maximum of 4.
                        if (righe_tabella > 1)
                            progressBarBig.Maximum = righe_tabella - 1;
                        else
                            progressBarBig.Maximum = 1;

                        String[] valori_riga;

                        for (int r = 0; r < righe_tabella; r++)
                        {
                            valori_riga =  leggiRiga();
                            if (valori_riga[7] == "0")
                                data_empty =false;
                            query_tosend = valori_riga[2] + "|F" + valori_riga[4];
                        }
                    }
                }

                // enable gui
                pnlOp.Enabled = true;
            }
            else
            {
                lblInfo.Text = "Dati statistici non esistenti";
            }
            return data_empty;
        }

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
