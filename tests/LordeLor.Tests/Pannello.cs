using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZENTEFEN;
using ZENTEFEN.WIN;

// One panel at a time: its dialogs and windows are found among the process's open forms.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LordeLor.Tests
{
    /// <summary>
    /// The panel as Program starts it: FormMain with its own message loop on an STA thread,
    /// connected to the stand-in server on the tests' data. Tests press its items and answer its
    /// dialogs as a user does.
    /// </summary>
    public class Pannello : ServerFixture
    {
        public readonly win_zentefen cn = new win_zentefen();
        public FormMain fm;
        private readonly Thread ui;

        public Pannello() : this("dati")
        {
        }

        protected Pannello(string cartellaDati) : base(cartellaDati)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.GetCultureInfo("it-IT");
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo("it-IT");
            Assert.True(cn.ConOpen("127.0.0.1", Porta), cn.err_msg);
            ManualResetEventSlim pronto = new ManualResetEventSlim();
            ui = new Thread(() =>
            {
                fm = new FormMain(cn);
                fm.Shown += (s, e) => pronto.Set();
                Application.Run(fm);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(pronto.Wait(30000), "Il pannello non si apre");
        }

        public T Su<T>(Control c, Func<T> f)
        {
            return (T)c.Invoke(f);
        }

        public void Su(Control c, Action a)
        {
            c.Invoke(a);
        }

        public static object Campo(object o, string nome)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(nome, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                    return f.GetValue(o);
            }
            throw new ArgumentException(nome);
        }

        /// <summary>
        /// Clicks a panel item by its field name, as the user clicks it; the click runs on the
        /// panel's thread and may open a modal dialog, so it is posted, not awaited.
        /// </summary>
        public void Clic(string voce)
        {
            Control c = (Control)Campo(fm, voce);
            fm.BeginInvoke((Action)(() => typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { EventArgs.Empty })));
        }

        /// <summary>
        /// Waits for an open form of type T and returns it.
        /// </summary>
        public T Attendi<T>(Func<T, bool> condizione = null, int ms = 20000) where T : Form
        {
            for (DateTime fine = DateTime.Now.AddMilliseconds(ms); DateTime.Now < fine; Thread.Sleep(100))
            {
                T f = Su(fm, () => Application.OpenForms.OfType<T>().FirstOrDefault(x => condizione == null || condizione(x)));
                if (f == null)
                    f = fm.frmList.ListActFrm().OfType<T>().FirstOrDefault(x => condizione == null || condizione(x));
                if (f != null && f.IsHandleCreated)
                    return f;
            }
            throw new TimeoutException("Nessuna finestra " + typeof(T).Name);
        }

        /// <summary>
        /// Answers the period dialog: chooses the kind by its option button and the dates, then OK.
        /// </summary>
        public void Periodo(string opzione, DateTime inizio, DateTime fine)
        {
            FormGetPeriodo d = Attendi<FormGetPeriodo>(x => x.Visible);
            Su(d, () =>
            {
                if (opzione != null)
                    ((RadioButton)Campo(d, opzione)).Checked = true;
                ((DateTimePicker)Campo(d, "dtpInizio")).Value = inizio;
                ((DateTimePicker)Campo(d, "dtpFine")).Value = fine;
                ((Button)Campo(d, "btnOK")).PerformClick();
            });
        }

        /// <summary>
        /// A report window of type T once it has read its whole reply (it holds the connection's
        /// lock until then).
        /// </summary>
        public T Finestra<T>(Func<T, bool> condizione = null) where T : FrmStdStat
        {
            T f = Attendi<T>(condizione);
            cn.AcqLock();
            cn.RlsLock();
            Su(f, () => { });
            return f;
        }

        public override void Dispose()
        {
            try
            {
                // The window list's refresh runs on a worker that Invokes onto the panel: it is
                // stopped, and a pass in flight (it holds the connection) is waited for.
                for (int i = 0; i < 2; i++)
                {
                    fm.Invoke((Action)(() => ((System.Windows.Forms.Timer)Campo(fm, "tmrFinestre")).Stop()));
                    Thread.Sleep(1200);
                    cn.AcqLock();
                    cn.RlsLock();
                }
                fm.Invoke((Action)(() => { fm.frmMainClose(); fm.Close(); }));
            }
            catch { }
            ui.Join(10000);
            base.Dispose();
        }
    }
}
