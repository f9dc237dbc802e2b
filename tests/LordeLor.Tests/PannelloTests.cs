/*
 * Drives the panel the way a user does, through the Pannello fixture. A test posts a click on a
 * panel item, answers the period dialog, waits for the report window to finish reading, then
 * checks grids, window buttons, themes, saved settings or the panel's exit. AvvioTests needs no
 * panel: it points the saved connection at a port where nothing listens, starts Program.Main
 * itself, and answers the error dialog and Form_conf.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using XPExplorerBar;
using ZENTEFEN.WIN;

namespace LordeLor.Tests
{
    /// <summary>
    /// The class shares one Pannello across its tests, so windows, theme and settings left by one
    /// test are still there for the next.
    /// </summary>
    public class PannelloTests : IClassFixture<Pannello>
    {
        private readonly Pannello p;

        public PannelloTests(Pannello p)
        {
            this.p = p;
        }

        [Fact]
        public void IlPannelloMostraLeVociNeiColoriDelTema()
        {
            TaskPane pane = (TaskPane)Pannello.Campo(p.fm, "taskPaneMain");
            // Expandos are read on the panel's thread through Su; hidden groups are left out of
            // the list.
            string[] gruppi = p.Su(p.fm, () => pane.Expandos.Cast<Expando>().Where(x => x.Visible).Select(x => x.Text).ToArray());
            Assert.Equal(new[] { "Vendite e Acquisti", "Analisi Aziendale", "Analisi ZENTEFENStat", "Operazioni", "Finestre" }, gruppi);
            Expando aziendale = pane.Expandos.Cast<Expando>().First(x => x.Text == "Analisi Aziendale");
            string[] voci = p.Su(p.fm, () => aziendale.Items.Cast<Control>().Select(x => x.Text).ToArray());
            Assert.Contains("ATC e Gruppi Merceologici", voci);
            // The group header takes the current theme's header background colour.
            Assert.Equal(p.fm.Uc.SfondoExplorerHeader.Colore, aziendale.CustomHeaderSettings.NormalBackColor);
        }
    
        [Fact]
        public void StatisticheVenditeApreLeTabelleDelMese()
        {
            p.Clic("tskStatVendite");
            p.Periodo("rdbMese", new DateTime(2025, 3, 1), new DateTime(2025, 3, 31));
            // Finestra returns only after the window has released the connection's lock, so its
            // tables are fully loaded when the grid is read.
            FrmTabStatUnic f = p.Finestra<FrmTabStatUnic>();
            string[] righe = p.Su(f, () =>
            {
                DataGridView dg = f.LTabelle[0].Grid;
                // Each row becomes its header text, "=", and its visible cells' formatted values,
                // so hidden columns are left out. Example: 15,00 of 28,00 gives 53,57%, and 28,00
                // over 5 pieces gives 5,60.
                return dg.Rows.Cast<DataGridViewRow>().Select(r => r.HeaderCell.Value + "=" + string.Join(" ", r.Cells.Cast<DataGridViewCell>().Where(c => c.Visible).Select(c => c.FormattedValue))).ToArray();
            });
            // Pieces, value, share of value, average price, receipts; the total row last.
            Assert.Equal(new[] {
                "Senza obbligo di prescrizione=3 15,00 53,57% 5,00 2",
                "Farmaci classe A=1 8,00 28,57% 8,00 1",
                "Parafarmaco=1 5,00 17,86% 5,00 1",
                "Totale=5 28,00 100,00% 5,60 3" }, righe);
        }
    
        /// <summary>
        /// Reads a panel field by name through reflection; the cast throws if the field holds
        /// another type.
        /// </summary>
        private T Voce<T>(string nome) where T : Control
        {
            return (T)Pannello.Campo(p.fm, nome);
        }

        /// <summary>
        /// Texts of the items in the window group, read on the panel's thread.
        /// </summary>
        private string[] Finestre()
        {
            Expando exp = Voce<Expando>("expFinestre");
            return p.Su(p.fm, () => exp.Items.Cast<Control>().Select(x => x.Text).ToArray());
        }

        /// <summary>
        /// The month ends the day before the next month starts: 2025-03-01 gives 2025-03-31. The
        /// window is matched on a query ending in "2025030120250331", so a window for another month
        /// is not returned.
        /// </summary>
        private FrmTabStatUnic ApriComposizione(DateTime mese)
        {
            p.Clic("tskComposizioneVendite");
            p.Periodo("rdbMese", mese, mese.AddMonths(1).AddDays(-1));
            return p.Finestra<FrmTabStatUnic>(x => x.infoForm.StringQuery.EndsWith(mese.ToString("yyyyMMdd") + mese.AddMonths(1).AddDays(-1).ToString("yyyyMMdd")));
        }

        /// <summary>
        /// Polls every 100 ms for up to 10 s and returns false instead of throwing, so the caller's
        /// Assert gives the message.
        /// </summary>
        private static bool Aspetta(Func<bool> condizione)
        {
            for (DateTime fine = DateTime.Now.AddSeconds(10); DateTime.Now < fine; Thread.Sleep(100))
                if (condizione())
                    return true;
            return false;
        }

        [Fact]
        public void OgniFinestraHaIlSuoPulsanteCheLaRichiamaELaChiude()
        {
            FrmTabStatUnic f = ApriComposizione(new DateTime(2025, 3, 1));
            string titolo = p.Su(f, () => f.Text);
            Assert.True(Aspetta(() => Finestre().Contains(titolo)), "Nessun pulsante per " + titolo);
            TaskItem pulsante = p.Su(p.fm, () => Voce<Expando>("expFinestre").Items.Cast<TaskItem>().First(x => x.Text == titolo));

            // The window is minimized first so that clicking its button must bring it back to
            // Normal.
            p.Su(f, () => f.WindowState = FormWindowState.Minimized);
            p.Su(p.fm, () => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pulsante, new object[] { EventArgs.Empty }));
            Assert.True(Aspetta(() => p.Su(f, () => f.WindowState) == FormWindowState.Normal));

            // A right click on the button opens its menu where the pointer is.
            p.Su(p.fm, () => typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(pulsante, new object[] { Message.Create(pulsante.Handle, 0x205, IntPtr.Zero, (IntPtr)((4 << 16) | 6)) }));
            Assert.True(Aspetta(() => p.Su(p.fm, () => pulsante.ContextMenuStrip.Visible)), "Il menu del pulsante non si apre");
            Assert.Equal(p.Su(p.fm, () => pulsante.PointToScreen(new System.Drawing.Point(6, 4))), p.Su(p.fm, () => pulsante.ContextMenuStrip.Location));
            // The menu's first item closes the window, which removes its button from the group.
            p.Su(p.fm, () => pulsante.ContextMenuStrip.Items[0].PerformClick());
            Assert.True(Aspetta(() => !Finestre().Contains(titolo)), "Il pulsante resta dopo Chiudi");
            Assert.Empty(p.fm.frmList.ListActFrm());
        }

        [Fact]
        public void ChiudiTutteLeFinestreLeChiudeTutte()
        {
            ApriComposizione(new DateTime(2025, 3, 1));
            ApriComposizione(new DateTime(2025, 4, 1));
            // "At least two" because windows opened by earlier tests in this class may still be
            // open.
            Assert.True(p.fm.frmList.ListActFrm().Count() >= 2);
            p.Clic("tskChiudiTutteFinestre");
            Assert.True(Aspetta(() => !p.fm.frmList.ListActFrm().Any()));
            // Once every window is closed, only the group's own close-all item is left.
            Assert.True(Aspetta(() => Finestre().SequenceEqual(new[] { "Chiudi tutte le Finestre" })));
        }

        [Fact]
        public void IlTemaSceltoSiApplicaESiRitrovaAlProssimoAvvio()
        {
            ContextMenuStrip menu = (ContextMenuStrip)Pannello.Campo(p.fm, "cmsTemi");
            // PerformClick runs through Invoke, so the theme is already applied when the next line
            // reads it.
            p.Su(p.fm, () => menu.Items.Cast<ToolStripItem>().First(x => x.Text == "Grigio").PerformClick());
            Assert.Equal("Grigio", p.fm.Uc.Name);
            Assert.Equal(p.fm.Uc.SfondoExplorerHeader.Colore, Voce<Expando>("expFinestre").CustomHeaderSettings.NormalBackColor);

            p.Clic("tskTemi");
            FormCfgTemi temi = p.Attendi<FormCfgTemi>(x => x.Visible);
            p.Su(temi, () =>
            {
                ((ListBox)Pannello.Campo(temi, "lstTemi")).SelectedItem = "Verde Farmacia";
                ((Button)Pannello.Campo(temi, "btnOk")).PerformClick();
            });
            Assert.True(Aspetta(() => p.fm.Uc.Name == "Verde Farmacia"));
            // LordeLorCfg.Load reads the saved settings, so this shows the choice is kept for the
            // next start.
            Assert.Equal("Verde Farmacia", LordeLorCfg.Load().TemaCorrente);
        }

        [Fact]
        public void IlContatoreNuovoScendeAOgniUso()
        {
            // The counter is read before the click; cancelling the period dialog still lowers it
            // by one.
            int prima = LordeLorCfg.Load().nuovo_stat_giulia;
            p.Clic("tskStatGiulia");
            FormGetPeriodo d = p.Attendi<FormGetPeriodo>(x => x.Visible);
            p.Su(d, () => ((Button)Pannello.Campo(d, "btnAnnulla")).PerformClick());
            Assert.True(Aspetta(() => LordeLorCfg.Load().nuovo_stat_giulia == prima - 1));
        }

        [Fact]
        public void InformazioniGuidaERiduciAIcona()
        {
            p.Clic("tskInfo");
            AboutBox1 ab = p.Attendi<AboutBox1>(x => x.Visible);
            p.Su(ab, () => ab.Close());

            // No PDF viewer here: the code's own message is shown.
            p.Clic("tskManuale");
            // The message box is found by its title among the open forms.
            Form msg = p.Attendi<Form>(x => x.Visible && x.Text == "Impossibile aprire la guida");
            p.Su(msg, () => msg.Close());

            p.Clic("tskRiduciIcona");
            Assert.True(Aspetta(() => p.Su(p.fm, () => p.fm.WindowState) == FormWindowState.Minimized));
            // The panel is restored so the tests that follow find it in its normal state.
            p.Su(p.fm, () => p.fm.WindowState = FormWindowState.Normal);
        }
    }

    /// <summary>
    /// Gets its own Pannello because the test closes the panel, which no other test could use
    /// afterwards.
    /// </summary>
    public class UscitaTests : IClassFixture<Pannello>
    {
        private readonly Pannello p;

        public UscitaTests(Pannello p)
        {
            this.p = p;
        }

        [Fact]
        public void EsciChiudeIlPannelloConLeSueFinestre()
        {
            p.Clic("tskComposizioneVendite");
            p.Periodo("rdbMese", new DateTime(2025, 3, 1), new DateTime(2025, 3, 31));
            FrmTabStatUnic f = p.Finestra<FrmTabStatUnic>();
            p.Clic("tskChiudi");
            // The fixture's UI thread ends only when Application.Run returns, that is, when the
            // panel has closed.
            Thread ui = (Thread)Pannello.Campo(p, "ui");
            Assert.True(ui.Join(10000), "Il pannello resta aperto");
            // Waits up to 10 s for the report window to be disposed along with the panel.
            for (DateTime fine = DateTime.Now.AddSeconds(10); !f.IsDisposed && DateTime.Now < fine; Thread.Sleep(100)) ;
            Assert.True(f.IsDisposed, "La finestra resta aperta");
        }
    }

    public class AvvioTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public AvvioTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void SenzaServerForm_confChiedeLIndirizzoEPoiSiApreIlPannello()
        {
            // Binding to port 0 gets a free port; stopping the listener at once leaves nothing
            // listening there, so connecting is refused.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int chiusa = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // The saved connection file is deleted in the finally block, so later runs do not
            // start on this closed port.
            new ZENTEFEN.WIN.ConfConnessione { Porta = chiusa }.Save();
            try
            {
                // Main is not public, so it is found and run through reflection on an STA thread,
                // the apartment WinForms needs.
                MethodInfo main = typeof(FormMain).Assembly.GetType("LordeLor.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
                Thread t = new Thread(() => main.Invoke(null, null));
                t.SetApartmentState(ApartmentState.STA);
                t.Start();

                Form errore = Attendi<Form>(x => x.Text == "Errore di connessione");
                // msgbox_text holds the dialog's message, read through reflection.
                Assert.Equal("Impossibile collegarsi al server 127.0.0.1:" + chiusa + ": Connection refused", Pannello.Campo(errore, "msgbox_text"));
                errore.Invoke((Action)(() => errore.Close()));
                Form_conf conf = Attendi<Form_conf>(x => true);
                conf.Invoke((Action)(() =>
                {
                    ((NumericUpDown)Pannello.Campo(conf, "nudPorta")).Value = server.Porta;
                    ((Button)Pannello.Campo(conf, "btnOK")).PerformClick();
                }));
                FormMain fm = Attendi<FormMain>(x => true);
                // After OK with the right port, the panel opens and the new port has been saved.
                Assert.Equal(server.Porta, ZENTEFEN.WIN.ConfConnessione.Load().Porta);
                fm.Invoke((Action)(() => fm.Close()));
                Assert.True(t.Join(10000));
            }
            finally
            {
                File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LordeLorConn.xml"));
            }
        }

        /// <summary>
        /// Unlike Pannello.Attendi, this version scans Application.OpenForms from the test thread,
        /// because there is no panel to Invoke on until the end. A form counts only once its handle
        /// exists and it is visible.
        /// </summary>
        private static T Attendi<T>(Func<T, bool> condizione) where T : Form
        {
            for (DateTime fine = DateTime.Now.AddSeconds(20); DateTime.Now < fine; Thread.Sleep(100))
            {
                T f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.IsHandleCreated && x.Visible && condizione(x));
                if (f != null)
                    return f;
            }
            throw new TimeoutException(typeof(T).Name);
        }
    }
}
