using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace LordeLor
{
	/// <summary>
	/// Summary description for FormPrint.
	/// </summary>
	public class FormPrintPreview : LordeLor.FrmStdStat
	{
		private System.Windows.Forms.PrintPreviewControl printPreControl;

		private PrintDocument pd;
		/// <summary>
		/// Counted by pd_PrintPage while the preview control renders the document, so it reflects
		/// the last render and orientation.
		/// </summary>
		private int noOfPages = 0;
		/// <summary>
		/// Stops txtPrintPage_TextChanged from handling its own write back to the text box, because
		/// setting Text inside the handler raises TextChanged again.
		/// </summary>
		private bool systemChange = false;	//stabilisce se il valore della textbox è stato impostato dal sistema


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FormPrintPreview(
			ZENTEFEN.WIN.win_zentefen cn,
			FormMain fm,
			FrmStdStat frmCaller,
			bool meglioLandscape
			) : base(cn, fm, "Stampa", "",ZENTEFEN.GesData.periodi.Tutto, "", "", frmCaller)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.frmCaller = frmCaller;


			//creo la barra x il print preview
			btnPrint.Visible = false;
			btnCambiaPeriodo.Visible = false;
			btnCambiaPeriodoNuovaF.Visible = false;
			btnCSV.Visible = false;
			btnConfronto.Visible = false;
			btnVisMain.Visible = false;
			btnGrafico.Visible = false;
			btnCerca.Visible = false;
			txtCerca.Visible = false;
			lblCerca.Visible = false;

			btnPrintFirst.Visible = true;
			btnPrintLast.Visible = true;
			btnPrintNext.Visible = true;
			btnPrintPrev.Visible = true;
			btnStampaStampa.Visible = true;
			btnVerticale.Visible = true;
			btnOrizzontale.Visible = true;
			txtPrintPage.Visible = true;

			this.Cursor = Cursors.Default;			


			pd = new PrintDocument();
			pd.DocumentName = frmCaller.Text;
			pd.BeginPrint += new PrintEventHandler(pd_BeginPrint);
			pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
			if (sottoMono)
				pd.QueryPageSettings += new QueryPageSettingsEventHandler(pd_QueryPageSettings);
			// Only sets the starting orientation; the buttons change it later and call
			// setupPreview again.
			pd.DefaultPageSettings.Landscape = meglioLandscape;

			//setup della preview area
			setupPreview();
			txtPrintPage.Text = "1";

			this.KeyPreview = true;
			this.KeyPress += new KeyPressEventHandler(FormPrintPreview_KeyPress);

			lblInfo.Text = "Anteprima di Stampa"; //così è visto da F1
		}

		protected override void FrmStdStat_Load(object sender, System.EventArgs e)
		{
			this.Text = "Anteprima di Stampa " + frmCaller.Text;
		}

		private void FormPrintPreview_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Keyboard navigation: '"' or 'c' goes to the next page, '!' or 'i' to the previous
			// one, '$' to the first and '#' to the last.
			if (e.KeyChar == '\"' || e.KeyChar == 'c')
			{
				// Passing null sender and args is fine because the click handlers read neither.
				this.btnPrintNext_Click(null, null);
				e.Handled = true;
			}

			if (e.KeyChar == '!' || e.KeyChar == 'i')
			{
				this.btnPrintPrev_Click(null, null);
				e.Handled = true;
			}

			if (e.KeyChar == '$')
			{
				this.btnPrintFirst_Click(null, null);
				e.Handled = true;
			}

			if (e.KeyChar == '#')
			{
				this.btnPrintLast_Click(null, null);
				e.Handled = true;
			}
		}


		//gestiscono la stampa
		private void pd_BeginPrint(object sender, PrintEventArgs e)
		{
			// Restarts the count on every render, so a preview rebuilt for a new orientation does
			// not add its pages to the old total.
			noOfPages = 0;
			frmCaller.printDocument1_BeginPrint(pd);
		}

		/// <summary>
		/// Under Mono only: its preview draws every page on the paper in portrait, so a landscape
		/// page is previewed on the paper turned round. Printing keeps the page settings.
		/// </summary>
		private void pd_QueryPageSettings(object sender, QueryPageSettingsEventArgs e)
		{
			if (e.PageSettings.Landscape && !(pd.PrintController is StandardPrintController))
			{
				PaperSize carta = e.PageSettings.PaperSize;
				e.PageSettings.PaperSize = new PaperSize(carta.PaperName, carta.Height, carta.Width);
				e.PageSettings.Landscape = false;
			}
		}

		private void pd_PrintPage(object sender, PrintPageEventArgs e)
		{
			noOfPages++;
			// The calling form decides whether more pages follow; this form only counts them.
			e.HasMorePages = frmCaller.printDocument1_PrintPage(sender,e);

		}

		/// <summary>
		/// Setup the preview control for the print
		/// </summary>
		private void setupPreview()
		{
			// The control is rebuilt rather than refreshed, so an orientation change re-renders
			// and re-counts the pages.
			if (printPreControl != null)
			{
				pnlMain.Controls.Remove(printPreControl);
				printPreControl.Dispose();
			}

			printPreControl = new PrintPreviewControl();
			// Mono's preview control leaves its print controller on the document, which would
			// render the new control's pages into the old one.
			pd.PrintController = null;
			printPreControl.Document = pd;
			printPreControl.Location = new System.Drawing.Point(0, 0);
			printPreControl.Dock = DockStyle.Fill;
			printPreControl.AutoZoom = true;
			pnlMain.Controls.Add(printPreControl);

			txtPrintPage.Text = "1";

			// Lets the new preview control render, and so run pd_PrintPage, before checkButtons
			// reads noOfPages.
			Application.DoEvents();

			//init il disable dei botton
			this.checkButtons();
		}

		protected override void btnStampaStampa_Click(object sender, System.EventArgs e)
		{
			PrintDialog pDialog = new PrintDialog();
			pd.PrinterSettings.FromPage = 1;
			// Offers the whole counted range by default, for example 1 to 7 for a 7 page preview.
			pd.PrinterSettings.ToPage = this.noOfPages;
			pDialog.Document = pd;

			pDialog.UseEXDialog = true;
			pDialog.PrinterSettings = pd.PrinterSettings;
			pDialog.AllowSelection = false;			
			pDialog.AllowSomePages = true;			
			pDialog.AllowPrintToFile = false;
			pDialog.AllowCurrentPage = false;

			if (pDialog.ShowDialog() == DialogResult.OK)
			{
				pd.PrinterSettings = pDialog.PrinterSettings;

				//controllo gli intervalli
				if (pd.PrinterSettings.FromPage > this.noOfPages || pd.PrinterSettings.ToPage > this.noOfPages)
				{
					if (MessageBox.Show("Intervallo di stampa errato, stampare tutte le pagine?", "Errore", 
						MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						// Both limits are set to zero when the user chooses to print all pages.
						pd.PrinterSettings.FromPage = 0;	//azzero i valori
						pd.PrinterSettings.ToPage = 0;
					}
					else
						return;
				}

				// Mono's preview control leaves its preview controller on the document.
				pd.PrintController = new StandardPrintController();
				pd.Print();
				// The preview closes only after Print has been called; if the dialog or the range
				// prompt is cancelled, it stays open.
				this.Close();
			}

		}

		protected override void btnOrizzontale_Click(object sender, System.EventArgs e)
		{
			pd.DefaultPageSettings.Landscape = true;
			setupPreview();
		}

		protected override void btnVerticale_Click(object sender, System.EventArgs e)
		{
			pd.DefaultPageSettings.Landscape = false;
			setupPreview();
		}

		protected override void btnPrintLast_Click(object sender, System.EventArgs e)
		{
			txtPrintPage.Text = this.noOfPages.ToString();
			this.checkButtons();
		}

		protected override void btnPrintNext_Click(object sender, System.EventArgs e)
		{
			// Next and Prev do not clamp the value here. Writing the text raises TextChanged,
			// which keeps it between 1 and noOfPages.
			int page = Convert.ToInt32(txtPrintPage.Text);
			page += 1;
			txtPrintPage.Text = page.ToString();
			this.checkButtons();
		}

		protected override void btnPrintPrev_Click(object sender, System.EventArgs e)
		{
			int page = Convert.ToInt32(txtPrintPage.Text);
			page -= 1;
			txtPrintPage.Text = page.ToString();
			this.checkButtons();
		}

		protected override void btnPrintFirst_Click(object sender, System.EventArgs e)
		{
			txtPrintPage.Text = "1";
			this.checkButtons();
		}

		protected override void txtPrintPage_TextChanged(object sender, System.EventArgs e)
		{
			if (!systemChange)
			{
				systemChange = true;
				int page;

				try
				{
					page = Convert.ToInt32(txtPrintPage.Text);
				}
				catch
				{
					// Text that is not a number, including an empty box, falls back to page 1.
					page = 1;
				}

				// The upper clamp runs first, so when noOfPages is 0 the lower clamp still leaves
				// page at 1.
				if (page > noOfPages)
					page = noOfPages;

				if (page < 1)
					page = 1;

				txtPrintPage.Text = page.ToString();
				systemChange = false;
				// StartPage is zero-based, so page 3 shown in the box means StartPage 2.
				printPreControl.StartPage = page - 1;	//puo partire da 0 tanto non è pubblico
				this.checkButtons();
			}
		}

		/// <summary>
		/// Turns off the backward buttons on the first page and the forward buttons on the last,
		/// judged from StartPage and noOfPages.
		/// </summary>
		private void checkButtons()
		{
			//controlli per l'indietro
			if (printPreControl.StartPage == 0)
			{
				btnPrintFirst.Enabled = false;
				btnPrintPrev.Enabled = false;
			}
			else
			{
				btnPrintFirst.Enabled = true;
				btnPrintPrev.Enabled = true;
			}
			//controlli per il salta in avanti
			if (printPreControl.StartPage == noOfPages - 1)
			{
				btnPrintNext.Enabled = false;
				btnPrintLast.Enabled = false;
			}
			else
			{
				btnPrintNext.Enabled = true;
				btnPrintLast.Enabled = true;
			}

		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
