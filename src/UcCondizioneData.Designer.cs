namespace LordeLor
{
    partial class UcCondizioneData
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
            this.cmbAzione2 = new System.Windows.Forms.ComboBox();
            this.dt1 = new System.Windows.Forms.DateTimePicker();
            this.dt2 = new System.Windows.Forms.DateTimePicker();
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
            // cmbAzione2
            // 
            this.cmbAzione2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAzione2.FormattingEnabled = true;
            this.cmbAzione2.Location = new System.Drawing.Point(281, 8);
            this.cmbAzione2.Name = "cmbAzione2";
            this.cmbAzione2.Size = new System.Drawing.Size(121, 21);
            this.cmbAzione2.TabIndex = 3;
            this.cmbAzione2.Visible = false;
            this.cmbAzione2.SelectedIndexChanged += new System.EventHandler(this.cmbAzione2_SelectedIndexChanged);
            // 
            // dt1
            // 
            this.dt1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dt1.CustomFormat = "dd/MM/yyyy";
            this.dt1.Location = new System.Drawing.Point(165, 9);
            this.dt1.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dt1.Name = "dt1";
            this.dt1.Size = new System.Drawing.Size(89, 20);
            this.dt1.TabIndex = 6;
            this.dt1.Visible = false;
            this.dt1.ValueChanged += new System.EventHandler(this.dt1_ValueChanged);
            // 
            // dt2
            // 
            this.dt2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dt2.CustomFormat = "dd/MM/yyyy";
            this.dt2.Location = new System.Drawing.Point(408, 9);
            this.dt2.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
            this.dt2.Name = "dt2";
            this.dt2.Size = new System.Drawing.Size(89, 20);
            this.dt2.TabIndex = 7;
            this.dt2.Visible = false;
            this.dt2.ValueChanged += new System.EventHandler(this.dt2_ValueChanged);
            // 
            // UcCondizioneData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.dt2);
            this.Controls.Add(this.dt1);
            this.Controls.Add(this.cmbAzione2);
            this.Controls.Add(this.cmbAzione);
            this.Name = "UcCondizioneData";
            this.Controls.SetChildIndex(this.cmbAzione, 0);
            this.Controls.SetChildIndex(this.lblNum, 0);
            this.Controls.SetChildIndex(this.cmbAzione2, 0);
            this.Controls.SetChildIndex(this.dt1, 0);
            this.Controls.SetChildIndex(this.dt2, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cmbAzione;
        private System.Windows.Forms.ComboBox cmbAzione2;
        private System.Windows.Forms.DateTimePicker dt1;
        private System.Windows.Forms.DateTimePicker dt2;
    }
}
