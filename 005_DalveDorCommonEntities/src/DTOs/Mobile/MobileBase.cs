/*
 * Fields shared by mobile payloads: codigoSecretoMobil, a route-sheet id, and latitude and
 * longitude as strings.
 */
namespace DalveDor.Common.Entities.DTOs.Mobile
{
    public class MobileBase
    {
        public string codigoSecretoMobil { get; set; }

        public long hojaDeruta_id { get; set; }
        public string latitud { get; set; }
        public string longitud { get; set; }
    }
}
