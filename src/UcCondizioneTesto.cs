/*
 * A text row for the condition dialog: cmbAzione picks starts-with, contains or also-contains,
 * txtNum1 holds the text, and every change rebuilds str_condizione and separatore for the dialog
 * to join. The constructor reads a piece back into operator and text by its first character: '/',
 * '\' or anything else. When cr.help is 1 a search button opens the owner's shared FrmList and
 * copies its chosen valore into the text box.
 */
using System;
using ZENTEFEN.WIN;

namespace LordeLor
{
    public partial class UcCondizioneTesto : UcCondizione
    {
        private bool upper;
        private CondizioneRicerca cr;
        private FrmModCond fmc;
        /// <summary>
        /// The constructor selects by (int)Cond and SelectedIndex is cast to Cond, so keep the
        /// order.
        /// </summary>
        public enum Cond
        {
            inizia_per,
            contiene,
            contiene_anche
        }
        public UcCondizioneTesto()
        {
            InitializeComponent();
        }

        public UcCondizioneTesto(int num, FrmModCond fmc, string cond, bool upper):base(num,fmc)
        {
            InitializeComponent();
            foreach (string s in Enum.GetNames(typeof(Cond)))
            {
                cmbAzione.Items.Add(s.Replace("_"," "));
            }
            this.upper = upper;
            // With upper set, the text box turns typed letters into capitals.
            if (upper)
            {
                txtNum1.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            }
            else
            {
                txtNum1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            }
            cmbAzione.SelectedIndex = 0;
            if (cond != "")
            {
                // Any other first character means inizia per, and the whole piece, that character
                // included, becomes the text.
                if (cond[0] != '/' && cond[0] != '\\')
                {
                    cmbAzione.SelectedIndex = (int)Cond.inizia_per;
                    txtNum1.Text = cond;
                }
                else if (cond[0] == '/')
                {
                    cmbAzione.SelectedIndex = (int)Cond.contiene;
                    txtNum1.Text = cond.Substring(1);
                }
                else if (cond[0] == '\\')
                {
                    cmbAzione.SelectedIndex = (int)Cond.contiene_anche;
                    txtNum1.Text = cond.Substring(1);

                }
            }
            // Read from the owner, which must have cr and Uc set before its rows are built.
            cr = fmc.cr;
            if (cr.help == 1)
            {
                btnHelp.Visible = true;
            }
            this.fmc = fmc;
            btnHelp.BackColor = fmc.Uc.SfondoPulsante.Colore;
        }

        private void cmbAzione_SelectedIndexChanged(object sender, EventArgs e)
        {
            // separatore is what the dialog puts before this row's text when joining: ';' starts a
            // new piece, while the empty string for contiene anche glues "/text" straight onto the
            // previous row, so "ab" then "y" gives "ab/y".
            Cond ops = (Cond)cmbAzione.SelectedIndex;
            switch (ops)
            {
                case Cond.contiene:
                    txtNum1.Visible = true;
                    separatore = ";";
                    break;
                case Cond.contiene_anche:
                    txtNum1.Visible = true;
                    separatore = "";
                    break;
                case Cond.inizia_per:
                    txtNum1.Visible = true;
                    separatore = ";";
                    break;
            }
            AggiornaStrCondizione();
        }

        private void AggiornaStrCondizione()
        {
            Cond ops = (Cond)cmbAzione.SelectedIndex;
            str_condizione = "";
            // Empty text leaves str_condizione empty, so the dialog skips this row when joining.
            if (txtNum1.Text != "")
            {
                switch (ops)
                {
                    case Cond.inizia_per:
                        str_condizione = txtNum1.Text;
                        separatore = ";";
                        break;
                    case Cond.contiene:
                        str_condizione = "/"+txtNum1.Text;
                        separatore = ";";
                        break;
                    case Cond.contiene_anche:
                        str_condizione = "/" + txtNum1.Text;
                        separatore = "";
                        break;
                }
            }
            AggiornaStrCondizioneBase();
        }

        private void txtNum1_TextChanged(object sender, EventArgs e)
        {
            AggiornaStrCondizione();
        }

        private void txtNum2_TextChanged(object sender, EventArgs e)
        {
            AggiornaStrCondizione();
        }

        private void cmbAzione2_SelectedIndexChanged(object sender, EventArgs e)
        {
            AggiornaStrCondizione();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            // Built once with the owner's cn and Uc and cached on the owner, so later clicks from
            // any row of the dialog reuse the same list.
            if (fmc.fl == null)
            {
                fmc.fl = new FrmList(fmc.cn, "EERD|5|" + cr.numero.ToString(),fmc.Uc);
            }
            if (fmc.fl.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Assigning the text fires txtNum1_TextChanged, which rebuilds the string.
                txtNum1.Text = fmc.fl.valore;
            }

        }
    }
}
