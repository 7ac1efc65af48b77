namespace DalveDor.Common.Entities.BusinessEntities
{
    /// <summary>
    /// The route sheet states that a bulk state change acts on, with the values of Estados_HojasDeRuta.
    /// </summary>
    public enum EnumEstadosHojasDeRutas
    {
        Cargada = Estados_HojasDeRuta.EN_REPARTO,
        Descargada = Estados_HojasDeRuta.DESCARGADA,
        Finalizada = Estados_HojasDeRuta.REP_FINALIZADO,
        Liquidada = Estados_HojasDeRuta.CERRADA
    }
}
