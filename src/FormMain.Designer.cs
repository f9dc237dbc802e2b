namespace LordeLor {
    partial class FormMain {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.btnExitAll = new System.Windows.Forms.Button();
            this.btnSSImpostaPeriodo = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.finestreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.informazioniSulProgrammaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSSConfronta = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnStatTempoReale = new System.Windows.Forms.Button();
            this.btnStatVendite = new System.Windows.Forms.Button();
            this.btnConfrontaAcquisti = new System.Windows.Forms.Button();
            this.btnStatAcquisti = new System.Windows.Forms.Button();
            this.btnStatImposta = new System.Windows.Forms.Button();
            this.btnStatConfronta = new System.Windows.Forms.Button();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.cmsTemi = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cmsFinestra = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.chiudiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.taskPaneMain = new XPExplorerBar.TaskPane();
            this.expRiepVendite = new XPExplorerBar.Expando();
            this.tskStatTempoReale = new XPExplorerBar.TaskItem();
            this.tskStatVenditeImpostaPeriodo = new XPExplorerBar.TaskItem();
            this.tskStatVendite = new XPExplorerBar.TaskItem();
            this.tskStatAcquisti = new XPExplorerBar.TaskItem();
            this.tskSSN = new XPExplorerBar.TaskItem();
            this.expando2 = new XPExplorerBar.Expando();
            this.tskStatGiulia = new XPExplorerBar.TaskItem();
            this.tskCrossAnalysis = new XPExplorerBar.TaskItem();
            this.tskVendFasceOrarie = new XPExplorerBar.TaskItem();
            this.tskTop100 = new XPExplorerBar.TaskItem();
            this.tskComposizioneVendite = new XPExplorerBar.TaskItem();
            this.tskSS2007 = new XPExplorerBar.TaskItem();
            this.tskATCGM = new XPExplorerBar.TaskItem();
            this.tskCaseProduttrici = new XPExplorerBar.TaskItem();
            this.tskCaseProduttriciGenerico = new XPExplorerBar.TaskItem();
            this.tskPosizioniLinea = new XPExplorerBar.TaskItem();
            this.tskCategorie = new XPExplorerBar.TaskItem();
            this.tskRicercaDati = new XPExplorerBar.TaskItem();
            this.tskVenditeAbbinate = new XPExplorerBar.TaskItem();
            this.expando1 = new XPExplorerBar.Expando();
            this.tskCategorieZentefenStat = new XPExplorerBar.TaskItem();
            this.tskATCZentefenStat = new XPExplorerBar.TaskItem();
            this.tskGMZentefenStat = new XPExplorerBar.TaskItem();
            this.tskProdutZentefenStat = new XPExplorerBar.TaskItem();
            this.expando4 = new XPExplorerBar.Expando();
            this.tskChiudi = new XPExplorerBar.TaskItem();
            this.tskInfo = new XPExplorerBar.TaskItem();
            this.tskRiduciIcona = new XPExplorerBar.TaskItem();
            this.tskManuale = new XPExplorerBar.TaskItem();
            this.tskAss = new XPExplorerBar.TaskItem();
            this.tskTemi = new XPExplorerBar.TaskItem();
            this.expFinestre = new XPExplorerBar.Expando();
            this.tskChiudiTutteFinestre = new XPExplorerBar.TaskItem();
            this.expTest = new XPExplorerBar.Expando();
            this.tskEEER = new XPExplorerBar.TaskItem();
            this.menuStrip1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.cmsFinestra.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskPaneMain)).BeginInit();
            this.taskPaneMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.expRiepVendite)).BeginInit();
            this.expRiepVendite.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.expando2)).BeginInit();
            this.expando2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.expando1)).BeginInit();
            this.expando1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.expando4)).BeginInit();
            this.expando4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.expFinestre)).BeginInit();
            this.expFinestre.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.expTest)).BeginInit();
            this.expTest.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnExitAll
            // 
            this.btnExitAll.Location = new System.Drawing.Point(354, 508);
            this.btnExitAll.Name = "btnExitAll";
            this.btnExitAll.Size = new System.Drawing.Size(90, 37);
            this.btnExitAll.TabIndex = 13;
            this.btnExitAll.Text = "Chiudi Tutto";
            this.btnExitAll.UseVisualStyleBackColor = true;
            this.btnExitAll.Click += new System.EventHandler(this.btnExitAll_Click);
            // 
            // btnSSImpostaPeriodo
            // 
            this.btnSSImpostaPeriodo.Location = new System.Drawing.Point(16, 6);
            this.btnSSImpostaPeriodo.Name = "btnSSImpostaPeriodo";
            this.btnSSImpostaPeriodo.Size = new System.Drawing.Size(90, 37);
            this.btnSSImpostaPeriodo.TabIndex = 12;
            this.btnSSImpostaPeriodo.Text = "Imposta periodo";
            this.btnSSImpostaPeriodo.UseVisualStyleBackColor = true;
            this.btnSSImpostaPeriodo.Click += new System.EventHandler(this.btnSSImpostaPeriodo_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.finestreToolStripMenuItem,
            this.toolStripMenuItem1});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStrip1.Size = new System.Drawing.Size(187, 24);
            this.menuStrip1.TabIndex = 14;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Visible = false;
            // 
            // finestreToolStripMenuItem
            // 
            this.finestreToolStripMenuItem.Name = "finestreToolStripMenuItem";
            this.finestreToolStripMenuItem.Size = new System.Drawing.Size(12, 20);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.informazioniSulProgrammaToolStripMenuItem});
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(24, 20);
            this.toolStripMenuItem1.Text = "&?";
            // 
            // informazioniSulProgrammaToolStripMenuItem
            // 
            this.informazioniSulProgrammaToolStripMenuItem.Name = "informazioniSulProgrammaToolStripMenuItem";
            this.informazioniSulProgrammaToolStripMenuItem.Size = new System.Drawing.Size(234, 22);
            this.informazioniSulProgrammaToolStripMenuItem.Text = "&Informazioni sul Programma...";
            this.informazioniSulProgrammaToolStripMenuItem.Click += new System.EventHandler(this.tskInformazioniSulProgramma_Click);
            // 
            // btnSSConfronta
            // 
            this.btnSSConfronta.Location = new System.Drawing.Point(16, 49);
            this.btnSSConfronta.Name = "btnSSConfronta";
            this.btnSSConfronta.Size = new System.Drawing.Size(90, 37);
            this.btnSSConfronta.TabIndex = 16;
            this.btnSSConfronta.Text = "Confronta";
            this.btnSSConfronta.UseVisualStyleBackColor = true;
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.HotTrack = true;
            this.tabControl1.ItemSize = new System.Drawing.Size(123, 18);
            this.tabControl1.Location = new System.Drawing.Point(354, 24);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(0);
            this.tabControl1.Multiline = true;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Padding = new System.Drawing.Point(3, 3);
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(130, 481);
            this.tabControl1.TabIndex = 17;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.tabPage1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPage1.Controls.Add(this.btnStatTempoReale);
            this.tabPage1.Controls.Add(this.btnStatVendite);
            this.tabPage1.Controls.Add(this.btnConfrontaAcquisti);
            this.tabPage1.Controls.Add(this.btnStatAcquisti);
            this.tabPage1.Controls.Add(this.btnStatImposta);
            this.tabPage1.Controls.Add(this.btnStatConfronta);
            this.tabPage1.Location = new System.Drawing.Point(4, 40);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(122, 437);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Statistiche Vendite";
            // 
            // btnStatTempoReale
            // 
            this.btnStatTempoReale.Location = new System.Drawing.Point(7, 315);
            this.btnStatTempoReale.Name = "btnStatTempoReale";
            this.btnStatTempoReale.Size = new System.Drawing.Size(90, 37);
            this.btnStatTempoReale.TabIndex = 22;
            this.btnStatTempoReale.Text = "Tempo Reale";
            this.btnStatTempoReale.UseVisualStyleBackColor = true;
            this.btnStatTempoReale.Click += new System.EventHandler(this.btnStatTempoReale_Click);
            // 
            // btnStatVendite
            // 
            this.btnStatVendite.Location = new System.Drawing.Point(16, 251);
            this.btnStatVendite.Name = "btnStatVendite";
            this.btnStatVendite.Size = new System.Drawing.Size(90, 37);
            this.btnStatVendite.TabIndex = 21;
            this.btnStatVendite.Text = "Vendite";
            this.btnStatVendite.UseVisualStyleBackColor = true;
            this.btnStatVendite.Click += new System.EventHandler(this.btnStatVendite_Click);
            // 
            // btnConfrontaAcquisti
            // 
            this.btnConfrontaAcquisti.Location = new System.Drawing.Point(16, 135);
            this.btnConfrontaAcquisti.Name = "btnConfrontaAcquisti";
            this.btnConfrontaAcquisti.Size = new System.Drawing.Size(90, 37);
            this.btnConfrontaAcquisti.TabIndex = 20;
            this.btnConfrontaAcquisti.Text = "Confronta Acquisti";
            this.btnConfrontaAcquisti.UseVisualStyleBackColor = true;
            // 
            // btnStatAcquisti
            // 
            this.btnStatAcquisti.Location = new System.Drawing.Point(16, 92);
            this.btnStatAcquisti.Name = "btnStatAcquisti";
            this.btnStatAcquisti.Size = new System.Drawing.Size(90, 37);
            this.btnStatAcquisti.TabIndex = 19;
            this.btnStatAcquisti.Text = "Acquisti";
            this.btnStatAcquisti.UseVisualStyleBackColor = true;
            this.btnStatAcquisti.Click += new System.EventHandler(this.btnStatAcquisti_Click);
            // 
            // btnStatImposta
            // 
            this.btnStatImposta.Location = new System.Drawing.Point(16, 358);
            this.btnStatImposta.Name = "btnStatImposta";
            this.btnStatImposta.Size = new System.Drawing.Size(90, 37);
            this.btnStatImposta.TabIndex = 17;
            this.btnStatImposta.Text = "Imposta periodo";
            this.btnStatImposta.UseVisualStyleBackColor = true;
            this.btnStatImposta.Click += new System.EventHandler(this.btnStatImposta_Click);
            // 
            // btnStatConfronta
            // 
            this.btnStatConfronta.Location = new System.Drawing.Point(24, 339);
            this.btnStatConfronta.Name = "btnStatConfronta";
            this.btnStatConfronta.Size = new System.Drawing.Size(90, 37);
            this.btnStatConfronta.TabIndex = 18;
            this.btnStatConfronta.Text = "Confronta";
            this.btnStatConfronta.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.tabPage2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tabPage2.Controls.Add(this.btnSSImpostaPeriodo);
            this.tabPage2.Controls.Add(this.btnSSConfronta);
            this.tabPage2.Location = new System.Drawing.Point(4, 40);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(122, 437);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Studi di Settore";
            // 
            // cmsTemi
            // 
            this.cmsTemi.Name = "cmsTemi";
            this.cmsTemi.Size = new System.Drawing.Size(61, 4);
            // 
            // cmsFinestra
            // 
            this.cmsFinestra.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chiudiToolStripMenuItem});
            this.cmsFinestra.Name = "contextMenuStrip1";
            this.cmsFinestra.Size = new System.Drawing.Size(110, 26);
            // 
            // chiudiToolStripMenuItem
            // 
            this.chiudiToolStripMenuItem.Name = "chiudiToolStripMenuItem";
            this.chiudiToolStripMenuItem.Size = new System.Drawing.Size(109, 22);
            this.chiudiToolStripMenuItem.Text = "Chiudi";
            this.chiudiToolStripMenuItem.Click += new System.EventHandler(this.chiudiToolStripMenuItem_Click);
            // 
            // taskPaneMain
            // 
            this.taskPaneMain.AllowExpandoDragging = true;
            this.taskPaneMain.AutoScroll = true;
            this.taskPaneMain.AutoScrollMargin = new System.Drawing.Size(12, 12);
            this.taskPaneMain.CustomSettings.GradientDirection = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.taskPaneMain.CustomSettings.GradientEndColor = System.Drawing.Color.FromArgb(194, 233, 197);
            this.taskPaneMain.CustomSettings.GradientStartColor = System.Drawing.Color.FromArgb(220, 255, 220);
            this.taskPaneMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.taskPaneMain.Expandos.AddRange(new XPExplorerBar.Expando[] {
            this.expRiepVendite,
            this.expando2,
            this.expando1,
            this.expando4,
            this.expFinestre,
            this.expTest});
            this.taskPaneMain.Location = new System.Drawing.Point(0, 0);
            this.taskPaneMain.Name = "taskPaneMain";
            this.taskPaneMain.Size = new System.Drawing.Size(190, 564);
            this.taskPaneMain.TabIndex = 1;
            this.taskPaneMain.Text = "taskPane1";
            this.taskPaneMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseDown);
            this.taskPaneMain.MouseMove += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseMove);
            this.taskPaneMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseUp);
            // 
            // expRiepVendite
            // 
            this.expRiepVendite.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.expRiepVendite.Animate = true;
            this.expRiepVendite.AutoLayout = true;
            this.expRiepVendite.CustomHeaderSettings.NormalBackColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expRiepVendite.CustomHeaderSettings.NormalBorderColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expRiepVendite.CustomHeaderSettings.NormalGradientEndColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expRiepVendite.CustomHeaderSettings.NormalGradientStartColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expRiepVendite.CustomHeaderSettings.NormalTitleColor = System.Drawing.Color.Black;
            this.expRiepVendite.CustomHeaderSettings.NormalTitleHotColor = System.Drawing.Color.FromArgb(235, 251, 235);
            this.expRiepVendite.CustomHeaderSettings.SpecialBackColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expRiepVendite.CustomHeaderSettings.SpecialBorderColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expRiepVendite.CustomHeaderSettings.SpecialGradientEndColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expRiepVendite.CustomHeaderSettings.SpecialGradientStartColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expRiepVendite.CustomHeaderSettings.SpecialTitleColor = System.Drawing.Color.Black;
            this.expRiepVendite.CustomHeaderSettings.SpecialTitleHotColor = System.Drawing.Color.FromArgb(235, 251, 235);
            this.expRiepVendite.CustomHeaderSettings.TitleGradient = true;
            this.expRiepVendite.CustomSettings.NormalBackColor = System.Drawing.Color.FromArgb(172, 255, 172);
            this.expRiepVendite.CustomSettings.NormalBorderColor = System.Drawing.Color.Silver;
            this.expRiepVendite.CustomSettings.SpecialBackColor = System.Drawing.Color.FromArgb(172, 255, 172);
            this.expRiepVendite.ExpandedHeight = 152;
            this.expRiepVendite.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.expRiepVendite.ForeColor = System.Drawing.Color.Black;
            this.expRiepVendite.Items.AddRange(new System.Windows.Forms.Control[] {
            this.tskStatTempoReale,
            this.tskStatVenditeImpostaPeriodo,
            this.tskStatVendite,
            this.tskStatAcquisti,
            this.tskSSN});
            this.expRiepVendite.Location = new System.Drawing.Point(12, 12);
            this.expRiepVendite.Name = "expRiepVendite";
            this.expRiepVendite.Size = new System.Drawing.Size(149, 152);
            this.expRiepVendite.TabIndex = 10;
            this.expRiepVendite.Text = "Vendite e Acquisti";
            // 
            // tskStatTempoReale
            // 
            this.tskStatTempoReale.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskStatTempoReale.BackColor = System.Drawing.Color.Transparent;
            this.tskStatTempoReale.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskStatTempoReale.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskStatTempoReale.Image = null;
            this.tskStatTempoReale.Location = new System.Drawing.Point(12, 33);
            this.tskStatTempoReale.Name = "tskStatTempoReale";
            this.tskStatTempoReale.Size = new System.Drawing.Size(123, 28);
            this.tskStatTempoReale.TabIndex = 11;
            this.tskStatTempoReale.Text = "Vendite in Tempo Reale";
            this.tskStatTempoReale.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskStatTempoReale.UseVisualStyleBackColor = false;
            this.tskStatTempoReale.Click += new System.EventHandler(this.btnStatTempoReale_Click);
            // 
            // tskStatVenditeImpostaPeriodo
            // 
            this.tskStatVenditeImpostaPeriodo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskStatVenditeImpostaPeriodo.BackColor = System.Drawing.Color.Transparent;
            this.tskStatVenditeImpostaPeriodo.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskStatVenditeImpostaPeriodo.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskStatVenditeImpostaPeriodo.Image = null;
            this.tskStatVenditeImpostaPeriodo.Location = new System.Drawing.Point(12, 65);
            this.tskStatVenditeImpostaPeriodo.Name = "tskStatVenditeImpostaPeriodo";
            this.tskStatVenditeImpostaPeriodo.Size = new System.Drawing.Size(123, 16);
            this.tskStatVenditeImpostaPeriodo.TabIndex = 12;
            this.tskStatVenditeImpostaPeriodo.Text = "Riepilogo Vendite";
            this.tskStatVenditeImpostaPeriodo.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskStatVenditeImpostaPeriodo.UseVisualStyleBackColor = false;
            this.tskStatVenditeImpostaPeriodo.Click += new System.EventHandler(this.btnStatImposta_Click);
            // 
            // tskStatVendite
            // 
            this.tskStatVendite.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskStatVendite.BackColor = System.Drawing.Color.Transparent;
            this.tskStatVendite.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskStatVendite.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskStatVendite.Image = null;
            this.tskStatVendite.Location = new System.Drawing.Point(12, 85);
            this.tskStatVendite.Name = "tskStatVendite";
            this.tskStatVendite.Size = new System.Drawing.Size(123, 16);
            this.tskStatVendite.TabIndex = 21;
            this.tskStatVendite.Text = "Statistiche Vendite";
            this.tskStatVendite.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskStatVendite.UseVisualStyleBackColor = false;
            this.tskStatVendite.Click += new System.EventHandler(this.btnStatVendite_Click);
            // 
            // tskStatAcquisti
            // 
            this.tskStatAcquisti.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskStatAcquisti.BackColor = System.Drawing.Color.Transparent;
            this.tskStatAcquisti.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskStatAcquisti.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskStatAcquisti.Image = null;
            this.tskStatAcquisti.Location = new System.Drawing.Point(12, 105);
            this.tskStatAcquisti.Name = "tskStatAcquisti";
            this.tskStatAcquisti.Size = new System.Drawing.Size(123, 16);
            this.tskStatAcquisti.TabIndex = 31;
            this.tskStatAcquisti.Text = "Statistiche Acquisti";
            this.tskStatAcquisti.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskStatAcquisti.UseVisualStyleBackColor = false;
            this.tskStatAcquisti.Click += new System.EventHandler(this.btnStatAcquisti_Click);
            // 
            // tskSSN
            // 
            this.tskSSN.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskSSN.BackColor = System.Drawing.Color.Transparent;
            this.tskSSN.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskSSN.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskSSN.Image = null;
            this.tskSSN.Location = new System.Drawing.Point(12, 125);
            this.tskSSN.Name = "tskSSN";
            this.tskSSN.Size = new System.Drawing.Size(123, 16);
            this.tskSSN.TabIndex = 50;
            this.tskSSN.Text = "Statistiche SSN";
            this.tskSSN.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskSSN.UseVisualStyleBackColor = false;
            this.tskSSN.Click += new System.EventHandler(this.tskSSN_Click);
            // 
            // expando2
            // 
            this.expando2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.expando2.Animate = true;
            this.expando2.AutoLayout = true;
            this.expando2.CustomHeaderSettings.NormalBackColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando2.CustomHeaderSettings.NormalBorderColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando2.CustomHeaderSettings.NormalGradientEndColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando2.CustomHeaderSettings.NormalGradientStartColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando2.CustomHeaderSettings.NormalTitleColor = System.Drawing.Color.Black;
            this.expando2.CustomHeaderSettings.NormalTitleHotColor = System.Drawing.Color.FromArgb(235, 251, 235);
            this.expando2.CustomHeaderSettings.SpecialBackColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando2.CustomHeaderSettings.SpecialBorderColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando2.CustomHeaderSettings.SpecialGradientEndColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando2.CustomHeaderSettings.SpecialGradientStartColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando2.CustomHeaderSettings.SpecialTitleColor = System.Drawing.Color.Black;
            this.expando2.CustomHeaderSettings.SpecialTitleHotColor = System.Drawing.Color.FromArgb(235, 251, 235);
            this.expando2.CustomHeaderSettings.TitleGradient = true;
            this.expando2.CustomSettings.NormalBackColor = System.Drawing.Color.FromArgb(172, 255, 172);
            this.expando2.CustomSettings.NormalBorderColor = System.Drawing.Color.Silver;
            this.expando2.CustomSettings.SpecialBackColor = System.Drawing.Color.PaleGreen;
            this.expando2.ExpandedHeight = 324;
            this.expando2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.expando2.ForeColor = System.Drawing.Color.Black;
            this.expando2.Items.AddRange(new System.Windows.Forms.Control[] {
            this.tskStatGiulia,
            this.tskCrossAnalysis,
            this.tskVendFasceOrarie,
            this.tskTop100,
            this.tskComposizioneVendite,
            this.tskSS2007,
            this.tskATCGM,
            this.tskCaseProduttrici,
            this.tskCaseProduttriciGenerico,
            this.tskPosizioniLinea,
            this.tskCategorie,
            this.tskRicercaDati,
            this.tskVenditeAbbinate});
            this.expando2.Location = new System.Drawing.Point(12, 176);
            this.expando2.Name = "expando2";
            this.expando2.Size = new System.Drawing.Size(149, 324);
            this.expando2.TabIndex = 40;
            this.expando2.Text = "Analisi Aziendale";
            // 
            // tskStatGiulia
            // 
            this.tskStatGiulia.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskStatGiulia.BackColor = System.Drawing.Color.Transparent;
            this.tskStatGiulia.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskStatGiulia.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskStatGiulia.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tskStatGiulia.Image = null;
            this.tskStatGiulia.Location = new System.Drawing.Point(12, 33);
            this.tskStatGiulia.Name = "tskStatGiulia";
            this.tskStatGiulia.Size = new System.Drawing.Size(123, 16);
            this.tskStatGiulia.TabIndex = 49;
            this.tskStatGiulia.Text = "Macroanalisi  (Nuovo)";
            this.tskStatGiulia.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskStatGiulia.UseVisualStyleBackColor = false;
            this.tskStatGiulia.Click += new System.EventHandler(this.tskStatGiulia_Click);
            // 
            // tskCrossAnalysis
            // 
            this.tskCrossAnalysis.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskCrossAnalysis.BackColor = System.Drawing.Color.Transparent;
            this.tskCrossAnalysis.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskCrossAnalysis.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskCrossAnalysis.Image = null;
            this.tskCrossAnalysis.Location = new System.Drawing.Point(12, 53);
            this.tskCrossAnalysis.Name = "tskCrossAnalysis";
            this.tskCrossAnalysis.Size = new System.Drawing.Size(123, 16);
            this.tskCrossAnalysis.TabIndex = 50;
            this.tskCrossAnalysis.Tag = "";
            this.tskCrossAnalysis.Text = "Controllo Magazzino";
            this.tskCrossAnalysis.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskCrossAnalysis.UseVisualStyleBackColor = false;
            this.tskCrossAnalysis.Click += new System.EventHandler(this.tskCrossAnalysis_Click);
            // 
            // tskVendFasceOrarie
            // 
            this.tskVendFasceOrarie.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskVendFasceOrarie.BackColor = System.Drawing.Color.Transparent;
            this.tskVendFasceOrarie.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskVendFasceOrarie.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskVendFasceOrarie.Image = null;
            this.tskVendFasceOrarie.Location = new System.Drawing.Point(12, 73);
            this.tskVendFasceOrarie.Name = "tskVendFasceOrarie";
            this.tskVendFasceOrarie.Size = new System.Drawing.Size(123, 28);
            this.tskVendFasceOrarie.TabIndex = 32;
            this.tskVendFasceOrarie.Text = "Vendite per fasce orarie";
            this.tskVendFasceOrarie.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskVendFasceOrarie.UseVisualStyleBackColor = false;
            this.tskVendFasceOrarie.Click += new System.EventHandler(this.tskVendFasceOrarie_Click);
            // 
            // tskTop100
            // 
            this.tskTop100.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskTop100.BackColor = System.Drawing.Color.Transparent;
            this.tskTop100.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskTop100.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskTop100.Image = null;
            this.tskTop100.Location = new System.Drawing.Point(12, 105);
            this.tskTop100.Name = "tskTop100";
            this.tskTop100.Size = new System.Drawing.Size(123, 16);
            this.tskTop100.TabIndex = 45;
            this.tskTop100.Text = "Vendite TOP 100";
            this.tskTop100.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskTop100.UseVisualStyleBackColor = false;
            this.tskTop100.Click += new System.EventHandler(this.tskTop100_Click);
            // 
            // tskComposizioneVendite
            // 
            this.tskComposizioneVendite.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskComposizioneVendite.BackColor = System.Drawing.Color.Transparent;
            this.tskComposizioneVendite.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskComposizioneVendite.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskComposizioneVendite.Image = null;
            this.tskComposizioneVendite.Location = new System.Drawing.Point(12, 125);
            this.tskComposizioneVendite.Name = "tskComposizioneVendite";
            this.tskComposizioneVendite.Size = new System.Drawing.Size(123, 16);
            this.tskComposizioneVendite.TabIndex = 52;
            this.tskComposizioneVendite.Text = "Composizione Vendite";
            this.tskComposizioneVendite.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskComposizioneVendite.UseVisualStyleBackColor = false;
            this.tskComposizioneVendite.Click += new System.EventHandler(this.tskComposizioneVendite_Click);
            // 
            // tskSS2007
            // 
            this.tskSS2007.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskSS2007.BackColor = System.Drawing.Color.Transparent;
            this.tskSS2007.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskSS2007.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskSS2007.Image = null;
            this.tskSS2007.Location = new System.Drawing.Point(12, 145);
            this.tskSS2007.Name = "tskSS2007";
            this.tskSS2007.Size = new System.Drawing.Size(123, 16);
            this.tskSS2007.TabIndex = 46;
            this.tskSS2007.Text = "Studi di Settore 2007";
            this.tskSS2007.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskSS2007.UseVisualStyleBackColor = false;
            this.tskSS2007.Click += new System.EventHandler(this.tskSS2007_Click);
            // 
            // tskATCGM
            // 
            this.tskATCGM.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskATCGM.BackColor = System.Drawing.Color.Transparent;
            this.tskATCGM.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskATCGM.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskATCGM.Image = null;
            this.tskATCGM.Location = new System.Drawing.Point(12, 165);
            this.tskATCGM.Name = "tskATCGM";
            this.tskATCGM.Size = new System.Drawing.Size(123, 28);
            this.tskATCGM.TabIndex = 42;
            this.tskATCGM.Text = "ATC e Gruppi Merceologici";
            this.tskATCGM.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskATCGM.UseVisualStyleBackColor = false;
            this.tskATCGM.Click += new System.EventHandler(this.tskATCGM_Click);
            // 
            // tskCaseProduttrici
            // 
            this.tskCaseProduttrici.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskCaseProduttrici.BackColor = System.Drawing.Color.Transparent;
            this.tskCaseProduttrici.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskCaseProduttrici.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskCaseProduttrici.Image = null;
            this.tskCaseProduttrici.Location = new System.Drawing.Point(12, 197);
            this.tskCaseProduttrici.Name = "tskCaseProduttrici";
            this.tskCaseProduttrici.Size = new System.Drawing.Size(123, 16);
            this.tskCaseProduttrici.TabIndex = 43;
            this.tskCaseProduttrici.Text = "Case Produttrici";
            this.tskCaseProduttrici.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskCaseProduttrici.UseVisualStyleBackColor = false;
            this.tskCaseProduttrici.Click += new System.EventHandler(this.tskCaseProduttrici_Click);
            // 
            // tskCaseProduttriciGenerico
            // 
            this.tskCaseProduttriciGenerico.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskCaseProduttriciGenerico.BackColor = System.Drawing.Color.Transparent;
            this.tskCaseProduttriciGenerico.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskCaseProduttriciGenerico.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskCaseProduttriciGenerico.Image = null;
            this.tskCaseProduttriciGenerico.Location = new System.Drawing.Point(12, 217);
            this.tskCaseProduttriciGenerico.Name = "tskCaseProduttriciGenerico";
            this.tskCaseProduttriciGenerico.Size = new System.Drawing.Size(123, 16);
            this.tskCaseProduttriciGenerico.TabIndex = 53;
            this.tskCaseProduttriciGenerico.Text = "Prodotti Generici";
            this.tskCaseProduttriciGenerico.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskCaseProduttriciGenerico.UseVisualStyleBackColor = false;
            this.tskCaseProduttriciGenerico.Click += new System.EventHandler(this.tskCaseProduttriciGenerico_Click);
            // 
            // tskPosizioniLinea
            // 
            this.tskPosizioniLinea.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskPosizioniLinea.BackColor = System.Drawing.Color.Transparent;
            this.tskPosizioniLinea.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskPosizioniLinea.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskPosizioniLinea.Image = null;
            this.tskPosizioniLinea.Location = new System.Drawing.Point(12, 237);
            this.tskPosizioniLinea.Name = "tskPosizioniLinea";
            this.tskPosizioniLinea.Size = new System.Drawing.Size(123, 16);
            this.tskPosizioniLinea.TabIndex = 44;
            this.tskPosizioniLinea.Text = "Posizioni Linea";
            this.tskPosizioniLinea.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskPosizioniLinea.UseVisualStyleBackColor = false;
            this.tskPosizioniLinea.Click += new System.EventHandler(this.tskPosizioniLinea_Click);
            // 
            // tskCategorie
            // 
            this.tskCategorie.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskCategorie.BackColor = System.Drawing.Color.Transparent;
            this.tskCategorie.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskCategorie.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskCategorie.Image = null;
            this.tskCategorie.Location = new System.Drawing.Point(12, 257);
            this.tskCategorie.Name = "tskCategorie";
            this.tskCategorie.Size = new System.Drawing.Size(123, 16);
            this.tskCategorie.TabIndex = 47;
            this.tskCategorie.Text = "Categorie";
            this.tskCategorie.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskCategorie.UseVisualStyleBackColor = false;
            this.tskCategorie.Click += new System.EventHandler(this.tskCategorie_Click);
            // 
            // tskRicercaDati
            // 
            this.tskRicercaDati.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskRicercaDati.BackColor = System.Drawing.Color.Transparent;
            this.tskRicercaDati.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskRicercaDati.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskRicercaDati.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tskRicercaDati.Image = null;
            this.tskRicercaDati.Location = new System.Drawing.Point(12, 277);
            this.tskRicercaDati.Name = "tskRicercaDati";
            this.tskRicercaDati.Size = new System.Drawing.Size(123, 16);
            this.tskRicercaDati.TabIndex = 48;
            this.tskRicercaDati.Text = "Ricerca dati";
            this.tskRicercaDati.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskRicercaDati.UseVisualStyleBackColor = false;
            this.tskRicercaDati.Click += new System.EventHandler(this.tskRicercaDati_Click);
            // 
            // tskVenditeAbbinate
            // 
            this.tskVenditeAbbinate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskVenditeAbbinate.BackColor = System.Drawing.Color.Transparent;
            this.tskVenditeAbbinate.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskVenditeAbbinate.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskVenditeAbbinate.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tskVenditeAbbinate.Image = null;
            this.tskVenditeAbbinate.Location = new System.Drawing.Point(12, 297);
            this.tskVenditeAbbinate.Name = "tskVenditeAbbinate";
            this.tskVenditeAbbinate.Size = new System.Drawing.Size(123, 16);
            this.tskVenditeAbbinate.TabIndex = 51;
            this.tskVenditeAbbinate.Text = "Vendite abbinate";
            this.tskVenditeAbbinate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskVenditeAbbinate.UseVisualStyleBackColor = false;
            this.tskVenditeAbbinate.Click += new System.EventHandler(this.tskVenditeAbbinate_Click);
            // 
            // expando1
            // 
            this.expando1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.expando1.Animate = true;
            this.expando1.AutoLayout = true;
            this.expando1.CustomHeaderSettings.NormalBackColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando1.CustomHeaderSettings.NormalBorderColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando1.CustomHeaderSettings.NormalGradientEndColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando1.CustomHeaderSettings.NormalGradientStartColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando1.CustomHeaderSettings.NormalTitleColor = System.Drawing.Color.Black;
            this.expando1.CustomHeaderSettings.NormalTitleHotColor = System.Drawing.Color.FromArgb(235, 251, 235);
            this.expando1.CustomHeaderSettings.SpecialBackColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando1.CustomHeaderSettings.SpecialBorderColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando1.CustomHeaderSettings.SpecialGradientEndColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando1.CustomHeaderSettings.SpecialGradientStartColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando1.CustomHeaderSettings.SpecialTitleColor = System.Drawing.Color.Black;
            this.expando1.CustomHeaderSettings.SpecialTitleHotColor = System.Drawing.Color.FromArgb(235, 251, 235);
            this.expando1.CustomHeaderSettings.TitleGradient = true;
            this.expando1.CustomSettings.NormalBackColor = System.Drawing.Color.FromArgb(172, 255, 172);
            this.expando1.CustomSettings.NormalBorderColor = System.Drawing.Color.Silver;
            this.expando1.CustomSettings.SpecialBackColor = System.Drawing.Color.PaleGreen;
            this.expando1.ExpandedHeight = 120;
            this.expando1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.expando1.ForeColor = System.Drawing.Color.Black;
            this.expando1.Items.AddRange(new System.Windows.Forms.Control[] {
            this.tskCategorieZentefenStat,
            this.tskATCZentefenStat,
            this.tskGMZentefenStat,
            this.tskProdutZentefenStat});
            this.expando1.Location = new System.Drawing.Point(12, 512);
            this.expando1.Name = "expando1";
            this.expando1.Size = new System.Drawing.Size(149, 120);
            this.expando1.TabIndex = 47;
            this.expando1.Text = "Analisi ZENTEFENStat";
            // 
            // tskCategorieZentefenStat
            // 
            this.tskCategorieZentefenStat.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskCategorieZentefenStat.BackColor = System.Drawing.Color.Transparent;
            this.tskCategorieZentefenStat.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskCategorieZentefenStat.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskCategorieZentefenStat.Image = null;
            this.tskCategorieZentefenStat.Location = new System.Drawing.Point(12, 33);
            this.tskCategorieZentefenStat.Name = "tskCategorieZentefenStat";
            this.tskCategorieZentefenStat.Size = new System.Drawing.Size(123, 16);
            this.tskCategorieZentefenStat.TabIndex = 35;
            this.tskCategorieZentefenStat.Text = "Categorie";
            this.tskCategorieZentefenStat.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskCategorieZentefenStat.UseVisualStyleBackColor = false;
            this.tskCategorieZentefenStat.Click += new System.EventHandler(this.tskCategorieZentefenStat_Click);
            // 
            // tskATCZentefenStat
            // 
            this.tskATCZentefenStat.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskATCZentefenStat.BackColor = System.Drawing.Color.Transparent;
            this.tskATCZentefenStat.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskATCZentefenStat.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskATCZentefenStat.Image = null;
            this.tskATCZentefenStat.Location = new System.Drawing.Point(12, 53);
            this.tskATCZentefenStat.Name = "tskATCZentefenStat";
            this.tskATCZentefenStat.Size = new System.Drawing.Size(123, 16);
            this.tskATCZentefenStat.TabIndex = 32;
            this.tskATCZentefenStat.Text = "ATC";
            this.tskATCZentefenStat.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskATCZentefenStat.UseVisualStyleBackColor = false;
            this.tskATCZentefenStat.Click += new System.EventHandler(this.tskATCZentefenStat_Click);
            // 
            // tskGMZentefenStat
            // 
            this.tskGMZentefenStat.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskGMZentefenStat.BackColor = System.Drawing.Color.Transparent;
            this.tskGMZentefenStat.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskGMZentefenStat.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskGMZentefenStat.Image = null;
            this.tskGMZentefenStat.Location = new System.Drawing.Point(12, 73);
            this.tskGMZentefenStat.Name = "tskGMZentefenStat";
            this.tskGMZentefenStat.Size = new System.Drawing.Size(123, 16);
            this.tskGMZentefenStat.TabIndex = 33;
            this.tskGMZentefenStat.Text = "Gruppi Merceologici";
            this.tskGMZentefenStat.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskGMZentefenStat.UseVisualStyleBackColor = false;
            this.tskGMZentefenStat.Click += new System.EventHandler(this.tskGMZentefenStat_Click);
            // 
            // tskProdutZentefenStat
            // 
            this.tskProdutZentefenStat.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskProdutZentefenStat.BackColor = System.Drawing.Color.Transparent;
            this.tskProdutZentefenStat.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskProdutZentefenStat.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskProdutZentefenStat.Image = null;
            this.tskProdutZentefenStat.Location = new System.Drawing.Point(12, 93);
            this.tskProdutZentefenStat.Name = "tskProdutZentefenStat";
            this.tskProdutZentefenStat.Size = new System.Drawing.Size(123, 16);
            this.tskProdutZentefenStat.TabIndex = 34;
            this.tskProdutZentefenStat.Text = "Case Produttrici";
            this.tskProdutZentefenStat.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskProdutZentefenStat.UseVisualStyleBackColor = false;
            this.tskProdutZentefenStat.Click += new System.EventHandler(this.tskProdutZentefenStat_Click);
            // 
            // expando4
            // 
            this.expando4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.expando4.Animate = true;
            this.expando4.AutoLayout = true;
            this.expando4.CustomHeaderSettings.NormalBackColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando4.CustomHeaderSettings.NormalBorderColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando4.CustomHeaderSettings.NormalGradientEndColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando4.CustomHeaderSettings.NormalGradientStartColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando4.CustomHeaderSettings.NormalTitleColor = System.Drawing.Color.Black;
            this.expando4.CustomHeaderSettings.NormalTitleHotColor = System.Drawing.Color.FromArgb(235, 251, 235);
            this.expando4.CustomHeaderSettings.SpecialBackColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando4.CustomHeaderSettings.SpecialBorderColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando4.CustomHeaderSettings.SpecialGradientEndColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando4.CustomHeaderSettings.SpecialGradientStartColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expando4.CustomHeaderSettings.SpecialTitleColor = System.Drawing.Color.Black;
            this.expando4.CustomHeaderSettings.SpecialTitleHotColor = System.Drawing.Color.FromArgb(235, 251, 235);
            this.expando4.CustomHeaderSettings.TitleGradient = true;
            this.expando4.CustomSettings.NormalBackColor = System.Drawing.Color.FromArgb(172, 255, 172);
            this.expando4.CustomSettings.NormalBorderColor = System.Drawing.Color.Silver;
            this.expando4.CustomSettings.SpecialBackColor = System.Drawing.Color.PaleGreen;
            this.expando4.ExpandedHeight = 172;
            this.expando4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.expando4.ForeColor = System.Drawing.Color.Black;
            this.expando4.Items.AddRange(new System.Windows.Forms.Control[] {
            this.tskChiudi,
            this.tskInfo,
            this.tskRiduciIcona,
            this.tskManuale,
            this.tskAss,
            this.tskTemi});
            this.expando4.Location = new System.Drawing.Point(12, 644);
            this.expando4.Name = "expando4";
            this.expando4.Size = new System.Drawing.Size(149, 172);
            this.expando4.TabIndex = 50;
            this.expando4.Text = "Operazioni";
            // 
            // tskChiudi
            // 
            this.tskChiudi.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskChiudi.BackColor = System.Drawing.Color.Transparent;
            this.tskChiudi.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskChiudi.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskChiudi.Image = null;
            this.tskChiudi.Location = new System.Drawing.Point(12, 33);
            this.tskChiudi.Name = "tskChiudi";
            this.tskChiudi.Size = new System.Drawing.Size(123, 16);
            this.tskChiudi.TabIndex = 51;
            this.tskChiudi.Text = "Esci";
            this.tskChiudi.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskChiudi.UseVisualStyleBackColor = false;
            this.tskChiudi.Click += new System.EventHandler(this.btnExitAll_Click);
            // 
            // tskInfo
            // 
            this.tskInfo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskInfo.BackColor = System.Drawing.Color.Transparent;
            this.tskInfo.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskInfo.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskInfo.Image = null;
            this.tskInfo.Location = new System.Drawing.Point(12, 53);
            this.tskInfo.Name = "tskInfo";
            this.tskInfo.Size = new System.Drawing.Size(123, 28);
            this.tskInfo.TabIndex = 52;
            this.tskInfo.Text = "Informazioni sul Programma";
            this.tskInfo.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskInfo.UseVisualStyleBackColor = false;
            this.tskInfo.Click += new System.EventHandler(this.tskInformazioniSulProgramma_Click);
            // 
            // tskRiduciIcona
            // 
            this.tskRiduciIcona.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskRiduciIcona.BackColor = System.Drawing.Color.Transparent;
            this.tskRiduciIcona.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskRiduciIcona.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskRiduciIcona.Image = null;
            this.tskRiduciIcona.Location = new System.Drawing.Point(12, 85);
            this.tskRiduciIcona.Name = "tskRiduciIcona";
            this.tskRiduciIcona.Size = new System.Drawing.Size(123, 16);
            this.tskRiduciIcona.TabIndex = 53;
            this.tskRiduciIcona.Text = "Riduci a icona";
            this.tskRiduciIcona.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskRiduciIcona.UseVisualStyleBackColor = false;
            this.tskRiduciIcona.Click += new System.EventHandler(this.tskRiduciIcona_Click);
            // 
            // tskManuale
            // 
            this.tskManuale.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskManuale.BackColor = System.Drawing.Color.Transparent;
            this.tskManuale.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskManuale.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskManuale.Image = null;
            this.tskManuale.Location = new System.Drawing.Point(12, 105);
            this.tskManuale.Name = "tskManuale";
            this.tskManuale.Size = new System.Drawing.Size(123, 16);
            this.tskManuale.TabIndex = 56;
            this.tskManuale.Text = "Guida ZENTEFEN Explorer";
            this.tskManuale.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskManuale.UseVisualStyleBackColor = false;
            this.tskManuale.Click += new System.EventHandler(this.tskManuale_Click);
            // 
            // tskAss
            // 
            this.tskAss.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskAss.BackColor = System.Drawing.Color.Transparent;
            this.tskAss.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskAss.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskAss.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tskAss.Image = null;
            this.tskAss.Location = new System.Drawing.Point(12, 125);
            this.tskAss.Name = "tskAss";
            this.tskAss.Size = new System.Drawing.Size(123, 16);
            this.tskAss.TabIndex = 55;
            this.tskAss.Text = "Assistenza ZENTEFEN";
            this.tskAss.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskAss.UseVisualStyleBackColor = false;
            this.tskAss.Click += new System.EventHandler(this.tskAss_Click);
            // 
            // tskTemi
            // 
            this.tskTemi.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskTemi.BackColor = System.Drawing.Color.Transparent;
            this.tskTemi.ContextMenuStrip = this.cmsTemi;
            this.tskTemi.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskTemi.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskTemi.Image = null;
            this.tskTemi.Location = new System.Drawing.Point(12, 145);
            this.tskTemi.Name = "tskTemi";
            this.tskTemi.Size = new System.Drawing.Size(123, 16);
            this.tskTemi.TabIndex = 54;
            this.tskTemi.Text = "Temi";
            this.tskTemi.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskTemi.UseVisualStyleBackColor = false;
            this.tskTemi.Click += new System.EventHandler(this.tskTemi_Click);
            // 
            // expFinestre
            // 
            this.expFinestre.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.expFinestre.Animate = true;
            this.expFinestre.AutoLayout = true;
            this.expFinestre.CustomHeaderSettings.NormalBackColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expFinestre.CustomHeaderSettings.NormalBorderColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expFinestre.CustomHeaderSettings.NormalGradientEndColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expFinestre.CustomHeaderSettings.NormalGradientStartColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expFinestre.CustomHeaderSettings.NormalTitleColor = System.Drawing.Color.Black;
            this.expFinestre.CustomHeaderSettings.NormalTitleHotColor = System.Drawing.Color.FromArgb(235, 251, 235);
            this.expFinestre.CustomHeaderSettings.SpecialBackColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expFinestre.CustomHeaderSettings.SpecialBorderColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expFinestre.CustomHeaderSettings.SpecialGradientEndColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expFinestre.CustomHeaderSettings.SpecialGradientStartColor = System.Drawing.Color.FromArgb(105, 185, 168);
            this.expFinestre.CustomHeaderSettings.SpecialTitleColor = System.Drawing.Color.Black;
            this.expFinestre.CustomHeaderSettings.SpecialTitleHotColor = System.Drawing.Color.FromArgb(235, 251, 235);
            this.expFinestre.CustomHeaderSettings.TitleGradient = true;
            this.expFinestre.CustomSettings.NormalBackColor = System.Drawing.Color.FromArgb(172, 255, 172);
            this.expFinestre.CustomSettings.NormalBorderColor = System.Drawing.Color.Silver;
            this.expFinestre.CustomSettings.SpecialBackColor = System.Drawing.Color.PaleGreen;
            this.expFinestre.ExpandedHeight = 60;
            this.expFinestre.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.expFinestre.ForeColor = System.Drawing.Color.Black;
            this.expFinestre.Items.AddRange(new System.Windows.Forms.Control[] {
            this.tskChiudiTutteFinestre});
            this.expFinestre.Location = new System.Drawing.Point(12, 828);
            this.expFinestre.Name = "expFinestre";
            this.expFinestre.Size = new System.Drawing.Size(149, 60);
            this.expFinestre.TabIndex = 60;
            this.expFinestre.Text = "Finestre";
            // 
            // tskChiudiTutteFinestre
            // 
            this.tskChiudiTutteFinestre.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskChiudiTutteFinestre.BackColor = System.Drawing.Color.Transparent;
            this.tskChiudiTutteFinestre.CustomSettings.HotLinkColor = System.Drawing.Color.Navy;
            this.tskChiudiTutteFinestre.CustomSettings.LinkColor = System.Drawing.Color.Black;
            this.tskChiudiTutteFinestre.Image = null;
            this.tskChiudiTutteFinestre.Location = new System.Drawing.Point(12, 33);
            this.tskChiudiTutteFinestre.Name = "tskChiudiTutteFinestre";
            this.tskChiudiTutteFinestre.Size = new System.Drawing.Size(123, 16);
            this.tskChiudiTutteFinestre.TabIndex = 61;
            this.tskChiudiTutteFinestre.Text = "Chiudi tutte le Finestre";
            this.tskChiudiTutteFinestre.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskChiudiTutteFinestre.UseVisualStyleBackColor = false;
            this.tskChiudiTutteFinestre.Click += new System.EventHandler(this.tskChiudiTutteFinestre_Click);
            // 
            // expTest
            // 
            this.expTest.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.expTest.AutoLayout = true;
            this.expTest.ExpandedHeight = 60;
            this.expTest.Font = new System.Drawing.Font("Tahoma", 8.25F);
            this.expTest.Items.AddRange(new System.Windows.Forms.Control[] {
            this.tskEEER});
            this.expTest.Location = new System.Drawing.Point(12, 900);
            this.expTest.Name = "expTest";
            this.expTest.Size = new System.Drawing.Size(149, 60);
            this.expTest.TabIndex = 61;
            this.expTest.Text = "Grossista";
            this.expTest.Visible = false;
            // 
            // tskEEER
            // 
            this.tskEEER.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tskEEER.BackColor = System.Drawing.Color.Transparent;
            this.tskEEER.Image = null;
            this.tskEEER.Location = new System.Drawing.Point(12, 33);
            this.tskEEER.Name = "tskEEER";
            this.tskEEER.Size = new System.Drawing.Size(123, 16);
            this.tskEEER.TabIndex = 0;
            this.tskEEER.Text = "Visualizza giacenze";
            this.tskEEER.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.tskEEER.UseVisualStyleBackColor = false;
            this.tskEEER.Click += new System.EventHandler(this.tskEEER_Click);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(190, 564);
            this.Controls.Add(this.taskPaneMain);
            this.Controls.Add(this.btnExitAll);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "FormMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ZENTEFEN Explorer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.FormMain_MouseUp);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.cmsFinestra.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.taskPaneMain)).EndInit();
            this.taskPaneMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.expRiepVendite)).EndInit();
            this.expRiepVendite.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.expando2)).EndInit();
            this.expando2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.expando1)).EndInit();
            this.expando1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.expando4)).EndInit();
            this.expando4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.expFinestre)).EndInit();
            this.expFinestre.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.expTest)).EndInit();
            this.expTest.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnExitAll;
        private System.Windows.Forms.Button btnSSImpostaPeriodo;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem informazioniSulProgrammaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem finestreToolStripMenuItem;
        private System.Windows.Forms.Button btnSSConfronta;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Button btnStatImposta;
        private System.Windows.Forms.Button btnStatConfronta;
        private System.Windows.Forms.Button btnStatAcquisti;
        private System.Windows.Forms.Button btnConfrontaAcquisti;
        private System.Windows.Forms.Button btnStatVendite;
        private System.Windows.Forms.Button btnStatTempoReale;
        private XPExplorerBar.TaskPane taskPaneMain;
        private XPExplorerBar.Expando expRiepVendite;
        private XPExplorerBar.TaskItem tskStatTempoReale;
        private XPExplorerBar.TaskItem tskStatVenditeImpostaPeriodo;
        private XPExplorerBar.Expando expando2;
        private XPExplorerBar.TaskItem tskStatAcquisti;
        private XPExplorerBar.TaskItem tskStatVendite;
        private XPExplorerBar.Expando expFinestre;
        private XPExplorerBar.Expando expando4;
        private XPExplorerBar.TaskItem tskInfo;
        private XPExplorerBar.TaskItem tskChiudi;
        private XPExplorerBar.TaskItem tskRiduciIcona;
        private XPExplorerBar.TaskItem tskChiudiTutteFinestre;
        private System.Windows.Forms.ContextMenuStrip cmsFinestra;
        private System.Windows.Forms.ToolStripMenuItem chiudiToolStripMenuItem;
        private XPExplorerBar.TaskItem tskTemi;
        private System.Windows.Forms.ContextMenuStrip cmsTemi;
        private XPExplorerBar.TaskItem tskVendFasceOrarie;
        private XPExplorerBar.Expando expTest;
        private XPExplorerBar.TaskItem tskEEER;
        private XPExplorerBar.TaskItem tskATCGM;
        private XPExplorerBar.TaskItem tskCaseProduttrici;
        private XPExplorerBar.TaskItem tskPosizioniLinea;
        private XPExplorerBar.TaskItem tskTop100;
        private XPExplorerBar.TaskItem tskSS2007;
        private XPExplorerBar.TaskItem tskAss;
        private XPExplorerBar.TaskItem tskManuale;
        private XPExplorerBar.Expando expando1;
        private XPExplorerBar.TaskItem tskATCZentefenStat;
        private XPExplorerBar.TaskItem tskGMZentefenStat;
        private XPExplorerBar.TaskItem tskProdutZentefenStat;
        private XPExplorerBar.TaskItem tskCategorieZentefenStat;
        private XPExplorerBar.TaskItem tskCategorie;
        private XPExplorerBar.TaskItem tskRicercaDati;
        private XPExplorerBar.TaskItem tskStatGiulia;
        private XPExplorerBar.TaskItem tskSSN;
        private XPExplorerBar.TaskItem tskCrossAnalysis;
        private XPExplorerBar.TaskItem tskVenditeAbbinate;
        private XPExplorerBar.TaskItem tskComposizioneVendite;
        private XPExplorerBar.TaskItem tskCaseProduttriciGenerico;
    }
}
