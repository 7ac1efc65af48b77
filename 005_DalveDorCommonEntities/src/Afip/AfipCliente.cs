/*
 * Declares an empty AfipCliente type with no members.
 */
namespace DalveDor.Common.Entities.Afip
{
    public class AfipCliente
    {
    }
}
