/*
 * Message severities Error, Info and Warning as 1 to 3; the value 0 matches no member.
 */
namespace DalveDor.Common.Entities.BusinessEntities
{
    public enum MessageType
    {
        Error = 1,
        Info = 2,
        Warning = 3
    }
}
