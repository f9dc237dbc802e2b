/*
 * Runs a query on a shared win_zentefen connection and loads each returned table into the tables
 * hashtable by name. LeggiTabella holds the connection lock throughout and reads in a fixed order:
 * query info, table count, then per table its header, column header and rows. It polls progress
 * into the bar, calling Application.DoEvents to keep the form responsive.
 */
using System;
using System.Data;
using System.Windows.Forms;
using

 System.Runtime;
using System.Net.NetworkInformation;
using System.Net.Sockets;

using Microsoft.Win32;
using System.Runtime.CompilerServices;
using ZENTEFEN;
using static ZENTEFEN.GesData;
using ZENTEFEN.WIN;

using System.Collections;

namespace LordeLor
{
    public class ZentefenReadTable
    {
        private win_zentefen cn;
        /// <summary>
        /// Maps table name to DataTable and is never cleared, so tables from earlier calls stay
        /// unless a same-named table replaces them.
        /// </summary>
        public Hashtable tables;

        private ToolStripStatusLabel lblStatus;
        private ToolStripProgressBar pr;


        public ZentefenReadTable(win_zentefen cn, ToolStripProgressBar pr, ToolStripStatusLabel lblStatus)
        {
            this.cn = cn;
            this.pr = pr;
            this.lblStatus = lblStatus;
            tables = new Hashtable();
        }

        public bool LeggiTabella(string query)
        {
            lblStatus.Text = "Caricamento in corso...";
            lblStatus.Visible = true;
            Application.DoEvents();

            // The lock is held for the whole read and released when it ends, also when the read
            // fails.
            cn.AcqLock();
            try
            {

            cn.inviaQuery(query);

            TipologiaForm tipo; ZENTEFEN.zentefen.TipoProgressione prog; string idConfronto; periodi periodo; string data; string paramQuery;

            cn.leggiInfoQuery(out tipo, out prog, out idConfronto, out periodo, out data, out paramQuery);

            // The bar is hidden here and nothing in this method shows it again.
            if (prog == ZENTEFEN.zentefen.TipoProgressione.nessuna)
            { pr.Visible = false; }

            if (prog == ZENTEFEN.zentefen.TipoProgressione.layout)

            {
                int avanzamento = 0;
                // Polls until the reported progress is exactly 100; DoEvents lets the bar repaint
                // between polls.
                while (avanzamento != 100)
                {
                    avanzamento = cn.leggiAvanzamento();
                    pr.Value = avanzamento;
                    Application.DoEvents();
                }
            }

            // Field 0 of this first header is the number of tables that follow.
            int NumeroTabelle = Convert.ToInt32(cn.leggiTabsHeader()[0]);


            if (NumeroTabelle > 0)
            { // ci sono tabelle

                for (int j = 0; j < NumeroTabelle; j++)
                { // giro sulle tabelle


                    DataTable current_data_table = new DataTable();


                    // With row progression, progress is awaited again before each table's header
                    // is read.
                    if (prog == ZENTEFEN.zentefen.TipoProgressione.righe)
                    {
                        int avanzamento = 0;
                        while (avanzamento != 100)
                        {
                            avanzamento = cn.leggiAvanzamento();
                            pr.Value = avanzamento;
                            Application.DoEvents();
                        }
                    }


                    string[] intestazioneTab = cn.leggiTabsHeader();


                    int NumeroRighe = Convert.ToInt32(intestazioneTab[0]);
                    string nome_tab = intestazioneTab[1];

                    // Registered before its rows are read, so tables with zero rows still appear.
                    tables[nome_tab] = current_data_table;

                    if (NumeroRighe != 0)
                    { // ci sono righe


                        // Read only to advance past the column header; its result is not kept.
                        cn.leggiIntestazioneColonne();

                        for (int i = 0; i < NumeroRighe; i++)
                        {  // giro sulle righe

                            string[] riga = cn.leggiRiga();

                            // Fields 0 and 1 are dropped: row {a, b, "K1 ", v1, v2} gives key
                            // "K1", values {v1, v2} and text "K1  | v1" from the untrimmed key.
                            string key = riga[2];

                            string[] val = new string[riga.Length - 3];

                            for (int z = 3; z < riga.Length; z++)
                            {
                                val[z - 3] = riga[z];
                            }

                            current_data_table.add(key.Trim(), val, key + " | " + val[0]);

                        }
                    }

                }

            }

            }
            finally
            {
                cn.RlsLock();
            }
            // Reached only when no exception escaped; otherwise the label keeps its loading text.
            lblStatus.Visible = false;
            lblStatus.Text = "";
            return true;
        }
    }
}
