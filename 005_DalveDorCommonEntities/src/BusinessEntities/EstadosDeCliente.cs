/*
 * Customer states with explicit codes 1 to 6; a new state needs an unused number because each name
 * is bound to its value.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum EstadosDeCliente
    {
        Activo = 1,
        NoConsume = 2,
        Moroso = 3,
        Baja = 4,
        Borrador = 5,
        EnGestionDeBaja = 6
    }
}
