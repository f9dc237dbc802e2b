namespace LordeLor
{
    partial class UcCondizioneMenu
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
            this.cmbValore = new System.Windows.Forms.ComboBox();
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
            // cmbValore
            // 
            this.cmbValore.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbValore.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbValore.FormattingEnabled = true;
            this.cmbValore.Location = new System.Drawing.Point(165, 8);
            this.cmbValore.Name = "cmbValore";
            this.cmbValore.Size = new System.Drawing.Size(332, 21);
            this.cmbValore.TabIndex = 3;
            this.cmbValore.SelectedIndexChanged += new System.EventHandler(this.cmbValore_SelectedIndexChanged);
            // 
            // UcCondizioneMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.cmbValore);
            this.Controls.Add(this.cmbAzione);
            this.Name = "UcCondizioneMenu";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbAzione;
        private System.Windows.Forms.ComboBox cmbValore;
    }
}
