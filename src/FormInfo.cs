/*
 * Describes one statistics form (type, period, title bar, comparison id, query strings, tabs) and
 * derives copies of it restricted to one tab. Setting IdData also builds a new GesData from the
 * same string, so DataObj is null until IdData is first set and then follows the latest value. The
 * three GenSingoloFormInfo overloads find a tab by object, index or title, and all of them use one
 * copy routine.
 */
using System;
using System.Collections.Generic;
using ZENTEFEN;
using ZENTEFEN.WIN;


namespace LordeLor
{
    public class FormInfo
    {
        public TipologiaForm TipoForm;
        public String Periodo;
        public String TitleBar;
        public String IdConfronto;
        private GesData dataObj;
        private String idData;
        public List<TabInfo> LstTabInfo = new List<TabInfo>();
        public Dictionary<string, System.Windows.Forms.DataGridView> dg_hash = new Dictionary<string,System.Windows.Forms.DataGridView>();

        public GesData DataObj
        {
            get { return dataObj; }
        }

        public String IdData
        {
            get { return idData; }
            // The single-tab copy sets IdData through here, so each copy gets its own GesData.
            set { idData = value; dataObj = new ZENTEFEN.GesData(value); }
        }

        public List<TabInfo> LstTab = new List<TabInfo>();

        public String StringQuery;
        public String ParamQuery;
        public String pulsanteSelezionato = "";


        public FormInfo GenSingoloFormInfo(TabInfo tInfo)
        {
            return new FormInfo()
            {
                TipoForm = this.TipoForm,
                Periodo = this.Periodo,
                TitleBar = this.TitleBar,
                IdConfronto = this.IdConfronto + tInfo.TitoloTab,
                StringQuery = this.StringQuery + tInfo.TitoloTab,
                IdData = this.IdData,
                LstTab = { tInfo },
                pulsanteSelezionato = this.pulsanteSelezionato
            };
        }

        public FormInfo GenSingoloFormInfo(int i)
        {
            return GenSingoloFormInfo(LstTab[i]);
        }

        internal FormInfo GenSingoloFormInfo(string currentTab)
        {
            foreach (TabInfo t in LstTab)
            {
                if (t.TitoloTab == currentTab)
                    return GenSingoloFormInfo(t);
            }
            // When no tab has that title, the result is null.
            return null;
        }
    }
}
