/*
 * Physical voucher kinds; the three invoice letters follow Remito and Recibo as values 3 to 5.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeComprobantesFisicos
    {
        Remito = 1,
        Recibo = 2,
        Factura_A = 3,
        Factura_B = 4,
        Factura_C = 5
    }
}
