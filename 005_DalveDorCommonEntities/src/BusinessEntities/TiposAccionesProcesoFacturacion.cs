/*
 * Billing process actions; Ventas and ArticulosVendidos both equal 2, so turning 2 back into a
 * name may give either.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposAccionesProcesoFacturacion
    {
        Periodo = 1,
        Ventas = 2,
        ArticulosVendidos = 2,
        VentaIndividual = 3,
        AjusteFacturacion = 4
    }
}
