/*
 * Stores a server URL given at construction and a header-name constant. It defines no request
 * methods.
 */
using DalveDor.Common.Entities.BusinessEntities;
using DalveDor.Common.Entities.DTOs;

namespace DalveDor.FrontEnd.WebCore.Utils
{
    public class WebAPIClient
    {
        private string server_url;
        private const string HEADER_TOKEN = "CURRENT_TOKEN";

        public WebAPIClient(string _server_url)
        {
            this.server_url = _server_url;
        }
    }
}
