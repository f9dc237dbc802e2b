/*
 * A numeric condition row: cmbAzione picks the comparison, txtNum1 holds the number, and txtNum2
 * holds the upper bound for compreso tra. Every change to these controls rebuilds str_condizione
 * and then calls AggiornaStrCondizioneBase, so the dialog rebuilds the whole condition. The
 * constructor reverses that encoding: it splits a saved condition back into the controls, and
 * setting them fires the same handlers.
 */
using System;

namespace LordeLor
{
    public partial class UcCondizioneNumero : UcCondizione
    {
        /// <summary>
        /// SelectedIndex is cast to Cond, so keep the order.
        /// </summary>
        public enum Cond
        {
            uguale_a,
            diverso_da,
            minore_di,
            maggiore_di,
            compreso_tra
        }
        public UcCondizioneNumero()
        {
            InitializeComponent();
        }

        public UcCondizioneNumero(int num, FrmModCond fmc, string cond)
            : base(num, fmc)
        {
            InitializeComponent();
            foreach (string s in Enum.GetNames(typeof(Cond)))
            {
                cmbAzione.Items.Add(s.Replace("_", " "));
            }
            // Moving from -1 to 0 fires cmbAzione_SelectedIndexChanged, so the second box starts
            // hidden.
            cmbAzione.SelectedIndex = 0;
            // Prefixes mirror AggiornaStrCondizione: '!' diverso da, '<' minore di, '>' maggiore
            // di, "a-b" compreso tra a e b, otherwise a plain number.
            if (cond != "")
            {
                if (cond[0] == '!' || cond[0] == '<' || cond[0] == '>')
                {
                    // "!<>".IndexOf gives 0, 1 or 2, and +1 maps these onto diverso_da, minore_di
                    // and maggiore_di. For example, "<5" selects 2 (minore di) and puts "5" in
                    // txtNum1.
                    cmbAzione.SelectedIndex = "!<>".IndexOf(cond[0]) + 1;
                    txtNum1.Text = cond.Substring(1);
                }
                else if (cond.IndexOf('-', 1) > 0)
                {
                    // The action is set before the boxes are filled, so txtNum2 is already visible
                    // when it receives its text.
                    cmbAzione.SelectedIndex = (int)Cond.compreso_tra;
                    txtNum1.Text = cond.Substring(0, cond.IndexOf('-', 1));
                    txtNum2.Text = cond.Substring(cond.IndexOf('-', 1) + 1);
                }
                else
                {
                    // A one-character condition also lands here, because IndexOf with start 1 on
                    // it finds nothing.
                    txtNum1.Text = cond;
                }
            }
        }

        /// <summary>
        /// Only compreso tra shows the second box.
        /// </summary>
        private void cmbAzione_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler also runs when the constructor sets the first selection.
            bool tra = (Cond)cmbAzione.SelectedIndex == Cond.compreso_tra;
            lblE.Visible = tra;
            txtNum2.Visible = tra;
            AggiornaStrCondizione();
        }

        /// <summary>
        /// Example: minore di 5 writes "&lt;5"; compreso tra 2 e 7 writes "2-7". An empty box
        /// yields "", which AggiornaCampo skips.
        /// </summary>
        private void AggiornaStrCondizione()
        {
            // The cast relies on cmbAzione's items following the Cond order.
            Cond ops = (Cond)cmbAzione.SelectedIndex;
            str_condizione = "";
            if (txtNum1.Text != "")
            {
                switch (ops)
                {
                    case Cond.uguale_a:
                        str_condizione = txtNum1.Text;
                        break;
                    case Cond.diverso_da:
                        str_condizione = "!" + txtNum1.Text;
                        break;
                    case Cond.minore_di:
                        str_condizione = "<" + txtNum1.Text;
                        break;
                    case Cond.maggiore_di:
                        str_condizione = ">" + txtNum1.Text;
                        break;
                    case Cond.compreso_tra:
                        // Compreso tra needs both boxes; until the second is filled, the row stays
                        // "".
                        if (txtNum2.Text != "")
                            str_condizione = txtNum1.Text + "-" + txtNum2.Text;
                        break;
                }
            }
            // This runs even when str_condizione is "", so clearing a box also removes the row
            // from the condition.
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
    }
}
