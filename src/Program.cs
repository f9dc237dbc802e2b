using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using ZENTEFEN.WIN;

namespace LordeLor
{
    static class Program
    {
        /// <summary>
        /// Connects to the statistics server at the saved address. When it cannot, Form_conf asks
        /// for another address and the connection is tried again, until the user cancels.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The server sends numbers and dates Italian style, and every window reads them with its
            // thread's culture.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.GetCultureInfo("it-IT");
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo("it-IT");
            Thread.CurrentThread.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture;
            Thread.CurrentThread.CurrentUICulture = CultureInfo.DefaultThreadCurrentUICulture;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            win_zentefen cn = new win_zentefen();
            ConfConnessione conf = ConfConnessione.Load();
            while (!cn.ConOpen(conf.Host, conf.Porta))
            {
                MessageBox.Show(cn.err_msg, "Errore di connessione", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Form_conf frm = new Form_conf();
                frm.ShowDialogStd();
                if (frm.ret_type != btnClicked.btnOK)
                    return;
                conf = ConfConnessione.Load();
            }
            Application.Run(new FormMain(cn));
        }
    }
}
