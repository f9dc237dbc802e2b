// Stand-in for the pharmacy's statistics server, written for this project: the reports of the
// main panel, each computed from the data over the requested period.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ZentefenServer
{
    public static class Report
    {
        static readonly Dictionary<string, string> Categorie = new Dictionary<string, string> {
            { "A", "Farmaci classe A" }, { "C", "Farmaci classe C" }, { "SOP", "Senza obbligo di prescrizione" },
            { "OTC", "Da banco (OTC)" }, { "INT", "Integratori" }, { "COS", "Dermocosmesi" }, { "PAR", "Parafarmaco" } };
        static readonly Dictionary<char, string> Anatomici = new Dictionary<char, string> {
            { 'A', "Apparato gastrointestinale e metabolismo" }, { 'B', "Sangue e organi emopoietici" },
            { 'C', "Sistema cardiovascolare" }, { 'D', "Dermatologici" }, { 'G', "Sistema genito-urinario" },
            { 'H', "Preparati ormonali sistemici" }, { 'J', "Antimicrobici per uso sistemico" },
            { 'L', "Antineoplastici e immunomodulatori" }, { 'M', "Sistema muscolo-scheletrico" },
            { 'N', "Sistema nervoso" }, { 'P', "Antiparassitari" }, { 'R', "Sistema respiratorio" },
            { 'S', "Organi di senso" }, { 'V', "Vari" } };
        // Dimensions: C category, D producer, A ATC subgroup, L ATC anatomical group, G
        // merchandise group, P line position.
        const string Dims = "CDALGP";
        static readonly string[] NomiDim = { "Categoria", "Casa produttrice", "ATC", "Gruppo anatomico ATC", "Gruppo merceologico", "Posizione linea" };
        static readonly string[] Titoli = { "Categorie", "Case produttrici", "Sottogruppi ATC", "Gruppi anatomici ATC", "Gruppi merceologici", "Posizioni linea" };
        const string Rosso = "|RGB(255,199,206)", Giallo = "|RGB(255,235,156)", Verde = "|RGB(198,239,206)";

        // The reports whose command has no '|' token before the period.
        static readonly Dictionary<string, Action<Dati, Risposta>> Semplici = new Dictionary<string, Action<Dati, Risposta>> {
            { "EEVO", FasceOrarie }, { "EETC", Top }, { "EECV", Composizione }, { "EES7", (d, r) => StudiSettore(d, r, true) },
            { "EESS", (d, r) => StudiSettore(d, r, false) }, { "EESG", Macroanalisi }, { "EEER", Giacenze } };

        /// <summary>How many '|' tokens of a command come before its period.</summary>
        static int Arita(string cmd)
        {
            if (Semplici.ContainsKey(cmd))
                return 0;
            if (cmd == "EEUS" || cmd == "EEPR")
                return 3;
            if (new[] { "EEST", "EEGA", "EEGN", "EECA", "EEVA" }.Contains(cmd))
                return 1;
            throw new Errore("Comando sconosciuto: " + cmd);
        }

        public static Risposta Crea(Dati d, string[] a)
        {
            int n = Arita(a[0]);
            if (a.Length <= n)
                throw new Errore("Parametri mancanti per " + a[0]);
            Risposta r = new Risposta { Per = Periodo.Da(a, n + 1) };
            r.ParamQuery = r.IdConfronto = string.Join("|", a, 0, n + 1);
            string p1 = n > 0 ? a[1] : "", tipo = "1";
            switch (a[0])
            {
                case "EEST":
                    int i = Array.IndexOf(new[] { "1", "2", "5" }, p1);
                    if (i < 0)
                        throw new Errore("Statistica non disponibile: EEST|" + p1);
                    r.Titolo = new[] { "Statistiche vendite", "Statistiche acquisti", "Statistiche vendite SSN" }[i];
                    r.Prog = i;
                    tipo = p1;
                    foreach (char c in "CDA")
                        Gruppi(d, r, Titoli[Dims.IndexOf(c)], "G" + c, p1, c, p1 != "2", false);
                    break;
                case "EEGA":
                    if (p1 != "*")
                    {
                        r.Titolo = Titoli[Dims.IndexOf(Dim(p1))];
                        Gruppi(d, r, r.Titolo, "GRP", "1", Dim(p1), true, true);
                        break;
                    }
                    r.Tipologia = 1;
                    r.Prog = 1;
                    r.Titolo = "ATC e gruppi merceologici";
                    foreach (char c in "LAG")
                        Gruppi(d, r, Titoli[Dims.IndexOf(c)], "G" + c, "1", c, true, true);
                    break;
                case "EEGN":
                    r.Titolo = "Prodotti generici";
                    tipo = "N";
                    Gruppi(d, r, "Generici per " + NomeDim(Dim(p1)).ToLower(), "GEN", "N", Dim(p1), true, true);
                    break;
                case "EEPR":
                    tipo = a[1];
                    Dettaglio(d, r, a[1], Dim(a[2]), a[3]);
                    break;
                case "EEUS":
                    PerMese(d, r, Dim(a[1]), a[2], a[3]);
                    break;
                case "EECA":
                    Magazzino(d, r, p1);
                    break;
                case "EEVA":
                    Abbinate(d, r, p1);
                    break;
                default:
                    Semplici[a[0]](d, r);
                    break;
            }
            // Without a single movement in the period the tables have no rows, and the window says
            // that there are no data (the stock reports always answer).
            if (a[0] != "EECA" && a[0] != "EEER" && !Movimenti(d, tipo, r.Per).Any())
                r.Tabelle.ForEach(t => t.Righe.Clear());
            return r;
        }

        #region Dimensioni

        static char Dim(string s)
        {
            if (s.Length != 1 || Dims.IndexOf(s[0]) < 0)
                throw new Errore("Raggruppamento non previsto: " + s);
            return s[0];
        }

        public static string NomeDim(char dim)
        {
            return NomiDim[Dims.IndexOf(dim)];
        }

        public static string Chiave(Prodotto p, char dim)
        {
            switch (dim)
            {
                case 'C': return p.Categoria;
                case 'D': return p.Produttore;
                case 'A': return p.Atc.Length >= 3 ? p.Atc.Substring(0, 3) : "-";
                case 'L': return p.Atc.Length >= 1 ? p.Atc.Substring(0, 1) : "-";
                case 'G': return p.Gruppo;
                default: return p.Posizione;
            }
        }

        public static string Descrizione(char dim, string k)
        {
            string s;
            if (dim == 'A' || dim == 'L')
                return k == "-" ? "Senza codice ATC" : k + " - " + (Anatomici.TryGetValue(k[0], out s) ? s : "");
            if (dim == 'C')
                return Categorie.TryGetValue(k, out s) ? s : k;
            return k;
        }

        public static string NomeCategoria(string c)
        {
            return Descrizione('C', c);
        }

        /// <summary>
        /// The lines a kind of statistics counts: "2" purchases, "5" SSN sales, "N" sales of
        /// generic products, anything else all sales.
        /// </summary>
        public static List<Mov> Movimenti(Dati d, string tipo, Periodo per)
        {
            IEnumerable<Mov> v = (tipo == "2" ? d.Acquisti : d.Vendite).Where(m => per.Contiene(m.Data));
            if (tipo == "5")
                v = v.Where(m => m.Ssn != 'N');
            if (tipo == "N")
                v = v.Where(m => m.P.Generico);
            return v.ToList();
        }

        /// <summary>
        /// A drill-down link cell: "$query$p1$...$[tooltip]$text". The text and parameters lose the
        /// characters that separate the parts.
        /// </summary>
        public static string Link(string testo, string tooltip, string query, params string[] par)
        {
            Func<string, string> c = s => s.Replace('$', ' ').Replace('|', ' ').Replace('#', ' ');
            return "$" + query + string.Concat(par.Select(p => "$" + c(p))) + "$[" + tooltip + "]$" + c(testo);
        }

        /// <summary>
        /// A "g" cell: the points "v|v|v"; a single point cannot be drawn, so it gives "".
        /// </summary>
        static string Grafico(List<double> v)
        {
            return v.Count < 2 ? "" : string.Join("|", v.Select(x => F.V(x)));
        }

        /// <summary>A "t" cell: 1 when the last value is higher than the first, -1 when lower.</summary>
        static string Tendenza(double primo, double ultimo)
        {
            return Math.Sign(Math.Round(ultimo - primo, 2)).ToString();
        }

        #endregion

        /// <summary>
        /// Lines grouped by one dimension: pieces, value, share of value, average price, and the
        /// receipts or the stock when asked; every group links to its products (EEPR).
        /// </summary>
        static void Gruppi(Dati d, Risposta r, string titolo, string gruppo, string tipo, char dim, bool scontrini, bool giacenza)
        {
            List<Mov> movs = Movimenti(d, tipo, r.Per);
            Tabella t = r.Nuova(titolo, gruppo);
            t.Col("x", "Codice").Col("c", NomeDim(dim)).Col("i", "Pezzi").Col("f", "Valore").Col("%", "% Valore").Col("f", "Prezzo medio");
            if (scontrini)
                t.Col("i", "Scontrini");
            if (giacenza)
                t.Col("i", "Giacenza");
            t.Grafico("Valore", "Pezzi");
            double tot = movs.Val();
            foreach (var g in movs.GroupBy(m => Chiave(m.P, dim)).Select(g => new { g.Key, L = g.ToList() }).OrderByDescending(g => g.L.Val())
                .Concat(new[] { new { Key = "TOTALE", L = movs } }))
            {
                string[] par = new[] { tipo, dim.ToString(), g.Key }.Concat(r.Per.Argomenti()).ToArray();
                bool totale = g.Key == "TOTALE";
                List<string> c = new List<string> { g.Key, totale ? "Totale" : Link(Descrizione(dim, g.Key), "Prodotti", "EEPR", par),
                    totale ? F.N(g.L.Pz()) : Link(F.N(g.L.Pz()), "Prodotti", "EEPR", par), F.V(g.L.Val()), F.Pc(g.L.Val(), tot),
                    F.V(g.L.Pz() == 0 ? 0 : g.L.Val() / g.L.Pz()) };
                if (scontrini)
                    c.Add(F.N(g.L.Sc()));
                if (giacenza)
                    c.Add(F.N(g.L.Select(m => m.P).Distinct().Sum(p => p.Giacenza)));
                t.Riga(totale ? 0 : 1, c.ToArray());
            }
        }

        /// <summary>EEPR|kind|dimension|key: the products of one group, from a link cell.</summary>
        static void Dettaglio(Dati d, Risposta r, string tipo, char dim, string chiave)
        {
            r.Titolo = "Dettaglio " + NomeDim(dim).ToLower() + " " + Descrizione(dim, chiave);
            List<Mov> movs = Movimenti(d, tipo, r.Per).Where(m => Chiave(m.P, dim) == chiave).ToList();
            Prodotti(r, tipo == "2" ? "Prodotti acquistati" : "Prodotti venduti", movs, movs.Select(m => m.P).Distinct());
        }

        /// <summary>A table of products with their lines' pieces, value, share and receipts, by value.</summary>
        public static void Prodotti(Risposta r, string titolo, List<Mov> movs, IEnumerable<Prodotto> prodotti)
        {
            Tabella t = r.Nuova(titolo, "PRD");
            t.Col("x", "Codice").Col("c", "Prodotto").Col("c", "Casa produttrice").Col("i", "Pezzi").Col("f", "Valore").Col("%", "% Valore")
                .Col("i", "Scontrini").Col("i", "Giacenza");
            t.Grafico("Valore", "Pezzi");
            foreach (var p in prodotti.Select(p => new { P = p, L = movs.Where(m => m.P == p).ToList() }).OrderByDescending(p => p.L.Val()).ThenBy(p => p.P.Descrizione))
                t.Riga(1, p.P.Codice, p.P.Descrizione, p.P.Produttore, F.N(p.L.Pz()), F.V(p.L.Val()), F.Pc(p.L.Val(), movs.Val()), F.N(p.L.Sc()), F.N(p.P.Giacenza));
            t.Riga(0, "TOTALE", "Totale", "", F.N(movs.Pz()), F.V(movs.Val()), F.Pc(1, 1), F.N(movs.Sc()), F.N(prodotti.Sum(p => p.Giacenza)));
        }

        /// <summary>
        /// Receipts, pieces, value, average receipt and share for a fixed list of keys [key, name].
        /// </summary>
        static void Ripartizione(Risposta r, string titolo, string gruppo, string nome, List<Mov> movs, IEnumerable<string[]> chiavi, Func<Mov, string> chiave)
        {
            Tabella t = r.Nuova(titolo, gruppo);
            t.Col("x", "Codice").Col("c", nome).Col("i", "Scontrini").Col("i", "Pezzi").Col("f", "Valore").Col("f", "Scontrino medio").Col("%", "% Valore");
            t.Grafico("Valore", "Scontrini");
            foreach (string[] k in chiavi.Concat(new[] { new[] { "TOTALE", "Totale" } }))
            {
                List<Mov> g = k[0] == "TOTALE" ? movs : movs.Where(m => chiave(m) == k[0]).ToList();
                t.Riga(k[0] == "TOTALE" ? 0 : 1, k[0], k[1], F.N(g.Sc()), F.N(g.Pz()), F.V(g.Val()), F.V(g.Sc() == 0 ? 0 : g.Val() / g.Sc()), F.Pc(g.Val(), movs.Val()));
            }
        }

        static void FasceOrarie(Dati d, Risposta r)
        {
            r.Titolo = "Vendite per fasce orarie";
            List<Mov> movs = Movimenti(d, "1", r.Per);
            int da = Math.Min(8, d.Vendite.Min(m => m.Data.Hour)), a = Math.Max(19, d.Vendite.Max(m => m.Data.Hour));
            Ripartizione(r, "Fasce orarie", "ORE", "Fascia oraria", movs,
                Enumerable.Range(da, a - da + 1).Select(h => new[] { "H" + h.ToString("00"), h.ToString("00") + ":00-" + (h + 1).ToString("00") + ":00" }),
                m => "H" + m.Data.Hour.ToString("00"));
            Ripartizione(r, "Giorni della settimana", "GIORNI", "Giorno", movs,
                new[] { 1, 2, 3, 4, 5, 6, 0 }.Select(g => new[] { "G" + g, F.It.DateTimeFormat.DayNames[g] }), m => "G" + (int)m.Data.DayOfWeek);
        }

        static void Composizione(Dati d, Risposta r)
        {
            r.Titolo = "Composizione delle vendite";
            List<Mov> movs = Movimenti(d, "1", r.Per);
            Ripartizione(r, "Forme di pagamento", "PAG", "Pagamento", movs, new[] { new[] { "C", "Contanti" }, new[] { "P", "POS" },
                new[] { "R", "Credito" }, new[] { "E", "E-commerce" }, new[] { "B", "Buoni (altre vendite)" }, new[] { "X", "Scambi" } },
                m => m.Pagamento.ToString());
            Ripartizione(r, "Tipo di vendita", "TIPO", "Vendita", movs,
                new[] { new[] { "N", "Vendita libera" }, new[] { "S", "Ricetta SSN" }, new[] { "I", "Assistenza integrativa" } }, m => m.Ssn.ToString());
        }

        /// <summary>
        /// EETC: the first hundred products by value, with their barcode and cumulative share.
        /// </summary>
        static void Top(Dati d, Risposta r)
        {
            r.Titolo = "TOP 100 prodotti";
            r.Prog = 2;
            List<Mov> movs = Movimenti(d, "1", r.Per);
            Tabella t = r.Nuova("Prodotti più venduti", "TOP");
            t.Col("x", "Codice").Col("c", "Prodotto").Col("m", "Codice a barre").Col("c", "Casa produttrice").Col("i", "Pezzi")
                .Col("f", "Valore").Col("%", "% Valore").Col("%", "% Cumulata").Col("i", "Posizione|x");
            t.Grafico("Valore", "Pezzi");
            double tot = movs.Val(), cum = 0;
            int pos = 0;
            foreach (var g in movs.GroupBy(m => m.P).OrderByDescending(g => g.Val()).Take(100))
            {
                cum += g.Val();
                t.Riga(1, g.Key.Codice, "@" + g.Key.Descrizione + "[" + (g.Key.Atc == "" ? "senza ATC" : "ATC " + g.Key.Atc) + "]", g.Key.Codice,
                    g.Key.Produttore, F.N(g.Pz()), F.V(g.Val()), F.Pc(g.Val(), tot), F.Pc(cum, tot), (++pos).ToString());
            }
            t.Riga(0, "TOTALE", "Totale", "", "", F.N(movs.Pz()), F.V(tot), F.Pc(tot, tot), "", "");
        }

        /// <summary>
        /// EES7 (the 2007 classes) and EESS (one class per category): the revenue by kind of product.
        /// </summary>
        static void StudiSettore(Dati d, Risposta r, bool classi2007)
        {
            r.Titolo = classi2007 ? "Studi di settore 2007" : "Studi di settore";
            List<Mov> movs = Movimenti(d, "1", r.Per);
            Func<Mov, string> tipo = m => m.Ssn == 'S' ? "SSN" : m.Ssn == 'I' ? "INTEGR" : !classi2007 ? m.P.Categoria
                : (m.P.Categoria == "A" || m.P.Categoria == "C") ? "RIC" : (m.P.Categoria == "SOP" || m.P.Categoria == "OTC") ? "SOPOTC" : "ALTRI";
            List<string[]> tipi = new List<string[]> { new[] { "SSN", "Farmaci SSN" }, new[] { "INTEGR", "Assistenza integrativa" } };
            if (classi2007)
                tipi.AddRange(new[] { new[] { "RIC", "Farmaci con ricetta a pagamento" }, new[] { "SOPOTC", "Farmaci senza ricetta (SOP e OTC)" },
                    new[] { "ALTRI", "Parafarmaco, integratori e cosmesi" } });
            else
                tipi.AddRange(Categorie.Select(c => new[] { c.Key, c.Value + (c.Key == "A" ? " a pagamento" : "") }));
            Ripartizione(r, "Ricavi per tipologia", "TIPI", "Tipologia", movs, tipi, tipo);
        }

        /// <summary>
        /// EESG: month by month the value and pieces of every category, with the trend against the
        /// month before (on the total, the last month against the first).
        /// </summary>
        static void Macroanalisi(Dati d, Risposta r)
        {
            r.Titolo = "Macroanalisi";
            r.Prog = 1;
            List<Mov> movs = Movimenti(d, "1", r.Per);
            List<DateTime> mesi = r.Per.Mesi(d);
            List<string> cat = d.Prodotti.Select(p => p.Categoria).Distinct().OrderBy(c => c).ToList();
            Tabella t = r.Nuova("Categorie mese per mese", "MESI");
            t.Ordine = "Valore|Pezzi";
            t.Col("x", "Codice").Col("c", "Mese");
            foreach (string c in cat)
                t.Col("f", "$" + NomeCategoria(c) + "$[Valore]$[V]").Col("i", "$" + NomeCategoria(c) + "$[Pezzi]$[N]");
            t.Col("f", "Totale valore").Col("i", "Scontrini").Col("t", "Andamento|x");
            t.Grafico("Totale valore", "Scontrini");
            for (int i = 0; i <= mesi.Count; i++)
            {
                List<Mov> m = i < mesi.Count ? movs.Nel(mesi[i]) : movs;
                List<string> c = new List<string> { i < mesi.Count ? "M" + (i + 1).ToString("00") : "TOTALE", i < mesi.Count ? F.Mese(mesi[i]) : "Totale" };
                foreach (string k in cat)
                    c.AddRange(new[] { F.V(m.Where(x => x.P.Categoria == k).Val()), F.N(m.Where(x => x.P.Categoria == k).Pz()) });
                c.AddRange(new[] { F.V(m.Val()), F.N(m.Sc()), i == 0 ? "0" : i < mesi.Count ? Tendenza(movs.Nel(mesi[i - 1]).Val(), m.Val())
                    : Tendenza(movs.Nel(mesi[0]).Val(), movs.Nel(mesi[i - 1]).Val()) });
                t.Riga(i < mesi.Count ? 1 : 0, c.ToArray());
            }
        }

        /// <summary>
        /// EEUS|dimension|key prefix|description prefix: every group month by month from the start
        /// month to the end month ("*" takes all).
        /// </summary>
        static void PerMese(Dati d, Risposta r, char dim, string filtro, string filtroProdotto)
        {
            r.Per.Dal = new DateTime(r.Per.Dal.Year, r.Per.Dal.Month, 1);
            r.Per.Al = new DateTime(r.Per.Al.Year, r.Per.Al.Month, 1).AddMonths(1).AddDays(-1);
            r.Titolo = "Analisi ZENTEFENStat - " + NomeDim(dim);
            r.Prog = 1;
            Func<string, string, bool> inizia = (s, f) => f == "*" || s.StartsWith(f, StringComparison.OrdinalIgnoreCase);
            List<Mov> movs = Movimenti(d, "1", r.Per).Where(m => inizia(Chiave(m.P, dim), filtro) && inizia(m.P.Descrizione, filtroProdotto)).ToList();
            List<DateTime> mesi = r.Per.Mesi(d);
            // The month columns change with the period, so these tables are not compared.
            Tabella t = r.Nuova(NomeDim(dim) + " per mese", "US");
            t.Confronto = false;
            t.Ordine = "Valore|Pezzi";
            t.Col("x", "Codice").Col("c", NomeDim(dim));
            foreach (DateTime m in mesi)
                t.Col("f", "$" + m.ToString("MMM", F.It) + "[" + m.Year + "]$[Valore]$[V]").Col("i", "$" + m.ToString("MMM", F.It) + "[" + m.Year + "]$[Pezzi]$[N]");
            t.Col("f", "Totale valore").Col("i", "Totale pezzi").Col("g", "Andamento|x");
            t.Grafico("Totale valore", "Totale pezzi");
            foreach (var g in movs.GroupBy(m => Chiave(m.P, dim)).Select(g => new { g.Key, L = g.ToList() }).OrderByDescending(g => g.L.Val())
                .Concat(new[] { new { Key = "TOTALE", L = movs } }))
            {
                List<string> c = new List<string> { g.Key, g.Key == "TOTALE" ? "Totale" : Descrizione(dim, g.Key) };
                foreach (DateTime m in mesi)
                    c.AddRange(new[] { F.V(g.L.Nel(m).Val()), F.N(g.L.Nel(m).Pz()) });
                c.AddRange(new[] { F.V(g.L.Val()), F.N(g.L.Pz()), Grafico(mesi.Select(m => g.L.Nel(m).Val()).ToList()) });
                t.Riga(g.Key == "TOTALE" ? 0 : 1, c.ToArray());
            }
        }

        /// <summary>
        /// EECA|E: every product's stock against the pieces sold in the period, with the months the
        /// stock covers at that pace (another code than E keeps that category only).
        /// </summary>
        static void Magazzino(Dati d, Risposta r, string filtro)
        {
            r.Titolo = "Controllo magazzino";
            r.Prog = 2;
            List<Prodotto> prodotti = d.Prodotti.Where(p => filtro == "E" || p.Categoria == filtro).OrderBy(p => p.Descrizione).ToList();
            List<Mov> movs = Movimenti(d, "1", r.Per).Where(m => prodotti.Contains(m.P)).ToList();
            double mesi = Math.Max(1, r.Per.Mesi(d).Count);
            Tabella t = r.Nuova("Giacenze e venduto", "MAG");
            t.Col("x", "Codice").Col("c", "Prodotto").Col("c", "Posizione").Col("i", "Giacenza").Col("i", "Pezzi venduti")
                .Col("f", "Valore venduto").Col("f", "Mesi di copertura").Col("c", "Stato");
            t.Grafico("Giacenza", "Pezzi venduti");
            foreach (Prodotto p in prodotti)
            {
                List<Mov> g = movs.Where(m => m.P == p).ToList();
                double copertura = g.Pz() > 0 ? p.Giacenza / (g.Pz() / mesi) : 0;
                string stato = g.Pz() <= 0 ? (p.Giacenza > 0 ? "Fermo" + Giallo : "Assente") :
                    copertura < 1 ? "Da riordinare" + Rosso : copertura > 6 ? "Eccedenza" + Giallo : "Regolare" + Verde;
                t.Riga(1, p.Codice, p.Descrizione, p.Posizione, F.N(p.Giacenza), F.N(g.Pz()), F.V(g.Val()), g.Pz() > 0 ? F.V(copertura) : "n.d.", stato);
            }
            t.Riga(0, "TOTALE", "Totale", "", F.N(prodotti.Sum(p => p.Giacenza)), F.N(movs.Pz()), F.V(movs.Val()), "", "");
        }

        /// <summary>
        /// EEVA|n: pairs of products sold in the same receipt, in at least n receipts (at least 1).
        /// </summary>
        static void Abbinate(Dati d, Risposta r, string minimo)
        {
            r.Titolo = "Vendite abbinate";
            r.Prog = 2;
            int min;
            if (!int.TryParse(minimo, out min))
                throw new Errore("Numero minimo di scontrini non valido: " + minimo);
            Dictionary<string, List<Mov>> coppie = new Dictionary<string, List<Mov>>();
            foreach (var s in Movimenti(d, "1", r.Per).Where(m => m.Pezzi > 0).GroupBy(m => m.Scontrino))
            {
                List<Prodotto> ps = s.Select(m => m.P).Distinct().OrderBy(p => p.Codice).ToList();
                for (int i = 0; i < ps.Count; i++)
                    for (int j = i + 1; j < ps.Count; j++)
                    {
                        string k = ps[i].Codice + "+" + ps[j].Codice;
                        if (!coppie.ContainsKey(k))
                            coppie[k] = new List<Mov>();
                        coppie[k].AddRange(s.Where(m => m.P == ps[i] || m.P == ps[j]));
                    }
            }
            Tabella t = r.Nuova("Coppie di prodotti", "ABB");
            t.Col("x", "Codice").Col("c", "Prodotto").Col("c", "Abbinato a").Col("i", "Scontrini").Col("i", "Pezzi").Col("f", "Valore");
            t.Grafico("Scontrini");
            var scelte = coppie.Where(c => c.Value.Sc() >= Math.Max(1, min)).OrderByDescending(c => c.Value.Sc()).ThenByDescending(c => c.Value.Val()).Take(50).ToList();
            foreach (var c in scelte)
            {
                string[] k = c.Key.Split('+');
                t.Riga(1, c.Key, d.PerCodice[k[0]].Descrizione, d.PerCodice[k[1]].Descrizione, F.N(c.Value.Sc()), F.N(c.Value.Pz()), F.V(c.Value.Val()));
            }
            List<Mov> tutte = scelte.SelectMany(c => c.Value).Distinct().ToList();
            t.Riga(0, "TOTALE", "Totale", "", F.N(tutte.Sc()), F.N(tutte.Pz()), F.V(tutte.Val()));
        }

        /// <summary>
        /// EEER: the stock of every product today, valued at the average purchase cost, with the
        /// pieces sold in the period.
        /// </summary>
        static void Giacenze(Dati d, Risposta r)
        {
            r.Titolo = "Giacenze di magazzino";
            r.Prog = 2;
            List<Mov> movs = Movimenti(d, "1", r.Per);
            Tabella t = r.Nuova("Prodotti", "PRD");
            t.Col("x", "Codice").Col("c", "Prodotto").Col("c", "Categoria").Col("c", "Posizione").Col("i", "Giacenza").Col("f", "Costo medio")
                .Col("f", "Valore giacenza").Col("i", "Venduti nel periodo").Col("c", "Ultima vendita");
            t.Grafico("Valore giacenza", "Giacenza");
            foreach (Prodotto p in d.Prodotti.OrderBy(p => p.Descrizione))
            {
                List<Mov> v = d.Vendite.Where(m => m.P == p && m.Data.Date <= r.Per.Al).ToList();
                t.Riga(1, p.Codice, p.Descrizione, NomeCategoria(p.Categoria), p.Posizione, F.N(p.Giacenza), F.V(p.CostoMedio), F.V(p.Giacenza * p.CostoMedio),
                    F.N(movs.Where(m => m.P == p).Pz()), v.Count == 0 ? "" : v.Max(m => m.Data).ToString("dd/MM/yyyy"));
            }
            t.Riga(0, "TOTALE", "Totale", "", "", F.N(d.Prodotti.Sum(p => p.Giacenza)), "", F.V(d.Prodotti.Sum(p => p.Giacenza * p.CostoMedio)), F.N(movs.Pz()), "");
        }

        /// <summary>
        /// SMFV with key "T"+yyyyMMdd+"00" (yyyyMM00 a month, yyyy0000 a year): the 27 figures of
        /// ucStat, in the order of StatVend.Campi. Private sales are the lines without SSN; on an
        /// SSN line the patient pays a ticket of 2,00 a piece and the SSN the rest. The data keep
        /// no register of credit receipts, so scontrini_a_credito is 0.
        /// </summary>
        public static string Vend(Dati d, string key)
        {
            int y, m, g;
            if (key.Length < 9 || key[0] != 'T' || !int.TryParse(key.Substring(1, 4), out y) || !int.TryParse(key.Substring(5, 2), out m)
                || !int.TryParse(key.Substring(7, 2), out g) || y < 1 || m > 12)
                throw new Errore("Chiave non valida: " + key);
            DateTime dal = m == 0 ? new DateTime(y, 1, 1) : new DateTime(y, m, g == 0 ? 1 : g);
            DateTime al = m == 0 ? dal.AddYears(1).AddDays(-1) : (g == 0 ? dal.AddMonths(1).AddDays(-1) : dal);
            List<Mov> v = d.Vendite.Where(x => x.Data.Date >= dal && x.Data.Date <= al).ToList();
            if (v.Count == 0)
                throw new Errore("Nessuna vendita registrata per il periodo richiesto");
            List<Mov> resi = v.Where(x => x.Pezzi < 0).ToList(), priv = v.Where(x => x.Pezzi > 0 && x.Ssn == 'N').ToList();
            List<Mov> ssn = v.Where(x => x.Pezzi > 0 && x.Ssn != 'N').ToList(), integr = ssn.Where(x => x.Ssn == 'I').ToList();
            Func<Mov, double> ticket = x => Math.Min(x.Valore, 2.0 * x.Pezzi);
            Func<char, double> pagato = c => priv.Where(x => x.Pagamento == c).Val();
            Func<string, bool, double> sconto = (c, gen) => priv.Where(x => x.P.Categoria == c && x.P.Generico == gen).Sum(x => x.Sconto);
            double[] f = {
                v.Sc(), v.Where(x => x.Pagamento == 'B').Sc(), priv.Val(), pagato('B'), pagato('R'), pagato('P'), pagato('E'),
                ssn.Sum(ticket), 0, ssn.Sum(x => x.Valore - ticket(x)), integr.Sum(x => x.Valore - ticket(x)), ssn.Sc(), integr.Sc(),
                priv.Pz(), ssn.Pz(), -resi.Pz(), -resi.Val(), pagato('X'), v.Sum(x => x.Valore - x.Pezzi * x.P.CostoMedio), v.Sum(x => x.Sconto),
                priv.Where(x => x.P.Categoria == "A" || x.P.Categoria == "C").Sum(x => x.Sconto), sconto("OTC", false), sconto("OTC", true),
                sconto("SOP", false), sconto("SOP", true), ssn.Where(x => x.P.Generico).Sum(x => x.Sconto), ssn.Where(x => !x.P.Generico).Sum(x => x.Sconto) };
            return Risposta.Linea("VEND", f.Select(x => (object)Math.Round(x, 2).ToString(CultureInfo.InvariantCulture)).ToArray());
        }
    }
}
