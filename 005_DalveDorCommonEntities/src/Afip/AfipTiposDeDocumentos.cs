/*
 * Buyer document type codes, matching the list on ComprobanteVenta.IdTipoDocumentoComprador, where
 * 99 is NADA here.
 */
namespace DalveDor.Common.Entities.Afip
{
    public enum AfipTiposDeDocumentos
    {
        CUIT = 80,
        CUIL = 86,
        CDI = 87,
        LE = 89,
        LC = 90,
        PASAPORTE = 94,
        DNI = 96,
        NADA = 99
    }
}
