// Stand-in for the pharmacy's statistics server, written for this project: "Ricerca dati" (EERD),
// the search conditions, the products they match, and the searches saved while the server runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ZentefenServer
{
    public static class Ricerca
    {
        /// <summary>
        /// A condition the client offers (a CondizioneRicerca record). Tipo: C text, T date, A yes
        /// or no, L/S number. Valore gives the product's value for it: a string, a bool, the sale
        /// dates or a number. Help 1 means EERD|5 has a list of values for it (the client picks
        /// MAG_RIORD's from a menu).
        /// </summary>
        class Cond
        {
            public int Num, Mag, Help;
            public string Nome, Breve, Descr, Tipo;
            public Func<Prodotto, List<Mov>, List<Mov>, object> Valore;
        }

        static readonly Cond[] Condizioni = {
            C(1, "DESCRIZIONE", "Descr.", "Descrizione prodotto", "C", 0, 0, (p, v, t) => p.Descrizione),
            C(2, "MOVIMENTATO", "Mov.", "Venduto nel periodo", "A", 0, 0, (p, v, t) => v.Count > 0),
            C(3, "PRODUTTORE", "Produttore", "Casa produttrice", "C", 0, 1, (p, v, t) => p.Produttore),
            C(4, "ATC", "ATC", "Codice ATC", "C", 0, 0, (p, v, t) => p.Atc),
            C(5, "DATA_VENDITA", "Data vend.", "Data di vendita", "T", 0, 0, (p, v, t) => t.Select(m => m.Data.Date).ToList()),
            C(6, "PEZZI", "Pezzi", "Pezzi venduti nel periodo", "L", 0, 0, (p, v, t) => (double)v.Sum(m => m.Pezzi)),
            C(7, "SSN", "SSN", "Venduto con ricetta SSN", "A", 0, 0, (p, v, t) => v.Any(m => m.Ssn != 'N')),
            C(8, "GIACENZA", "Giacenza", "Giacenza in magazzino", "S", 1, 0, (p, v, t) => (double)p.Giacenza),
            C(9, "CATEGORIA", "Categoria", "Categoria", "C", 0, 1, (p, v, t) => p.Categoria),
            C(10, "MAG_RIORD", "Riordino", "Da riordinare", "S", 1, 1, (p, v, t) => p.Giacenza < SottoScorta ? 1.0 : 0.0) };

        /// <summary>Below this stock a product is to be reordered (MAG_RIORD 1).</summary>
        const int SottoScorta = 10;

        // Saved searches (name -> conditions) and the searches run ([mode, conditions, period
        // number, start, end]; the index is the id the client sends back as F<id>).
        static readonly Dictionary<string, string> Salvate = new Dictionary<string, string>();
        static readonly List<string[]> Eseguite = new List<string[]>();
        static readonly object blocco = new object();

        static Cond C(int num, string nome, string breve, string descr, string tipo, int mag, int help, Func<Prodotto, List<Mov>, List<Mov>, object> valore)
        {
            return new Cond { Num = num, Nome = nome, Breve = breve, Descr = descr, Tipo = tipo, Mag = mag, Help = help, Valore = valore };
        }

        static Risposta Nuova(string[] a, int n, int tipologia, int prog, string titolo)
        {
            Risposta r = new Risposta { Tipologia = tipologia, Prog = prog, Titolo = titolo, Per = Periodo.Da(a, n + 1) };
            r.ParamQuery = r.IdConfronto = string.Join("|", a, 0, Math.Min(n + 1, a.Length));
            return r;
        }

        public static IEnumerable<string> Esegui(Dati d, string[] a)
        {
            string sub = a.Length > 1 ? a[1] : "";
            switch (sub)
            {
                case "1":
                    return Elenco(a).Linee();
                case "2":
                case "3":
                    if (a.Length > 2 && a[2].StartsWith("F"))
                        return Risultato(d, a).Linee();
                    return Avvia(d, a).Linee();
                case "4":
                    return RicercheSalvate(a).Linee();
                case "5":
                    return Valori(d, a).Linee();
                case "6":
                    if (a.Length < 3 || a[2].Trim() == "")
                        return new[] { "ACK\tNome della ricerca mancante" };
                    lock (blocco)
                        Salvate[a[2].Trim()] = a.Length > 3 ? a[3] : "";
                    return new[] { "ACK\tNessun errore" };
            }
            throw new Errore("Comando sconosciuto: EERD|" + sub);
        }

        /// <summary>EERD|1: the conditions the search window lists.</summary>
        static Risposta Elenco(string[] a)
        {
            Risposta r = Nuova(a, 1, 2, 0, "Ricerca dati");
            Tabella t = r.Nuova("Definizione criteri di ricerca", "COND");
            t.Confronto = false;
            t.Col("c", "Numero").Col("c", "Nome").Col("c", "Breve").Col("c", "Descrizione").Col("c", "Tipo")
                .Col("i", "Magazzino").Col("i", "Esteso").Col("i", "Upper").Col("i", "Help");
            foreach (Cond c in Condizioni)
                t.Riga(1, c.Num.ToString(), c.Nome, c.Breve, c.Descr, c.Tipo, c.Mag.ToString(), "0", "0", c.Help.ToString());
            return r;
        }

        /// <summary>
        /// EERD|2|conditions|window (statistics) or EERD|3|... (products): runs the search and
        /// answers one row [level, key, query, description, id, period, conditions, products found]
        /// that FrmTabCondStat turns into "query|F&lt;id&gt;".
        /// </summary>
        static Risposta Avvia(Dati d, string[] a)
        {
            if (a.Length < 4)
                throw new Errore("Parametri mancanti per EERD|" + a[1]);
            Risposta r = Nuova(a, 3, 3, 1, "Ricerca dati");
            int n = Trova(d, a[2], r.Per).Count, id;
            lock (blocco)
            {
                Eseguite.Add(new[] { a[1], a[2], r.Per.Tipo.ToString(), r.Per.Inizio, r.Per.Fine });
                id = Eseguite.Count - 1;
            }
            Tabella t = r.Nuova("Esito ricerca", "RIC");
            t.Confronto = false;
            t.Col("x", "Chiave").Col("c", "Comando").Col("c", "Descrizione").Col("c", "Ricerca").Col("c", "Periodo").Col("c", "Condizioni").Col("i", "Prodotti");
            t.Riga(1, "R" + id, "EERD|" + a[1], "Prodotti trovati", id.ToString(), r.Per.Testo(), a[2], n.ToString());
            return r;
        }

        /// <summary>
        /// EERD|2|F&lt;id&gt; and EERD|3|F&lt;id&gt;: the products of a search run before, with their
        /// sales in the period (2) or with the fields ticked for printing (3). The same period and
        /// start as the search's (which FrmTabCondStat sends back without the end) keep its end.
        /// </summary>
        static Risposta Risultato(Dati d, string[] a)
        {
            string[] s;
            int id;
            lock (blocco)
            {
                if (!int.TryParse(a[2].Substring(1), out id) || id < 0 || id >= Eseguite.Count)
                    throw new Errore("Ricerca non trovata: " + a[2]);
                s = Eseguite[id];
            }
            Risposta r = Nuova(a, 2, 0, a[1] == "2" ? 2 : 0, a[1] == "2" ? "Ricerca dati - statistiche" : "Ricerca dati - prodotti");
            if (a.Length < 5 || (a[3] == s[2] && a[4] == s[3] && (a.Length < 6 || a[5] == a[4])))
                r.Per = Periodo.Da(s, 2);
            List<Prodotto> trovati = Trova(d, s[1], r.Per);
            List<Mov> movs = d.Vendite.Where(m => r.Per.Contiene(m.Data) && trovati.Contains(m.P)).ToList();
            if (a[1] == "2")
            {
                Report.Prodotti(r, "Prodotti trovati", movs, trovati);
                return r;
            }
            Tabella t = r.Nuova("Prodotti trovati", "PRD");
            t.Col("x", "Codice").Col("c", "Prodotto");
            List<Cond> stampa = Voci(s[1]).Where(v => v.Item3 && v.Item1.Num != 1).Select(v => v.Item1).ToList();
            foreach (Cond c in stampa)
                t.Col(c.Tipo == "L" || c.Tipo == "S" ? "i" : "c", c.Descr);
            List<double> somme = stampa.Select(c => 0.0).ToList();
            foreach (Prodotto p in trovati.OrderBy(p => p.Descrizione))
            {
                List<string> riga = new List<string> { p.Codice, p.Descrizione };
                for (int i = 0; i < stampa.Count; i++)
                {
                    object v = stampa[i].Valore(p, movs.Where(m => m.P == p).ToList(), d.Vendite.Where(m => m.P == p).ToList());
                    if (v is double)
                        somme[i] += (double)v;
                    riga.Add(v is bool ? ((bool)v ? "Si" : "No") : v is double ? F.N((double)v)
                        : v is List<DateTime> ? (((List<DateTime>)v).Count == 0 ? "" : ((List<DateTime>)v).Max().ToString("dd/MM/yyyy")) : (string)v);
                }
                t.Riga(1, riga.ToArray());
            }
            t.Riga(0, new[] { "TOTALE", "Totale: " + trovati.Count + " prodotti" }.Concat(stampa.Select((c, i) => c.Tipo == "L" || c.Tipo == "S" ? F.N(somme[i]) : "")).ToArray());
            return r;
        }

        /// <summary>
        /// EERD|4: one table per saved search, named after it; its rows [level, number, name,
        /// value, "1" when ticked] are what FrmTabCondizioni.CaricaCondizioni reads by name.
        /// </summary>
        static Risposta RicercheSalvate(string[] a)
        {
            Risposta r = Nuova(a, 1, 0, 0, "Ricerche salvate");
            lock (blocco)
            {
                foreach (KeyValuePair<string, string> s in Salvate.OrderBy(s => s.Key))
                {
                    Tabella t = r.Nuova(s.Key, s.Key);
                    t.Col("x", "Numero").Col("c", "Condizione").Col("c", "Valore").Col("c", "Stampa");
                    foreach (Tuple<Cond, string, bool> v in Voci(s.Value))
                        t.Riga(1, v.Item1.Num.ToString("000"), v.Item1.Nome, v.Item2, v.Item3 ? "1" : "0");
                }
            }
            return r;
        }

        /// <summary>EERD|5|n: the values condition n can take, [level, value, value, description].</summary>
        static Risposta Valori(Dati d, string[] a)
        {
            int n;
            Cond c = a.Length > 2 && int.TryParse(a[2], out n) ? Condizioni.FirstOrDefault(x => x.Num == n) : null;
            if (c == null || c.Help != 1)
                throw new Errore("Nessun elenco di valori per la condizione " + (a.Length > 2 ? a[2] : ""));
            Risposta r = Nuova(a, 2, 0, 0, "Valori di " + c.Descr.ToLower());
            Tabella t = r.Nuova("Valori", "VAL");
            t.Col("x", "Chiave").Col("c", "Valore").Col("c", "Descrizione");
            foreach (var g in d.Prodotti.GroupBy(p => Convert.ToString(c.Valore(p, null, null), CultureInfo.InvariantCulture)).OrderBy(g => g.Key))
                t.Riga(1, g.Key, g.Key, (c.Nome == "CATEGORIA" ? Report.NomeCategoria(g.Key) + ", " : c.Nome == "MAG_RIORD" ? (g.Key == "1" ? "Sotto scorta, " : "Scorta sufficiente, ") : "")
                    + g.Count() + (g.Count() == 1 ? " prodotto" : " prodotti"));
            return r;
        }

        /// <summary>
        /// The entries of a condition string "001*~003:BAYER": number, '*' when ticked for printing
        /// or ':', then the value.
        /// </summary>
        static List<Tuple<Cond, string, bool>> Voci(string condizioni)
        {
            List<Tuple<Cond, string, bool>> l = new List<Tuple<Cond, string, bool>>();
            foreach (string v in condizioni.Split('~'))
            {
                int n;
                if (v.Length < 4 || !int.TryParse(v.Substring(0, 3), out n) || (v[3] != '*' && v[3] != ':'))
                {
                    if (v.Trim() != "")
                        throw new Errore("Condizione non valida: " + v);
                    continue;
                }
                Cond c = Condizioni.FirstOrDefault(x => x.Num == n);
                if (c == null)
                    throw new Errore("Condizione sconosciuta: " + v.Substring(0, 3));
                l.Add(Tuple.Create(c, v.Substring(4), v[3] == '*'));
            }
            return l;
        }

        /// <summary>The products that meet every condition with a value.</summary>
        static List<Prodotto> Trova(Dati d, string condizioni, Periodo per)
        {
            List<Tuple<Cond, string, bool>> voci = Voci(condizioni).Where(v => v.Item2.Trim() != "").ToList();
            return d.Prodotti.Where(p =>
            {
                List<Mov> tutte = d.Vendite.Where(m => m.P == p).ToList();
                List<Mov> periodo = tutte.Where(m => per.Contiene(m.Data)).ToList();
                return voci.All(v => Soddisfa(v.Item1.Tipo, v.Item1.Valore(p, periodo, tutte), v.Item2.Trim()));
            }).ToList();
        }

        /// <summary>
        /// Alternatives are separated by ';'. Text: "abc" starts with, "/abc" contains, "a/b" starts
        /// with a and contains b too. Dates (dd/MM/yyyy): "d" sold that day, "!d" not sold that day,
        /// "&gt;d" after, "&lt;d" before, "d1-d2" between, "*" ever sold, "#" never sold. Numbers: "n"
        /// or "=n", "!n", "&gt;n", "&lt;n", "&gt;=n", "&lt;=n", "a-b" between. Yes/no: "Si" or "No".
        /// </summary>
        static bool Soddisfa(string tipo, object valore, string cond)
        {
            if (tipo == "A")
                return char.ToUpper(cond[0]) == 'S' ? (bool)valore : (char.ToUpper(cond[0]) == 'N' ? !(bool)valore : true);
            foreach (string a in cond.Split(';').Select(x => x.Trim()).Where(x => x != ""))
            {
                if (tipo == "C")
                {
                    string s = (string)valore;
                    string[] parti = a.Split('/');
                    if ((parti[0] == "" || s.StartsWith(parti[0], StringComparison.OrdinalIgnoreCase))
                        && parti.Skip(1).All(x => s.IndexOf(x, StringComparison.OrdinalIgnoreCase) >= 0))
                        return true;
                }
                else if (tipo == "T")
                {
                    List<DateTime> date = (List<DateTime>)valore;
                    int tr = a.IndexOf('-');
                    if ((a == "*" && date.Count > 0) || (a == "#" && date.Count == 0)
                        || (a[0] == '!' && !date.Contains(Data(a.Substring(1))))
                        || (a[0] == '>' && date.Any(x => x > Data(a.Substring(1))))
                        || (a[0] == '<' && date.Any(x => x < Data(a.Substring(1))))
                        || (tr > 0 && date.Any(x => x >= Data(a.Substring(0, tr)) && x <= Data(a.Substring(tr + 1))))
                        || ("*#!<>".IndexOf(a[0]) < 0 && tr < 0 && date.Contains(Data(a))))
                        return true;
                }
                else
                {
                    double v = (double)valore;
                    int tr = a.IndexOf('-', 1);
                    string op = a.StartsWith(">=") || a.StartsWith("<=") ? a.Substring(0, 2) : ("=!<>".IndexOf(a[0]) >= 0 ? a.Substring(0, 1) : "");
                    if (tr > 0 && op == "")
                    {
                        if (v >= Numero(a.Substring(0, tr)) && v <= Numero(a.Substring(tr + 1)))
                            return true;
                        continue;
                    }
                    double n = Numero(a.Substring(op.Length));
                    if ((op == "" || op == "=") ? v == n : op == "!" ? v != n : op == ">" ? v > n : op == "<" ? v < n : op == ">=" ? v >= n : v <= n)
                        return true;
                }
            }
            return false;
        }

        static DateTime Data(string s)
        {
            DateTime d;
            if (!DateTime.TryParseExact(s.Trim(), new[] { "dd/MM/yyyy", "d/M/yyyy", "dd.MM.yyyy", "d.M.yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                throw new Errore("Data non valida nella condizione: " + s);
            return d;
        }

        static double Numero(string s)
        {
            double n;
            if (!double.TryParse(s.Trim().Replace(".", "").Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out n))
                throw new Errore("Numero non valido nella condizione: " + s);
            return n;
        }
    }
}
