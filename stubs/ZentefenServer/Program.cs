// Stand-in for the pharmacy's statistics server, written for this project. It listens on
// 127.0.0.1 only and answers the LordeLor client (ZENTEFEN.WIN.win_zentefen) from a small data set.
// Start: mono ZentefenServer.exe <data folder> <port>
//
// Wire format, UTF-8 text lines ending in "\n", fields separated by tabs:
//   request  CMD <tab> p1 <tab> p2 ...   (the '|' tokens of "CMD|p1|p2", then the period fields)
//   reply    OK, or ERR <tab> message; then the reply's lines (INFO, PROG, HEAD, TIPI, NOMI,
//            ROW, ACK, VEND); END last.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ZentefenServer
{
    class Program
    {
        static Dati dati;

        static int Main(string[] args)
        {
            int porta;
            if (args.Length < 2 || !int.TryParse(args[1], out porta))
            {
                Console.Error.WriteLine("uso: mono ZentefenServer.exe <cartella dati> <porta>");
                return 1;
            }
            dati = new Dati(args[0]);
            TcpListener server = new TcpListener(IPAddress.Loopback, porta);
            server.Start();
            Console.WriteLine("ZentefenServer in ascolto su 127.0.0.1:" + porta + " (" + dati.Prodotti.Count + " prodotti, "
                + dati.Vendite.Count + " righe di vendita, " + dati.Acquisti.Count + " righe di acquisto)");
            while (true)
            {
                Thread t = new Thread(Servi);
                t.IsBackground = true;
                t.Start(server.AcceptTcpClient());
            }
        }

        /// <summary>One connection, on its own thread: a request line, the whole reply, and so on.</summary>
        static void Servi(object o)
        {
            using (TcpClient c = (TcpClient)o)
            {
                Encoding enc = new UTF8Encoding(false);
                StreamReader r = new StreamReader(c.GetStream(), enc);
                StreamWriter w = new StreamWriter(c.GetStream(), enc);
                w.NewLine = "\n";
                try
                {
                    string riga;
                    while ((riga = r.ReadLine()) != null)
                    {
                        if (riga.Trim() == "")
                            continue;
                        Console.WriteLine("> " + riga.Replace('\t', '|'));
                        foreach (string l in Rispondi(riga.Split('\t')))
                            w.WriteLine(l);
                        w.WriteLine("END");
                        w.Flush();
                    }
                }
                catch (IOException) { }
            }
        }

        static List<string> Rispondi(string[] a)
        {
            try
            {
                List<string> l = new List<string> { "OK" };
                if (a[0] == "SMFV")
                    l.Add(Report.Vend(dati, a.Length > 1 ? a[1] : ""));
                else if (a[0] == "EERD")
                    l.AddRange(Ricerca.Esegui(dati, a));
                else
                    l.AddRange(Report.Crea(dati, a).Linee());
                return l;
            }
            catch (Errore e)
            {
                Console.WriteLine("  errore: " + e.Message);
                return new List<string> { "ERR\t" + e.Message };
            }
            catch (Exception e)
            {
                Console.WriteLine("  errore interno: " + e);
                return new List<string> { "ERR\tErrore interno del server: " + e.Message };
            }
        }
    }
}
