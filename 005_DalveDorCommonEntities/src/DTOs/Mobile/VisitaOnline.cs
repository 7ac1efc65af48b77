/*
 * A mobile type that declares no members.
 */
namespace DalveDor.Common.Entities.DTOs.Mobile
{
    public class VisitaOnline
    {
    }
}
