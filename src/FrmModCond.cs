/*
 * Edits one search condition in a dialog: the current condition string is split on ';' into
 * pieces, each piece becomes one row control stacked in pnlCondizioni, and the rows' strings are
 * joined back into str_condizione and shown read-only in txtCond. The row type follows cr.tipo,
 * and each row is built with this form as its owner, reading cr, Uc, cn and fl from it. The add
 * and remove buttons append a blank row or drop the last one, and removal rebuilds the joined
 * string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENTEFEN.WIN;

namespace LordeLor
{
    public partial class FrmModCond : Form
    {
        public CondizioneRicerca cr = null;
        /// <summary>
        /// Created on first use by a text row's help button, then reused by every row of this
        /// dialog.
        /// </summary>
        public FrmList fl = null;
        public win_zentefen cn = null;
        public ZENTEFENColor Uc = null;
        private List<UcCondizione> lista_condizioni = new List<UcCondizione>();
        public string str_condizione = "";
        public FrmModCond(CondizioneRicerca cr, string cur_cond, win_zentefen cn,ZENTEFENColor uc)
        {
            InitializeComponent();
            // Uc and cr must be set before CaricaCondizioni, because AddCondizione switches on
            // cr.tipo and a text row reads fmc.cr and fmc.Uc.SfondoPulsante in its constructor.
            Uc = uc;
            this.cr = cr;
            this.cn = cn;
            this.Text = this.Text + ": " + cr.descrizione;
            lblNome.Text = cr.descrizione;
            // Replaced by AggiornaCampo at the end of CaricaCondizioni with the rows' re-joined
            // text.
            str_condizione = cur_cond;
            CaricaCondizioni(cur_cond);
            this.BackColor = uc.SfondoFinestra.Colore;
            btnAnnulla.BackColor = uc.SfondoPulsante.Colore;
            btnOk.BackColor = uc.SfondoPulsante.Colore;
            btnDelCond.BackColor = uc.SfondoPulsante.Colore;
            btnAddCond.BackColor = uc.SfondoPulsante.Colore;
        }

        private void CaricaCondizioni(string condizione)
        {
            // An empty condizione still splits into one empty piece, so a new condition opens with
            // one blank row; a cr.tipo matching no case adds no rows.
            string[] cond = condizione.Split(';');
            for (int i = 0; i < cond.Length; i++)
            {
                switch (cr.tipo)
                {
                    case "L":
                    case "S":
                    case "D":
                    case "P":
                    case "F":
                        AddCondizione(cond[i]);
                        break;
                    // "/a/b" splits into "", "a", "b": "a" becomes "/a" (contiene), "b" becomes
                    // "\b" (contiene anche), empty pieces are dropped; "a/b/c" gives "a" (inizia
                    // per), "\b", "\c". A lone "/a" has two parts and is kept whole.
                    case "C":
                        if (cond[i].Contains("/"))
                        {
                            string[] parti = cond[i].Split('/');
                            if (parti.Length > 2)
                            {
                                for (int j = 0; j < parti.Length; j++)
                                {
                                    if (parti[j] != "")
                                    {
                                        if (j == 1 && parti[0] == "")
                                        {
                                            AddCondizione("/" + parti[j]);
                                        }
                                        else
                                        {
                                            AddCondizione((j == 0 ? "" : "\\") + parti[j]);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                AddCondizione(cond[i]);
                            }
                        }
                        else
                        {
                            AddCondizione(cond[i]);
                        }
                        break;
                    case "T":
                        AddCondizione(cond[i]);
                        break;
                }
            }
            AggiornaCampo();
        }

        private void AddCond_Click(object sender, EventArgs e)
        {
            AddCondizione("");
        }

        /// <summary>
        /// Each row gets its 1-based position and this form; MAG_RIORD takes a menu row instead of
        /// a number row.
        /// </summary>
        private void AddCondizione(string cond)
        {
            UcCondizione uc = null;
            switch (cr.tipo)
            {
                case "S":
                case "L":
                case "D":
                case "P":
                case "F":
                    if (cr.nome == "MAG_RIORD")
                        uc = new UcCondizioneMenu(lista_condizioni.Count + 1, this, cond, cr.upper == 0);
                    else
                        uc = new UcCondizioneNumero(lista_condizioni.Count + 1, this, cond);
                    break;
                case "C":
                    uc = new UcCondizioneTesto(lista_condizioni.Count+1,this,cond, cr.upper == 0);
                    break;
                case "T":
                    uc = new UcCondizioneData(lista_condizioni.Count + 1, this, cond);
                    break;
            }
            if (uc != null)
            {
                pnlCondizioni.Controls.Add(uc);
                uc.Width = this.pnlCondizioni.Width - 10;
                // Rows stack by index: with two rows present, the new one goes at y = 2 × Height.
                // AutoScrollPosition is zero or negative once the panel is scrolled, so the offset
                // keeps a row added while scrolled below the others.
                System.Drawing.Point loc = new System.Drawing.Point(0, uc.Height * lista_condizioni.Count);
                loc.Offset(pnlCondizioni.AutoScrollPosition);
                uc.Location = loc;
                uc.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
                lista_condizioni.Add(uc);
            }
        }

        private void btnAggiorna_Click(object sender, EventArgs e)
        {
            AggiornaCampo();
        }

        /// <summary>
        /// Rows with empty text are skipped, and each later row puts its own separatore before its
        /// text. Example: rows inizia per "ab", contiene "x", contiene anche "y" give "ab" + ";/x"
        /// + "/y" = "ab;/x/y", which CaricaCondizioni splits back into the same three rows.
        /// </summary>
        public void AggiornaCampo()
        {
            str_condizione = "";
            for (int i = 0; i < lista_condizioni.Count; i++)
            {
                UcCondizione uc = lista_condizioni[i];
                if (uc.str_condizione != "")
                {


                    if (str_condizione == "")
                    {
                        str_condizione = uc.str_condizione;
                    }
                    else
                    {
                        str_condizione += uc.separatore + uc.str_condizione;
                    }
                }
            }
            txtCond.Text = str_condizione;
        }

        private void DelCond_Click(object sender, EventArgs e)
        {
            // Only the last row goes, so the others keep their positions and numbers; with no rows
            // nothing happens.
            if (lista_condizioni.Count > 0)
            {
                UcCondizione uc = lista_condizioni[lista_condizioni.Count - 1];
                pnlCondizioni.Controls.Remove(uc);
                lista_condizioni.Remove(uc);
                uc.Dispose();
                AggiornaCampo();
            }
        }
    }
}
