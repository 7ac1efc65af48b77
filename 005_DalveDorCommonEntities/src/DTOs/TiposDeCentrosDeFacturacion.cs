/*
 * Billing center kinds coded 1 to 3: AFIP electronic, AFIP paper or an account summary.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public enum TiposDeCentrosDeFacturacion
    {
        AFIP_Electronico = 1,
        AFIP_Papel = 2,
        ResumenDeCuenta = 3
    }
}
