/*
 * Transfer price modes coded 1 to 3; the member names start in lower case.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum TiposDePreciosDeTransferencias
    {
        itemsSeleccionados = 1,
        leyendasActividadesYRepuestosSeparadas = 2,
        leyendaPersonalizada = 3
    }
}
