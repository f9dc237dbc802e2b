/*
 * Theme picker dialog. The list is filled with the name of every theme in the given collection. A
 * selection is looked up by that name, recolours the window and both buttons, and redraws the
 * preview panel. The preview walks the public fields of ZENTEFENColor by reflection and draws a
 * swatch and field name for each one holding a ZENTEFENColore. TemaCorrente starts as the name
 * passed in and is replaced only by OK with a theme selected.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ZENTEFEN.WIN;

namespace LordeLor
{
    /// <summary>
    /// Lists the themes and previews the selected one (the window takes its colours, the panel
    /// shows every colour by name). OK makes it TemaCorrente; Annulla keeps the given one.
    /// </summary>
    public class FormCfgTemi : Form
    {
        public string TemaCorrente;
        private ZENTEFENColors temi;
        private ListBox lstTemi;
        private Panel pnlAnteprima;
        private Button btnOk, btnAnnulla;

        public FormCfgTemi(string temaCorrente, ZENTEFENColors temi)
        {
            TemaCorrente = temaCorrente;
            this.temi = temi;
            InitializeComponent();
            foreach (ZENTEFENColor c in temi)
                lstTemi.Items.Add(c.Name);
            // Setting SelectedItem raises SelectedIndexChanged, so the starting theme is applied
            // and previewed as the dialog opens.
            lstTemi.SelectedItem = temaCorrente;
        }

        private void InitializeComponent()
        {
            lstTemi = new ListBox();
            pnlAnteprima = new Panel();
            btnOk = new Button();
            btnAnnulla = new Button();

            lstTemi.Location = new Point(12, 12);
            lstTemi.Size = new Size(170, 264);
            lstTemi.SelectedIndexChanged += new EventHandler(lstTemi_SelectedIndexChanged);
            pnlAnteprima.Location = new Point(192, 12);
            pnlAnteprima.Size = new Size(230, 264);
            pnlAnteprima.BorderStyle = BorderStyle.FixedSingle;
            pnlAnteprima.BackColor = Color.White;
            pnlAnteprima.Paint += new PaintEventHandler(pnlAnteprima_Paint);
            btnAnnulla.Text = "Annulla";
            btnAnnulla.DialogResult = DialogResult.Cancel;
            btnAnnulla.Location = new Point(236, 286);
            btnAnnulla.Size = new Size(90, 30);
            btnOk.Text = "OK";
            btnOk.Location = new Point(332, 286);
            btnOk.Size = new Size(90, 30);
            btnOk.Click += new EventHandler(btnOk_Click);

            AcceptButton = btnOk;
            CancelButton = btnAnnulla;
            ClientSize = new Size(434, 328);
            Controls.AddRange(new Control[] { lstTemi, pnlAnteprima, btnAnnulla, btnOk });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Temi";
        }

        private ZENTEFENColor Selezionato()
        {
            return lstTemi.SelectedItem == null ? null : temi[(string)lstTemi.SelectedItem];
        }

        private void lstTemi_SelectedIndexChanged(object sender, EventArgs e)
        {
            ZENTEFENColor c = Selezionato();
            if (c == null)
                return;
            BackColor = c.SfondoFinestra.Colore;
            btnOk.BackColor = c.SfondoPulsante.Colore;
            btnAnnulla.BackColor = c.SfondoPulsante.Colore;
            pnlAnteprima.Invalidate();
        }

        /// <summary>
        /// One swatch per colour of the theme, with its name.
        /// </summary>
        private void pnlAnteprima_Paint(object sender, PaintEventArgs e)
        {
            ZENTEFENColor c = Selezionato();
            if (c == null)
                return;
            int y = 6;
            // y advances by 22 only for drawn swatches (16 high plus spacing), so non-colour
            // fields leave no gap; the third colour starts at 6 + 2 * 22 = 50.
            foreach (FieldInfo f in typeof(ZENTEFENColor).GetFields())
            {
                ZENTEFENColore colore = f.GetValue(c) as ZENTEFENColore;
                if (colore == null)
                    continue;
                using (SolidBrush b = new SolidBrush(colore.Colore))
                    e.Graphics.FillRectangle(b, 6, y, 30, 16);
                e.Graphics.DrawRectangle(Pens.Gray, 6, y, 30, 16);
                e.Graphics.DrawString(f.Name, Font, Brushes.Black, 42, y + 1);
                y += 22;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // With nothing selected, OK still closes with DialogResult.OK and TemaCorrente keeps
            // the constructor's value.
            if (Selezionato() != null)
                TemaCorrente = (string)lstTemi.SelectedItem;
            DialogResult = DialogResult.OK;
        }
    }
}
