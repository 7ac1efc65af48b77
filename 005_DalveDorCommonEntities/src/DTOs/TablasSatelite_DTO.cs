/*
 * Pairs an int id with a table name; plain data, no logic.
 */
namespace DalveDor.Common.Entities.DTOs
{
    public class TablasSatelite_DTO
    {
        public int id { get; set; }
        public string nombreTabla { get; set; }
    }
}
