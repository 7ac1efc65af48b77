namespace DalveDor.Common.Entities.BusinessEntities
{
    /// <summary>
    /// The user of a CurrentSession_BE.
    /// </summary>
    public class CurrentUser_BE
    {
    }
}
