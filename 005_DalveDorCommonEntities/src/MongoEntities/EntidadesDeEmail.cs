/*
 * Email entity kinds, each tagged with a DescriptionAttribute text from System.ComponentModel that
 * reflection can read. The business kinds are 1 to 5, and Test sits apart at 99.
 */
using System.ComponentModel;

namespace DalveDor.Common.Entities.MongoEntities
{
    public enum EntidadesDeEmail
    {
        [DescriptionAttribute("Factura")]
        Factura = 1,
        [DescriptionAttribute("Remito")]
        Remito = 2,
        [DescriptionAttribute("Recibo")]
        Recibo = 3,
        [DescriptionAttribute("Comprobante de servicio técnico")]
        ComprobanteDeServicioTecnico = 4,
        [DescriptionAttribute("Ajuste")]
        Ajuste = 5,
        [DescriptionAttribute("Test")]
        Test = 99
    }
}
