/*
 * Collection agencies whose values differ from FormasDePago, where PagoMisCuentas is 7 and
 * RapiPago 5.
 */
namespace DalveDor.Common.Entities.BusinessEntities.AgenciasDeCobro
{
    public enum AgenciasDeCobros
    {
        PagoMisCuentas = 1,
        Rapipago = 2,
    }
}
