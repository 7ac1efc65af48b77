/*
 * Exposes the API base URL, read from application settings on every get.
 */
namespace DalveDor.FrontEnd.WebCore
{
    public class Configuration
    {
        public static string URL_API
        {
            get { return Properties.Settings.Default.API_URL; }
        }
    }
}
