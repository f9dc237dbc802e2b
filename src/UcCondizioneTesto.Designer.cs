namespace LordeLor
{
    partial class UcCondizioneTesto
    {
        /// <summary> 
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione componenti

        /// <summary> 
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare 
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbAzione = new System.Windows.Forms.ComboBox();
            this.txtNum1 = new System.Windows.Forms.TextBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmbAzione
            // 
            this.cmbAzione.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAzione.FormattingEnabled = true;
            this.cmbAzione.Location = new System.Drawing.Point(38, 8);
            this.cmbAzione.Name = "cmbAzione";
            this.cmbAzione.Size = new System.Drawing.Size(121, 21);
            this.cmbAzione.TabIndex = 2;
            this.cmbAzione.SelectedIndexChanged += new System.EventHandler(this.cmbAzione_SelectedIndexChanged);
            // 
            // txtNum1
            // 
            this.txtNum1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNum1.Location = new System.Drawing.Point(172, 8);
            this.txtNum1.Name = "txtNum1";
            this.txtNum1.Size = new System.Drawing.Size(282, 20);
            this.txtNum1.TabIndex = 4;
            this.txtNum1.Visible = false;
            this.txtNum1.TextChanged += new System.EventHandler(this.txtNum1_TextChanged);
            // 
            // btnHelp
            // 
            this.btnHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHelp.Image = global::LordeLor.Properties.Resources.search;
            this.btnHelp.Location = new System.Drawing.Point(460, 6);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(37, 23);
            this.btnHelp.TabIndex = 5;
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Visible = false;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // UcCondizioneTesto
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.txtNum1);
            this.Controls.Add(this.cmbAzione);
            this.Name = "UcCondizioneTesto";
            this.Controls.SetChildIndex(this.cmbAzione, 0);
            this.Controls.SetChildIndex(this.lblNum, 0);
            this.Controls.SetChildIndex(this.txtNum1, 0);
            this.Controls.SetChildIndex(this.btnHelp, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbAzione;
        private System.Windows.Forms.TextBox txtNum1;
        private System.Windows.Forms.Button btnHelp;
    }
}
