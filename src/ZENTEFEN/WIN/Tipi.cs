namespace ZENTEFEN.WIN
{
    /// <summary>
    /// The window a reply opens.
    /// </summary>
    public enum TipologiaForm
    {
        StatUnico = 0,
        SottogruppiPerGrafico = 1,
        TabDatiCond = 2,
        StatCondizionate = 3
    }

    /// <summary>
    /// Which periods the period dialog offers.
    /// </summary>
    public enum tipo_periodo
    {
        richiesta_generico,
        richiesta_stat_mese,
        richiesta_stat_unic,
        DataCorrente_DataPrecedente,
        PeriodiStandard,
        giorno_mese_anno
    }

    /// <summary>
    /// The kind of statistics; the number is sent to the server after EEST.
    /// </summary>
    public enum TipoOperazione
    {
        riepilogo_vendite = 0,
        statistiche_standard = 1,
        acquisti = 2,
        tempoReale = 3,
        da_dove_a_dove = 4
    }

    public enum btnClicked
    {
        btnOK,
        btnAnnulla
    }

    public enum TipoGrafico
    {
        Istogramma = 1,
        Torta,
        Punti
    }
}
