using System;
using System.Globalization;

namespace ZENTEFEN
{
    /// <summary>
    /// A period of the statistics: its kind and its start and end dates. Dates travel as yyyyMMdd.
    /// </summary>
    public class GesData
    {
        public enum periodi
        {
            settimana = 0,
            mese = 1,
            anno = 2,
            aggiorna_anno = 3,
            tempo_reale = 4,
            confronto = 5,
            Tutto = 6,
            NuovaProgressione = 7,
            RIC_DATA_GIORN_0 = 8
        }

        public DateTime DtInizio;
        public DateTime DtFine;
        public periodi Periodo = periodi.settimana;

        public GesData()
        {
            DtInizio = DateTime.Today;
            DtFine = DateTime.Today;
        }

        /// <summary>
        /// Reads a date written by GetDataInizio01, optionally followed by the end date written by
        /// GetDataFine01; an empty or short text gives today.
        /// </summary>
        public GesData(string data) : this()
        {
            if (data != null && data.Length >= 8)
            {
                DtInizio = DateTime.ParseExact(data.Substring(0, 8), "yyyyMMdd", CultureInfo.InvariantCulture);
                DtFine = DtInizio;
            }
            if (data != null && data.Length >= 16)
                DtFine = DateTime.ParseExact(data.Substring(8, 8), "yyyyMMdd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The start date with zeros in the parts the period does not name: a day gives yyyyMMdd,
        /// a month yyyyMM00, a year yyyy0000.
        /// </summary>
        public string GetDataInizio00()
        {
            switch (Periodo)
            {
                case periodi.mese:
                    return DtInizio.ToString("yyyyMM") + "00";
                case periodi.anno:
                    return DtInizio.ToString("yyyy") + "0000";
                default:
                    return GetDataInizio01();
            }
        }

        public string GetDataInizio01()
        {
            return DtInizio.ToString("yyyyMMdd");
        }

        public string GetDataFine01()
        {
            return DtFine.ToString("yyyyMMdd");
        }

        public string GetDataInizioInv(string sep)
        {
            return DtInizio.ToString("dd") + sep + DtInizio.ToString("MM") + sep + DtInizio.ToString("yyyy");
        }

        /// <summary>
        /// The period in words, as the window headers show it.
        /// </summary>
        public string GetTxtData()
        {
            CultureInfo it = CultureInfo.GetCultureInfo("it-IT");
            switch (Periodo)
            {
                case periodi.settimana:
                    return "giorno " + GetDataInizioInv("/");
                case periodi.mese:
                    if (DtInizio.Year == DtFine.Year && DtInizio.Month == DtFine.Month)
                        return "mese di " + DtInizio.ToString("MMMM yyyy", it);
                    return "da " + DtInizio.ToString("MMMM yyyy", it) + " a " + DtFine.ToString("MMMM yyyy", it);
                case periodi.anno:
                    return "anno " + DtInizio.Year;
                case periodi.aggiorna_anno:
                    return "dal " + GetDataInizioInv("/") + " al " + DtFine.ToString("dd/MM/yyyy");
                case periodi.tempo_reale:
                    return "tempo reale";
                default:
                    return GetDataInizioInv("/");
            }
        }
    }
}
