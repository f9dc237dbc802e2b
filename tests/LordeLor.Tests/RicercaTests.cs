using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace LordeLor.Tests
{
    /// <summary>
    /// Ricerca dati: the conditions window, FrmModCond and its rows, the searches and the
    /// saved searches, against the test data (PRODOTTO UNO and TRE by ALFA, DUE by BETA).
    /// </summary>
    public class RicercaTests : IClassFixture<Pannello>
    {
        // Rows of the conditions grid as the server lists them (row 1, MOVIMENTATO, is hidden).
        const int DESCRIZIONE = 0, PRODUTTORE = 2, DATA = 4, PEZZI = 5, SSN = 6, RIORDINO = 9;
        const int COL_MODIFICA = 2, COL_CONDIZIONE = 5;
        private readonly Pannello p;

        public RicercaTests(Pannello p)
        {
            this.p = p;
        }

        [Fact]
        public void UnaRicercaPerProdottiEPoiPerStatisticheMostraIProdottiTrovati()
        {
            FrmTabCondizioni f = Apri();
            Scrivi(f, PRODUTTORE, "alfa");
            Assert.Equal("ALFA", p.Su(f, () => Griglia(f).Rows[PRODUTTORE].Cells[COL_CONDIZIONE].Value));

            p.Su(f, () => ((RadioButton)Pannello.Campo(f, "rdbCondProdotti")).Checked = true);
            Premi(f, "btnCondEseguiRicerca");
            FrmTabStatUnic prodotti = p.Finestra<FrmTabStatUnic>(x => x.Text.StartsWith("Ricerca dati - prodotti"));
            Assert.Equal(new[] { "PRODOTTO TRE", "PRODOTTO UNO", "Totale: 2 prodotti" }, p.Su(prodotti, () => Righe(prodotti)));

            // Back to statistics: the period is asked and the sales of the products found shown.
            p.Su(f, () => ((RadioButton)Pannello.Campo(f, "rdbCondStat")).Checked = true);
            Premi(f, "btnCondEseguiRicerca");
            p.Periodo("rdbMese", new DateTime(2025, 3, 1), new DateTime(2025, 3, 31));
            FrmTabStatUnic stat = p.Finestra<FrmTabStatUnic>(x => x.Text.StartsWith("Ricerca dati - statistiche"));
            Assert.Equal(new[] { "PRODOTTO UNO ALFA 3 15,00 75,00% 2 10", "PRODOTTO TRE ALFA 1 5,00 25,00% 1 0", "Totale  4 20,00 100,00% 2 10" },
                p.Su(stat, () => Righe(stat)));
            Chiudi(stat, prodotti, f);
            Finito();
        }

        /// <summary>
        /// After a search the tab keeps its query; Azzera clears the conditions and the next
        /// search is built from them, not the previous one sent again.
        /// </summary>
        [Fact]
        public void DopoAzzeraLaRicercaCercaTuttiIProdotti()
        {
            FrmTabCondizioni f = Apri();
            Scrivi(f, PRODUTTORE, "alfa");
            Premi(f, "btnCondEseguiRicerca");
            p.Periodo("rdbMese", new DateTime(2025, 3, 1), new DateTime(2025, 3, 31));
            FrmTabStatUnic alfa = p.Finestra<FrmTabStatUnic>(x => x.Text.StartsWith("Ricerca dati - statistiche"));
            Finito();

            Premi(f, "btnCondAzzera");
            Vale(f, PRODUTTORE, "");
            Premi(f, "btnCondEseguiRicerca");
            FrmTabStatUnic tutti = p.Finestra<FrmTabStatUnic>(x => x != alfa && x.Text.StartsWith("Ricerca dati - statistiche"));
            Assert.Equal("Totale  5 28,00 100,00% 3 15", p.Su(tutti, () => Righe(tutti)).Last());
            Chiudi(tutti, alfa, f);
            Finito();
        }

        [Fact]
        public void UnaRicercaSenzaProdottiLoDice()
        {
            FrmTabCondizioni f = Apri();
            Scrivi(f, PRODUTTORE, "GAMMA");
            Premi(f, "btnCondEseguiRicerca");
            p.Periodo("rdbAnno", new DateTime(2025, 1, 1), new DateTime(2025, 1, 1));
            Assert.Equal("Nessun prodotto corrisponde alle condizioni indicate", Messaggio());
            Chiudi(f);
            Finito();
        }

        /// <summary>
        /// Rows build the condition; removing a row drops its piece; the dialog reopens on the
        /// same rows, and a text starting with one value and containing two others keeps its
        /// meaning. Dates are written and read back dd/MM/yyyy, also where the culture puts the
        /// month first; numbers and the menu write their operators; a yes/no condition cycles
        /// Si, No, empty.
        /// </summary>
        [Fact]
        public void LeCondizioniSiCostruisconoDalleRigheESiRiaprono()
        {
            FrmTabCondizioni f = Apri();
            FrmModCond d = Modifica(f, DESCRIZIONE);
            Riga(d, 0, 0, "PRODOTTO");
            p.Su(d, () => ((Button)Pannello.Campo(d, "btnAddCond")).PerformClick());
            Riga(d, 1, 2, "T");
            p.Su(d, () => ((Button)Pannello.Campo(d, "btnAddCond")).PerformClick());
            Riga(d, 2, 2, "RE");
            p.Su(d, () => ((Button)Pannello.Campo(d, "btnAddCond")).PerformClick());
            Riga(d, 3, 1, "DUE");
            Assert.Equal("PRODOTTO/T/RE;/DUE", p.Su(d, () => d.str_condizione));
            p.Su(d, () => ((Button)Pannello.Campo(d, "btnDelCond")).PerformClick());
            Ok(d);
            Vale(f, DESCRIZIONE, "PRODOTTO/T/RE");
            Ok(Modifica(f, DESCRIZIONE));
            Vale(f, DESCRIZIONE, "PRODOTTO/T/RE");

            d = Modifica(f, DATA);
            p.Su(d, () =>
            {
                UcCondizione r = Righe(d)[0];
                ((ComboBox)Pannello.Campo(r, "cmbAzione")).SelectedIndex = 4;
                ((DateTimePicker)Pannello.Campo(r, "dt1")).Value = new DateTime(2025, 3, 2);
                ((DateTimePicker)Pannello.Campo(r, "dt2")).Value = new DateTime(2025, 4, 30);
            });
            Ok(d);
            Vale(f, DATA, "02/03/2025-30/04/2025");
            // The click that reopens the dialog carries the test thread's culture to the window.
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            d = Modifica(f, DATA);
            Assert.Equal("02/03/2025-30/04/2025", p.Su(d, () => d.str_condizione));
            Ok(d);
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("it-IT");

            d = Modifica(f, PEZZI);
            Riga(d, 0, 4, "2");
            p.Su(d, () => ((TextBox)Pannello.Campo(Righe(d)[0], "txtNum2")).Text = "5");
            Ok(d);
            Vale(f, PEZZI, "2-5");

            d = Modifica(f, RIORDINO);
            p.Su(d, () =>
            {
                UcCondizione r = Righe(d)[0];
                ((ComboBox)Pannello.Campo(r, "cmbAzione")).SelectedIndex = 1;
                ComboBox valori = (ComboBox)Pannello.Campo(r, "cmbValore");
                valori.SelectedIndex = valori.Items.Cast<string>().ToList().FindIndex(x => x.StartsWith("1 |"));
            });
            Ok(d);
            Vale(f, RIORDINO, "!1");

            Clic(f, SSN, COL_MODIFICA);
            Clic(f, SSN, COL_MODIFICA);
            Vale(f, SSN, "No");
            Chiudi(f);
        }

        /// <summary>
        /// The lookup list of a condition fills the row; the search saved under a name comes back
        /// in a new tab showing only the conditions in use.
        /// </summary>
        [Fact]
        public void UnaRicercaSalvataSiRicaricaInUnaNuovaScheda()
        {
            FrmTabCondizioni f = Apri();
            FrmModCond d = Modifica(f, PRODUTTORE);
            Premi(d, "btnHelp", Righe(d)[0]);
            Elenco<FrmList>("BETA | 1 prodotto");
            Aspetta(() => ((TextBox)Pannello.Campo(Righe(d)[0], "txtNum1")).Text == "BETA");
            Ok(d);
            Vale(f, PRODUTTORE, "BETA");

            Premi(f, "btnCondSalva");
            FrmListSalvaRicerca s = Dialogo<FrmListSalvaRicerca>();
            p.Su(s, () =>
            {
                ((TextBox)Pannello.Campo(s, "txtNome")).Text = "Produttore Beta";
                ((Button)Pannello.Campo(s, "btnOk")).PerformClick();
            });
            Assert.Equal("La ricerca e' stata salvata come Produttore Beta", Messaggio());
            Premi(f, "btnCondAzzera");
            Vale(f, PRODUTTORE, "");

            Premi(f, "btnCondCarica");
            Elenco<FrmListRicercheSalvate>("Produttore Beta");
            Aspetta(() => f.TbcMain.TabCount == 2);
            string[] visibili = p.Su(f, () =>
            {
                Assert.Equal(new[] { "Produttore Beta *", "Produttore Beta" }, f.TbcMain.TabPages.Cast<TabPage>().Select(t => t.Text).ToArray());
                Assert.Equal(1, f.TbcMain.SelectedIndex);
                return Griglia(f).Rows.Cast<DataGridViewRow>().Where(r => r.Visible)
                    .Select(r => r.Cells[4].Value + "=" + r.Cells[COL_CONDIZIONE].Value).ToArray();
            });
            Assert.Equal(new[] { "Descrizione prodotto=", "Casa produttrice=BETA" }, visibili);
            Chiudi(f);
        }

        private FrmTabCondizioni Apri()
        {
            p.Clic("tskRicercaDati");
            return p.Finestra<FrmTabCondizioni>();
        }

        private static DataGridView Griglia(FrmTabCondizioni f)
        {
            return (DataGridView)Pannello.Campo(f, "currentDg");
        }

        /// <summary>
        /// Asserts a condition cell, giving the window time to finish the click that set it (a
        /// dialog's modal loop may still be unwinding).
        /// </summary>
        private void Vale(FrmTabCondizioni f, int riga, string atteso)
        {
            DataGridViewCell c = p.Su(f, () => Griglia(f).Rows[riga].Cells[COL_CONDIZIONE]);
            for (int i = 0; i < 50 && Convert.ToString(c.Value) != atteso; i++)
                Thread.Sleep(100);
            Assert.Equal(atteso, Convert.ToString(c.Value));
        }

        /// <summary>Types a value in a condition cell as the user does: edit, text, leave.</summary>
        private void Scrivi(FrmTabCondizioni f, int riga, string testo)
        {
            p.Su(f, () =>
            {
                DataGridView dg = Griglia(f);
                dg.CurrentCell = dg.Rows[riga].Cells[COL_CONDIZIONE];
                dg.BeginEdit(true);
                dg.EditingControl.Text = testo;
                dg.EndEdit();
            });
        }

        /// <summary>Clicks a cell; posted, because it may open a modal dialog.</summary>
        private void Clic(FrmTabCondizioni f, int riga, int colonna)
        {
            DataGridView dg = p.Su(f, () => Griglia(f));
            MethodInfo m = typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic);
            f.BeginInvoke((Action)(() => m.Invoke(dg, new object[] { new DataGridViewCellEventArgs(colonna, riga) })));
            p.Su(f, () => { });
        }

        /// <summary>Presses a button of f (or of one of its parts); posted, it may open a dialog.</summary>
        private void Premi(Form f, string pulsante, object di = null)
        {
            Button b = (Button)Pannello.Campo(di ?? f, pulsante);
            f.BeginInvoke((Action)b.PerformClick);
        }

        private FrmModCond Modifica(FrmTabCondizioni f, int riga)
        {
            Clic(f, riga, COL_MODIFICA);
            return Dialogo<FrmModCond>();
        }

        private static System.Collections.Generic.List<UcCondizione> Righe(FrmModCond d)
        {
            return (System.Collections.Generic.List<UcCondizione>)Pannello.Campo(d, "lista_condizioni");
        }

        /// <summary>Sets a text or number row: its operator (by position) and its value.</summary>
        private void Riga(FrmModCond d, int i, int azione, string valore)
        {
            p.Su(d, () =>
            {
                ((ComboBox)Pannello.Campo(Righe(d)[i], "cmbAzione")).SelectedIndex = azione;
                ((TextBox)Pannello.Campo(Righe(d)[i], "txtNum1")).Text = valore;
            });
        }

        private void Ok(FrmModCond d)
        {
            p.Su(d, () => ((Button)Pannello.Campo(d, "btnOk")).PerformClick());
            Aspetta(() => !d.Visible);
        }

        /// <summary>Picks an entry of a list dialog once it has read it, then OK.</summary>
        private void Elenco<T>(string voce) where T : FrmList
        {
            T l = Dialogo<T>();
            ListBox lst = (ListBox)Pannello.Campo(l, "lstValori");
            Aspetta(() => lst.Items.Count > 0);
            p.Su(l, () =>
            {
                lst.SelectedIndex = lst.Items.IndexOf(voce);
                ((Button)Pannello.Campo(l, "btnOk")).PerformClick();
            });
            Aspetta(() => !l.Visible);
        }

        /// <summary>The text of the message box shown, which is then closed.</summary>
        private string Messaggio()
        {
            Form mb = Dialogo<Form>(x => x.GetType().Name == "MessageBoxForm");
            string testo = (string)Pannello.Campo(mb, "msgbox_text");
            p.Su(mb, () => mb.Close());
            // The window releases the connection once the message has returned.
            p.cn.AcqLock();
            p.cn.RlsLock();
            return testo;
        }

        private void Chiudi(params Form[] finestre)
        {
            foreach (Form f in finestre)
            {
                p.Su(f, () => f.Close());
                Aspetta(() => f.IsDisposed);
            }
        }

        private static string[] Righe(FrmTabStatUnic f)
        {
            return f.LTabelle[0].Grid.Rows.Cast<DataGridViewRow>().Select(r => (r.HeaderCell.Value + " "
                + string.Join(" ", r.Cells.Cast<DataGridViewCell>().Where(c => c.Visible).Select(c => c.FormattedValue))).Trim()).ToArray();
        }

        /// <summary>
        /// A dialog once shown, found among the open forms without calling into the panel's
        /// thread (Mono's X11 driver can break when several threads handle the same window).
        /// </summary>
        private static T Dialogo<T>(Func<T, bool> condizione = null) where T : Form
        {
            T d = null;
            Aspetta(() =>
            {
                try
                {
                    d = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible && x.IsHandleCreated && (condizione == null ? x.GetType() == typeof(T) : condizione(x)));
                }
                catch (InvalidOperationException)
                {
                }
                return d != null;
            });
            return d;
        }

        /// <summary>Waits for the search windows (FrmTabCondStat) to close themselves.</summary>
        private static void Finito()
        {
            Aspetta(() =>
            {
                try
                {
                    return !Application.OpenForms.OfType<FrmTabCondStat>().Any();
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            });
        }

        private static void Aspetta(Func<bool> condizione)
        {
            for (DateTime fine = DateTime.Now.AddSeconds(20); !condizione(); Thread.Sleep(100))
                Assert.True(DateTime.Now < fine, "Tempo scaduto");
        }
    }
}
