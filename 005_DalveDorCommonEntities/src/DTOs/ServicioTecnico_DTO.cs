/*
 * Describes one technical-service job. It holds the dispenser count, location and contact at the
 * client, the assigned technician, planned and real visit dates, a cumplido flag, price, closing
 * reason and comments, priority, state, symptom and time-slot codes, plus creation date and order.
 */
using System;
using System.Collections.Generic;

namespace DalveDor.Common.Entities.DTOs
{
   public class ServicioTecnico_DTO
    {
       public long id { get; set; }
       public int cantidadDispensers { get; set; }
       public string sectorUbicacion { get; set; }
       public string responsableEnCliente { get; set; }
       public string telefonoResponsable { get; set; }
       public string comentariosDeCierre { get; set; }
       public int? usuarioTecnicoId { get; set; }
       public DateTime? fechaVisitaPlanificada { get; set; }
       public bool cumplido { get; set; }
       public DateTime? fechaRealVisita { get; set; }
       public bool esSanitizacionPlanificada { get; set; }
       public decimal? precio { get; set; }
       public int? RazonesDeCierre_ids { get; set; }
       public int? orden { get; set; }
       /// <summary>
       /// dispenser_id holds a single optional dispenser, while idsDispensers below holds a list.
       /// The class does not keep them consistent with each other.
       /// </summary>
       public int? dispenser_id { get; set; }
       public int sintoma_ids { get; set; }
       public int? cliente_id { get; set; }
       public DateTime fechaCreacion { get; set; }
       public int prioridad_ids { get; set; }
       public int estadoServicioTecnico_ids { get; set; }
       public string comentarios { get; set; }
       public int? franjaHoraria_ids { get; set; }
       /// <summary>
       /// idsDispensers has no initializer, so it is null until assigned. Nothing here keeps
       /// cantidadDispensers equal to its count.
       /// </summary>
       public List<int> idsDispensers { get; set; }
           
    }
}
