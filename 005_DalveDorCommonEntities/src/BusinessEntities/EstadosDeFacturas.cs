/*
 * Invoice states; the three mora levels follow Anulada as ascending values 5, 6 and 7.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum EstadosDeFacturas
    {
        Emitida = 1,
        Vencida = 2,
        Pagada = 3,
        Anulada = 4,
        EnMora1 = 5,
        EnMora2 = 6,
        EnMora3 = 7
    }
}
