/*
 * Drives the report windows of the panel shared by the class fixture through their buttons,
 * dialogs, grids, charts, print preview and printer, and checks what they show against the March
 * and April 2025 test data. Apri, Cambia and Confronta press a button, answer the period or
 * comparison dialog through the panel, and return the window that was not open before. Premi posts
 * clicks, so a modal dialog the click opens does not block the test thread. Reads of controls go
 * through p.Su, Aspetta polls a condition for up to 20 seconds, and Dispose closes every window
 * after each test, so the next test starts with none open.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZedGraph;

namespace LordeLor.Tests
{
    /// <summary>
    /// The tools of the report windows on the test data: March 2025 sells SOP 3 pieces
    /// (15,00), A 1 (8,00) and PAR 1 (5,00), by ALFA 4 pieces (20,00) and BETA 1 (8,00); April
    /// sells PAR 3 pieces (15,00), by ALFA.
    /// </summary>
    public class StrumentiTests : IClassFixture<Pannello>, IDisposable
    {
        /// <summary>
        /// First days of the months; the month's end is taken as AddMonths(1).AddDays(-1), so 1
        /// April 2025 becomes 1 May, then 30 April.
        /// </summary>
        static readonly DateTime MARZO = new DateTime(2025, 3, 1), APRILE = new DateTime(2025, 4, 1);
        private readonly Pannello p;

        public StrumentiTests(Pannello p)
        {
            this.p = p;
        }

        public void Dispose()
        {
            // xUnit builds a new instance for each test but shares the Pannello, so windows left
            // open would be picked up by the next test's Finestra or window-list checks; this
            // waits until the list of active windows is empty.
            p.Clic("tskChiudiTutteFinestre");
            Aspetta(() => !p.fm.frmList.ListActFrm().Any());
        }

        /// <summary>
        /// The new-window button keeps March open beside April, while the plain button replaces the
        /// window it was pressed in. April turns into the year from March: 5+3 = 8 pieces,
        /// 28,00+15,00 = 43,00, 43/8 = 5,38 average price, 4 receipts. April then leaves the window
        /// list.
        /// </summary>
        [Fact]
        public void CambiaPeriodoRimandaLaRichiestaInUnaNuovaFinestraONellaStessa()
        {
            FrmTabStatUnic marzo = Apri("tskStatVendite", MARZO);
            FrmTabStatUnic aprile = Cambia(marzo, "btnCambiaPeriodoNuovaF", "rdbMese", APRILE, APRILE.AddMonths(1).AddDays(-1));
            // April holds only PAR: 3 pieces for 15,00, the whole value, 15,00/3 = 5,00 each, one
            // receipt.
            Assert.Equal(new[] { "Parafarmaco=3 15,00 100,00% 5,00 1", "Totale=3 15,00 100,00% 5,00 1" }, Righe(aprile));
            Assert.True(p.Su(marzo, () => marzo.Visible));

            FrmTabStatUnic anno = Cambia(aprile, "btnCambiaPeriodo", "rdbAnno", MARZO, MARZO);
            Assert.Equal("Totale=8 43,00 100,00% 5,38 4", Righe(anno).Last());
            Aspetta(() => !p.fm.frmList.ListActFrm().Contains(aprile));
        }

        /// <summary>
        /// April against March: 3 pieces against 5 is -40,00%, and 15,00 against 28,00 is -46,43%.
        /// PAR's share moves from 5/28 = 17,86% to 100%, which is 82,14 points. Differenza valori
        /// then shows plain differences, such as 5,00 - 5,60 = -0,60 for the average price.
        /// </summary>
        [Fact]
        public void IlConfrontoMostraLeDifferenzeRispettoAlPeriodoPrecedente()
        {
            FrmTabStatUnic marzo = Apri("tskStatVendite", MARZO);
            FrmTabStatUnic aprile = Cambia(marzo, "btnCambiaPeriodoNuovaF", "rdbMese", APRILE, APRILE.AddMonths(1).AddDays(-1));
            FrmTabConfrontoUnic c = Confronta<FrmTabConfrontoUnic>(marzo, aprile.Text);
            Assert.Equal("Confronto - Statistiche vendite - mese di aprile 2025 rispetto al mese di marzo 2025", p.Su(c, () => c.Text));
            // Diff. % of pieces, value, share points, average price, receipts; rows of one period: "-".
            Assert.Equal(new[] { "Senza obbligo di prescrizione=- - -53,57% - -", "Farmaci classe A=- - -28,57% - -",
                "Parafarmaco=200,00% 200,00% 82,14% 0,00% 0,00%", "Totale=-40,00% -46,43% 0,00% -10,71% -66,67%" }, Righe(c));
            Pulsante(c, "lstButton", "Differenza valori");
            Assert.Equal("Totale=-2 -13,00 0,00% -0,60 -2", Righe(c).Last());

            // Picking the same window again brings the comparison forward, and leaves the
            // connection to whoever takes it as the dialog closes (as the window list does).
            Premi(marzo, "btnConfronto");
            FrmConfronto d = p.Attendi<FrmConfronto>(x => x.Visible);
            // The connection's semaphore is read from its field; a CurrentCount of 1 means nobody
            // holds the connection.
            SemaphoreSlim blocco = (SemaphoreSlim)Pannello.Campo(p.cn, "blocco");
            bool presa = false;
            p.Su(d, () =>
            {
                // As the dialog closes, the handler takes the connection as another holder would,
                // and flags that it has it.
                d.FormClosing += (s, e) => { p.cn.AcqLock(); presa = true; };
                ((ListBox)Pannello.Campo(d, "lstAll")).SelectedItem = aprile.Text;
                Premi(d, "btnOk");
            });
            Aspetta(() => presa);
            // SpinUntil returns false if the count stays at 0 for 2 seconds, and the assertion
            // requires exactly that: nothing frees the connection the handler took. The lock is
            // released before the assertion, so a failure does not leave the shared connection
            // held.
            bool rilasciata = SpinWait.SpinUntil(() => blocco.CurrentCount == 1, 2000);
            p.cn.RlsLock();
            Assert.False(rilasciata, "La connessione presa da altri e' stata rilasciata");
            Aspetta(() => blocco.CurrentCount == 1);
            // Picking the April entry again does not open a second comparison window.
            Assert.Single(p.fm.frmList.ListActFrm().OfType<FrmTabConfrontoUnic>());

            // Tables sorted by the user keep each row paired with its own: the year and March by
            // value, with the totals first.
            FrmTabStatUnic anno = Cambia(marzo, "btnCambiaPeriodoNuovaF", "rdbAnno", MARZO, MARZO);
            // Each window is sorted by a left click at the middle of the header of column 2, at
            // half the header height, made on the window's thread through p.Su.
            foreach (FrmTabStatUnic w in new[] { anno, marzo })
                p.Su(w, () =>
                {
                    DataGridView dg = w.LTabelle[0].Grid;
                    System.Drawing.Rectangle r = dg.GetColumnDisplayRectangle(2, false);
                    ClicGriglia(dg, MouseButtons.Left, r.X + r.Width / 2, dg.ColumnHeadersHeight / 2);
                });
            FrmTabConfrontoUnic ca = Confronta<FrmTabConfrontoUnic>(anno, marzo.Text);
            // Only the names are compared for the rows whose figures depend on the sort. For class
            // A, one piece for 8,00 in both periods, the share goes from 8/43 = 18,60% of the year
            // to 28,57% of March, 9,97 points.
            Assert.Equal(new[] { "Totale=", "Parafarmaco=", "Senza obbligo di prescrizione=", "Farmaci classe A=0,00% 0,00% 9,97% 0,00% 0,00%" },
                Righe(ca).Select(x => x.StartsWith("Farmaci") ? x : x.Split('=')[0] + "="));
            // Incidence: the total's change in percent, the other rows' change on the spread of the column.
            Pulsante(ca, "lstButton", "Incidenza");
            // Totale: 5 pieces against 8 is -37,50%, 28,00 against 43,00 is -34,88%, and 3
            // receipts against 4 is -25,00%.
            Assert.Equal(new[] { "Totale=-37,50% -34,88% 0,00% 4,09% -25,00%", "Parafarmaco=-100,00% -100,00% -28,65% 0,00% -100,00%" },
                Righe(ca).Take(2));
            // Its chart leaves out the total, wherever the sort has put it.
            Premi(ca, "btnGrafico");
            // The labels follow the sorted rows without Totale. The year's values come first, PAR
            // 5+15 = 20, SOP 15 and A 8, then March's 5, 15 and 8.
            Assert.Equal("PAR SOP A | 20 15 8 | 5 15 8", Punti(p.Finestra<FormGraficoConfronto>()));
        }

        /// <summary>
        /// Opens April from the settings task, then compares it with a period that is not open yet:
        /// the extra entry of FrmConfronto asks for March through the period dialog.
        /// </summary>
        [Fact]
        public void UnConfrontoConUnAltroPeriodoLoApreEPoiConfronta()
        {
            p.Clic("btnStatImposta");
            p.Periodo("rdbMese", APRILE, APRILE.AddMonths(1).AddDays(-1));
            FrmStat aprile = p.Finestra<FrmStat>();
            FrmStatConfronto c = Confronta<FrmStatConfronto>(aprile, " << Seleziona periodo... >>", MARZO);
            // Receipts 3 -> 1, pieces 5 -> 3.
            Assert.Equal("-66,67 %", p.Su(c, () => ((TextBox)Pannello.Campo(c.UcStats, "Ltotale_numero_vendite")).Text));
            Assert.Equal("-40,00 %", p.Su(c, () => ((TextBox)Pannello.Campo(c.UcStats, "Ltotale_pezzi")).Text));
        }

        /// <summary>
        /// January 2025 has no sales, so the two message boxes come in this order, no comparison
        /// opens, and March stays as the only active window.
        /// </summary>
        [Fact]
        public void UnConfrontoConUnPeriodoSenzaDatiLoDiceESiChiude()
        {
            FrmTabStatUnic marzo = Apri("tskStatVendite", MARZO);
            Premi(marzo, "btnConfronto");
            FrmConfronto d = p.Attendi<FrmConfronto>(x => x.Visible);
            p.Su(d, () => Premi(d, "btnOk"));
            // The comparison's OK button leads to the period dialog, answered here with January.
            p.Periodo("rdbMese", new DateTime(2025, 1, 1), new DateTime(2025, 1, 31));
            Assert.Equal("Dati non presenti", Messaggio());
            Assert.Equal("Errore di impostazione date", Messaggio());
            Aspetta(() => p.fm.frmList.ListActFrm().SequenceEqual(new[] { marzo }));
        }

        /// <summary>
        /// The first click is answered with Annulla. The test then holds the connection itself
        /// before the second click, so the panel, after its dialog is cancelled, has to wait for
        /// the connection.
        /// </summary>
        [Fact]
        public void IlPannelloRispondeMentreAttendeLaConnessione()
        {
            // After a dialog of its own the panel waits for the connection that another holder
            // keeps while it asks the panel something, as the window list does.
            p.Clic("tskStatVendite");
            Annulla();
            p.cn.AcqLock();
            p.Clic("tskStatVendite");
            // Gives the second click time to bring up its dialog before the panel is probed.
            Thread.Sleep(500);
            // An empty action posted with BeginInvoke runs only if the panel's thread is still
            // processing messages, so WaitOne returning true within 5 seconds shows the panel
            // answers.
            bool risponde = p.fm.BeginInvoke((Action)(() => { })).AsyncWaitHandle.WaitOne(5000);
            // Released before the assertion, so a failure does not leave the shared connection
            // held for later tests.
            p.cn.RlsLock();
            Annulla();
            Assert.True(risponde);
        }

        /// <summary>
        /// Presses Annulla in the visible period dialog, then waits until no FormGetPeriodo is
        /// visible, reading Application.OpenForms on the main window's thread.
        /// </summary>
        private void Annulla()
        {
            Premi(p.Attendi<ZENTEFEN.WIN.FormGetPeriodo>(x => x.Visible), "btnAnnulla");
            Aspetta(() => !p.Su(p.fm, () => Application.OpenForms.OfType<ZENTEFEN.WIN.FormGetPeriodo>().Any(x => x.Visible)));
        }

        /// <summary>
        /// The ATC tables compare like the categories. The chart labels the three rows N, A and -,
        /// and draws March's values 15, 8 and 5, then April's, where only the last row sold (15).
        /// </summary>
        [Fact]
        public void IlConfrontoDelleTabelleMerceologicheEIlSuoGrafico()
        {
            FrmGraphMercStat marzo = Apri<FrmGraphMercStat>("tskATCGM", MARZO);
            FrmGraphMercStat aprile = Cambia(marzo, "btnCambiaPeriodoNuovaF", "rdbMese", APRILE, APRILE.AddMonths(1).AddDays(-1));
            FrmTabConfrontoMerc c = Confronta<FrmTabConfrontoMerc>(aprile, marzo.Text);
            // As by category, with the stock last.
            Assert.Equal(new[] { "N - Sistema nervoso=- - -53,57% - - -", "A - Apparato gastrointestinale e metabolismo=- - -28,57% - - -",
                "Senza codice ATC=200,00% 200,00% 82,14% 0,00% 0,00% 0,00%", "Totale=-40,00% -46,43% 0,00% -10,71% -66,67% -100,00%" },
                p.Su(c, () => Righe((DataGridView)c.TbcMain.SelectedTab.Controls[0])));
            Premi(c, "btnGrafico");
            FormGraficoConfronto g = p.Finestra<FormGraficoConfronto>();
            Assert.Equal("N A - | 15 8 5 | 0 0 15", Punti(g));
        }

        /// <summary>
        /// The chart first draws Valore (15, 8, 5), then Pezzi after its button (3, 1, 1). Index 1
        /// of the chart type combo turns the curves into pie slices with the same values.
        /// </summary>
        [Fact]
        public void IlGraficoDisegnaLaColonnaSceltaNelTipoScelto()
        {
            FrmTabStatUnic marzo = Apri("tskStatVendite", MARZO);
            Premi(marzo, "btnGrafico");
            FormGrafico g = p.Finestra<FormGrafico>();
            Assert.Equal("Senza obbligo di prescrizione Farmaci classe A Parafarmaco | 15 8 5", Punti(g));
            Pulsante(g, "lstButton", "Pezzi");
            Assert.Equal("Senza obbligo di prescrizione Farmaci classe A Parafarmaco | 3 1 1", Punti(g));
            p.Su(g, () => ((ComboBox)Pannello.Campo(g, "combo_tipo_grafico")).SelectedIndex = 1);
            Assert.Equal(new[] { 3.0, 1, 1 }, p.Su(g, () => Grafico(g).CurveList.Cast<PieItem>().Select(x => x.Value).ToArray()));
        }

        [Fact]
        public void IlGraficoDelConfrontoPrendeLeTabelleDelPulsanteScelto()
        {
            FrmTabStatUnic marzo = Apri("tskStatVendite", MARZO);
            FrmTabStatUnic aprile = Cambia(marzo, "btnCambiaPeriodoNuovaF", "rdbMese", APRILE, APRILE.AddMonths(1).AddDays(-1));
            FrmTabConfrontoUnic c = Confronta<FrmTabConfrontoUnic>(aprile, marzo.Text);
            // list_chk_tab picks the table the chart uses: Case produttrici gives ALFA and BETA
            // instead of the categories.
            Pulsante(c, "list_chk_tab", "Case produttrici");
            Premi(c, "btnGrafico");
            FormGraficoConfronto g = p.Finestra<FormGraficoConfronto>();
            // Value of ALFA and BETA in March, then in April.
            Assert.Equal("ALFA BETA | 20 8 | 15 0", Punti(g));
        }

        /// <summary>
        /// The CSV holds two header rows, then the table's rows as quoted values separated by
        /// semicolons. Totale sits at index 5, after SOP, A and PAR: 5 pieces, 28,00, 28,00/5 =
        /// 5,60 and 3 receipts.
        /// </summary>
        [Fact]
        public void EsportaCSVScriveLeTabelleNelFileScelto()
        {
            FrmTabStatUnic marzo = Apri("tskStatVendite", MARZO);
            // A unique name in the temporary folder keeps runs apart; the file is deleted once
            // read.
            string file = Path.Combine(Path.GetTempPath(), "strumenti-" + Guid.NewGuid() + ".csv");
            Premi(marzo, "btnCSV");
            // The Save As dialog is found by its caption. Its file name box is taken as the combo
            // box whose text is still empty, and Save confirms it.
            Form d = p.Attendi<Form>(x => x.Visible && x.Text == "Save As");
            p.Su(d, () =>
            {
                Tutti(d).OfType<ComboBox>().First(x => x.Text == "").Text = file;
                Tutti(d).OfType<Button>().First(x => x.Text == "Save").PerformClick();
            });
            // The file existing is not enough: the window is also waited on until it is enabled
            // again before the file is read.
            Aspetta(() => File.Exists(file) && p.Su(marzo, () => marzo.Enabled));
            string[] righe = File.ReadAllLines(file);
            File.Delete(file);
            Assert.Equal(new[] { "\"GC\";\"Categorie\";\"Categorie\";\"Categorie\";\"Categorie\";\"Categorie\";",
                "\"\";\"Pezzi\";\"Valore\";\"% Valore\";\"Prezzo medio\";\"Scontrini\"",
                "\"Senza obbligo di prescrizione\";\"3\";\"15,00\";\"53,57%\";\"5,00\";\"2\";" }, righe.Take(3));
            Assert.Equal("\"Totale\";\"5\";\"28,00\";\"100,00%\";\"5,60\";\"3\";", righe[5]);
        }

        /// <summary>
        /// The preview must reach its one page before the orientation buttons are pressed. Foglio
        /// measures the white sheet in a picture of the preview.
        /// </summary>
        [Fact]
        public void StampaMostraLePagineEStampaSullaStampante()
        {
            FrmTabStatUnic marzo = Apri("tskStatVendite", MARZO);
            Premi(marzo, "btnPrint");
            FormPrintPreview a = p.Attendi<FormPrintPreview>(x => x.Visible);
            Aspetta(() => (int)Pannello.Campo(a, "noOfPages") == 1);
            // Each orientation shows its page: a sheet wider than tall, then taller than wide.
            p.Su(a, () => ((Button)Pannello.Campo(a, "btnOrizzontale")).PerformClick());
            System.Drawing.Rectangle foglio = Foglio(a);
            Assert.True(foglio.Width > foglio.Height, "Orizzontale: " + foglio);
            p.Su(a, () => ((Button)Pannello.Campo(a, "btnVerticale")).PerformClick());
            foglio = Foglio(a);
            Assert.True(foglio.Width < foglio.Height, "Verticale: " + foglio);
            // Print jobs are counted before printing, so the new job shows as a higher count.
            int lavori = Lavori();
            Premi(a, "btnStampaStampa");
            Form d = p.Attendi<Form>(x => x.Visible && x.Text == "Print");
            p.Su(d, () => Tutti(d).OfType<Button>().First(x => x.Text == "OK").PerformClick());
            // The preview closes once OK is pressed in the print dialog.
            Aspetta(() => !p.Su(marzo, () => a.Visible));
            Aspetta(() => Lavori() > lavori);
        }

        /// <summary>
        /// The Riepilogo page shows the figures under its title, not the title alone.
        /// </summary>
        [Fact]
        public void LaStampaDelRiepilogoMostraLeCifre()
        {
            // Opens the FrmStat summary window for March through tskStatVenditeImpostaPeriodo.
            FrmStat f = Apri<FrmStat>("tskStatVenditeImpostaPeriodo", MARZO);
            Premi(f, "btnPrint");
            FormPrintPreview a = p.Attendi<FormPrintPreview>(x => x.Visible);
            Aspetta(() => (int)Pannello.Campo(a, "noOfPages") == 1);
            using (System.Drawing.Bitmap b = Anteprima(a))
            {
                System.Drawing.Rectangle foglio = Foglio(b);
                // The middle third of the sheet's height. For a sheet 300 pixels tall starting at
                // Y 20, it covers Y 120 to 219.
                System.Drawing.Rectangle cifre = new System.Drawing.Rectangle(foglio.X, foglio.Y + foglio.Height / 3, foglio.Width, foglio.Height / 3);
                Assert.True(Scuri(b, cifre) > 20, "Nessuna cifra sotto il titolo");
            }
            p.Su(a, () => a.Close());
        }

        /// <summary>
        /// A printed row is as tall as its tallest cell: here the Andamento chart, not the first
        /// column's text.
        /// </summary>
        [Fact]
        public void LaStampaDaAOgniRigaLAltezzaDellaSuaCellaPiuAlta()
        {
            p.Clic("tskCategorieZentefenStat");
            // The categories table over 1 March to 1 April, with no period type passed; its
            // Andamento cells hold bitmaps.
            p.Periodo(null, MARZO, APRILE);
            FrmTabStatUnic f = p.Finestra<FrmTabStatUnic>();
            Premi(f, "btnPrint");
            FormPrintPreview a = p.Attendi<FormPrintPreview>(x => x.Visible);
            Aspetta(() => (int)Pannello.Campo(a, "noOfPages") == 1);
            // rowsHeight of the window's printer gives the printed height of each row by row
            // index.
            List<float> altezze = (List<float>)Pannello.Campo(Pannello.Campo(f, "dataGridViewPrinter"), "rowsHeight");
            // Collects every visible bitmap cell whose row prints less than 10 pixels taller than
            // the image, such as a 40-pixel chart in a 45-pixel row; the list has to stay empty.
            string[] basse = p.Su(f, () => f.LTabelle[0].Grid.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>()
                .Where(c => c.Visible && c.Value is System.Drawing.Bitmap && altezze[r.Index] < ((System.Drawing.Bitmap)c.Value).Height + 10)
                .Select(c => r.HeaderCell.Value + ": " + altezze[r.Index])).ToArray());
            p.Su(a, () => a.Close());
            Assert.Empty(basse);
        }

        /// <summary>
        /// Typing into the search box selects a match at once. Trova moves to the next match, and
        /// the status label reports a restart or a miss.
        /// </summary>
        [Fact]
        public void CercaSelezionaIlTestoTrovatoODiceCheNonCE()
        {
            FrmTabStatUnic marzo = Apri("tskStatVendite", MARZO);
            DataGridView dg = marzo.LTabelle[0].Grid;
            TextBox cerca = (TextBox)Pannello.Campo(marzo, "txtCerca");
            ToolStripStatusLabel stato = (ToolStripStatusLabel)Pannello.Campo(marzo, "lblCercaStatus");
            p.Su(marzo, () => cerca.Text = "classe");
            Assert.Equal(new object[] { "Farmaci classe A" }, p.Su(marzo, () => dg.SelectedRows.Cast<DataGridViewRow>().Select(r => r.HeaderCell.Value).ToArray()));
            // A row's name is found once, not once per column: Trova starts over.
            Button trova = (Button)Pannello.Campo(marzo, "btnCerca");
            p.Su(marzo, () => trova.PerformClick());
            Assert.Equal("Raggiunta la fine della tabella, ricomincio dall'inizio", p.Su(marzo, () => stato.Text));
            // Hidden columns (the key, the row order) are not searched: after Pezzi, % Valore and Scontrini it starts over.
            p.Su(marzo, () => cerca.Text = "3");
            // Each press of Trova selects the next matching cell, read back as header and value.
            Assert.Equal(new[] { "% Valore:53,57%", "Scontrini:3", "Pezzi:3" }, p.Su(marzo, () => Enumerable.Range(0, 3).Select(i =>
            {
                trova.PerformClick();
                return string.Join(",", dg.SelectedCells.Cast<DataGridViewCell>().Select(x => x.OwningColumn.HeaderText + ":" + x.Value));
            }).ToArray()));
            p.Su(marzo, () => cerca.Text = "28,57");
            Assert.Equal(new object[] { "28,57%" }, p.Su(marzo, () => dg.SelectedCells.Cast<DataGridViewCell>().Select(x => x.Value).ToArray()));
            p.Su(marzo, () => cerca.Text = "zzz");
            Assert.Equal("Testo non trovato", p.Su(marzo, () => stato.Text));
        }

        /// <summary>
        /// Three clicks on the same header cycle the sort: value descending (15, 8, 5), then
        /// ascending, then the order read, with Totale shown again.
        /// </summary>
        [Fact]
        public void LOrdinamentoATreStatiELaSommaDelleRigheScelte()
        {
            FrmTabStatUnic marzo = Apri("tskStatVendite", MARZO);
            DataGridView dg = marzo.LTabelle[0].Grid;
            string[] ordini = p.Su(marzo, () => Enumerable.Range(0, 3).Select(i =>
            {
                System.Drawing.Rectangle r = dg.GetColumnDisplayRectangle(2, false);
                ClicGriglia(dg, MouseButtons.Left, r.X + r.Width / 2, dg.ColumnHeadersHeight / 2);
                return string.Join(",", Righe(dg).Select(x => x.Split('=')[0].Substring(0, 3)));
            }).ToArray());
            // Value: descending, ascending, then the order read, the total hidden while sorted.
            Assert.Equal(new[] { "Sen,Far,Par", "Par,Far,Sen", "Sen,Far,Par,Tot" }, ordini);

            // With SOP and A selected, the status label sums each column: pieces 3+1 = 4, value
            // 15+8 = 23, shares 53,57+28,57 = 82,14, average prices 5+8 = 13, receipts 2+1 = 3.
            p.Su(marzo, () => { dg.ClearSelection(); dg.Rows[0].Selected = true; dg.Rows[1].Selected = true; });
            Assert.Equal("Pezzi: 4,00   Valore: 23,00   % Valore: 82,14   Prezzo medio: 13,00   Scontrini: 3,00",
                p.Su(marzo, () => ((ToolStripStatusLabel)Pannello.Campo(marzo, "lblSomme")).Text.Trim()));
        }

        /// <summary>
        /// The tskStatGiulia window has one column per category for the chosen measure, and the
        /// measure button changes the bracketed name. The header menu of Scontrini hides the column
        /// with its first item and shows it again with its second.
        /// </summary>
        [Fact]
        public void IPulsantiEIlMenuDelleColonneCambianoLaTabella()
        {
            FrmTabStatUnic m = Apri("tskStatGiulia", MARZO);
            DataGridView dg = m.LTabelle[0].Grid;
            // Visible headers joined with commas, with line breaks removed so each name compares
            // on one line.
            Func<string> colonne = () => p.Su(m, () => string.Join(",", dg.Columns.Cast<DataGridViewColumn>().Where(x => x.Visible).Select(x => x.HeaderText.Replace("\n", ""))));
            Assert.Equal("Farmaci classe A[Valore],Parafarmaco[Valore],Senza obbligo di prescrizione[Valore],Totale valore,Scontrini,Andamento", colonne());
            Pulsante(m, "lstButton", "Pezzi");
            Assert.Equal("Farmaci classe A[Pezzi],Parafarmaco[Pezzi],Senza obbligo di prescrizione[Pezzi],Totale valore,Scontrini,Andamento", colonne());
            DataGridViewColumn scontrini = p.Su(m, () => dg.Columns.Cast<DataGridViewColumn>().First(x => x.HeaderText == "Scontrini"));
            // The menu is read before the right click, then checked to be visible after it.
            ContextMenuStrip menu = p.Su(m, () => scontrini.HeaderCell.ContextMenuStrip);
            p.Su(m, () =>
            {
                System.Drawing.Rectangle r = dg.GetColumnDisplayRectangle(scontrini.Index, false);
                ClicGriglia(dg, MouseButtons.Right, r.X + r.Width / 2, dg.ColumnHeadersHeight / 2);
            });
            Assert.True(p.Su(m, () => menu.Visible), "Il menu della colonna non si apre");
            p.Su(m, () => menu.Items[0].PerformClick());
            Assert.DoesNotContain("Scontrini", colonne());
            p.Su(m, () => menu.Items[1].PerformClick());
            Assert.Contains("Scontrini", colonne());
        }

        [Fact]
        public void UnCollegamentoApreIlDettaglio()
        {
            FrmTabStatUnic marzo = Apri("tskStatVendite", MARZO);
            DataGridView dg = marzo.LTabelle[0].Grid;
            // OnCellClick is protected, so reflection calls it directly. Column 1 of row 0 is a
            // cell of the SOP row, and the title shows that its detail opens.
            MethodInfo clic = typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic);
            p.Su(marzo, () => clic.Invoke(dg, new object[] { new DataGridViewCellEventArgs(1, 0) }));
            FrmTabStatUnic d = p.Finestra<FrmTabStatUnic>(x => x != marzo);
            Assert.Equal("Dettaglio categoria Senza obbligo di prescrizione - mese di marzo 2025", p.Su(d, () => d.Text));
            Assert.Equal("PRODOTTO UNO=ALFA 3 15,00 100,00% 2 10", Righe(d)[0]);

            // A row's name is a link too: the grid gets the click as a user makes it.
            p.Su(marzo, () =>
            {
                System.Drawing.Rectangle r = dg.GetRowDisplayRectangle(1, false);
                // A left click at half the row-header width, in the middle of row 1, lands on the
                // Farmaci classe A name.
                ClicGriglia(dg, MouseButtons.Left, dg.RowHeadersWidth / 2, r.Y + r.Height / 2);
            });
            FrmTabStatUnic a = p.Finestra<FrmTabStatUnic>(x => x != marzo && x != d);
            Assert.Equal("Dettaglio categoria Farmaci classe A - mese di marzo 2025", p.Su(a, () => a.Text));
        }

        /// <summary>A click at (x, y) of the grid, as the grid gets a user's click; on its thread.</summary>
        private static void ClicGriglia(DataGridView dg, MouseButtons tasto, int x, int y)
        {
            // OnMouseClick is protected, so reflection raises it with one click and no wheel
            // delta.
            typeof(DataGridView).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(dg, new object[] { new MouseEventArgs(tasto, 1, x, y, 0) });
        }

        private FrmTabStatUnic Apri(string voce, DateTime mese)
        {
            return Apri<FrmTabStatUnic>(voce, mese);
        }

        private T Apri<T>(string voce, DateTime mese) where T : FrmStdStat
        {
            p.Clic(voce);
            p.Periodo("rdbMese", mese, mese.AddMonths(1).AddDays(-1));
            return p.Finestra<T>();
        }

        /// <summary>Presses a period button of w, answers the dialog and returns the new window.</summary>
        private T Cambia<T>(T w, string pulsante, string tipo, DateTime da, DateTime a) where T : FrmStdStat
        {
            // Snapshot of the active windows before the press; the window returned is one that is
            // not in it.
            Form[] prima = p.fm.frmList.ListActFrm().ToArray();
            Premi(w, pulsante);
            p.Periodo(tipo, da, a);
            return p.Finestra<T>(x => !prima.Contains(x));
        }

        /// <summary>
        /// Presses Confronto in w, picks the entry in FrmConfronto (and the month of another period)
        /// and waits for the comparison.
        /// </summary>
        private T Confronta<T>(FrmStdStat w, string voce, DateTime? altro = null) where T : Form
        {
            Form[] prima = p.fm.frmList.ListActFrm().ToArray();
            Premi(w, "btnConfronto");
            FrmConfronto d = p.Attendi<FrmConfronto>(x => x.Visible);
            p.Su(d, () =>
            {
                ((ListBox)Pannello.Campo(d, "lstAll")).SelectedItem = voce;
                Premi(d, "btnOk");
            });
            // Only the entry for another period opens the period dialog, answered with the month
            // of altro.
            if (altro != null)
                p.Periodo("rdbMese", altro.Value, altro.Value.AddMonths(1).AddDays(-1));
            T c = p.Attendi<T>(x => !prima.Contains(x));
            // The comparison is returned only once its cursor is back to the default.
            Aspetta(() => p.Su(c, () => c.Cursor == Cursors.Default));
            return c;
        }

        private void Premi(Form f, string pulsante)
        {
            Button b = (Button)Pannello.Campo(f, pulsante);
            // BeginInvoke posts the click to the form's thread and returns at once, so a modal
            // dialog the click opens does not block the test, which then waits for the dialog with
            // Attendi.
            f.BeginInvoke((Action)b.PerformClick);
        }

        /// <summary>Clicks the button with that text among the buttons of a list field of f.</summary>
        private void Pulsante(Form f, string lista, string testo)
        {
            // lista names a List<Button> field of f; First throws if no button has the text.
            p.Su(f, () => ((List<Button>)Pannello.Campo(f, lista)).First(b => b.Text == testo).PerformClick());
        }

        /// <summary>The caption of the message box shown, which is then closed.</summary>
        private string Messaggio()
        {
            // Message boxes are recognised by the name of their form type.
            Form mb = p.Attendi<Form>(x => x.GetType().Name == "MessageBoxForm" && x.Visible);
            string titolo = p.Su(mb, () => mb.Text);
            p.Su(mb, () => mb.Close());
            return titolo;
        }

        private static GraphPane Grafico(FormGrafico g)
        {
            return ((ZedGraphControl)Pannello.Campo(g, "zGraph")).GraphPane;
        }

        /// <summary>"labels | values of each curve", as the chart shows them.</summary>
        private string Punti(FormGrafico g)
        {
            Aspetta(() => p.Su(g, () => Grafico(g).CurveList.Count > 0));
            // The x-axis labels joined with spaces, then each curve's Y values in point order,
            // with the parts separated by " | ".
            return p.Su(g, () => string.Join(" | ", new[] { string.Join(" ", Grafico(g).XAxis.Scale.TextLabels) }
                .Concat(Grafico(g).CurveList.Select(c => string.Join(" ", Enumerable.Range(0, c.Points.Count).Select(i => c.Points[i].Y))))));
        }

        private string[] Righe(FrmTabStatUnic f)
        {
            // Reads the grid held in the window's currentDg field.
            return p.Su(f, () => Righe((DataGridView)Pannello.Campo(f, "currentDg")));
        }

        private static string[] Righe(DataGridView dg)
        {
            // Only visible rows and cells are read, with their formatted text, so hidden columns
            // and a hidden Totale are left out. Each row gives "name=value value ...".
            return dg.Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => r.HeaderCell.Value + "="
                + string.Join(" ", r.Cells.Cast<DataGridViewCell>().Where(c => c.Visible).Select(c => c.FormattedValue))).ToArray();
        }

        private static IEnumerable<Control> Tutti(Control c)
        {
            // Each control followed by all of its descendants, depth first.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Tutti(x)));
        }

        /// <summary>The preview as it is drawn.</summary>
        private System.Drawing.Bitmap Anteprima(FormPrintPreview a)
        {
            return p.Su(a, () =>
            {
                PrintPreviewControl c = (PrintPreviewControl)Pannello.Campo(a, "printPreControl");
                // The control is drawn at its own size into a new bitmap, which the caller
                // disposes.
                System.Drawing.Bitmap b = new System.Drawing.Bitmap(c.Width, c.Height);
                c.DrawToBitmap(b, new System.Drawing.Rectangle(0, 0, c.Width, c.Height));
                return b;
            });
        }

        /// <summary>Where the preview shows the (white) sheet.</summary>
        private System.Drawing.Rectangle Foglio(FormPrintPreview a)
        {
            using (System.Drawing.Bitmap b = Anteprima(a))
                return Foglio(b);
        }

        private static System.Drawing.Rectangle Foglio(System.Drawing.Bitmap b)
        {
            // Starts from an empty box, with the minimums at the far edges and the maximums at -1,
            // and widens it for each pixel that is exactly white.
            int x0 = b.Width, y0 = b.Height, x1 = -1, y1 = -1;
            for (int y = 0; y < b.Height; y++)
                for (int x = 0; x < b.Width; x++)
                    if (b.GetPixel(x, y).ToArgb() == System.Drawing.Color.White.ToArgb())
                    {
                        x0 = Math.Min(x0, x); y0 = Math.Min(y0, y); x1 = Math.Max(x1, x); y1 = Math.Max(y1, y);
                    }
            // FromLTRB takes an exclusive right and bottom, so a single white pixel at (3, 4)
            // gives a 1 by 1 rectangle at (3, 4).
            return System.Drawing.Rectangle.FromLTRB(x0, y0, x1 + 1, y1 + 1);
        }

        /// <summary>The dark points of the preview in r.</summary>
        private static int Scuri(System.Drawing.Bitmap b, System.Drawing.Rectangle r)
        {
            // Pixels with brightness under 0.5 inside r, counted row by row.
            return Enumerable.Range(r.Y, r.Height).Sum(y => Enumerable.Range(r.X, r.Width).Count(x => b.GetPixel(x, y).GetBrightness() < 0.5f));
        }

        /// <summary>The jobs the print server has had, done or not.</summary>
        private static int Lavori()
        {
            // With -o lpstat lists jobs, and -W all includes completed ones, so the count only
            // grows as jobs are sent. Each non-empty output line counts once.
            Process lp = Process.Start(new ProcessStartInfo("lpstat", "-W all -o") { UseShellExecute = false, RedirectStandardOutput = true });
            string s = lp.StandardOutput.ReadToEnd();
            lp.WaitForExit();
            return s.Split('\n').Count(x => x.Trim() != "");
        }

        private static void Aspetta(Func<bool> condizione)
        {
            // The condition is checked before each 100 ms sleep, so one that is already true
            // returns at once. Once 20 seconds have passed, the assertion fails the test with
            // Tempo scaduto.
            for (DateTime fine = DateTime.Now.AddSeconds(20); !condizione(); Thread.Sleep(100))
                Assert.True(DateTime.Now < fine, "Tempo scaduto");
        }
    }
}
