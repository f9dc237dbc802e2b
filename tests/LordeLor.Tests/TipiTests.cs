/*
 * Checks the date strings and period text of GesData, the themes loaded by name from the
 * distributed LordeLorCfg.xml, and that a saved LordeLorCfg reads back the same values.
 */
using System;
using System.IO;
using Xunit;
using ZENTEFEN;
using ZENTEFEN.WIN;

namespace LordeLor.Tests
{
    public class TipiTests
    {
        [Fact]
        public void LeDateTornanoDaGetDataInizio01()
        {
            GesData d = new GesData { DtInizio = new DateTime(2026, 3, 7), Periodo = GesData.periodi.mese };
            // GetDataInizio01 gives the start as yyyyMMdd, GetDataInizio00 gives the same with day
            // 00, and GetDataInizioInv joins day, month and year with the separator. The
            // constructor reads the first form back, and an empty string gives today.
            Assert.Equal("20260307", d.GetDataInizio01());
            Assert.Equal("20260300", d.GetDataInizio00());
            Assert.Equal("07/03/2026", d.GetDataInizioInv("/"));
            Assert.Equal(new DateTime(2026, 3, 7), new GesData(d.GetDataInizio01()).DtInizio);
            Assert.Equal(DateTime.Today, new GesData("").DtInizio);
            // A window limited to one of its tables keeps the window's date.
            FormInfo fi = new FormInfo { IdData = d.GetDataInizio01() };
            fi.LstTab.Add(new TabInfo("Categorie"));
            Assert.Equal(new DateTime(2026, 3, 7), fi.GenSingoloFormInfo(0).DataObj.DtInizio);
        }

        [Fact]
        public void IlTestoDelPeriodoSegueIlPeriodo()
        {
            GesData d = new GesData { DtInizio = new DateTime(2026, 1, 1), DtFine = new DateTime(2026, 1, 31), Periodo = GesData.periodi.mese };
            // One month reads as "mese di", an end in another month as "da ... a ...", and the
            // year period as "anno", with GetDataInizio00 then giving 00 for both month and day.
            Assert.Equal("mese di gennaio 2026", d.GetTxtData());
            d.DtFine = new DateTime(2026, 4, 30);
            Assert.Equal("da gennaio 2026 a aprile 2026", d.GetTxtData());
            d.Periodo = GesData.periodi.anno;
            Assert.Equal("anno 2026", d.GetTxtData());
            Assert.Equal("20260000", d.GetDataInizio00());
        }

        [Fact]
        public void IlTemaSiTrovaPerNomeNelFileDistribuito()
        {
            ZENTEFENColors temi = ZENTEFENColors.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LordeLorCfg.xml"));
            Assert.True(temi.Count >= 2);
            Assert.Equal(System.Drawing.Color.FromArgb(0x21, 0x5D, 0xC6).ToArgb(), temi["ZENTEFEN Classico"].SfondoExplorerHeader.Colore.ToArgb());
            Assert.Null(temi["nessuno"]);
        }

        [Fact]
        public void LaConfigurazioneSalvataSiRilegge()
        {
            LordeLorCfg cfg = LordeLorCfg.Load();
            cfg.TemaCorrente = "Grigio";
            cfg.nuovo_ricerca_dati = 2;
            // Save writes the configuration where Load reads it, so the test leaves these values
            // in place for later runs.
            cfg.Save();
            LordeLorCfg letta = LordeLorCfg.Load();
            Assert.Equal("Grigio", letta.TemaCorrente);
            Assert.Equal(2, letta.nuovo_ricerca_dati);
        }
    }
}
