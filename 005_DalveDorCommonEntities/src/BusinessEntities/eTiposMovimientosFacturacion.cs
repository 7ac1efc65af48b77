namespace DalveDor.Common.Entities.BusinessEntities
{
    /// <summary>
    /// Movement kinds on a billing account (tipoMovimientosFacturacion_ids).
    /// </summary>
    public enum eTiposMovimientosFacturacion
    {
        Factura = 1,
        AbonoCompra = 2,
        Ajustes = 3
    }
}
