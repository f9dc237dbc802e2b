using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using XPExplorerBar;
using ZENTEFEN.WIN;

namespace LordeLor.Tests
{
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
            string[] gruppi = p.Su(p.fm, () => pane.Expandos.Cast<Expando>().Where(x => x.Visible).Select(x => x.Text).ToArray());
            Assert.Equal(new[] { "Vendite e Acquisti", "Analisi Aziendale", "Analisi ZENTEFENStat", "Operazioni", "Finestre" }, gruppi);
            Expando aziendale = pane.Expandos.Cast<Expando>().First(x => x.Text == "Analisi Aziendale");
            string[] voci = p.Su(p.fm, () => aziendale.Items.Cast<Control>().Select(x => x.Text).ToArray());
            Assert.Contains("ATC e Gruppi Merceologici", voci);
            Assert.Equal(p.fm.Uc.SfondoExplorerHeader.Colore, aziendale.CustomHeaderSettings.NormalBackColor);
        }
    
        [Fact]
        public void StatisticheVenditeApreLeTabelleDelMese()
        {
            p.Clic("tskStatVendite");
            p.Periodo("rdbMese", new DateTime(2025, 3, 1), new DateTime(2025, 3, 31));
            FrmTabStatUnic f = p.Finestra<FrmTabStatUnic>();
            string[] righe = p.Su(f, () =>
            {
                DataGridView dg = f.LTabelle[0].Grid;
                return dg.Rows.Cast<DataGridViewRow>().Select(r => r.HeaderCell.Value + "=" + string.Join(" ", r.Cells.Cast<DataGridViewCell>().Where(c => c.Visible).Select(c => c.FormattedValue))).ToArray();
            });
            // Pieces, value, share of value, average price, receipts; the total row last.
            Assert.Equal(new[] {
                "Senza obbligo di prescrizione=3 15,00 53,57% 5,00 2",
                "Farmaci classe A=1 8,00 28,57% 8,00 1",
                "Parafarmaco=1 5,00 17,86% 5,00 1",
                "Totale=5 28,00 100,00% 5,60 3" }, righe);
        }
    }
}
