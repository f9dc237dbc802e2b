namespace LordeLor
{
    partial class UcCondizioneNumero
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

        private void InitializeComponent()
        {
            this.cmbAzione = new System.Windows.Forms.ComboBox();
            this.txtNum1 = new System.Windows.Forms.TextBox();
            this.lblE = new System.Windows.Forms.Label();
            this.txtNum2 = new System.Windows.Forms.TextBox();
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
            this.txtNum1.Location = new System.Drawing.Point(165, 8);
            this.txtNum1.Name = "txtNum1";
            this.txtNum1.Size = new System.Drawing.Size(110, 20);
            this.txtNum1.TabIndex = 4;
            this.txtNum1.TextChanged += new System.EventHandler(this.txtNum1_TextChanged);
            // 
            // lblE
            // 
            this.lblE.AutoSize = true;
            this.lblE.Location = new System.Drawing.Point(283, 11);
            this.lblE.Name = "lblE";
            this.lblE.Text = "e";
            this.lblE.Visible = false;
            // 
            // txtNum2
            // 
            this.txtNum2.Location = new System.Drawing.Point(305, 8);
            this.txtNum2.Name = "txtNum2";
            this.txtNum2.Size = new System.Drawing.Size(110, 20);
            this.txtNum2.TabIndex = 5;
            this.txtNum2.Visible = false;
            this.txtNum2.TextChanged += new System.EventHandler(this.txtNum2_TextChanged);
            // 
            // UcCondizioneNumero
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.txtNum2);
            this.Controls.Add(this.lblE);
            this.Controls.Add(this.txtNum1);
            this.Controls.Add(this.cmbAzione);
            this.Name = "UcCondizioneNumero";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbAzione;
        private System.Windows.Forms.TextBox txtNum1;
        private System.Windows.Forms.Label lblE;
        private System.Windows.Forms.TextBox txtNum2;
    }
}
