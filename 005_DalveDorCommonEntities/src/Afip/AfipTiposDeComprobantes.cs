/*
 * Names the voucher codes listed on ComprobanteVenta.TipoDeComprobante. Letters A, B, C and M each
 * take invoice, debit note and credit note as three consecutive values. 1001/1002 and 2001/2002
 * add Empresa and Familia remitos and receipts.
 */
namespace DalveDor.Common.Entities.Afip
{
    public enum AfipTiposDeComprobantes
    {
        FACTURAS_A = 1,
        NOTAS_DE_DEBITO_A = 2,
        NOTAS_DE_CREDITO_A = 3,
        FACTURAS_B = 6,
        NOTAS_DE_DEBITO_B = 7,
        NOTAS_DE_CREDITO_B = 8,
        FACTURAS_C = 11,
        NOTAS_DE_DEBITO_C = 12,
        NOTAS_DE_CREDITO_C = 13,
        FACTURAS_M = 51,
        NOTAS_DE_DEBITO_M = 52,
        NOTAS_DE_CREDITO_M = 53,
        REMITOS_EMPRESA = 1001,
        RECIBOS_EMPRESA = 1002,
        REMITOS_FAMILIA = 2001,
        RECIBOS_FAMILIA = 2002
    }
}
