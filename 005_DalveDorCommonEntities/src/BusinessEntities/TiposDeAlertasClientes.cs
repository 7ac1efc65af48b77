/*
 * Customer alert kinds 1 to 6 without [Flags], so 3 is SaldoSuperado, not PrestamosVencidos plus
 * FacturasImpagas.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDeAlertasClientes
    {
        PrestamosVencidos = 1,
        FacturasImpagas = 2,
        SaldoSuperado = 3,
        BajoConsumo = 4,
        TomarCoordenadas = 5,
        MuchosDiasSinEntregas = 6
    }
}
