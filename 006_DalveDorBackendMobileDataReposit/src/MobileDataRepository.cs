/*
 * Declares the MobileDataRepository class, which has no members.
 */
namespace DalveDor.Backend.MobileDataRepository
{
    public class MobileDataRepository
    {

        
    }
}
