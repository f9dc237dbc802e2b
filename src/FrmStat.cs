/*
 * Shows a sales summary in a form built on FrmStdStat, with a ucStat control placed in the main
 * panel. When the form is first shown, it runs the report once for the period held in FrmGetPer.
 * In real-time mode it instead hides the period, comparison, export, print and chart buttons and
 * refreshes the control from a timer. Printing copies the control to a bitmap, draws a title
 * header and scales the image to fit the page. CSV export writes the form title followed by the
 * control's own CSV text. The period-change buttons take the connection lock and pass the request
 * to the main form's thread from a worker thread.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
using ZENTEFEN;
using ZENTEFEN.WIN;
using periodi = ZENTEFEN.GesData.periodi;

namespace LordeLor
{
    /// <summary>
    /// Descrizione di riepilogo delle statistiche di vendita.
    /// </summary>
    public class FrmStat : FrmStdStat
    {
        /// <summary>
        /// Created only by the parameterized constructor, so it stays null when the form is built
        /// with the parameterless one; FrmStatConfronto also reads it.
        /// </summary>
        public ucStat UcStats;
        /// <summary>
        /// Decides what Shown does: tempoReale starts live refresh, any other value runs
        /// calcolaPeriodo once, and da_dove_a_dove also leaves infoForm.IdConfronto as it was set
        /// before showing.
        /// </summary>
        private ZENTEFEN.WIN.TipoOperazione tOperazione;
        private System.Windows.Forms.Timer tmrRealTimeStat = new System.Windows.Forms.Timer();
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public FrmStat()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public FrmStat(win_zentefen cn, FormMain fm, string idConfronto, string idData, periodi periodo, 
                       string paramQuery, TipoOperazione tOperazione, string stringQuery) : 
                       base(cn, fm, idConfronto, idData, periodo, paramQuery, stringQuery)
        {
            infoForm.TitleBar = "Riepilogo Vendite";
            // calcolaPeriodo, the print title and the IdConfronto suffix all read the date and
            // period from this selector's DataSelez, seeded here from idData and periodo.
            FrmGetPer = new FormGetPeriodo(tipo_periodo.giorno_mese_anno, fm.Uc);
            FrmGetPer.DataSelez = new GesData(idData);
            FrmGetPer.DataSelez.Periodo = periodo;
            this.tOperazione = tOperazione;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The statistics control is created after InitializeComponent, so pnlMain from the
            // base form already exists when it is added.
            UcStats = new ucStat(cn);
            UcStats.Location = new System.Drawing.Point(0,0);
            UcStats.BackColor = fm.Uc.SfondoFinestra.Colore;
            this.pnlMain.Controls.Add(UcStats);
            tmrRealTimeStat.Tick += new System.EventHandler(tmrRealTimeStat_Tick);
            // A 2 ms first interval makes the first live refresh come almost at once; the tick
            // handler then raises it to 2000 for the later refreshes.
            tmrRealTimeStat.Interval = 2;
            
            this.lblCerca.Visible = false;
            this.btnCerca.Visible = false;
            this.txtCerca.Visible = false;
            this.Size = new System.Drawing.Size(800, 680);
            this.btnGrafico.Enabled = false;
        }

        private void tmrRealTimeStat_Tick(object sender, System.EventArgs e)
        {
            // Only the first tick sees an interval under 100. For example, 2 becomes 2000 here,
            // and every later tick finds 2000 and leaves it.
            if (tmrRealTimeStat.Interval < 100)
                tmrRealTimeStat.Interval = 2000;

            // Every live refresh takes the connection lock and gives it back at once, even when it
            // fails, so other windows can use the connection between ticks.
            cn.AcqLock();
            try
            {
                UcStats.SetStatsRealTime();
            }
            finally
            {
                cn.RlsLock();
            }
        }

        private void FrmStat_Shown(object sender, System.EventArgs e)
        {
            try
            {
                // Real-time mode skips calcolaPeriodo and refreshes only through the timer; the
                // lock is released before the timer starts, so it is free when the first tick
                // takes it.
                if (tOperazione == TipoOperazione.tempoReale)
                {
                    setInfoTempoReale();
                    cn.RlsLock();
                    tmrRealTimeStat.Start();

                    btnCambiaPeriodo.Visible = false;
                    btnCambiaPeriodoNuovaF.Visible = false;
                    btnConfronto.Visible = false;
                    btnCSV.Visible = false;
                    btnPrint.Visible = false;
                    btnGrafico.Visible = false;
                }
                else
                {
                    calcolaPeriodo();
                }

                // FrmStatConfronto passes da_dove_a_dove and sets its own id in its constructor,
                // so that id is not overwritten here. Otherwise the id is "SMFV" plus the period's
                // integer value.
                if (tOperazione != TipoOperazione.da_dove_a_dove)
                    infoForm.IdConfronto = "SMFV" + ((int)FrmGetPer.DataSelez.Periodo).ToString();

                this.Cursor = Cursors.Default;
                // Both modes end the loading phase here, after the cursor is reset.
                fineLettura();
            }
            catch (Exception exc)
            {
                // Any failure while loading is fatal for the form: the lock is released, the main
                // window is told via errorMainClose, and the UI thread's message loop ends.
                MessageBox.Show("Errore di comunicazione con il server.\n\nDescrizione: " + exc.Message,
                                "Errore di comunicazione", MessageBoxButtons.OK, MessageBoxIcon.Error);
                cn.RlsLock();
                errorMainClose();
                System.Windows.Forms.Application.ExitThread();
            }
        }

        private void setInfoTempoReale()
        {
            this.Text = "Statistiche Vendita - Giornaliero - Tempo Reale";
            lblData.Text = "Giornaliero in Tempo Reale";
            lblData.Visible = true;
            lblInfo.Text = "Analisi Periodo Giornaliero in Tempo Reale";
            lblProg.Text = "Statistiche Vendita";
        }

		/// <summary>
		/// Titles and labels come from infoForm.TitleBar and the selected dates. The report then
		/// runs synchronously on the UI thread, and the connection lock is released only after it
		/// returns.
		/// </summary>
		protected override void calcolaPeriodo()
        {
            this.Text = infoForm.TitleBar + " - " + FrmGetPer.DataSelez.GetDataInizioInv("/");
			lblProg.Text = infoForm.TitleBar;
            lblInfo.Text = "Periodo: " + FrmGetPer.DataSelez.GetTxtData();
			lblData.Text = this.Text;
			lblData.Visible=true;

            UcStats.ExecReport(FrmGetPer.DataSelez);
            
            cn.RlsLock();
        }

		public override void printDocument1_BeginPrint(PrintDocument printDocument1) { }

		/// <summary>
		/// Prints one page: the header first, then a snapshot of the statistics control scaled into
		/// the space left below it.
		/// </summary>
		public override bool printDocument1_PrintPage(object sender, PrintPageEventArgs e)
		{
			Bitmap img = new System.Drawing.Bitmap(UcStats.Size.Width, UcStats.Size.Height);

            // Each "- " in the window title becomes a line break, so the title prints on several
            // lines. The returned height already includes the top margin, and 10 more points are
            // left as a gap.
            float headerHeight = drawHeader(e, 0, this.Text.Replace("- ", "\r\n"));
            headerHeight += 10;

            // The control is redrawn for print before the snapshot; its background colour is set
            // back from the theme at the end of the method.
            UcStats.DeColora();
			UcStats.DrawToBitmap(img, new Rectangle(new Point(0, 0), UcStats.Size));
			// Mono's DrawToBitmap paints the control alone, without its labels and boxes; they are
			// drawn enabled, as the window shows them (Mono disables it under the preview).
			if (sottoMono)
			{
				bool attiva = Enabled;
				Enabled = true;
				disegnaControlli(UcStats, img, new Point(0, 0));
				Enabled = attiva;
			}
			
			//calcola le dimensioni dello screenshot
			float percent; //percentuale di ingrossamento o rimpicciolimento
			float destX, destY, destWidth;
			destWidth = (e.PageBounds.Width - e.PageSettings.Margins.Left - e.PageSettings.Margins.Right);
			// Height-to-width ratio of the image. Example: 760x600 gives 0.789, so on a 969-wide
			// area the height is about 765.
			percent = (float)img.Size.Height / (float)img.Size.Width;
			destY = destWidth * percent;
			// Fitting to width can overflow the page. The image is then fitted to the height left
			// below the header instead. Example: 760x600 on a 969-wide area gives 765 tall; if
			// only 600 is left, destY becomes 600, the scale becomes 1.0 and the width becomes
			// 760.
			if (destY > (e.PageBounds.Height - e.PageSettings.Margins.Bottom) - headerHeight)
			{
				destY = (e.PageBounds.Height - e.PageSettings.Margins.Bottom) - headerHeight;
				percent = destY / (float)img.Size.Height;
				destWidth = (float)img.Size.Width * percent;
			}
			// Centres the image in the printable width. Continuing the example, (969 - 760) / 2 =
			// 104.5 is added to the left margin.
			destX = (e.PageBounds.Width - e.PageSettings.Margins.Left - e.PageSettings.Margins.Right - destWidth) / 2;
			e.Graphics.DrawImage(img, new RectangleF(
										(float)e.PageSettings.Margins.Left + destX,
										headerHeight,
										destWidth,
										destY),
										new RectangleF(new Point(0, 0), UcStats.Size), GraphicsUnit.Pixel);
			img.Dispose();

            UcStats.BackColor = fm.Uc.SfondoFinestra.Colore;
			
			return false;
		}

		/// <summary>
		/// Draws the children of c on img, each over its place and the last one first, as they
		/// stand in the window.
		/// </summary>
		private static void disegnaControlli(Control c, Bitmap img, Point origine)
		{
			// Walking from the highest index down puts index 0 on top, because it is painted last.
			for (int i = c.Controls.Count - 1; i >= 0; i--)
			{
				Control figlio = c.Controls[i];
				// A hidden child is skipped together with all of its own children.
				if (!figlio.Visible)
					continue;
				Point posto = new Point(origine.X + figlio.Left, origine.Y + figlio.Top);
				figlio.DrawToBitmap(img, new Rectangle(posto, figlio.Size));
				// Grandchildren are placed relative to their parent's position on the bitmap, so
				// offsets add up at each level.
				disegnaControlli(figlio, img, posto);
			}
		}

		protected override bool meglioOrizzontale()
		{
			return true;
		}

		/// <summary>
		/// Returns the y just below the title, measured from the page top. An optional name line is
		/// drawn left-aligned at the same top as the centred title, so both share the first line.
		/// </summary>
		private float drawHeader(PrintPageEventArgs e, int headerPageNum, string theTitleText)
		{
			Graphics g = e.Graphics;
			float x = e.PageSettings.Margins.Left;
			float y = e.PageSettings.Margins.Top;
			float right = e.PageSettings.Margins.Right;
			float bottom = e.PageSettings.Margins.Bottom;
			float width;
			Font titoloFont = new Font("Microsoft Sans Serif", 18, FontStyle.Bold, GraphicsUnit.Point);

			// PaperSize is given for portrait orientation, so in landscape the height is the
			// usable page width.
			if (!e.PageSettings.Landscape)
				width = e.PageSettings.PaperSize.Width;
			else
				width = e.PageSettings.PaperSize.Height;


			if (nome_farmacia != "")
				{
					RectangleF rect;
					// The name uses 80% of the title size: 18 - 3.6 = 14.4 points, regular style.
					Font farmaciaFont = new Font(titoloFont.Name, titoloFont.Size - titoloFont.Size * 20 / 100, FontStyle.Regular);
					StringFormat sFormatLeft = new StringFormat();
					sFormatLeft.Trimming = StringTrimming.Word;
					sFormatLeft.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit | StringFormatFlags.NoClip;
					sFormatLeft.Alignment = StringAlignment.Near;

					rect = new RectangleF(
											x,
											y,
											width - right - x,
											g.MeasureString(nome_farmacia, farmaciaFont).Height);

					g.DrawString(nome_farmacia,
									farmaciaFont,
									Brushes.Black,
									rect,
									sFormatLeft);
					farmaciaFont.Dispose();
					sFormatLeft.Dispose();
				}

			StringFormat stringFormat = new StringFormat();
			stringFormat.Trimming = StringTrimming.Word;
			stringFormat.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit | StringFormatFlags.NoClip;
			stringFormat.Alignment = StringAlignment.Center;

			float currTop = y;

			RectangleF r;
			r = new RectangleF(
								x,
								currTop,
								width - right - x,
								g.MeasureString(theTitleText, titoloFont).Height);

			// A page number is appended only when it is non-zero; the print routine passes 0, so
			// no number appears.
			string title = theTitleText + ((headerPageNum != 0) ? " (" + headerPageNum.ToString() + ")" : "");

			g.DrawString(title,
							titoloFont,
							Brushes.Black,
							r, 
							stringFormat);

			// The height is measured on the final title text, which includes any page-number
			// suffix.
			currTop += g.MeasureString(title,titoloFont).Height;
			titoloFont.Dispose();
			stringFormat.Dispose();

			return currTop;
		}

		protected override void scriviCSV(string filename)
		{
			// The first CSV line is the window title in double quotes; the control's rows follow.
			string txtCSV = "\"" + this.Text + "\"\r\n";
            txtCSV += UcStats.GeneraCSV();
			System.IO.File.WriteAllText(filename, txtCSV);
		}

        public delegate bool frmCambiaPeriodoStatDelegate(FormGetPeriodo frmGetPer);

        protected override void btnCambiaPeriodoNuovaF_Click(object sender, EventArgs e)
        {
            // The connection lock is taken here and this method never releases it once the worker
            // starts. Errors from taking the lock or starting the thread are ignored.
            try
            {
                cn.AcqLock();
                System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(newThreadCambiaPeriodoNuovaF));
                t.Start();
            }
            catch
            {
                //operazione abortita
            }
        }

        private void newThreadCambiaPeriodoNuovaF()
        {
            // Invoke runs impostaStatNoTabBool on the main form's thread and blocks the worker
            // until it returns; its result is not used here.
            frmCambiaPeriodoStatDelegate f = new frmCambiaPeriodoStatDelegate(fm.impostaStatNoTabBool);
            this.fm.Invoke(f, new object[] { FrmGetPer });
        }

        protected override void btnCambiaPeriodo_Click(object sender, EventArgs e)
        {
            try
            {
                cn.AcqLock();
                System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(newThreadCambiaPeriodo));
                t.Start(this);
            }
            catch
            {
                //operazione abortita
            }
        }

        private void newThreadCambiaPeriodo(object o)
        {
            FrmStdStat form = (FrmStdStat)o;

            frmCambiaPeriodoStatDelegate f = new frmCambiaPeriodoStatDelegate(fm.impostaStatNoTabBool);
            // Unlike the new-window button, a true result here closes this form, again through
            // Invoke on the form's own thread.
            if ((bool)this.fm.Invoke(f, new object[] { FrmGetPer }))
            {
                FrmStdStat.frmCloseDelegate f1 = new FrmStdStat.frmCloseDelegate(form.frmClose);
                form.Invoke(f1);
            }
        }

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is stopped before disposal so that no further tick calls into the
                // disposed control.
                tmrRealTimeStat.Stop();
                tmrRealTimeStat.Dispose();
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
            this.Shown += new System.EventHandler(this.FrmStat_Shown);
        }
        #endregion
    }
}
