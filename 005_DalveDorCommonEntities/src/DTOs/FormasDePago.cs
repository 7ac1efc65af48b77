/*
 * Payment forms 1 to 7; RapiPago (5) and PagoMisCuentas (7) differ from the AgenciasDeCobros
 * values.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public enum FormasDePago
    {
        Efectivo = 1,
        Cheque = 2,
        Deposito = 3,
        NotaDeCredito = 4,
        RapiPago = 5,
        AjusteDeCuenta = 6,
        PagoMisCuentas = 7
    }
}
