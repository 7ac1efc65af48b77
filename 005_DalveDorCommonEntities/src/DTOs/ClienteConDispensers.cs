/*
 * Groups one client view record with the list of dispenser view records that belong to it.
 */
using System.Collections.Generic;


namespace DalveDor.Common.Entities.DTOs
{
    public class ClienteConDispensers
    {
        public VIEW_Clientes_DTO Clinte { get; set; }
        public List<VIEW_Dispensers_DTO> Dispensers { get; set; } 
    }
}
