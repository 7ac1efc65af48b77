/*
 * Stores one configuration entry as an id with a string key and value.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class Configuraciones_DTO
    {
        public int id { get; set; }
        public string key { get; set; }
        public string value { get; set; }
    }
}
