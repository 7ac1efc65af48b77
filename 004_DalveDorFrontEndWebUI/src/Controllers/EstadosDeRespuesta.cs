namespace DalveDor.FrontEnd.WebUI.Controllers
{
    /// <summary>
    /// Status of a JSON answer (field status).
    /// </summary>
    public enum ELogReturnStatus
    {
        OK = 0,
        ERROR = 1
    }

    /// <summary>
    /// Result of a JSON answer (field result).
    /// </summary>
    public enum GetJsonResult
    {
        Ok = 0,
        Error = 1
    }

    public static class Constantes
    {
        /// <summary>
        /// State of a JSON answer (field estado).
        /// </summary>
        public enum ERROR_STATES
        {
            NO_ERROR = 0,
            ERROR = 1
        }
    }
}
