namespace DalveDor.FrontEnd.WebCore.Model
{
    /// <summary>
    /// Result of a JSON call, sent in its Resultado field.
    /// </summary>
    public enum ErrorCode
    {
        OK = 0,
        FINISH_ERROR = 1
    }
}
