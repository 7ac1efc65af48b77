/*
 * Declares an empty utility class that has no members or behaviour.
 */
namespace DalveDor.FrontEnd.WebCore.Utils
{
    public class Misc
    {
    }
}
