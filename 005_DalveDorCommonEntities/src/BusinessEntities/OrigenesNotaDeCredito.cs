/*
 * Sources of a credit note coded 1 to 4, from PagoACuentaFactura to
 * AjusteFacturacionNotaDeCredito.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum OrigenesNotaDeCredito
    {
        PagoACuentaFactura = 1,
        DevolucionArticulo = 2,
        CargaManual = 3,
        AjusteFacturacionNotaDeCredito = 4
    }
}
