// Stand-in for the pharmacy's statistics server, written for this project: the data set (products,
// sales, purchases read from CSV files), the requested period and the Italian number format.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ZentefenServer
{
    /// <summary>A request the server refuses; the client gets its message as err_msg.</summary>
    public class Errore : Exception
    {
        public Errore(string msg) : base(msg) { }
    }

    public class Prodotto
    {
        public string Codice, Descrizione, Atc, Produttore, Categoria, Gruppo, Posizione;
        public bool Generico;
        public int Giacenza;
        // Unit cost: purchases' value over their pieces; without purchases, the unit sale price.
        public double CostoMedio;
    }

    /// <summary>A sale line or a purchase line (purchases have no receipt, payment or SSN flag).</summary>
    public class Mov
    {
        public int Scontrino;
        public DateTime Data;
        public Prodotto P;
        public int Pezzi;
        public double Valore, Sconto;
        public char Pagamento = ' ', Ssn = 'N';
    }

    public class Dati
    {
        public List<Prodotto> Prodotti = new List<Prodotto>();
        public Dictionary<string, Prodotto> PerCodice = new Dictionary<string, Prodotto>();
        public List<Mov> Vendite = new List<Mov>();
        public List<Mov> Acquisti = new List<Mov>();
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Reads prodotti.csv, vendite.csv and acquisti.csv (';' separated, '#' lines are comments,
        /// the first other line the names, dates yyyyMMdd, times HHmm, decimals with '.').
        /// </summary>
        public Dati(string cartella)
        {
            foreach (string[] c in Leggi(Path.Combine(cartella, "prodotti.csv")))
            {
                Prodotto p = new Prodotto { Codice = c[0], Descrizione = c[1], Atc = c[2], Produttore = c[3], Categoria = c[4],
                    Gruppo = c[5], Posizione = c[6], Generico = c[7] == "S", Giacenza = int.Parse(c[8]) };
                Prodotti.Add(p);
                PerCodice[p.Codice] = p;
            }
            foreach (string[] c in Leggi(Path.Combine(cartella, "vendite.csv")))
            {
                Vendite.Add(new Mov { Scontrino = int.Parse(c[0]), Data = Data(c[1]).Add(new TimeSpan(int.Parse(c[2].Substring(0, 2)), int.Parse(c[2].Substring(2, 2)), 0)),
                    P = Prodotto(c[3]), Pezzi = int.Parse(c[4]), Valore = double.Parse(c[5], Inv), Pagamento = c[6][0], Ssn = c[7][0],
                    Sconto = double.Parse(c[8], Inv) });
            }
            foreach (string[] c in Leggi(Path.Combine(cartella, "acquisti.csv")))
            {
                Acquisti.Add(new Mov { Data = Data(c[0]), P = Prodotto(c[1]), Pezzi = int.Parse(c[2]), Valore = double.Parse(c[3], Inv) });
            }
            foreach (Prodotto p in Prodotti)
            {
                List<Mov> a = Acquisti.Where(m => m.P == p).ToList();
                List<Mov> v = Vendite.Where(m => m.P == p && m.Pezzi > 0).ToList();
                if (a.Sum(m => m.Pezzi) > 0)
                    p.CostoMedio = a.Sum(m => m.Valore) / a.Sum(m => m.Pezzi);
                else if (v.Sum(m => m.Pezzi) > 0)
                    p.CostoMedio = v.Sum(m => m.Valore) / v.Sum(m => m.Pezzi);
            }
        }

        private Prodotto Prodotto(string codice)
        {
            Prodotto p;
            if (!PerCodice.TryGetValue(codice, out p))
                throw new InvalidDataException("prodotto sconosciuto nei movimenti: " + codice);
            return p;
        }

        public static DateTime Data(string s) => DateTime.ParseExact(s, "yyyyMMdd", Inv);

        private static IEnumerable<string[]> Leggi(string file)
        {
            return File.ReadAllLines(file).Where(l => l.Trim() != "" && !l.StartsWith("#")).Skip(1).Select(l => l.Trim().Split(';'));
        }
    }

    /// <summary>
    /// The period of a request: the number of GesData.periodi, the start date as sent and the days
    /// it covers (settimana=0 one day, mese=1 start..end months, anno=2 the year, aggiorna_anno=3
    /// start..end days, tempo_reale=4 today, Tutto=6 and RIC_DATA_GIORN_0=8 all the data).
    /// </summary>
    public class Periodo
    {
        public int Tipo;
        public string Inizio, Fine;
        public DateTime Dal, Al;
        static readonly CultureInfo It = new CultureInfo("it-IT");

        /// <summary>
        /// Reads the period from a[i] (number), a[i+1] (start) and a[i+2] (end, when present).
        /// Without them the period is today.
        /// </summary>
        public static Periodo Da(string[] a, int i)
        {
            Periodo p = new Periodo();
            int t;
            p.Tipo = (a.Length > i && int.TryParse(a[i], out t)) ? t : 4;
            DateTime s = DateTime.Today, e;
            if (a.Length > i + 1 && a[i + 1].Length == 8)
                s = Dati.Data(a[i + 1]);
            e = (a.Length > i + 2 && a[i + 2].Length == 8) ? Dati.Data(a[i + 2]) : s;
            if (e < s)
                e = s;
            p.Inizio = s.ToString("yyyyMMdd");
            p.Fine = e.ToString("yyyyMMdd");
            switch (p.Tipo)
            {
                case 1:
                    p.Dal = new DateTime(s.Year, s.Month, 1);
                    p.Al = new DateTime(e.Year, e.Month, 1).AddMonths(1).AddDays(-1);
                    break;
                case 2:
                    p.Dal = new DateTime(s.Year, 1, 1);
                    p.Al = new DateTime(s.Year, 12, 31);
                    break;
                case 3:
                    p.Dal = s;
                    p.Al = e;
                    break;
                case 6:
                case 8:
                    p.Dal = DateTime.MinValue;
                    p.Al = DateTime.MaxValue.Date;
                    break;
                default:
                    p.Dal = p.Al = s;
                    break;
            }
            return p;
        }

        public bool Contiene(DateTime d)
        {
            return d.Date >= Dal && d.Date <= Al;
        }

        /// <summary>The start and end as link parameters, so a drill-down carries its period.</summary>
        public string[] Argomenti()
        {
            return new string[] { Tipo.ToString(), Inizio, Fine };
        }

        /// <summary>The first day of every month the period touches, within the data's dates.</summary>
        public List<DateTime> Mesi(Dati d)
        {
            DateTime dal = Dal, al = Al;
            if (Tipo == 6 || Tipo == 8)
            {
                dal = d.Vendite.Min(m => m.Data).Date;
                al = d.Vendite.Max(m => m.Data).Date;
            }
            List<DateTime> l = new List<DateTime>();
            for (DateTime m = new DateTime(dal.Year, dal.Month, 1); m <= al && l.Count < 36; m = m.AddMonths(1))
                l.Add(m);
            return l;
        }

        /// <summary>The period in words, as GesData.GetTxtData writes it.</summary>
        public string Testo()
        {
            switch (Tipo)
            {
                case 0:
                    return "giorno " + Dal.ToString("dd/MM/yyyy");
                case 1:
                    if (Dal.Year == Al.Year && Dal.Month == Al.Month)
                        return "mese di " + Dal.ToString("MMMM yyyy", It);
                    return "da " + Dal.ToString("MMMM yyyy", It) + " a " + Al.ToString("MMMM yyyy", It);
                case 2:
                    return "anno " + Dal.Year;
                case 3:
                    return "dal " + Dal.ToString("dd/MM/yyyy") + " al " + Al.ToString("dd/MM/yyyy");
                case 4:
                    return "tempo reale";
                case 6:
                case 8:
                    return "tutti i dati";
                default:
                    return Dal.ToString("dd/MM/yyyy");
            }
        }
    }

    /// <summary>Sums of a list of lines: value, pieces, receipts; the lines of one month.</summary>
    public static class Somme
    {
        public static double Val(this IEnumerable<Mov> l) => l.Sum(m => m.Valore);

        public static int Pz(this IEnumerable<Mov> l) => l.Sum(m => m.Pezzi);

        public static int Sc(this IEnumerable<Mov> l) => l.Select(m => m.Scontrino).Distinct().Count();

        public static List<Mov> Nel(this IEnumerable<Mov> l, DateTime mese)
        {
            return l.Where(m => m.Data.Year == mese.Year && m.Data.Month == mese.Month).ToList();
        }
    }

    /// <summary>Numbers as the client shows them: Italian style, 1.234,56.</summary>
    public static class F
    {
        public static readonly CultureInfo It = new CultureInfo("it-IT");

        public static string N(double v) => v.ToString("#,##0", It);

        public static string V(double v) => v.ToString("#,##0.00", It);

        public static string Pc(double parte, double totale)
        {
            return (totale == 0 ? 0 : 100 * parte / totale).ToString("0.00", It);
        }

        public static string Mese(DateTime m) => m.ToString("MMMM yyyy", It);
    }
}
