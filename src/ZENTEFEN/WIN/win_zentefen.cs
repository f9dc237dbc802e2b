using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ZENTEFEN.WIN
{
    /// <summary>
    /// The figures of a day, a month or a year that ucStat shows; StatsReadVend fills them.
    /// </summary>
    public class StatVend
    {
        public int numero_vendite, numero_vendite_b, numero_ricette, numero_ricette_int;
        public int pezzi_contanti, pezzi_mutua, pezzi_rientri;
        public double valore_contanti, valore_contanti_b, valore_crediti, valore_pos, ecommerce, ticket;
        public double scontrini_a_credito, valore_mutua, valore_mutua_int, valore_rientri, valore_scambi, ricavo;
        public double valore_sconto, valore_sconto_DL, valore_sconto_OTC, valore_sconto_OTC_g, valore_sconto_SOP;
        public double valore_sconto_SOP_g, valore_sconto_mutua_DL, valore_sconto_SSN;

        /// <summary>
        /// The order of the fields in the server's VEND line.
        /// </summary>
        public static readonly string[] Campi = {
            "numero_vendite", "numero_vendite_b", "valore_contanti", "valore_contanti_b", "valore_crediti",
            "valore_pos", "ecommerce", "ticket", "scontrini_a_credito", "valore_mutua", "valore_mutua_int",
            "numero_ricette", "numero_ricette_int", "pezzi_contanti", "pezzi_mutua", "pezzi_rientri",
            "valore_rientri", "valore_scambi", "ricavo", "valore_sconto", "valore_sconto_DL", "valore_sconto_OTC",
            "valore_sconto_OTC_g", "valore_sconto_SOP", "valore_sconto_SOP_g", "valore_sconto_mutua_DL",
            "valore_sconto_SSN" };
    }

    /// <summary>
    /// The connection to the statistics server. One request line goes out (command and parameters
    /// separated by tabs); the reply comes back one line per read call, each line starting with
    /// its kind: OK or ERR (status), INFO, PROG, HEAD, TIPI and NOMI, ROW, ACK, VEND, and END at
    /// the end of every reply. A reply is read in several calls, some on FormMain's thread and the
    /// rest on a window's thread; the lock keeps other requests out meanwhile.
    /// </summary>
    public class win_zentefen
    {
        private TcpClient client;
        private StreamReader reader;
        private StreamWriter writer;
        private readonly SemaphoreSlim blocco = new SemaphoreSlim(1, 1);
        // True from a request until its END line has been read; the next request skips what is left.
        private bool risposta_aperta = false;
        // True after an ERR status: the reads of that reply return empty values without reading.
        private bool in_errore = false;

        public string err_msg = "";
        public StatVend statvend = new StatVend();

        public win_zentefen()
        {
        }

        public bool ConOpen(string host, int porta)
        {
            ConClose();
            try
            {
                client = new TcpClient();
                IAsyncResult ar = client.BeginConnect(host, porta, null, null);
                // A refused connection ends at once: EndConnect then throws with the reason.
                if (!ar.AsyncWaitHandle.WaitOne(5000))
                {
                    client.Close();
                    client = null;
                    err_msg = "Impossibile collegarsi al server " + host + ":" + porta + " (tempo scaduto)";
                    return false;
                }
                client.EndConnect(ar);
                client.NoDelay = true;
                client.ReceiveTimeout = 120000;
                NetworkStream ns = client.GetStream();
                Encoding enc = new UTF8Encoding(false);
                reader = new StreamReader(ns, enc);
                writer = new StreamWriter(ns, enc);
                writer.NewLine = "\n";
                err_msg = "";
                return true;
            }
            catch (Exception e)
            {
                client = null;
                err_msg = "Impossibile collegarsi al server " + host + ":" + porta + ": " + e.Message;
                return false;
            }
        }

        public void ConClose()
        {
            try
            {
                if (client != null)
                    client.Close();
            }
            catch { }
            client = null;
            reader = null;
            writer = null;
            risposta_aperta = false;
        }

        /// <summary>
        /// Waits for the connection. On a thread with a message loop it keeps pumping messages while
        /// it waits, so a holder that Invokes onto this thread cannot deadlock with it. (Mono clears
        /// Application.MessageLoop when any modal dialog of the thread closes, so the thread's
        /// WinForms context tells instead.)
        /// </summary>
        public void AcqLock()
        {
            if (SynchronizationContext.Current is WindowsFormsSynchronizationContext)
            {
                while (!blocco.Wait(20))
                    Application.DoEvents();
            }
            else
            {
                blocco.Wait();
            }
        }

        /// <summary>
        /// Releases the connection, from any thread. Releasing a free lock does nothing.
        /// </summary>
        public void RlsLock()
        {
            try
            {
                if (blocco.CurrentCount == 0)
                    blocco.Release();
            }
            catch (SemaphoreFullException) { }
        }

        /// <summary>
        /// Sends "cmd" with its parameters and reads the status line. False, with the reason in
        /// err_msg, when the server refuses the request or cannot be reached.
        /// </summary>
        public bool WriteCommand(string cmd, object[] args)
        {
            StringBuilder sb = new StringBuilder(pulisci(cmd));
            if (args != null)
            {
                foreach (object a in args)
                    sb.Append('\t').Append(pulisci(a == null ? "" : a.ToString()));
            }
            try
            {
                if (writer == null)
                    throw new IOException("connessione non aperta");
                // Skips what the previous reply left unread, up to its END line.
                while (risposta_aperta)
                {
                    string l = reader.ReadLine();
                    if (l == null || l == "END")
                        risposta_aperta = false;
                }
                writer.WriteLine(sb.ToString());
                writer.Flush();
                risposta_aperta = true;
                in_errore = false;
                string[] r = leggiLinea();
                if (r[0] == "OK")
                {
                    err_msg = "";
                    return true;
                }
                in_errore = true;
                err_msg = r.Length > 1 ? r[1] : "Errore del server";
                return false;
            }
            catch (Exception e)
            {
                in_errore = true;
                err_msg = "Errore di comunicazione con il server: " + e.Message;
                return false;
            }
        }

        /// <summary>
        /// The same request as WriteCommand, from one "CMD|a|b" string.
        /// </summary>
        public bool inviaQuery(string query)
        {
            string[] p = query.Split('|');
            object[] args = new object[p.Length - 1];
            Array.Copy(p, 1, args, 0, args.Length);
            return WriteCommand(p[0], args);
        }

        /// <summary>
        /// Reads a plain acknowledgement; err_msg gets its text ("Nessun errore" on success).
        /// </summary>
        public bool ReadCommand()
        {
            if (in_errore)
                return false;
            try
            {
                string[] r = leggi("ACK");
                err_msg = r.Length > 1 ? r[1] : "";
                return true;
            }
            catch (Exception e)
            {
                err_msg = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Reads the reply header: the window to open, the progress mode, the comparison id, the
        /// period and its start date, and the query to send again for another period.
        /// </summary>
        public bool leggiInfoQuery(out TipologiaForm tipo, out zentefen.TipoProgressione prog, out string idConfronto,
            out GesData.periodi periodo, out string data, out string paramQuery)
        {
            tipo = TipologiaForm.StatUnico;
            prog = zentefen.TipoProgressione.nessuna;
            idConfronto = "";
            periodo = GesData.periodi.settimana;
            data = "";
            paramQuery = "";
            if (in_errore)
                return false;
            try
            {
                string[] r = leggi("INFO");
                tipo = (TipologiaForm)int.Parse(r[1]);
                prog = (zentefen.TipoProgressione)int.Parse(r[2]);
                idConfronto = r[3];
                periodo = (GesData.periodi)int.Parse(r[4]);
                data = r[5];
                paramQuery = r[6];
                return true;
            }
            catch (Exception e)
            {
                err_msg = "Risposta del server non valida: " + e.Message;
                return false;
            }
        }

        public int leggiAvanzamento()
        {
            if (in_errore)
                return 100;
            return int.Parse(leggi("PROG")[1]);
        }

        /// <summary>
        /// The general header ([0] tables, [1] title, [2] period, [3] buttons) and, once per table,
        /// the table header ([0] rows, [1] title, [2] comparison, [3] charts, [4] button order,
        /// [5] group key).
        /// </summary>
        public string[] leggiTabsHeader()
        {
            if (in_errore)
                return new string[] { "0", "", "", "", "", "" };
            return campi(leggi("HEAD"));
        }

        /// <summary>
        /// [0] the column types, [1] the column names.
        /// </summary>
        public string[][] leggiIntestazioneColonne()
        {
            if (in_errore)
                return new string[][] { new string[0], new string[0] };
            string[] tipi = campi(leggi("TIPI"));
            string[] nomi = campi(leggi("NOMI"));
            return new string[][] { tipi, nomi };
        }

        public string[] leggiRiga()
        {
            if (in_errore)
                return new string[0];
            return campi(leggi("ROW"));
        }

        /// <summary>
        /// Fills statvend with the figures of the day (T+yyyyMMdd+00), month (T+yyyyMM0000) or year
        /// (T+yyyy000000). False, with statvend all zero, when there are none.
        /// </summary>
        public bool StatsReadVend(string key)
        {
            statvend = new StatVend();
            if (!WriteCommand("SMFV", new object[] { key }))
                return false;
            try
            {
                string[] r = leggi("VEND");
                for (int i = 0; i < StatVend.Campi.Length; i++)
                {
                    System.Reflection.FieldInfo f = typeof(StatVend).GetField(StatVend.Campi[i]);
                    double v = double.Parse(r[i + 1], CultureInfo.InvariantCulture);
                    if (f.FieldType == typeof(int))
                        f.SetValue(statvend, (int)v);
                    else
                        f.SetValue(statvend, v);
                }
                return true;
            }
            catch (Exception e)
            {
                statvend = new StatVend();
                err_msg = "Risposta del server non valida: " + e.Message;
                return false;
            }
        }

        private static string pulisci(string s)
        {
            return s.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }

        private static string[] campi(string[] r)
        {
            string[] c = new string[r.Length - 1];
            Array.Copy(r, 1, c, 0, c.Length);
            return c;
        }

        private string[] leggiLinea()
        {
            string l = reader.ReadLine();
            if (l == null)
            {
                risposta_aperta = false;
                throw new IOException("connessione chiusa dal server");
            }
            if (l == "END")
                risposta_aperta = false;
            return l.Split('\t');
        }

        /// <summary>
        /// Reads the next line of the reply and checks that it is of the kind the caller expects.
        /// </summary>
        private string[] leggi(string tipo)
        {
            if (reader == null)
                throw new IOException("connessione non aperta");
            string[] r = leggiLinea();
            if (r[0] != tipo)
                throw new IOException("atteso " + tipo + ", ricevuto " + (r[0] == "END" ? "fine risposta" : r[0]));
            return r;
        }
    }
}
