using System.Drawing;
using System.Windows.Forms;

namespace LordeLor
{
    /// <summary>
    /// Base of the rows of FrmModCond: the row number on the left and the piece of condition the
    /// row builds. The derived rows write str_condizione and separatore, then call
    /// AggiornaStrCondizioneBase so the dialog rebuilds the whole condition.
    /// </summary>
    public class UcCondizione : UserControl
    {
        /// <summary>
        /// This row's piece of condition; "" means the row is empty and AggiornaCampo skips it.
        /// </summary>
        public string str_condizione = "";
        /// <summary>
        /// What FrmModCond.AggiornaCampo puts before this row's piece.
        /// </summary>
        public string separatore = ";";
        protected Label lblNum;
        private FrmModCond frm;

        public UcCondizione()
        {
            lblNum = new Label();
            lblNum.Location = new Point(3, 11);
            lblNum.AutoSize = true;
            lblNum.Name = "lblNum";
            Controls.Add(lblNum);
            Size = new Size(500, 36);
        }

        public UcCondizione(int num, FrmModCond fmc) : this()
        {
            frm = fmc;
            lblNum.Text = num.ToString() + ")";
        }

        protected void AggiornaStrCondizioneBase()
        {
            if (frm != null)
                frm.AggiornaCampo();
        }
    }
}
