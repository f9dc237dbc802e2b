/*
 * Builds a fixed-size About dialog entirely in code, with the program name in bold, a version
 * line, a short description and a single OK button. The dialog always closes with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace LordeLor
{
    /// <summary>
    /// Informazioni sul programma: nome, versione e una breve descrizione.
    /// </summary>
    public class AboutBox1 : Form
    {
        public AboutBox1()
        {
            Label lblNome = new Label();
            Label lblVersione = new Label();
            Label lblDescrizione = new Label();
            Button btnOk = new Button();

            lblNome.Text = "LordeLor - ZENTEFEN Explorer";
            lblNome.Font = new Font(Font.FontFamily, 12, FontStyle.Bold);
            lblNome.Location = new Point(12, 12);
            lblNome.Size = new Size(330, 24);
            // The version is read from the running assembly's metadata at run time, so it follows
            // each build without edits here.
            lblVersione.Text = "Versione " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            lblVersione.Location = new Point(12, 42);
            lblVersione.Size = new Size(330, 20);
            lblDescrizione.Text = "Statistiche di vendita e di acquisto della farmacia: riepiloghi, analisi, " +
                "confronti tra periodi, grafici e ricerche sui dati, calcolati dal server delle statistiche.";
            lblDescrizione.Location = new Point(12, 70);
            lblDescrizione.Size = new Size(330, 50);
            btnOk.Text = "OK";
            // Setting DialogResult on the button closes a modal dialog on click without any
            // handler.
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(252, 128);
            btnOk.Size = new Size(90, 30);

            // OK is both accept and cancel button, so Enter and Escape also close through it.
            AcceptButton = btnOk;
            CancelButton = btnOk;
            ClientSize = new Size(354, 170);
            Controls.AddRange(new Control[] { lblNome, lblVersione, lblDescrizione, btnOk });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Informazioni su LordeLor";
        }
    }
}
