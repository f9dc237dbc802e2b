using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;
using ZENTEFEN.WIN;

namespace LordeLor.Tests
{
    /// <summary>
    /// win_zentefen against the stand-in server on the small data set in dati/: three products,
    /// five sale lines in March and April 2025.
    /// </summary>
    public class ConnessioneTests : IClassFixture<ServerFixture>, IDisposable
    {
        private readonly win_zentefen cn = new win_zentefen();

        public ConnessioneTests(ServerFixture server)
        {
            Assert.True(cn.ConOpen("127.0.0.1", server.Porta), cn.err_msg);
        }

        public void Dispose()
        {
            cn.ConClose();
        }

        /// <summary>
        /// The first three values of a row: receipts, pieces, value.
        /// </summary>
        private static string Valori(DataTable t, string chiave)
        {
            string[] v = (string[])t.data_table[chiave];
            return v[0] + " " + v[1] + " " + v[2];
        }

        [Fact]
        public void LeggiTabellaRaggruppaESommaLeVenditeDelMese()
        {
            ZentefenReadTable zr = new ZentefenReadTable(cn, new ToolStripProgressBar(), new ToolStripStatusLabel());
            // Composizione vendite, March 2025 (period mese = 1).
            Assert.True(zr.LeggiTabella("EECV|1|20250301|20250331"));
            DataTable pag = (DataTable)zr.tables["Forme di pagamento"];
            // Values: receipts, pieces, value, average receipt, share of value.
            Assert.Equal("1 3 15,00", Valori(pag, "Contanti"));
            Assert.Equal("2 2 13,00", Valori(pag, "POS"));
            Assert.Equal("3 5 28,00", Valori(pag, "Totale"));
            DataTable tipo = (DataTable)zr.tables["Tipo di vendita"];
            Assert.Equal("1 1 8,00", Valori(tipo, "Ricetta SSN"));
        }

        [Fact]
        public void UnaLetturaInterrottaRestituisceLaConnessione()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            // A server that answers the reply's header and then goes away.
            Task.Run(() =>
            {
                using (TcpClient s = l.AcceptTcpClient())
                {
                    StreamReader r = new StreamReader(s.GetStream());
                    r.ReadLine();
                    byte[] risposta = System.Text.Encoding.UTF8.GetBytes("OK\nINFO\t0\t0\tEECV\t1\t20250301\tEECV\n");
                    s.GetStream().Write(risposta, 0, risposta.Length);
                }
            });
            win_zentefen c = new win_zentefen();
            Assert.True(c.ConOpen("127.0.0.1", ((IPEndPoint)l.LocalEndpoint).Port), c.err_msg);
            ZentefenReadTable zr = new ZentefenReadTable(c, new ToolStripProgressBar(), new ToolStripStatusLabel());
            Assert.Throws<IOException>(() => zr.LeggiTabella("EECV|1|20250301|20250331"));
            // The next reader gets the connection instead of waiting for ever.
            System.Threading.Thread t = new System.Threading.Thread(c.AcqLock) { IsBackground = true };
            t.Start();
            Assert.True(t.Join(5000), "La connessione resta bloccata");
            c.ConClose();
            l.Stop();
        }

        [Fact]
        public void UnComandoSconosciutoRestituisceFalseConIlMotivo()
        {
            Assert.False(cn.inviaQuery("EEZZ|1"));
            Assert.Contains("EEZZ", cn.err_msg);
            // The connection stays usable.
            Assert.True(cn.StatsReadVend("T2025031000"));
        }

        [Fact]
        public void StatsReadVendDaIDatiDelGiorno()
        {
            Assert.True(cn.StatsReadVend("T2025031000"));
            Assert.Equal(2, cn.statvend.numero_vendite);
            Assert.Equal(15.0, cn.statvend.valore_contanti);
            Assert.Equal(3, cn.statvend.pezzi_contanti);
            Assert.Equal(1, cn.statvend.numero_ricette);
            // SSN line of 8,00: ticket 2,00 a piece, the rest charged to the SSN.
            Assert.Equal(2.0, cn.statvend.ticket);
            Assert.Equal(6.0, cn.statvend.valore_mutua);
            Assert.False(cn.StatsReadVend("T2025031200"));
            Assert.Equal(0, cn.statvend.numero_vendite);
        }
    }
}
