/*
 * Compares two already computed ucStat results in the sales summary form. The constructor orders
 * them by start date, disables the period and comparison buttons, and fixes the comparison id.
 * Because it passes da_dove_a_dove, FrmStat's Shown handler runs this class's calcolaPeriodo once
 * and keeps that id. The comparison shows the later period against the earlier one, with euro
 * display turned off.
 */
using System.ComponentModel;
using System.Windows.Forms;
using ZENTEFEN.WIN;

namespace LordeLor
{
    /// <summary>
    /// Descrizione di riepilogo di statConfronto.
    /// </summary>
    public class FrmStatConfronto : FrmStat
    {
        private ucStat primo, secondo;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

		public FrmStatConfronto(win_zentefen cn, ucStat a, ucStat b, FormMain fm, string stringQuery)
            : base(cn, fm, "StatConfronto", "", ZENTEFEN.GesData.periodi.confronto, "", TipoOperazione.da_dove_a_dove, "Confronto" + stringQuery)
		{
			infoForm.TitleBar = "Statistiche - Confronto periodi";
            // Equal start dates fall to the else branch, so b becomes the first period.
            if(a.DataSelez.DtInizio < b.DataSelez.DtInizio)
            {
                primo = a;
                secondo = b;
            }
            else
            {
                primo = b;
                secondo = a;
            }
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            this.btnCambiaPeriodo.Enabled = false;
            this.btnCambiaPeriodoNuovaF.Enabled = false;
            this.btnConfronto.Enabled = false;

            infoForm.IdConfronto = "ConfrontoRiepilogoStatistiche";
		}

		/// <summary>
		/// Runs on the UI thread from Shown: it fills the control from the two ordered results,
		/// then builds titles that read "later rispetto al earlier".
		/// </summary>
		protected override void calcolaPeriodo()
        {
            UcStats.ExecConfronto(primo, secondo);
			UcStats.VisEuro(false);

            this.Text = infoForm.TitleBar + " - " + secondo.DataSelez.GetDataInizioInv("/") + " rispetto al " + primo.DataSelez.GetDataInizioInv("/");
			lblProg.Text = infoForm.TitleBar;
            lblInfo.Text = "Confronto: " + secondo.DataSelez.GetDataInizioInv("/") + " rispetto al " + primo.DataSelez.GetDataInizioInv("/");
			lblData.Text = this.Text;
			lblData.Visible=true;

            // Releases the connection lock and ends loading itself, since the base calcolaPeriodo
            // is not called.
            cn.RlsLock();
            this.Cursor = Cursors.Default;
            fineLettura();
		}

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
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
