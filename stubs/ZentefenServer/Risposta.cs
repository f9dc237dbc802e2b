// Stand-in for the pharmacy's statistics server, written for this project: a report reply and
// its tables, written as the lines win_zentefen reads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZentefenServer
{
    /// <summary>
    /// One table: title, group key (tables with the same key share a grid), chart columns
    /// "name:col|..." (col counts the columns: 0 the hidden key, 1 the description, 2 the first
    /// value), group button order, column types and names, and rows [level, key, description,
    /// values...] with the total (level 0) last.
    /// </summary>
    public class Tabella
    {
        public string Titolo, Gruppo, Grafici = "", Ordine = "";
        public bool Confronto = true;
        public List<string> Tipi = new List<string>(), Nomi = new List<string>();
        public List<string[]> Righe = new List<string[]>();

        public Tabella(string titolo, string gruppo)
        {
            Titolo = titolo;
            Gruppo = gruppo;
        }

        public Tabella Col(string tipo, string nome)
        {
            Tipi.Add(tipo);
            Nomi.Add(nome);
            return this;
        }

        /// <summary>The chart columns, by name, once the columns are in.</summary>
        public void Grafico(params string[] nomi)
        {
            Grafici = string.Join("|", nomi.Select(n => n + ":" + Nomi.IndexOf(n)));
        }

        public void Riga(int livello, params string[] campi)
        {
            Righe.Add(new string[] { livello.ToString() }.Concat(campi).ToArray());
        }
    }

    /// <summary>
    /// A report reply: the window it opens (TipologiaForm), its progress mode (0 none, 1 once
    /// before the tables, 2 before each table), the comparison id, the period, the query to send
    /// again for another period, the title, and the tables.
    /// </summary>
    public class Risposta
    {
        public int Tipologia, Prog;
        public string IdConfronto = "", ParamQuery = "", Titolo = "", Pulsanti = "";
        public Periodo Per;
        public List<Tabella> Tabelle = new List<Tabella>();

        public Tabella Nuova(string titolo, string gruppo)
        {
            Tabella t = new Tabella(titolo, gruppo);
            Tabelle.Add(t);
            return t;
        }

        public IEnumerable<string> Linee()
        {
            yield return Linea("INFO", Tipologia, Prog, IdConfronto, Per.Tipo, Per.Inizio + Per.Fine, ParamQuery);
            if (Prog == 1)
                foreach (int v in Avanzamento(Tabelle.Sum(t => t.Righe.Count)))
                    yield return Linea("PROG", v);
            yield return Linea("HEAD", Tabelle.Count, Titolo, Per.Testo(), Pulsanti);
            foreach (Tabella t in Tabelle)
            {
                if (Prog == 2)
                    foreach (int v in Avanzamento(t.Righe.Count))
                        yield return Linea("PROG", v);
                yield return Linea("HEAD", t.Righe.Count, t.Titolo, t.Confronto ? "1" : "0", t.Grafici, t.Ordine, t.Gruppo);
                if (t.Righe.Count == 0)
                    continue;
                yield return Linea("TIPI", t.Tipi.ToArray());
                yield return Linea("NOMI", t.Nomi.ToArray());
                foreach (string[] r in t.Righe)
                    yield return Linea("ROW", r);
            }
        }

        /// <summary>Progress over n units of work in at most ten steps, from 0 to exactly 100.</summary>
        private static IEnumerable<int> Avanzamento(int n)
        {
            int passi = Math.Max(1, Math.Min(n, 10));
            for (int i = 0; i <= passi; i++)
                yield return i * 100 / passi;
        }

        /// <summary>
        /// A reply line: its kind, then the fields separated by tabs (which the fields never hold).
        /// </summary>
        public static string Linea(string tipo, params object[] campi)
        {
            return tipo + string.Concat(campi.Select(c => "\t" + Convert.ToString(c).Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ')));
        }
    }
}
