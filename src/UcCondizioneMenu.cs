using System;

namespace LordeLor
{
    /// <summary>
    /// A condition chosen from a menu: the values are the lookup list of the condition
    /// ("EERD|5|" + numero, the list FrmList shows), read once per dialog through fmc.fl.
    /// </summary>
    public partial class UcCondizioneMenu : UcCondizione
    {
        private bool upper;
        private DataTable valori;
        /// <summary>
        /// SelectedIndex is cast to Cond, so keep the order.
        /// </summary>
        public enum Cond
        {
            uguale_a,
            diverso_da
        }
        public UcCondizioneMenu()
        {
            InitializeComponent();
        }

        public UcCondizioneMenu(int num, FrmModCond fmc, string cond, bool upper)
            : base(num, fmc)
        {
            InitializeComponent();
            this.upper = upper;
            if (fmc.fl == null)
            {
                fmc.fl = new FrmList(fmc.cn, "EERD|5|" + fmc.cr.numero.ToString(), fmc.Uc);
            }
            valori = fmc.fl.Valori();
            cmbValore.Items.AddRange(valori.list_str.ToArray());
            foreach (string s in Enum.GetNames(typeof(Cond)))
            {
                cmbAzione.Items.Add(s.Replace("_", " "));
            }
            cmbAzione.SelectedIndex = 0;
            // '!' is diverso da, as AggiornaStrCondizione writes it; the rest is the key.
            if (cond != "")
            {
                if (cond[0] == '!')
                {
                    cmbAzione.SelectedIndex = (int)Cond.diverso_da;
                    cond = cond.Substring(1);
                }
                cmbValore.SelectedIndex = valori.list_key.FindIndex(k => string.Compare(k, cond.Trim(), true) == 0);
            }
        }

        /// <summary>
        /// Writes the key of the chosen value, after '!' for diverso da; no choice yields "".
        /// </summary>
        private void AggiornaStrCondizione()
        {
            str_condizione = "";
            if (cmbValore.SelectedIndex >= 0)
            {
                str_condizione = valori.list_key[cmbValore.SelectedIndex];
                if (upper)
                    str_condizione = str_condizione.ToUpper();
                if ((Cond)cmbAzione.SelectedIndex == Cond.diverso_da)
                    str_condizione = "!" + str_condizione;
            }
            AggiornaStrCondizioneBase();
        }

        private void cmbAzione_SelectedIndexChanged(object sender, EventArgs e)
        {
            AggiornaStrCondizione();
        }

        private void cmbValore_SelectedIndexChanged(object sender, EventArgs e)
        {
            AggiornaStrCondizione();
        }
    }
}
