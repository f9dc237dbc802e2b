/*
 * Lets the user pick a second window or period to compare with the statistics form frmStd, then
 * opens a comparison form of the matching kind on its own thread. Load groups the open windows by
 * IdConfronto and fills the list with their titles. Confronta either takes the chosen window or
 * asks the main form for a new period. It then closes this dialog and builds the comparison form
 * unless an identical one is already open. The lock on cn is released in FormClosing, so every
 * path that closes the dialog must run after AcqLock.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using ZENTEFEN.WIN;

namespace LordeLor
{
	/// <summary>
	/// Form di selezione del periodo col quale effettuare il confronto.
	/// </summary>
	public class FrmConfronto : System.Windows.Forms.Form
	{
		/// <summary>
		/// Delegate per cambiare periodo.
		/// </summary>
		public delegate bool frmCambiaPeriodoDelegate(string queryParam,FormGetPeriodo frmGetPer);

		frmTds frmList;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnAnnulla;
		/// <summary>
		/// Connection shared with the comparison forms; its AcqLock/RlsLock pair brackets the
		/// checks on open windows.
		/// </summary>
		private ZENTEFEN.WIN.win_zentefen cn;
		private FormMain fm;
		private string idConfronto;
		private ZENTEFEN.WIN.FormGetPeriodo frmGetPer;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ListBox lstAll;
		/// <summary>
		/// The form the comparison starts from; its concrete type chooses both how a new period is
		/// opened and which comparison form is built.
		/// </summary>
		private FrmStdStat frmStd;
		private System.Windows.Forms.Label label1;
		private System.ComponentModel.IContainer components;

		public FrmConfronto(frmTds frmList,win_zentefen cn,string idConfronto,FormGetPeriodo frmGetPer,
			FormMain fm,FrmStdStat frmA)
		{
			this.idConfronto=idConfronto;
			this.fm=fm;
			this.cn=cn;
			this.frmList=frmList;
			this.frmGetPer=frmGetPer;
			this.frmStd=frmA;
			// Set before InitializeComponent, while the button colours must wait until it has
			// created the buttons.
			this.BackColor=fm.CurrentColor.SfondoFinestra.Colore;
			InitializeComponent();
			this.btnAnnulla.BackColor=fm.CurrentColor.SfondoPulsante.Colore;
			this.btnOk.BackColor=fm.CurrentColor.SfondoPulsante.Colore;
		}

		/// <summary>
		/// Ritorna il form selezionato nella lista.
		/// </summary>
		/// <returns></returns>
		FrmStdStat getFrm(ListBox lst)
		{
			// Looks the window up by its displayed title; SelectedItem is dereferenced, so the
			// list must have a selection.
			return (FrmStdStat)frmList.FindFromTitle(lst.SelectedItem.ToString());
		}

		/// <summary>
		/// Elabora.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
			this.Cursor=Cursors.WaitCursor;
			// Hidden while another period dialog may be shown; every early return restores Cursor
			// and Visible.
			this.Visible=false;
			FrmStdStat frmA;
			frmTd frmTdConfronto=null;
			if(lstAll.SelectedItems.Count==1)
			{
				FrmStdStat frmMod=null;
				frmA=getFrm(lstAll);
				if(frmA == null)
				{ // Se non ho selezionato un periodo dalla lista devo aprire il periodo dalla query...
					if(frmStd is FrmTabStat || frmStd is FrmTabStatUnic)	// Le tabelle
					{
						frmMod=this.fm.frmCambiaPeriodoFrm(frmStd.infoForm.ParamQuery,frmStd.FrmGetPer);
					}
					else if(frmStd is FrmStat) // Nessuna tabella
					{
						frmMod=this.fm.impostaStatNoTabFrm(frmStd.FrmGetPer);
					}
					else if(frmStd is FrmGraphMercStat) // Merceologico
					{
						frmMod=this.fm.frmCambiaPeriodoFrm(frmStd.infoForm.ParamQuery,frmStd.FrmGetPer);
					}
					else
					{
						throw new Exception("Form non previsto"+frmStd.GetType().ToString());
					}
					// Taken after the period dialog returns; the early return below keeps it held
					// until this dialog is finally closed.
					cn.AcqLock();
					if(frmMod != null)
					{
						frmA=frmMod;
					}
					else
					{
						// A null form after a confirmed, not cancelled, period dialog means that
						// period's window is already open.
						if(!frmStd.FrmGetPer.BtnAnnullaPremuto)
						{
							MessageBox.Show("La finestra con il periodo selezionato e' gia' aperta, selezionarla dall'elenco",
								"Finestra gia' aperta",MessageBoxButtons.OK,MessageBoxIcon.Warning);
						}
						this.Cursor=Cursors.Default;
						this.Visible=true;
						return;
					}
				}
			}
			else
			{
                MessageBox.Show("Selezionare il periodo da confrontare dall'elenco");
				this.Cursor=Cursors.Default;
				this.Visible=true;
				return;
			}
			this.Close();
			// The close has released the lock; it is taken again for the check below, which
			// releases it when the comparison is already open, and released before a new one starts.
			cn.AcqLock();
			// The first matching type test wins, so branch order decides which comparison form is
			// built for a form that passes several tests; the cast of frmA needs the chosen window
			// to be of the same kind as frmStd.
			if(frmStd is FrmTabStatUnic)
			{
				FrmTabStatUnic frmA1=(FrmTabStatUnic)frmStd;
				FrmTabStatUnic frmA2=(FrmTabStatUnic)frmA;

				// The key is "Confronto" plus both query strings, so swapping the two periods
				// gives a different key.
				if(this.fm.controllaFinestreUguali("Confronto"+frmA1.infoForm.StringQuery+frmA2.infoForm.StringQuery))
				{
					frmTdConfronto=this.frmList.Add(new FrmTabConfrontoUnic(cn,frmA1.LTabelle,frmA2.LTabelle,fm,
						frmA1.infoForm,frmA2.infoForm,
						frmA1.infoForm.StringQuery + frmA2.infoForm.StringQuery),
						new Thread(new ParameterizedThreadStart(newThread)));
				}
			}
			else if(frmStd is FrmTabStat)
			{
				FrmTabStat frmA1=(FrmTabStat)frmStd;
				FrmTabStat frmA2=(FrmTabStat)frmA;
				if(this.fm.controllaFinestreUguali("Confronto"+frmA1.infoForm.StringQuery+frmA2.infoForm.StringQuery))
				{
					frmTdConfronto=this.frmList.Add(new FrmTabConfronto(cn,frmA1.LTabelle,frmA2.LTabelle,fm,
						frmA1.infoForm,frmA2.infoForm,
						frmA1.infoForm.StringQuery + frmA2.infoForm.StringQuery),
						new Thread(new ParameterizedThreadStart(newThread)));
				}
			}
			else if (frmStd is FrmGraphMercStat)
			{
				FrmGraphMercStat frmA1=(FrmGraphMercStat)frmStd;
				FrmGraphMercStat frmA2=(FrmGraphMercStat)frmA;

				if(this.fm.controllaFinestreUguali("Confronto"+frmA1.infoForm.StringQuery+frmA2.infoForm.StringQuery))
				{
					frmTdConfronto=this.frmList.Add(new FrmTabConfrontoMerc(cn,frmA1.LTabelle,frmA2.LTabelle,fm,
						frmA1.infoForm,frmA2.infoForm,
						frmA1.infoForm.StringQuery + frmA2.infoForm.StringQuery),
						new Thread(new ParameterizedThreadStart(newThread)));
				}
			}
			else if(frmStd is FrmStat)
			{
				FrmStat frmA1=(FrmStat)frmStd;
				FrmStat frmA2=(FrmStat)frmA;
						
				if(this.fm.controllaFinestreUguali("Confronto"+frmA1.infoForm.StringQuery+frmA2.infoForm.StringQuery))
				{
					frmTdConfronto=this.frmList.Add(new FrmStatConfronto(cn,frmA1.UcStats,frmA2.UcStats,fm,
						frmA1.infoForm.StringQuery + frmA2.infoForm.StringQuery),
						new Thread(new ParameterizedThreadStart(newThread)));
				}
			}
			else
			{
				throw new Exception("Form non previsto"+frmA.GetType().ToString());
			}
			// frmTdConfronto stays null when the same comparison is already open.
			if(frmTdConfronto != null)
			{
				cn.RlsLock();
				// The lock is released before the thread starts, so the new form does not find it
				// held.
				frmTdConfronto.td.Start(frmTdConfronto.frm);
			}
			this.Cursor=Cursors.Default;
		}
		
		/// <summary>
		/// Runs the comparison form with its own message loop, so it lives on after this dialog has
		/// closed.
		/// </summary>
		void newThread(Object frm)
		{
			Application.Run((Form)frm);
		}

		private void btnAnnulla_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		void FrmConfronto_Load(object sender, System.EventArgs e)
		{
			// Each row is one group: slot 0 holds its IdConfronto and slots from 1 hold window
			// titles, sized for every window plus the id.
			string[][] titoloWnd=new string[4][];	// Numero periodi disponibili per il confronto
			// Ho al massimo 4 periodi a confronto
			// [0-3] Id del periodo di confronto totale
			// [1-n] Le finestre che appartengono a quel periodo
			for(int i=0;i<4;i++)
			{
				titoloWnd[i]=new string[frmList.Count+1];	// numero massimo di finestre aperte piu' una di riferimento, cosi' non ci perdo tempo
			}
			int m=0;	// Indice dei periodi
			int titIdx;	// Indice del periodo corrente 
			// Next free title slot per group, starting at 1 because slot 0 holds the id.
			int[] inIdx=new int[4];
			inIdx[0]=1;
			inIdx[1]=1;
			inIdx[2]=1;
			inIdx[3]=1;
			// Example: windows A(id X), B(id Y), C(id X) give m=2, row 0 = [X, A, C] with
			// inIdx[0]=3, and row 1 = [Y, B] with inIdx[1]=2.
			foreach(FrmStdStat frm in frmList.ListActFrm(this.idConfronto))
			{
				titIdx=-1;
				for(int i=0;i<m;i++)
				{
					if(titoloWnd[i][0] == frm.infoForm.IdConfronto)
					{
						titIdx=i;
					}
				}
				if(titIdx==-1)
				{	// Non ho trovato il periodo, lo aggiungo
					titoloWnd[m][0]=frm.infoForm.IdConfronto;
					titIdx=m;
					m++;
				}
				titoloWnd[titIdx][inIdx[titIdx]]=frm.Text;
				inIdx[titIdx]++;
			}
			// More than one group means windows of other periods exist, so the first entry offers
			// a different period.
			if(m>1)
			{
				this.lstAll.Items.Add(" << Altro periodo... >>");
			}
			else
			{
				this.lstAll.Items.Add (" << Seleziona periodo... >>");
			}
			for(int i=0;i<m;i++)
			{
				for(int j=1;j<inIdx[i];j++)
				{
					// Leaves out frmStd's own window, so a form is not compared with itself.
					if(titoloWnd[i][j]!=frmStd.Text)
					{
						this.lstAll.Items.Add(titoloWnd[i][j]);
					}
				}
			}
			// Selects the first entry of the sorted list, so pressing Confronta at once gives
			// SelectedItems.Count of 1.
			this.lstAll.SelectedIndex=0;
		}

		private void FrmConfronto_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Releases the lock on every close, whether it comes from Annulla, the window frame or
			// btnOk_Click.
			this.cn.RlsLock();
		}

		private void FrmConfronto_Shown(object sender, System.EventArgs e)
		{
		}

		private void lstAll_DoubleClick(object sender, System.EventArgs e)
		{
			// Passes null for both arguments; btnOk_Click uses neither.
			btnOk_Click(null,null);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the Dispose() path frees the designer components; the finalizer path runs just
			// the base cleanup.
			if( disposing )
				{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConfronto));
			this.btnOk = new System.Windows.Forms.Button();
			this.btnAnnulla = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.lstAll = new System.Windows.Forms.ListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnOk.Location = new System.Drawing.Point(24, 408);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = "Confronta";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnAnnulla
			// 
			this.btnAnnulla.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAnnulla.Location = new System.Drawing.Point(234, 408);
			this.btnAnnulla.Name = "btnAnnulla";
			this.btnAnnulla.Size = new System.Drawing.Size(75, 23);
			this.btnAnnulla.TabIndex = 2;
			this.btnAnnulla.Text = "Annulla";
			this.btnAnnulla.UseVisualStyleBackColor = true;
			this.btnAnnulla.Click += new System.EventHandler(this.btnAnnulla_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(9, 9);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(235, 13);
			this.label3.TabIndex = 7;
			this.label3.Text = "Selezionare dall\'elenco il periodo da confrontare.";
			// 
			// lstAll
			// 
			this.lstAll.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
									| System.Windows.Forms.AnchorStyles.Left) 
									| System.Windows.Forms.AnchorStyles.Right)));
			this.lstAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstAll.FormattingEnabled = true;
			this.lstAll.ItemHeight = 16;
			this.lstAll.Location = new System.Drawing.Point(12, 51);
			this.lstAll.Name = "lstAll";
			this.lstAll.Size = new System.Drawing.Size(310, 324);
			this.lstAll.Sorted = true;
			this.lstAll.TabIndex = 8;
			this.lstAll.DoubleClick += new System.EventHandler(this.lstAll_DoubleClick);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 33);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(90, 13);
			this.label1.TabIndex = 9;
			this.label1.Text = "Periodi disponibili:";
			// 
			// FrmConfronto
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(336, 443);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lstAll);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnAnnulla);
			this.Controls.Add(this.btnOk);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmConfronto";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Confronto";
			this.TopMost = true;
			this.Shown += new System.EventHandler(this.FrmConfronto_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmConfronto_FormClosing);
			this.Load += new System.EventHandler(this.FrmConfronto_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
