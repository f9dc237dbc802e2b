/*
 * These tests drive the panel's statistics menu entries the way a user does: click an entry,
 * answer the period dialog, get the window that opens, read its title and figures as formatted
 * text, compare them with fixed strings, then close it. ReportTests shares one Pannello fixture
 * instance across all its tests, so each test closes every window it opens. Several tests also
 * assert that the active-form list holds only the window they expect. TempoRealeTests uses the
 * Oggi subclass fixture, which writes CSV data dated today and yesterday into a fresh temporary
 * folder and deletes that folder on dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENTEFEN.WIN;

namespace LordeLor.Tests
{
    /// <summary>
    /// The reports of the panel, started as a user starts them, on the tests' data (sales of
    /// March and April 2025).
    /// </summary>
    public class ReportTests : IClassFixture<Pannello>
    {
        /// <summary>
        /// xUnit builds one Pannello for the whole class and hands that same object to every test
        /// instance, so any window left open carries over into the next test.
        /// </summary>
        private readonly Pannello p;

        public ReportTests(Pannello p)
        {
            this.p = p;
        }

        /// <summary>
        /// Used as both the start and the end date for month-wide periods, so the whole of March
        /// 2025 is selected.
        /// </summary>
        private static readonly DateTime Marzo = new DateTime(2025, 3, 1);

        /// <summary>A grid row as shown: its header, then the text of its visible cells.</summary>
        private static string Riga(DataGridViewRow r)
        {
            // Cells whose formatted value is not a string, such as image cells, are written as
            // "img", which is why some expected totals end in "img". A null header gives nothing
            // before "=", as in "=Totale ..." for tskATCGM. Empty cells leave runs of spaces, as
            // in "Totale= 15 5 28,00  ".
            return r.HeaderCell.Value + "=" + string.Join(" ", r.Cells.Cast<DataGridViewCell>().Where(c => c.Visible).Select(c => c.FormattedValue is string ? c.FormattedValue : "img"));
        }

        private string Testo(Control uc, string campo)
        {
            // The named member must be a TextBox; otherwise the cast throws InvalidCastException.
            return p.Su(uc, () => ((TextBox)Pannello.Campo(uc, campo)).Text);
        }

        /// <summary>
        /// With rdbMese and rdbAnno the title shows the first day of the month or year, not the day
        /// passed. For example, day 1 with rdbAnno expects "01/01/2025". Day 12 has no sales, and
        /// its takings show as "0", not "0,00".
        /// </summary>
        [Theory]
        [InlineData("rdbGiorno", 11, "Riepilogo Vendite - 11/03/2025", "1", "5,00", "1", "0,00")]
        [InlineData("rdbGiorno", 12, "Riepilogo Vendite - 12/03/2025", "0", "0", "0", "0")]
        [InlineData("rdbMese", 1, "Riepilogo Vendite - 01/03/2025", "3", "22,00", "5", "8,00")]
        [InlineData("rdbAnno", 1, "Riepilogo Vendite - 01/01/2025", "4", "37,00", "8", "8,00")]
        public void RiepilogoVenditeMostraLeVenditeDelPeriodo(string opzione, int giorno, string titolo, string vendite, string incasso, string pezzi, string mediaRicetta)
        {
            p.Clic("tskStatVenditeImpostaPeriodo");
            p.Periodo(opzione, new DateTime(2025, 3, giorno), new DateTime(2025, 3, giorno));
            FrmStat f = p.Finestra<FrmStat>();
            Assert.Equal(titolo, p.Su(f, () => f.Text));
            // A period without prescriptions shows a zero average too.
            Assert.Equal(new[] { vendite, incasso, pezzi, mediaRicetta }, new[] { "Ltotale_numero_vendite", "Lincasso_totale", "Ltotale_pezzi", "Lmedia_ricetta" }.Select(c => Testo(f.UcStats, c)));
            // Later tests assert that only their own window is active, so every window opened here
            // must be closed.
            p.Su(f, f.frmClose);
        }

        [Fact]
        public void StatisticheVenditeCambiaTabellaConIPulsantiDeiGruppi()
        {
            p.Clic("tskStatVendite");
            p.Periodo("rdbMese", Marzo, Marzo);
            FrmTabStatUnic f = p.Finestra<FrmTabStatUnic>();
            string[] righe = p.Su(f, () =>
            {
                // Single throws if no button, or more than one, has that text.
                Button b = ((Control)Pannello.Campo(f, "pnl_lst_btn")).Controls.Cast<Button>().Single(x => x.Text == "Case produttrici");
                b.PerformClick();
                return ((DataGridView)Pannello.Campo(f, "currentDg")).Rows.Cast<DataGridViewRow>().Select(Riga).ToArray();
            });
            // The percentages and averages follow from the takings. ALFA's share is 20,00 of
            // 28,00, which is 71,43%, and its average is 20,00 / 4 = 5,00. The total average is
            // 28,00 / 5 = 5,60.
            Assert.Equal(new[] { "ALFA=4 20,00 71,43% 5,00 2", "BETA=1 8,00 28,57% 8,00 1", "Totale=5 28,00 100,00% 5,60 3" }, righe);
            // Every description and figure fits its column, so none is cut.
            Assert.Empty(p.Su(f, () =>
            {
                DataGridView dg = (DataGridView)Pannello.Campo(f, "currentDg");
                // Row header cells have ColumnIndex -1, so their width is compared with
                // RowHeadersWidth; every other visible cell is compared with its own column's
                // width. The cell padding is added to the measured text width before comparing.
                return dg.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>().Where(c => c.Visible).Concat(new[] { r.HeaderCell }))
                    .Where(c => TextRenderer.MeasureText((string)c.Value, c.InheritedStyle.Font).Width + c.InheritedStyle.Padding.Horizontal > (c.ColumnIndex < 0 ? dg.RowHeadersWidth : c.OwningColumn.Width))
                    .Select(c => c.Value).ToArray();
            }));
            p.Su(f, f.frmClose);
        }

        /// <summary>
        /// tskSSN passes a null option, so no period option is chosen before the default is
        /// accepted. In the purchase rows, 50,00 / 80,00 gives 62,50%, and the total average is
        /// 80,00 / 20 = 4,00.
        /// </summary>
        [Theory]
        [InlineData("tskStatAcquisti", "rdbAnno", "Statistiche acquisti - anno 2025", "Farmaci classe A=10 50,00 62,50% 5,00|Senza obbligo di prescrizione=10 30,00 37,50% 3,00|Totale=20 80,00 100,00% 4,00")]
        [InlineData("tskSSN", null, "Statistiche vendite SSN - mese di marzo 2025", "Farmaci classe A=1 8,00 100,00% 8,00 1|Totale=1 8,00 100,00% 8,00 1")]
        public void StatisticheAcquistiESSNMostranoLeLoroTabelle(string voce, string opzione, string titolo, string righe)
        {
            p.Clic(voce);
            p.Periodo(opzione, Marzo, Marzo);
            FrmTabStatUnic f = p.Finestra<FrmTabStatUnic>();
            Assert.Equal(titolo, p.Su(f, () => f.Text));
            // Joining the rows with "|" lets one InlineData string hold the whole table.
            Assert.Equal(righe, p.Su(f, () => string.Join("|", f.LTabelle[0].Grid.Rows.Cast<DataGridViewRow>().Select(Riga))));
            p.Su(f, f.frmClose);
        }

        /// <summary>
        /// Every analysis of the panel: the window it opens, its title and its first table's total.
        /// </summary>
        [Theory]
        [InlineData("tskStatGiulia", "Macroanalisi - mese di marzo 2025", "Totale=8,00 5,00 15,00 28,00 3 img")]
        [InlineData("tskCrossAnalysis", "Controllo magazzino - mese di marzo 2025", "Totale= 15 5 28,00  ")]
        [InlineData("tskVendFasceOrarie", "Vendite per fasce orarie - mese di marzo 2025", "Totale=3 5 28,00 9,33 100,00%")]
        [InlineData("tskTop100", "TOP 100 prodotti - mese di marzo 2025", "Totale=  5 28,00 100,00%  ")]
        [InlineData("tskComposizioneVendite", "Composizione delle vendite - mese di marzo 2025", "Totale=3 5 28,00 9,33 100,00%")]
        [InlineData("tskSS2007", "Studi di settore 2007 - mese di marzo 2025", "Totale=3 5 28,00 9,33 100,00%")]
        [InlineData("tskATCGM", "ATC e gruppi merceologici - mese di marzo 2025", "=Totale 5 28,00 100,00% 5,60 3 15")]
        [InlineData("tskCaseProduttrici", "Case produttrici - mese di marzo 2025", "Totale=5 28,00 100,00% 5,60 3 15")]
        [InlineData("tskCaseProduttriciGenerico", "Prodotti generici - mese di marzo 2025", "Totale=1 8,00 100,00% 8,00 1 5")]
        [InlineData("tskPosizioniLinea", "Posizioni linea - mese di marzo 2025", "Totale=5 28,00 100,00% 5,60 3 15")]
        [InlineData("tskCategorie", "Categorie - mese di marzo 2025", "Totale=5 28,00 100,00% 5,60 3 15")]
        [InlineData("tskVenditeAbbinate", "Vendite abbinate - mese di marzo 2025", "Totale= 1 3 15,00")]
        [InlineData("tskEEER", "Giacenze di magazzino - mese di marzo 2025", "Totale=  15  55,00 5 ")]
        [InlineData("btnSSImpostaPeriodo", "Studi di settore - mese di marzo 2025", "Totale=3 5 28,00 9,33 100,00%")]
        [InlineData("tskCategorieZentefenStat", "Analisi ZENTEFENStat - Categoria - dal 01/03/2025 al 30/04/2025", "Totale=28,00 15,00 43,00 8 img")]
        [InlineData("tskATCZentefenStat", "Analisi ZENTEFENStat - ATC - dal 01/03/2025 al 30/04/2025", "Totale=28,00 15,00 43,00 8 img")]
        [InlineData("tskGMZentefenStat", "Analisi ZENTEFENStat - Gruppo merceologico - dal 01/03/2025 al 30/04/2025", "Totale=28,00 15,00 43,00 8 img")]
        [InlineData("tskProdutZentefenStat", "Analisi ZENTEFENStat - Casa produttrice - dal 01/03/2025 al 30/04/2025", "Totale=28,00 15,00 43,00 8 img")]
        public void OgniAnalisiApreLaSuaFinestra(string voce, string titolo, string totale)
        {
            // The month options take March 1 to April 1, yet the titles still say March only. The
            // ZentefenStat entries instead report the full span from 01/03/2025 to 30/04/2025.
            p.Clic(voce);
            // The ZENTEFENStat analyses ask for months only, from March to April.
            p.Periodo(voce.EndsWith("ZentefenStat") ? null : "rdbMese", Marzo, new DateTime(2025, 4, 1));
            FrmStdStat f = p.Finestra<FrmStdStat>();
            // GetType is compared exactly, so a subclass of the expected window type would fail
            // this check.
            Assert.Equal(voce == "tskATCGM" ? typeof(FrmGraphMercStat) : typeof(FrmTabStatUnic), f.GetType());
            Assert.Equal(titolo, p.Su(f, () => f.Text));
            Tabelle t = (Tabelle)Pannello.Campo(f, "LTabelle");
            // The total is read from the last row of the first table.
            Assert.Equal(totale, p.Su(f, () => Riga(t[0].Grid.Rows.Cast<DataGridViewRow>().Last())));
            p.Su(f, f.frmClose);
        }

        /// <summary>Waits until the panel is done with the answered dialog d.</summary>
        private void Chiuso(FormGetPeriodo d)
        {
            // Polls every 50 ms and has no time limit, so the test hangs for as long as the dialog
            // stays visible.
            while (p.Su(p.fm, () => d.Visible))
                System.Threading.Thread.Sleep(50);
            p.Su(p.fm, () => { });
        }

        [Fact]
        public void LoStessoReportPerLoStessoPeriodoNonApreUnaSecondaFinestra()
        {
            p.Clic("tskCategorie");
            p.Periodo("rdbMese", Marzo, Marzo);
            FrmTabStatUnic f = p.Finestra<FrmTabStatUnic>();
            p.Clic("tskCategorie");
            // The second request for the same report still shows the period dialog, and the test
            // waits for it before answering.
            FormGetPeriodo d = p.Attendi<FormGetPeriodo>(x => x.Visible);
            p.Periodo("rdbMese", Marzo, Marzo);
            Chiuso(d);
            // Answering that dialog must not add a window: the first one stays the only active
            // form.
            Assert.Single(p.fm.frmList.ListActFrm());
            // The panel released the connection: the next report opens.
            p.Clic("tskCaseProduttrici");
            p.Periodo("rdbMese", Marzo, Marzo);
            // The filter skips f, which is still open, so g is the newly opened window.
            FrmTabStatUnic g = p.Finestra<FrmTabStatUnic>(x => x != f);
            p.Su(f, f.frmClose);
            p.Su(g, g.frmClose);
        }

        [Fact]
        public void AnnullaNonApreNullaELasciaIlPannelloLibero()
        {
            p.Clic("tskStatVenditeImpostaPeriodo");
            FormGetPeriodo d = p.Attendi<FormGetPeriodo>(x => x.Visible);
            // Pressing the cancel button answers the dialog without opening any report.
            p.Su(d, () => ((Button)Pannello.Campo(d, "btnAnnulla")).PerformClick());
            Chiuso(d);
            p.Clic("tskCategorie");
            p.Periodo("rdbMese", Marzo, Marzo);
            FrmStdStat f = p.Finestra<FrmStdStat>();
            // Only the report opened after the cancel is listed, so cancelling left nothing
            // behind.
            Assert.Equal(new Form[] { f }, p.fm.frmList.ListActFrm());
            p.Su(f, f.frmClose);
        }

        [Fact]
        public void UnPeriodoSenzaDatiLoDiceEChiudeLaFinestra()
        {
            p.Clic("tskCategorie");
            // The test data covers only March and April, so January yields the no-data message
            // instead of a window.
            p.Periodo("rdbMese", new DateTime(2025, 1, 1), new DateTime(2025, 1, 1));
            Form m = p.Attendi<Form>(x => x.Text == "Dati non presenti");
            string testo = (string)Pannello.Campo(m, "msgbox_text");
            // The box is closed before the assertion, so a failed check does not leave it open for
            // the following tests.
            p.Su(m, m.Close);
            Assert.Equal("Dati non presenti per il periodo \"Categorie - mese di gennaio 2025\"", testo);
            p.Clic("tskCategorie");
            p.Periodo("rdbMese", Marzo, Marzo);
            FrmStdStat f = p.Finestra<FrmStdStat>();
            Assert.Equal(new Form[] { f }, p.fm.frmList.ListActFrm());
            p.Su(f, f.frmClose);
        }
    }

    /// <summary>
    /// Vendite in Tempo Reale on a data set with sales of today and of yesterday.
    /// </summary>
    public class TempoRealeTests : IClassFixture<TempoRealeTests.Oggi>
    {
        public class Oggi : Pannello
        {
            /// <summary>
            /// Crea runs inside the base-constructor call, where only static members are reachable.
            /// It stores the path here so that Dispose can delete it. With two instances, the field
            /// would hold only the last folder created.
            /// </summary>
            private static string cartella;

            public Oggi() : base(Crea())
            {
            }

            private static string Crea()
            {
                cartella = Path.Combine(Path.GetTempPath(), "lordelor-oggi-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(cartella);
                // Today has two receipts, 10.00 and 8.00, which the real-time test expects as "2"
                // and "12,00". Yesterday's 5.00 sale must be left out of those figures.
                string oggi = DateTime.Today.ToString("yyyyMMdd"), ieri = DateTime.Today.AddDays(-1).ToString("yyyyMMdd");
                File.WriteAllText(Path.Combine(cartella, "prodotti.csv"), "codice;descrizione;atc;produttore;categoria;gruppo;posizione;generico;giacenza\n"
                    + "000000001;UNO;N02BE01;ALFA;SOP;Analgesici;Banco;N;10\n000000002;DUE;A02BC02;BETA;A;Gastrointestinali;Cassetti;S;5\n");
                File.WriteAllText(Path.Combine(cartella, "vendite.csv"), "scontrino;data;ora;codice;pezzi;valore;pagamento;ssn;sconto\n"
                    + "1;" + oggi + ";0900;000000001;2;10.00;C;N;0.00\n2;" + oggi + ";0930;000000002;1;8.00;P;S;0.00\n3;" + ieri + ";1000;000000001;1;5.00;C;N;0.00\n");
                // Only the header row is written, so there are no purchases.
                File.WriteAllText(Path.Combine(cartella, "acquisti.csv"), "data;codice;pezzi;valore\n");
                return cartella;
            }

            public override void Dispose()
            {
                base.Dispose();
                // Passing true deletes the folder together with the CSV files written into it.
                Directory.Delete(cartella, true);
            }
        }

        private readonly Pannello p;

        public TempoRealeTests(Oggi p)
        {
            this.p = p;
        }

        private string Attendi(FrmStat f, string campo, string valore)
        {
            TextBox t = (TextBox)Pannello.Campo(f.UcStats, campo);
            string testo = null;
            // The condition is checked before the first read, and testo starts as null, so the
            // text is always read at least once. Polling stops when the value matches or after 5
            // seconds, whichever comes first.
            for (DateTime fine = DateTime.Now.AddSeconds(5); testo != valore && DateTime.Now < fine; System.Threading.Thread.Sleep(100))
                testo = p.Su(t, () => t.Text);
            // The last text read is returned, so on a timeout the assertion reports the actual
            // value rather than a bare failure.
            return testo;
        }

        [Fact]
        public void TempoRealeMostraEAggiornaLeVenditeDiOggi()
        {
            p.Clic("tskStatTempoReale");
            FrmStat f = p.Finestra<FrmStat>();
            Assert.Equal("2", Attendi(f, "Ltotale_numero_vendite", "2"));
            Assert.Equal("12,00", Attendi(f, "Lincasso_totale", "12,00"));
            Assert.Equal("Statistiche Vendita - Giornaliero - Tempo Reale", p.Su(f, () => f.Text));
            // The next refresh writes the figures again.
            TextBox t = (TextBox)Pannello.Campo(f.UcStats, "Ltotale_numero_vendite");
            // Clearing the field means the following wait passes only if the window writes the
            // figure again.
            p.Su(t, () => t.Text = "");
            Assert.Equal("2", Attendi(f, "Ltotale_numero_vendite", "2"));
            p.Su(f, f.frmClose);
        }
    }
}
