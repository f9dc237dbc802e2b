/*
 * A date row for the condition dialog: cmbAzione picks one of the Cond operators, up to two date
 * pickers supply the operands, and str_condizione is rebuilt in a fixed text form after every
 * change. The constructor reads that same form back, choosing the operator by a leading '>', '<'
 * or '!', a '-' for a range, '*' or '#' for the two cases without a date, and a bare date
 * otherwise. Every change of operator, picker or second combo goes through AggiornaStrCondizione,
 * which ends by calling the base class's AggiornaStrCondizioneBase.
 */
using System;
using System.Globalization;

namespace LordeLor
{
    public partial class UcCondizioneData : UcCondizione
    {
        /// <summary>
        /// Order matters: items are added in declaration order, SelectedIndex is cast straight to
        /// Cond, and the constructor selects rows by their Cond value.
        /// </summary>
        public enum Cond
        {
            uguale_a,
            diversa_da,
            prima_del,
            dopo_il,
            dal,
            qualsiasi_data,
            assenza_data
        }
        // Dates are written and read day first, dd/MM/yyyy, whatever the thread's culture.
        private static readonly CultureInfo formato = CultureInfo.GetCultureInfo("it-IT");

        /// <summary>
        /// Builds the controls only: no operators are loaded and no row number or owner form
        /// reaches the base class.
        /// </summary>
        public UcCondizioneData()
        {
            InitializeComponent();
        }

        public UcCondizioneData(int num, FrmModCond fmc, string cond)
            : base(num, fmc)
        {
            InitializeComponent();
            // Labels are the enum names with '_' shown as a space, in declaration order.
            foreach (string s in Enum.GetNames(typeof(Cond)))
            {
                cmbAzione.Items.Add(s.Replace("_"," "));
            }
            // Going from no selection to index 0 fires cmbAzione_SelectedIndexChanged, so
            // str_condizione already holds the uguale_a form before cond is read; an empty cond
            // leaves it so, with dt1 at its initial value.
            cmbAzione.SelectedIndex = 0;
            // The single "al" entry only labels the gap between the two dates of a range and adds
            // nothing to the string.
            cmbAzione2.Items.Add("al");
            cmbAzione2.SelectedIndex = 0;
            if (cond != "")
            {
                if (cond[0] == '>')
                {
                    cmbAzione.SelectedIndex = (int)Cond.dopo_il;
                    try
                    {
                        // Parsed day first (formato). Unparsable text, or a date before
                        // MinDate that the setter rejects, lands in the catch and becomes now.
                        dt1.Value = DateTime.Parse(cond.Substring(1), formato);
                    }
                    catch
                    {
                        dt1.Value = DateTime.Now;
                    }
                }
                else if (cond[0] == '<')
                {
                    cmbAzione.SelectedIndex = (int)Cond.prima_del;
                    try
                    {
                        dt1.Value = DateTime.Parse(cond.Substring(1), formato);
                    }
                    catch
                    {
                        dt1.Value = DateTime.Now;
                    }
                }
                else if (cond[0] == '!')
                {
                    cmbAzione.SelectedIndex = (int)Cond.diversa_da;
                    try
                    {
                        dt1.Value = DateTime.Parse(cond.Substring(1), formato);
                    }
                    catch
                    {
                        dt1.Value = DateTime.Now;
                    }
                }
                else if (cond.Contains("-"))
                {
                    // cond contains '-', so Split yields at least two parts and dts[1] exists;
                    // parts after the second are ignored. Each half falls back to now on its own,
                    // so one bad date does not reset the other.
                    string[] dts = cond.Split('-');
                    cmbAzione.SelectedIndex = (int)Cond.dal;
                    try
                    {
                        dt1.Value = DateTime.Parse(dts[0], formato);
                    }
                    catch
                    {
                        dt1.Value = DateTime.Now;
                    }
                    try
                    {
                        dt2.Value = DateTime.Parse(dts[1], formato);
                    }
                    catch
                    {
                        dt2.Value = DateTime.Now;
                    }
                }
                else
                {
                    // Trim lets "*" or "#" with surrounding spaces still select the cases that
                    // carry no date.
                    if (cond.Trim() == "*")
                    {
                        cmbAzione.SelectedIndex = (int)Cond.qualsiasi_data;
                    }
                    else
                        if (cond.Trim() == "#")
                        {
                            cmbAzione.SelectedIndex = (int)Cond.assenza_data;
                        }
                        else
                        {

                            cmbAzione.SelectedIndex = (int)Cond.uguale_a;
                            try
                            {
                                dt1.Value = DateTime.Parse(cond, formato);
                            }
                            catch
                            {
                                dt1.Value = DateTime.Now;
                            }
                        }

                }
            }
        }

        private void cmbAzione_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only toggles which operand controls are shown; hidden pickers keep their values, and
            // AggiornaStrCondizione reads only the pickers its operator uses.
            Cond ops = (Cond)cmbAzione.SelectedIndex;
            switch (ops)
            {
                case Cond.uguale_a:
                case Cond.diversa_da:
                case Cond.dopo_il:
                case Cond.prima_del:
                    dt1.Visible = true;
                    dt2.Visible = false;
                    cmbAzione2.Visible = false;
                    break;
                case Cond.qualsiasi_data:
                case Cond.assenza_data:
                    dt1.Visible = false;
                    dt2.Visible = false;
                    cmbAzione2.Visible = false;
                    break;
                case Cond.dal:
                    dt1.Visible = true;
                    dt2.Visible = true;
                    cmbAzione2.Visible = true;
                    break;
            }
            AggiornaStrCondizione();
        }

        /// <summary>
        /// Written with formato, as the constructor parses, so '/' stays '/' whatever the
        /// thread's culture. Example: prima_del writes "&lt;" plus dt1; dal writes dt1 + "-" +
        /// dt2.
        /// </summary>
        private void AggiornaStrCondizione()
        {
            Cond ops = (Cond)cmbAzione.SelectedIndex;
            str_condizione = "";
            switch (ops)
            {
                case Cond.uguale_a:
                    str_condizione = dt1.Value.ToString("dd/MM/yyyy", formato);
                    break;
                case Cond.diversa_da:
                    str_condizione = "!" + dt1.Value.ToString("dd/MM/yyyy", formato);
                    break;
                case Cond.dopo_il:
                    str_condizione = ">" + dt1.Value.ToString("dd/MM/yyyy", formato);
                    break;
                case Cond.prima_del:
                    str_condizione = "<" + dt1.Value.ToString("dd/MM/yyyy", formato);
                    break;
                case Cond.dal:
                    str_condizione = dt1.Value.ToString("dd/MM/yyyy", formato) + "-" + dt2.Value.ToString("dd/MM/yyyy", formato);
                    break;
                case Cond.assenza_data:
                    str_condizione = "#";
                    break;
                case Cond.qualsiasi_data:
                    str_condizione = "*";
                    break;
            }
            // Called last, once str_condizione holds the new text.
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

        /// <summary>
        /// Runs whenever dt1's value changes, including assignments made by the constructor, so the
        /// string follows each of them.
        /// </summary>
        private void dt1_ValueChanged(object sender, EventArgs e)
        {
            AggiornaStrCondizione();
        }

        private void dt2_ValueChanged(object sender, EventArgs e)
        {
            AggiornaStrCondizione();
        }
    }
}
